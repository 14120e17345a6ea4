/*
 * Removes a spent effect: after one second, and then every second, it checks whether the particle
 * system has finished, and the audio as well if an AudioSource is set, then destroys m_goDestroy
 * or, if none is set, its own GameObject.
 */
using UnityEngine;

public class ParticleAutoDestruct : MonoBehaviour {
	private const float c_fInterval = 1f;
	private const string c_strCheck = "c";
	private const string c_strCheckAudio = "cA";

    public GameObject m_goDestroy;
    public ParticleSystem m_particleSystem;
	public AudioSource m_audioSource;

	private void Start() {
		if (m_audioSource == null) {
			InvokeRepeating(c_strCheck, c_fInterval, c_fInterval);
		} else {
			InvokeRepeating(c_strCheckAudio, c_fInterval, c_fInterval);
		}
	}
		private void c() {
			if (!m_particleSystem.IsAlive()) {
				if (m_goDestroy)
					GameObject.Destroy(m_goDestroy);
				else
					GameObject.Destroy(gameObject);
			}
		}
		private void cA() {
			if (!m_particleSystem.IsAlive() && !m_audioSource.isPlaying) {
				if (m_goDestroy)
					GameObject.Destroy(m_goDestroy);
				else
					GameObject.Destroy(gameObject);
			}
		}
}

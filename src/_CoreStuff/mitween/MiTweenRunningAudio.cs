/*
 * Plays looping audio while a MiTween runs and silences it when that stops, fading the volume
 * along m_acFade when that curve has two or more keys.
 */
using UnityEngine;

public class MiTweenRunningAudio : MiTweenRunning {

	public AudioSource m_audioSource;

	public SfxInfo m_sfxInfo;

	public AnimationCurve m_acFade;

	private CoroLerp m_accl;
	private CoroLerp.delegateLerp m_dLerp;
	private CoroLerp.delegateEnd m_dEnd;

	public float m_fSpeed		= 1f;

	private bool m_bFade		= false;
	private float m_fVolume;

	private void Awake() {
		if (m_acFade.keys.Length > 1) {
			m_bFade 		= true;
			m_accl 			= new CoroLerp();
			m_dLerp			= fade;
			m_dEnd			= stop;
		}
		// The source stays disabled until running(true) turns it on.
		m_audioSource.enabled 	= false;
	}
	public override void running(bool _bRunning) {
		if (_bRunning) {
			if (!m_audioSource.isPlaying) {
				m_audioSource.enabled 	= true;
				m_audioSource.loop		= true;

				// The returned volume is kept as the target both for this fade-in and for fading
				// back in from a fade-out.
				float _fCurrentVolume = m_sfxInfo.setupAudioSource(ref m_audioSource, m_bFade);
				m_fVolume = _fCurrentVolume;
				m_audioSource.Play();

				if (m_bFade) {
					m_accl.start(this, m_acFade, m_audioSource.volume, _fCurrentVolume, m_dLerp, null, 1f, MiTime.TimeMode.deltaTime);
				}
			} else if (m_bFade) { // a fade-out may still run: fade back in instead, so that its end stops nothing
				m_accl.start(this, m_acFade, m_audioSource.volume, m_fVolume, m_dLerp, null, 1f, MiTime.TimeMode.deltaTime);
			}
		} else {
			if (m_audioSource.isPlaying) {
				if (m_bFade) {
					// Only the fade to 0 hands over stop as its end callback, so only that fade
					// ends by stopping and disabling the source.
					m_accl.start(this, m_acFade, m_audioSource.volume, 0f, m_dLerp, m_dEnd, 1f, MiTime.TimeMode.deltaTime);
				} else {
					stop();
				}
			}
		}
	}
	private void fade(float _fT) {
		m_audioSource.volume = _fT;
	}
	private void stop() {
		m_audioSource.Stop();
		m_audioSource.enabled 	= false;
	}
}

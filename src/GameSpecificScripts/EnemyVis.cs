using UnityEngine;

public class EnemyVis : MonoBehaviour {

	public Animation 		m_anim;
	public AnimationClip 	m_acIdle;
	public AnimationClip 	m_acAttack;
	public AnimationClip 	m_acDie;
	public AnimationClip 	m_acLaugh;

	public ParticleSystem 	m_psStartAttack;
	private GameObject 		m_goPsStartAttack;
	public ParticleSystem 	m_psHitPlayer;
	private GameObject 		m_goPsHitPlayer;
	private float			m_fLifeTimePS;
	public float			m_fSpeedAttack 	= 5.0f;
	public float			m_fStartLifeTimePS	= 0.1f;
	public Renderer			m_renderer;

	public GameObject		m_goDie;
	public Transform		m_transDie;

	/// <summary>
	/// All clips must be in m_anim. Both particle objects start inactive until an attack or hit
	/// shows them.
	/// </summary>
	void Awake () {
		m_anim[m_acAttack.name].speed 	= m_fSpeedAttack;
		// Keeps the inspector lifetime before anything changes it.
		m_fLifeTimePS					= m_psStartAttack.startLifetime;
		m_goPsStartAttack				= m_psStartAttack.gameObject;
		m_goPsStartAttack.SetActive(false);
		m_goPsHitPlayer					= m_psHitPlayer.gameObject;
		m_goPsHitPlayer.SetActive(false);
	}
	
	//--------------------------------------------------------------
	// attack and die animation had both high speed when timeScale is 0, so start lifetime got 0; to avoide this, set
	// it back to original lifetime before startAttack; of course, this has to be referenced back when time is normal
	//--------------------------------------------------------------
	public void playAttack () {
		// if game is not paused
		if (Time.timeScale != 0.0f) {
			// Applied only when time runs. Under a zero timeScale the current lifetime stays as it
			// is.
			m_psStartAttack.startLifetime = m_fStartLifeTimePS;
		}
		m_goPsStartAttack.SetActive(true);
		m_psStartAttack.Play();
		m_anim.Play(m_acAttack.name);
	}

	public void playDie () {
		m_anim.Play(m_acDie.name);
	}

	public void playIdle () {
		m_anim.CrossFade(m_acIdle.name);
	}

	public void playLaugh () {
		m_anim.CrossFade(m_acLaugh.name);
		// Queued so the enemy falls back to idle once the laugh ends.
		m_anim.PlayQueued(m_acIdle.name);

		m_psStartAttack.Stop();
		m_goPsStartAttack.SetActive(false);
	}

	public void PlayHitPlayer () {
		m_goPsHitPlayer.SetActive(true);
		m_psHitPlayer.Play();
	}

	public void createDiePS () {
		// Spawned as a separate object, so it survives the Destroy that follows in dead().
		Instantiate(m_goDie, m_transDie.position, m_transDie.rotation);
	}
}

/*
 * Wraps one AudioSource whose volume is the product of a fade level, a duck factor, GameState's
 * music volume and MiMusic's master volume, recomputed every Update. Fades and ducks each run on
 * their own CoroLerp and write to separate factors, so a duck can run during a fade. Update reads
 * GameState.Instance and MiMusic.instance, so both must exist before it runs.
 */
using UnityEngine;

/// <summary>
/// Mi music track.
/// 
/// </summary>
public class MiMusicTrack : MonoBehaviour {
	public AudioSource					m_audioSource;
	
	public float						m_fSpeedFadeIn = 1f;
	public float						m_fSpeedFadeOut = 1f;

	public AnimationCurve 				m_acFadeIn;
	public AnimationCurve				m_acFadeOut;

	private CoroLerp					m_acclFade;
	protected CoroLerp					m_acclDuck;

	/// <summary>
	/// Fade level, driven between 0 and 1 by fade().
	/// </summary>
	private float						m_fVolume = 1f;
	public float fVolume {
		get { return m_fVolume; }
		set { m_fVolume = value; }
	} 

	/// <summary>
	/// Duck factor, driven by duck().
	/// </summary>
	protected float						m_fDuck = 1f;

	protected virtual void Awake() {
		m_acclFade = new CoroLerp();
		m_acclDuck = new CoroLerp();
	}

	public void playMute() {
		// A fade level of 0 keeps the source silent through Update until fade(true) raises it.
		m_fVolume = 0f;
		m_fDuck = 1f;
		m_audioSource.volume = 0f;
		m_audioSource.Play();
	}

	public void ignoreListener() {
		m_audioSource.ignoreListenerVolume = true;
		// Applies the combined volume at once rather than waiting for the next frame.
		Update();
		m_audioSource.ignoreListenerPause = true;
	}
	
	public void play() {
		m_audioSource.Play();
	}

	public bool isPlaying() {
		return m_audioSource.isPlaying;
	}

	public void changeTrackInstant( AudioClip _ac ) {
		m_audioSource.clip = _ac;
	}

	/// <summary>
	/// Ducking for tracks
	/// </summary>
	public virtual void Update() {
		m_audioSource.volume = m_fDuck * m_fVolume * GameState.Instance.m_fVolumeMusic * MiMusic.instance.m_fVolume;
	}

	public void fade( bool _bIn, CoroLerp.delegateEnd _actionAfterFade = null ) {
		if( _bIn ) {
			// Both directions start from the current fade level. A fade begun mid-way through
			// another continues from that level.
			m_acclFade.start( this, m_acFadeIn, m_fVolume, 1f, changeVolume, _actionAfterFade, m_fSpeedFadeIn, MiTime.TimeMode.deltaTimeIgnoreTimeScale );
		} else {
			m_acclFade.start( this, m_acFadeOut, m_fVolume, 0f, changeVolume, _actionAfterFade, m_fSpeedFadeOut, MiTime.TimeMode.deltaTimeIgnoreTimeScale );
		}
	}

	private void changeVolume( float _fVolume ) {
		m_fVolume = _fVolume;
	}
	
	public void duck( float fTarget, AnimationCurve _ac, float _fSpeed, MiTime.TimeMode _eTimeMode = MiTime.TimeMode.deltaTimeIgnoreTimeScale) {
		// Starts from the current duck factor and moves toward fTarget, with 1 meaning no ducking.
		m_acclDuck.start( this, _ac, m_fDuck, fTarget, changeDuck, null, _fSpeed, _eTimeMode );
	}

	protected void changeDuck( float _fVolume ) {
		m_fDuck = _fVolume;
	}
}

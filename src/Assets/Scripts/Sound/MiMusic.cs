/*
 * Controls the game's music through a primary MiMusicTrack and any clones of it made for layered
 * music, all kept in one list. Awake publishes the static instance, assigns the start clip and
 * readies the primary track. changeTrack swaps clips: it fades out a playing track and sets the
 * new clip in the fade's end callback. Layer, fade and duck calls are passed on to the tracks,
 * which compute their own output volume each frame.
 */
using UnityEngine;
using System.Collections.Generic;


public class MiMusic : MiCommand {
	private static MiMusic m_instance;

	public float						m_fVolume = 1.0f;
	
	public AudioClip 					m_acMusik;
	/// <summary>
	/// Clip waiting to replace the current one. It is read by fadeNewTrackIn when the fade-out
	/// finishes.
	/// </summary>
	private AudioClip					m_acNextMusik;

	public float						m_fDuckSpeedStart = 1f;
	public float						m_fDuckSpeedEnd = 1f;
	public float						m_fDuckVolume = 0.5f;
	public AnimationCurve 				m_acDuckStart;
	public AnimationCurve				m_acDuckEnd;

	public MiMusicTrack 				m_MusicTrackMusic;

	List<MiMusicTrack>					m_listMusicTrackMusic = new List<MiMusicTrack>(1);

	// STATIC
	public static MiMusic instance {
		get {
			return m_instance;
		}
	}
	
	protected override void Awake() {
		m_instance = this;

		m_MusicTrackMusic.changeTrackInstant( m_acMusik );
		m_MusicTrackMusic.ignoreListener();

		m_listMusicTrackMusic.Add( m_MusicTrackMusic );
	}

	private void fadeNewTrackIn() {
		// Runs as the fade-out's end callback. Setting fVolume to 1 right away starts the new clip
		// at full level, with no fade-in curve.
		m_MusicTrackMusic.m_audioSource.clip = m_acNextMusik;
		if( !m_MusicTrackMusic.isPlaying() ) {
			m_MusicTrackMusic.play();
		}
		
		m_MusicTrackMusic.fVolume = 1f;
	}
	
	public void changeTrack( AudioClip _acMusik ) {
		
		// Requests for the clip already assigned or already pending are ignored, so repeated calls
		// don't restart the fade.
		if( m_MusicTrackMusic.m_audioSource.clip == _acMusik || ( m_acNextMusik != null && m_acNextMusik == _acMusik ) ) {
			return;	
		}
		
		m_acNextMusik = _acMusik;
		
		if( m_MusicTrackMusic.isPlaying() ) {
			m_MusicTrackMusic.fade( false, fadeNewTrackIn );
		} else {
			// A silent track takes the clip at once but is not started here.
			m_MusicTrackMusic.changeTrackInstant( m_acNextMusik );
		}
		
		
	}

	public void startMusikLayer( AudioClip[] _arAcLayer ) {
		// Clones one fewer track than there are layers, because the primary track already in the
		// list plays layer 0.
		for( int i = 0; i < _arAcLayer.Length - 1; i++ ) {
			GameObject go = (GameObject)Instantiate( m_MusicTrackMusic.gameObject );
			m_listMusicTrackMusic.Add( go.GetComponent<MiMusicTrack>() );
		}
		
		for( int i = 0; i < m_listMusicTrackMusic.Count; i++ ) {
			m_listMusicTrackMusic[i].changeTrackInstant( _arAcLayer[i] );
			// Only layer 0 is audible at start. The other layers play muted in sync, so
			// fadeToLayer can bring them in without restarting.
			if( i != 0 ) {
				m_listMusicTrackMusic[i].ignoreListener();
				m_listMusicTrackMusic[i].playMute();
			} else {
				m_listMusicTrackMusic[i].play();
			}
		}
	}
	
	public void fadeToLayer( int _iLayer ) {
		for( int i = 0; i < m_listMusicTrackMusic.Count; i++ ) {
			// Tracks below _iLayer fade in and the rest fade out. For example, _iLayer 2 with
			// three tracks fades in tracks 0 and 1 and fades out track 2.
			if( i < _iLayer ) {
				m_listMusicTrackMusic[i].fade( true );
			} else {
				m_listMusicTrackMusic[i].fade( false );
			}
		}
	}

	public override void trigger( float _fOffset = 0f ) {
		// Update is called first so the combined volume is on the source before playback begins.
		m_MusicTrackMusic.Update();
		m_MusicTrackMusic.play();
	}

	public void fade( bool _bIn ) {
		m_MusicTrackMusic.fade( _bIn );
	}
	public void duck( bool _bStart, MiTime.TimeMode _eTimeMode = MiTime.TimeMode.deltaTimeIgnoreTimeScale ) {
		// Uses the inspector's m_fDuckVolume as the target duck factor.
		duck( _bStart, m_fDuckVolume, _eTimeMode );
	}
	
	public void duck( bool _bStart, float _fDuckVolume, MiTime.TimeMode _eTimeMode = MiTime.TimeMode.deltaTimeIgnoreTimeScale ) {
		if( _bStart ) {
			for( int i = 0; i < m_listMusicTrackMusic.Count; i++ ) {
				m_listMusicTrackMusic[i].duck( _fDuckVolume, m_acDuckStart, m_fDuckSpeedStart, _eTimeMode );
			}
		} else {
			// Ending a duck drives every track's duck factor back to 1 with the end curve and
			// speed.
			for( int i = 0; i < m_listMusicTrackMusic.Count; i++ ) {
				m_listMusicTrackMusic[i].duck( 1f, m_acDuckEnd, m_fDuckSpeedEnd, _eTimeMode );
			}
		}
	}
}

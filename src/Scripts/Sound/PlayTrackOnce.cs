/*
 * Plays m_acStart once per run as an intro on MiMusic's primary track. When it ends, the track
 * switches back to its configured clip and loops it.
 */
using UnityEngine;
using System.Collections;

public class PlayTrackOnce : MiCommand {
	/// <summary>
	/// Static, so it is shared by all instances, and only the first trigger in a session plays the
	/// intro.
	/// </summary>
	static bool m_bPlayed = false;
	
	public AudioClip		m_acStart;

	private AudioClip		m_acDefault;

	public MiMusic			m_miMusic;

	public override void trigger( float _fOffset = 0f) {
		if(!m_bPlayed) {
			m_bPlayed = true;
			m_acDefault = m_miMusic.m_acMusik;
			m_miMusic.m_MusicTrackMusic.changeTrackInstant( m_acStart );
			m_miMusic.m_MusicTrackMusic.m_audioSource.loop = false;
			StartCoroutine( waitForMusikFade() );
		}
		m_miMusic.trigger();
	}
	
	IEnumerator waitForMusikFade() {
		// Waits for the clip's length, then for playback to actually stop, before restoring the
		// default clip.
		yield return new WaitForSeconds( m_acStart.length );
		while( m_miMusic.m_MusicTrackMusic.m_audioSource.isPlaying ) {
			yield return null;
		}
		m_miMusic.m_MusicTrackMusic.m_audioSource.loop = true;
		m_miMusic.m_MusicTrackMusic.changeTrackInstant( m_acDefault );
		m_miMusic.m_MusicTrackMusic.m_audioSource.Play();
	}
}

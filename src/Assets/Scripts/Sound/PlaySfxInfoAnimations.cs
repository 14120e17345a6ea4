/*
 * Plays sound-effect entries from m_arSfxInfo in response to animation events or direct index
 * calls, using a shared array of AudioSources. Awake sizes the per-entry runtime state. If any
 * entry loops, it also clones that entry's source as a dedicated loop source appended to the
 * array. Each play checks a list of entries already played and a per-entry earliest-next-play
 * time. resetLastPlayed clears that list at the end of the frame, stops this component's
 * coroutines and fades out the loop source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaySfxInfoAnimations : MonoBehaviour {
	const float c_fFadeTime = 0.3f;
	const float c_fMinWeight = 1f;

	public struct SfxInfoRuntime {
		public float	m_fLastPlayTime;
		public int		m_iLastIndex;

		public SfxInfoRuntime( float _fLastPlayTime, int _iLastIndex ) {
			m_fLastPlayTime = _fLastPlayTime;
			m_iLastIndex = _iLastIndex;
		}
	}

	public AudioSource[]					m_arAudioSource;
	private AudioSource						m_asLoop;
	public SfxInfo[]						m_arSfxInfo;
	/// <summary>
	/// Parallel to m_arSfxInfo by index. It holds each entry's earliest next play time and last
	/// clip index.
	/// </summary>
	public SfxInfoRuntime[]					m_arSfxInfoRuntime;

	public bool 							m_bDebug;

	private FadeSfxInfo						m_fadeSfxInfo;
	private SfxInfo							m_sfxInfoSequence;

	/// <summary>
	/// Indices of once, loop and sequence entries that stay blocked until resetLastPlayed.
	/// </summary>
	private List<int>						m_listLastPlayed = new List<int>(3);

	/// <summary>
	/// Index of the cloned loop source in m_arAudioSource. It stays -1 when no entry loops.
	/// </summary>
	private int								m_iLoopIndex = -1;

	public bool bIgnoreEvents {
		get { return m_bIgnoreEvents; }
		set { m_bIgnoreEvents = value; }
		}

	private bool							m_bIgnoreEvents = false;

	void Awake() {
		m_arSfxInfoRuntime = new SfxInfoRuntime[ m_arSfxInfo.Length ];
		
		m_fadeSfxInfo = gameObject.AddComponent<FadeSfxInfo>();
		
		SfxInfo sfxInfoLoop = null;
		int iNumLoops = 0;
		
		for( int i = 0; i < m_arSfxInfo.Length; i++ ) {
			if( m_arSfxInfo[i].m_bLoop ) {
				// If several entries loop, the last one's source is the one cloned, and all of
				// them share the single loop source.
				sfxInfoLoop = m_arSfxInfo[i];
				iNumLoops++;
			}
		}
		
		if( iNumLoops > 0 ) {
			
			GameObject goSource = m_arAudioSource[ sfxInfoLoop.m_iAudioSource ].gameObject;
			GameObject goLoop = (GameObject)Instantiate( goSource );
			
			Transform tfLoop = goLoop.transform;
			Transform tfSource = goSource.transform;
			
			tfLoop.parent = tfSource.parent;
			tfLoop.localPosition = tfSource.localPosition;
			
			AudioSource[] arAudioSource = new AudioSource[m_arAudioSource.Length + 1];
			// The loop source goes at the old length. For example, 3 sources give index 3 in the
			// new 4-element array.
			m_iLoopIndex = m_arAudioSource.Length;
			for( int i = 0; i < arAudioSource.Length - 1; i++ ) {
				arAudioSource[i] = m_arAudioSource[i];	
			}
			m_asLoop = goLoop.GetComponent<AudioSource>();
			arAudioSource[m_arAudioSource.Length] = m_asLoop;
			
			m_arAudioSource = arAudioSource;
		}
	}
	
	public void playSfxInfo( AnimationEvent _ae ) {
		UnityEngine.AnimationState animationState = _ae.animationState;
		// Events during an animation's first 0.3 s always play. After that, an event from a state
		// with weight under 1 is dropped, so animations being blended out don't trigger sounds.
		if( animationState.time > c_fFadeTime && animationState.weight < c_fMinWeight ) {
			return;
		}
		playSfxInfoIndex( _ae.intParameter );
	}

	public void playSfxInfoIndex( int _iIndex ) {
		if( m_bIgnoreEvents ) {
			return;
		}

		// Entries in m_listLastPlayed stay silent until resetLastPlayed clears the list.
		for( int i = 0; i < m_listLastPlayed.Count; i++ ) {
			if( m_listLastPlayed[i] == _iIndex ) {
				return;
			}
		}
		
		SfxInfo sfxInfo = m_arSfxInfo[_iIndex];
		
		int iLastIndex = -1;
		if( sfxInfo.m_fMinInterval > 0.0f ) {
			// m_fLastPlayTime holds the earliest time the entry may play again, not the time it
			// last played.
			if( Time.time > m_arSfxInfoRuntime[ _iIndex ].m_fLastPlayTime ) {
				
				if( sfxInfo.m_bSequence ) {
					startPlaySequence( sfxInfo, _iIndex );
				
				} else {
					iLastIndex = sfxInfo.iPlayClip( m_arAudioSource, m_arSfxInfoRuntime[ _iIndex ].m_iLastIndex, this );
					// For example, at Time.time 10 with interval 1, delay 0.5 and a 2 s clip, the
					// entry stays blocked until 13.5. When no clip started, the clip length is not
					// added.
					float fPlayTime = Time.time + sfxInfo.m_fMinInterval + sfxInfo.m_fDelay;
					if( iLastIndex >= 0 ) {
						fPlayTime += sfxInfo.m_arAudioClip[ iLastIndex ].length;
					}
					m_arSfxInfoRuntime[ _iIndex ] = new SfxInfoRuntime( fPlayTime, iLastIndex );
				}
			}
		} else {
			if( sfxInfo.m_bSequence ) {
				startPlaySequence( sfxInfo, _iIndex );
			} else {
				// With no minimum interval, the time is stored as 0, so only the last clip index
				// matters.
				m_arSfxInfoRuntime[ _iIndex ] = new SfxInfoRuntime( 0f, iLastIndex = sfxInfo.iPlayClip( m_arAudioSource, m_arSfxInfoRuntime[ _iIndex ].m_iLastIndex, this ) );
			}
		}
		
		// && binds tighter than ||, so once and loop entries are added only if a clip started,
		// while any sequence entry is added.
		if( (sfxInfo.m_bOnce || sfxInfo.m_bLoop) && iLastIndex >= 0 || sfxInfo.m_bSequence ) {
			m_listLastPlayed.Add( _iIndex );
		}
	}

	public void resetLastPlayed() {
		StartCoroutine( resetLastPlayedDelayed() );
	}

	public void cutLoops() {
		if( m_asLoop != null ) {
			m_asLoop.volume = 0f;
			m_asLoop.Stop();
		}
	}

	private IEnumerator resetLastPlayedDelayed() {
		yield return new WaitForEndOfFrame();
		if( m_listLastPlayed.Count > 0 ) {
			for( int i = 0; i < m_listLastPlayed.Count; i++ ) {
				int iIndex = m_listLastPlayed[i];
				
				if( m_arSfxInfo[iIndex].m_bLoop ) {
					// Looping entries get a fresh wait of m_fMinInterval from now, so the loop
					// can't restart at once after a reset.
					m_arSfxInfoRuntime[iIndex] = new SfxInfoRuntime( Time.time + m_arSfxInfo[iIndex].m_fMinInterval, m_arSfxInfoRuntime[iIndex].m_iLastIndex );
				}
			}
			m_listLastPlayed.Clear();
		}
		
		// Ends running sequences and delayed plays on this component. The loop fade is started on
		// the FadeSfxInfo component, so this call doesn't cancel it.
		StopAllCoroutines();
		if( m_asLoop != null && m_asLoop.isPlaying ) {
			m_fadeSfxInfo.StartCoroutine( m_fadeSfxInfo.fadeOut( m_asLoop ) );
		}
	}
	
	public void startdelayPlay( AudioSource _as, AudioClip _ac, float _fVolume, float _fDelay ) {
		StartCoroutine( delayPlay( _as, _ac, _fVolume, _fDelay ) );
	}
	
	private IEnumerator delayPlay( AudioSource _as, AudioClip _ac, float _fVolume, float _fDelay ) {
		yield return new WaitForSeconds( _fDelay );
		_as.PlayOneShot( _ac, _fVolume );
	}
		
	public void startDelayLoop( AudioSource _as, AudioClip _ac, float _fVolume, float _fDelay ) {
		// The source passed in is replaced by the dedicated loop source, which exists only if an
		// entry looped at Awake.
		_as = m_arAudioSource[m_iLoopIndex];
		
		// Silenced now, and given its volume in the coroutine after at least one frame.
		_as.volume = 0.0f;

		StartCoroutine( delayLoop( _as, _ac, _fVolume, _fDelay ) );
	}
	
	private IEnumerator delayLoop( AudioSource _as, AudioClip _ac, float _fVolume, float _fDelay ) {
		// Waits one frame before any delay, so a fade or stop issued this frame runs first.
		yield return null;
		
		if( _fDelay != 0 ) {
			yield return new WaitForSeconds( _fDelay );	
		}
		_as.clip = _ac;
		_as.volume = _fVolume;
		_as.loop = true;
		_as.Play();
	}
	
	private void startPlaySequence( SfxInfo sfxInfo, int _iIndex ) {
		m_sfxInfoSequence = sfxInfo;
		m_listLastPlayed.Add( _iIndex );
		
		StartCoroutine( playSfxSequence( sfxInfo.m_fDelay, _iIndex ) );	
	}
	
	private IEnumerator playSfxSequence( float _fDelay, int _iIndex ) {
		yield return new WaitForSeconds( _fDelay );
	
		SfxInfoRuntime sfxInfoRuntime = m_arSfxInfoRuntime[_iIndex];
		
		// Each step plays the next clip chosen by iPlayClip, waits for its length, then restarts
		// itself with no delay. This repeats until StopAllCoroutines.
		int iIndex = m_sfxInfoSequence.iPlayClip( m_arAudioSource, sfxInfoRuntime.m_iLastIndex );
		m_arSfxInfoRuntime[ _iIndex ] = new SfxInfoRuntime( Time.time, iIndex );
		if( iIndex >= 0 ) {
			yield return new WaitForSeconds( m_sfxInfoSequence.m_arAudioClip[ iIndex ].length );
		} else if( sfxInfoRuntime.m_iLastIndex >= 0 ) {
			yield return new WaitForSeconds( m_sfxInfoSequence.m_arAudioClip[ sfxInfoRuntime.m_iLastIndex ].length );
		}
		StartCoroutine( playSfxSequence( 0f, _iIndex ) );
	}
}

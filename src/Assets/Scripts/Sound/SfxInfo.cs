using UnityEngine;

// a sound of the game (an asset, loaded with Resources.Load<SfxInfo>): its clips and how they are played
public class SfxInfo : ScriptableObject
{
	public AudioClip[]	m_arAudioClip;
	public Vector2		m_v2Volume		= new Vector2(1.0f, 1.0f);	// random between x and y
	public Vector2		m_v2Pitch		= new Vector2(1.0f, 1.0f);	// random between x and y
	/// <summary>
	/// loops only when a PlaySfxInfoAnimations is given; otherwise played as a one shot
	/// </summary>
	public bool			m_bLoop			= false;
	public bool			m_bOnce			= false;
	public bool			m_bSequence		= false;
	public float		m_fDelay		= 0.0f;
	/// <summary>
	/// in seconds; 0 means no limit
	/// </summary>
	public float		m_fMinInterval	= 0.0f;
	/// <summary>
	/// index into the source array given to iPlayClip
	/// </summary>
	public int			m_iAudioSource	= 0;

	// plays one clip (never the last one again) on _arAudioSource[m_iAudioSource], returns its index or -1
	public int iPlayClip(AudioSource[] _arAudioSource, int _iLastIndex, PlaySfxInfoAnimations _playSfxInfoAnimations = null)
	{
		int iIndex = iChooseClip(_iLastIndex);
		if (iIndex < 0)
		{
			return -1;
		}

		AudioSource audioSource = _arAudioSource[m_iAudioSource];
		AudioClip audioClip = m_arAudioClip[iIndex];
		float fVolume = fRandomVolume();
		audioSource.pitch = fRandomPitch();

		// the loop and the delayed play need the component for their coroutines; without it the
		// clip plays at once
		if (m_bLoop && _playSfxInfoAnimations != null)
		{
			_playSfxInfoAnimations.startDelayLoop(audioSource, audioClip, fVolume, m_fDelay);
		}
		else if (m_fDelay > 0.0f && _playSfxInfoAnimations != null)
		{
			_playSfxInfoAnimations.startdelayPlay(audioSource, audioClip, fVolume, m_fDelay);
		}
		else
		{
			audioSource.PlayOneShot(audioClip, fVolume);
		}
		return iIndex;
	}

	public AudioClip acPlayClipIgnoreLoop(AudioSource _audioSource)
	{
		int iLastIndex = -1;
		return acPlayClipIgnoreLoop(_audioSource, ref iLastIndex, false);
	}

	// plays one clip as a one shot (never the last one again), _bStopBefore stops the source first
	public AudioClip acPlayClipIgnoreLoop(AudioSource _audioSource, ref int _iLastIndex, bool _bStopBefore)
	{
		int iIndex = iChooseClip(_iLastIndex);
		if (iIndex < 0)
		{
			return null;
		}

		if (_bStopBefore)
		{
			_audioSource.Stop();
		}
		_iLastIndex = iIndex;
		playOneShot(_audioSource, m_arAudioClip[iIndex]);
		return m_arAudioClip[iIndex];
	}

	// plays the clip _iSpecificIndex, or else one that is not the last one, returns its index
	public int iPlayClipIgnoreLoop(AudioSource _audioSource, int _iLastIndex, int _iSpecificIndex = -1)
	{
		// _iSpecificIndex >= 0 skips the choice and is taken as it is
		int iIndex = (_iSpecificIndex >= 0) ? _iSpecificIndex : iChooseClip(_iLastIndex);
		if (iIndex < 0)
		{
			return -1;
		}

		playOneShot(_audioSource, m_arAudioClip[iIndex]);
		return iIndex;
	}

	public float setupAudioSource(ref AudioSource _audioSource, bool _bFade)
	{
		int iLastIndex = -1;
		return setupAudioSource(ref _audioSource, _bFade, ref iLastIndex);
	}

	// puts a clip (not the last one again), pitch and volume on the source; with _bFade the volume starts at 0.
	// returns the volume to play at
	public float setupAudioSource(ref AudioSource _audioSource, bool _bFade, ref int _iLastIndex)
	{
		// volume and pitch are set even when there is no clip; the source then keeps its clip
		float fVolume = fRandomVolume();
		int iIndex = iChooseClip(_iLastIndex);
		if (iIndex >= 0)
		{
			_iLastIndex = iIndex;
			_audioSource.clip = m_arAudioClip[iIndex];
		}
		_audioSource.pitch = fRandomPitch();
		_audioSource.volume = _bFade ? 0.0f : fVolume;
		return fVolume;
	}

	private void playOneShot(AudioSource _audioSource, AudioClip _audioClip)
	{
		_audioSource.pitch = fRandomPitch();
		_audioSource.PlayOneShot(_audioClip, fRandomVolume());
	}

	private int iChooseClip(int _iLastIndex)
	{
		if (m_arAudioClip == null || m_arAudioClip.Length == 0)
		{
			return -1;
		}
		if (m_arAudioClip.Length == 1)
		{
			return 0;
		}

		// the int Range leaves out its max, and the pick skips over the last index: 4 clips with
		// last 2 give r in 0..2, 2 becomes 3, so 0, 1 or 3
		int iIndex = Random.Range(0, m_arAudioClip.Length - 1);
		if (_iLastIndex >= 0 && iIndex >= _iLastIndex)
		{
			iIndex++;
		}
		return iIndex;
	}

	private float fRandomVolume()
	{
		return Random.Range(m_v2Volume.x, m_v2Volume.y);
	}

	private float fRandomPitch()
	{
		return Random.Range(m_v2Pitch.x, m_v2Pitch.y);
	}
}

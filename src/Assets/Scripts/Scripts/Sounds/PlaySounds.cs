/*
 * Abstract base for sound components that keeps a pool of AudioSources, each instantiated from the
 * m_goAudioSource prefab as a child of this object. The first pooled source serves one-shots.
 * Loops and break clips take other sources from getFreeSource, which reuses an idle one or grows
 * the pool. Subclasses must call init from Awake before any play method, because every play path
 * reads the list or m_audioSource that init creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public abstract class PlaySounds : MiBehaviour
{
    public GameObject m_goAudioSource;
    protected AudioSource m_audioSource;
    protected List<AudioSource> m_listAudioSource;
    private int m_iInitAmount;

    public bool        m_bDebug;
    /// <summary>
    /// Single source reused by playOneShotBreak, so each break clip cuts off the previous one. It
    /// is cleared when stopped or when getFreeSource hands it out for another use.
    /// </summary>
    private AudioSource m_asBreak;

    protected void init(int _iAmount = 1)
    {
        m_listAudioSource = new List<AudioSource>(_iAmount);
        for(int iAsCount = 0; iAsCount < _iAmount; iAsCount++)
        {
             instantiateAS();
        }

        // Needs at least one source: init(0) leaves the list empty, and this index throws.
        m_audioSource = m_listAudioSource[0];
    }

    private AudioSource instantiateAS()
    {
        GameObject newAudioSource = Instantiate(m_goAudioSource, m_transThis.position, Quaternion.identity) as GameObject;
        newAudioSource.transform.parent = m_transThis;

        AudioSource audioSource = newAudioSource.GetComponent<AudioSource>();
        m_listAudioSource.Add(audioSource);

        return audioSource;
    }  

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so any clip can be picked; the array must
    /// not be empty.
    /// </summary>
    protected void  playRandomSound(AudioClip[] _arClips)
    {
        playOneShot(_arClips[Random.Range(0, _arClips.Length)]);
    }

    protected void playOneShot(AudioClip _clip)
    {
        m_audioSource.PlayOneShot(_clip);
    }

    protected void playOneShot(SfxInfo _sfxInfo)
    {
        _sfxInfo.acPlayClipIgnoreLoop(m_audioSource);
    }
    protected void playOneShotNoRepeat(SfxInfo _sfxInfo, ref int _iLastIndex, int _iSpecificIndex = -1)
    {
        _iLastIndex = _sfxInfo.iPlayClipIgnoreLoop(m_audioSource, _iLastIndex, _iSpecificIndex);
    }

    public void stopBreakClips()
    {
        if(m_asBreak != null)
        {
            m_asBreak.Stop();
            m_asBreak = null;
        }
    }
    protected void playOneShotBreak(SfxInfo _sfxInfo, ref int _iLastIndex)
    {
        if(m_asBreak == null)
        {
            m_asBreak = getFreeSource();
        }

        _sfxInfo.setupAudioSource(ref m_asBreak, false, ref _iLastIndex);
        m_asBreak.loop = false;
        m_asBreak.Play();
    }
    protected AudioSource playLoop(SfxInfo _sfxInfo, bool _bFade = false, float _fDuration = 0)
    {
        AudioSource asSource = getFreeSource();

        _sfxInfo.setupAudioSource(ref asSource, _bFade);

        asSource.loop = true;
        asSource.Play();

        // A non-zero duration stops the source after that many seconds through the coroutine. With
        // 0, the loop runs until the caller stops it, so the caller keeps the returned source.
        if(_fDuration != 0)
            StartCoroutine(stopLoop(asSource, _fDuration));

        return asSource;
    }

    protected AudioSource playLoop(AudioClip _clip, float _fDuration = 0)
    {
        AudioSource asSource = getFreeSource();

        

        asSource.loop = true;
        asSource.clip = _clip;

        asSource.Play();

        if (_fDuration != 0)
            StartCoroutine(stopLoop(asSource, _fDuration));

        return asSource;
    }

    IEnumerator stopLoop(AudioSource _audioSource, float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        _audioSource.Stop();
    }

    /// <summary>
    /// Stops only the first playing source whose clip matches; other sources with the same clip
    /// keep playing.
    /// </summary>
    public void stopLoop(AudioClip _clip)
    {
        for(int i = 0; i < m_listAudioSource.Count; i++)
        {
            if(m_listAudioSource[i].clip == _clip && m_listAudioSource[i].isPlaying)
            {
                m_listAudioSource[i].Stop();
                return;
            }
        }
    }

    AudioSource getFreeSource()
    {
        // Starts at 1 so the one-shot source is never taken for a loop. With init(1), the first
        // request always instantiates a new source.
        for(int audioSourceIndex = 1; audioSourceIndex < m_listAudioSource.Count; audioSourceIndex++)
        {
            AudioSource audioSource = m_listAudioSource[audioSourceIndex];
            if(!audioSource.isPlaying)
            {
                if(audioSource == m_asBreak)
                {
                    m_asBreak = null;
                }
                return m_listAudioSource[audioSourceIndex];
            }
        }
        return instantiateAS();
    }
}

/*
 * Plays a sound when triggered: either a fixed clip or one picked by an SfxInfo, through an
 * AudioSource or with AudioSource.PlayClipAtPoint at this transform's position. Start chooses the
 * AudioSource. With m_b2D set it uses one static source shared by all 2D instances; otherwise it
 * finds or adds a source on this object. m_bPlaying blocks new triggers until a coroutine has
 * waited out the clip length, unless m_bPlayAlways is set. With ducking, the music is lowered
 * first and the sound starts after a delay. After the sound, the music is restored, the follow-up
 * command fires and, if requested, the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class CmdAudioPlay : MiCommand
{
    public AudioSource m_audioSource;
    /// <summary>
    /// Shared by every instance with m_b2D set and created when Start first needs it.
    /// </summary>
    private static AudioSource m_as2D;
    public AudioClip m_audioClip;
    public SfxInfo m_sfxInfo;
    public bool m_bPlayWithoutAudioSource;
    public MiCommand m_miCommandAfterPlay;
    private bool m_bPlaying;
    public bool m_bPlayAlways;
    public bool m_bUnparentAndDestroy;
    public bool m_bDuckMusic;
    public bool m_b2D;
    /// <summary>
    /// Passed by ref to SfxInfo.acPlayClipIgnoreLoop, so whatever it writes carries over to the
    /// next call; starts at -1.
    /// </summary>
    private int m_iLastIndex = -1;

    // mothods ----------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        if (m_b2D)
        {
            // Unity's null check is also true once the shared object has been destroyed, so a new
            // one is made then.
            if (m_as2D == null)
            {
                GameObject gobjNew = new GameObject("MiAudioSource2D");
                m_as2D = gobjNew.AddComponent<AudioSource>();
            }
            m_audioSource = m_as2D;
        }
        else
        {
            // No source is needed here because PlayClipAtPoint creates its own.
            if (!m_bPlayWithoutAudioSource)
            {
                if (m_audioSource == null)
                {
                    m_audioSource = GetComponent<AudioSource>();
                }
                if (m_audioSource == null)
                {
                    m_audioSource = gameObject.AddComponent<AudioSource>();
                }
            }
        }
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        if (m_bUnparentAndDestroy)
        {
            m_transThis.parent = null;
        }

        if (!m_bPlaying || m_bPlayAlways)
        {
            m_bPlaying = true;
            // With ducking, playback moves into playSoundDelayed so the music can lower before the
            // sound starts.
            if (m_bDuckMusic && MiMusic.instance != null)
            {
                StartCoroutine(playSoundDelayed());
            }
            else
            {
                if (m_sfxInfo == null)
                {
                    if (m_audioClip)
                    {
                        if (m_bPlayWithoutAudioSource)
                        {
                            AudioSource.PlayClipAtPoint(m_audioClip, m_transThis.position);
                        }
                        else
                        {
                            m_audioSource.PlayOneShot(m_audioClip);
                        }
                        triggerAfterSound(m_audioClip);
                    }
                }
                else
                {
                    AudioClip acPlayed = m_sfxInfo.acPlayClipIgnoreLoop(m_audioSource, ref m_iLastIndex, false);
                    if (acPlayed != null)
                    {
                        triggerAfterSound(acPlayed);
                    }
                }
            }
        }
    }

    IEnumerator playSoundDelayed()
    {
        MiMusic.instance.duck(true, MiTime.TimeMode.deltaTimeIgnoreTimeScale);

        // Waits the inverse of the duck start speed before playing; for example, a speed of 2
        // gives a 0.5 s wait.
        yield return new WaitForSeconds(1.0f / MiMusic.instance.m_fDuckSpeedStart);

        if (m_sfxInfo == null)
        {
            if (m_audioClip)
            {
                if (m_bPlayWithoutAudioSource)
                {
                    AudioSource.PlayClipAtPoint(m_audioClip, m_transThis.position);
                }
                else
                {
                    m_audioSource.PlayOneShot(m_audioClip);
                }
                triggerAfterSound(m_audioClip);
            }
            else
            {
                // Nothing was played, so no completion coroutine will run; the playing flag and
                // the duck are undone here instead.
                m_bPlaying = false;
                MiMusic.instance.duck(false, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
            }
        }
        else
        {
            AudioClip ac = m_sfxInfo.acPlayClipIgnoreLoop(m_audioSource, ref m_iLastIndex, false);
            if (ac != null)
            {
                triggerAfterSound(ac);
            }
            else
            {
                m_bPlaying = false;
                MiMusic.instance.duck(false, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
            }
        }
    }

    void triggerAfterSound(AudioClip _ac)
    {
        // A completion timer only starts when something must happen after the sound: clearing
        // m_bPlaying, unducking, the follow-up command or the destroy. With only m_bPlayAlways
        // set, none of these apply.
        if (m_bPlayAlways == false ||
            m_bUnparentAndDestroy == true ||
            m_bDuckMusic == true ||
            m_miCommandAfterPlay != null)
        {
            StartCoroutine(triggerAfterSound(_ac.length));
        }
    }

    IEnumerator triggerAfterSound(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);

        m_bPlaying = false;

        if (m_bDuckMusic && MiMusic.instance != null)
        {
            MiMusic.instance.duck(false, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
        }

        if (m_miCommandAfterPlay != null)
        {
            m_miCommandAfterPlay.trigger();
        }

        // Waits a further 0.3 s after the clip length before destroying the object.
        if (m_bUnparentAndDestroy)
        {
            yield return new WaitForSeconds(0.3f);
            Destroy(gameObject);
        }
    }

}

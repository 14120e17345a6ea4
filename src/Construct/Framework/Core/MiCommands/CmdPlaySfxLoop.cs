/*
 * Starts or stops a looping sound on an AudioSource depending on m_bPlay. When the fade curve has
 * at least two keys, a CoroLerp eases the volume in on start and out before stopping.
 */
using UnityEngine;

public class CmdPlaySfxLoop : MiCommand
{
    public AudioSource m_audioSource;
    public SfxInfo m_sfxInfo;
    public float m_fSpeed = 1.0f;
    public bool m_bPlay = true;
    public AnimationCurve m_acFade;

    private CoroLerp m_accl;
    private CoroLerp.delegateLerp m_dLerp;
    private CoroLerp.delegateEnd m_dEnd;
    private bool m_bFade = false;

    protected override void Awake()
    {
        base.Awake();
        // Fading needs a curve with at least two keys; the lerp helper and its callbacks are
        // created once here and reused on every trigger.
        if (m_acFade.keys.Length > 1)
        {
            m_bFade = true;
            m_accl = new CoroLerp();
            m_dLerp = fade;
            m_dEnd = stop;
        }
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        if (m_bPlay)
        {
            // A source that is already playing is left alone, so repeated triggers do not restart
            // the loop.
            if (!m_audioSource.isPlaying)
            {
                m_audioSource.loop = true;
                float fPlayVolume = m_sfxInfo.setupAudioSource(ref m_audioSource, m_bFade);
                m_audioSource.Play();

                if (m_bFade)
                {
                    m_accl.start(this, m_acFade, m_audioSource.volume, fPlayVolume, m_dLerp, null, 1.0f, MiTime.TimeMode.deltaTime);
                }
            }
        }
        else
        {
            // stop the effect
            if (m_audioSource.isPlaying)
            {
                if (m_bFade)
                {
                    // Fades from the current volume to zero and passes stop as the end callback,
                    // so the source stops only once the fade ends.
                    m_accl.start(this, m_acFade, m_audioSource.volume, 0.0f, m_dLerp, m_dEnd, 1.0f, MiTime.TimeMode.deltaTime);
                }
                else
                {
                    stop();
                }
            }
        }
    }

    void fade(float _fT)
    {
        m_audioSource.volume = _fT;
    }

    void stop()
    {
        m_audioSource.Stop();
    }
}

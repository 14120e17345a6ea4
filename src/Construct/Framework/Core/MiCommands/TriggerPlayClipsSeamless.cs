/*
 * Schedules a chain of clips on the DSP clock so each one starts exactly when the previous one's
 * beats end. trigger starts the first clip 0.3 s ahead and hands the next start time down the
 * m_playClipsSeamlesslyNext chain. Each link schedules its own clip and starts a coroutine that
 * fires its follow-up command once that clip should have ended.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class TriggerPlayClipsSeamless : MiCommand
{
    public AudioSource m_audioSource;
    public AudioClip m_audioClip;
    /// <summary> 
    /// the music tempo in beats per minute 
    /// </summary>
    public int m_iBPM = 125;
    /// <summary> 
    /// the number of beats the clip lasts
    /// </summary>
    public int m_iBeats = 4;
    private const float c_fStartDelay = 0.3f;
    public TriggerPlayClipsSeamless m_playClipsSeamlesslyNext;
    public MiCommand m_miCommandAfterPlay;

    public override void trigger(float _fOffset = 0.0f)
    {
        m_audioSource.clip = m_audioClip;
        double dNextEventTime = AudioSettings.dspTime + c_fStartDelay;
        m_audioSource.PlayScheduled(dNextEventTime);

        // Derives clip length from tempo: at 125 BPM and 4 beats, 60/125 × 4 = 1.92 s, so the next
        // clip starts at dspTime + 2.22 s.
        float fLayerLoopLength = (60.0f / m_iBPM) * m_iBeats;
        dNextEventTime += fLayerLoopLength;

        if (m_playClipsSeamlesslyNext != null)
        {
            m_playClipsSeamlesslyNext.triggerByPlayClipsSeamlessly(dNextEventTime, c_fStartDelay + fLayerLoopLength);
        }
        StartCoroutine(triggerAfterSound(c_fStartDelay + fLayerLoopLength));
    }

    public void triggerByPlayClipsSeamlessly(double _dNextEventTime, float _fLastDelay)
    {
        m_audioSource.clip = m_audioClip;
        m_audioSource.PlayScheduled(_dNextEventTime);

        float fLayerLoopLength =  ( 60.0f / m_iBPM ) * m_iBeats ;
        if (m_playClipsSeamlesslyNext != null)
        {
            _dNextEventTime += fLayerLoopLength;
            // The delay passed on accumulates from the start of the chain, so the second link
            // waits 1.92 + 2.22 = 4.14 s before its follow-up fires.
            m_playClipsSeamlesslyNext.triggerByPlayClipsSeamlessly(_dNextEventTime, fLayerLoopLength + _fLastDelay);
        }
        StartCoroutine(triggerAfterSound(fLayerLoopLength + _fLastDelay));
    }

    IEnumerator triggerAfterSound(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);

        if (m_miCommandAfterPlay != null)
        {
            m_miCommandAfterPlay.trigger();
        }
    }
}

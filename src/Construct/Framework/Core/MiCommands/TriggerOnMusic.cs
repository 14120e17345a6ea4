/*
 * Plays an AudioSource clip on trigger and fires beat-timed commands in sync with it. Awake
 * converts each TriggerOnBeat's beat, bar and repeat settings into sample positions within the
 * clip. SyncToAudio polls the playback sample each frame and fires every position passed during
 * the current pass. When the sample position goes backwards, as when a looping clip wraps, it
 * starts a new pass with all flags cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class TriggerOnMusic : MiCommand
{
    public int m_iBPM = 80;
    public int m_iSignature = 4;
    public int m_iBars = 8;
    public AudioSource m_audioSource;

    public TriggerOnBeat[] m_arTriggerOnBeat;

    /// <summary>
    /// One firing point: its sample position, the index of its TriggerOnBeat, and whether it has
    /// fired in the current pass.
    /// </summary>
    public struct SampleIndex
    {
        public int m_iSample;
        public int m_iIndex;
        public bool m_bTriggered;

        public SampleIndex(int _iSample, int _iIndex)
        {
            m_iSample = _iSample;
            m_iIndex = _iIndex;
            m_bTriggered = false;
        }
        public SampleIndex(SampleIndex _SampleIndex, bool _bTriggered)
        {
            m_iSample = _SampleIndex.m_iSample;
            m_iIndex = _SampleIndex.m_iIndex;
            m_bTriggered = _bTriggered;
        }
    }
    List<SampleIndex> m_listSamples;

    // methods --------------------------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
        // Uses integer math: at 80 BPM and 44100 Hz, 60000/80 = 750 ms per beat, and times
        // 44100/1000 that gives 33075 samples; a 4-beat bar is 132300 samples.
        int iSamplesPerBeat = ((60 * 1000) / m_iBPM) * m_audioSource.clip.frequency / 1000;
        int iSamplesPerBar = iSamplesPerBeat * m_iSignature;

        m_listSamples = new List<SampleIndex>(m_arTriggerOnBeat.Length);
        for (int i = 0; i < m_arTriggerOnBeat.Length; i++)
        {
            TriggerOnBeat tob = m_arTriggerOnBeat[i];
            int iAmountOfSamples = (m_iBars / tob.m_iBar) * tob.m_iBarMeasure;
            for (int j = 0; j < iAmountOfSamples; j++)
            {
                // For example, beat 2 of 4 with m_iBar 1 and m_iBarMeasure 1 gives 33075 + j ×
                // 132300, one hit per bar over (8/1) × 1 = 8 bars.
                int iNewSample = ((tob.m_iBeat - 1) * iSamplesPerBar / tob.m_iMeasure) + (j * tob.m_iBar * iSamplesPerBar / tob.m_iBarMeasure);
                m_listSamples.Add(new SampleIndex(iNewSample, i));
            }
        }
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        m_audioSource.Play();
        StartCoroutine(SyncToAudio());
    }

    IEnumerator SyncToAudio() {
        while (true) {
            for (int i = 0; i < m_listSamples.Count; i++)
            {
                // List elements are struct copies, so each entry is replaced whole to change its
                // flag.
                m_listSamples[i] = new SampleIndex(m_listSamples[i], false);
            }

            int iLastTimeSample = m_audioSource.timeSamples;
            while (m_audioSource.timeSamples >= iLastTimeSample) 
            {
                iLastTimeSample = m_audioSource.timeSamples;
                for (int i = 0; i < m_listSamples.Count; i++)
                {
                    if ( ! m_listSamples[i].m_bTriggered ) 
                    {
                        if (iLastTimeSample >= m_listSamples[i].m_iSample )
                        {
                            m_arTriggerOnBeat[m_listSamples[i].m_iIndex].m_miCommand.trigger();
                            m_listSamples[i] = new SampleIndex(m_listSamples[i], true);
                        }
                    }
                }
                yield return 0;
            }
        }
    }
}

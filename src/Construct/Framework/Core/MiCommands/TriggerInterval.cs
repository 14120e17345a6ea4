/*
 * Fires a command repeatedly with a pause between calls, either a set number of times or without
 * end; a finite run then fires an end command once. The pause is either fixed or fixed plus a
 * random extra. In the fixed mode, each wait's lateness is carried into the next wait and passed
 * as the command's offset. m_bRunningCoro stops a second trigger from starting a parallel run, and
 * stop cancels the run.
 */
using UnityEngine;
using System.Collections;

public class TriggerInterval : MiCommand
{
    public bool m_bInfinite = false;
    public int m_iAmount = 10;
    public float m_fDelayBetween = 0.5f;
    public bool m_bRandomOffset = false;
    public Vector2 m_v2RandomOffset = Vector2.zero;
    public MiCommand m_miCommand;
    public MiCommand m_miCommandAtEnd;
    public bool m_bDelayFirstCommand;

    private bool m_bRunningCoro = false;

    public override void Start()
    {
        if (m_bAtStart)
        {
            // Started directly rather than through trigger.
            StartCoroutine(triggerInterval(0.0f));
        }
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        if (!m_bRunningCoro)
        {
            StartCoroutine(triggerInterval(_fOffset));
        }
    }

    public void stop()
    {
        StopAllCoroutines();
        m_bRunningCoro = false;
    }

    IEnumerator triggerInterval(float _fOffset)
    {
        m_bRunningCoro = true;
        int iAmount = m_iAmount;

        if (m_bDelayFirstCommand)
        {
            if (m_bRandomOffset)
            {
                yield return new WaitForSeconds(m_fDelayBetween + Random.Range(m_v2RandomOffset.x, m_v2RandomOffset.y));
            }
            else
            {
                float fStart = Time.time - _fOffset;
                yield return new WaitForSeconds(m_fDelayBetween - _fOffset);
                _fOffset = Time.time - fStart - m_fDelayBetween;
            }
        }

        while (iAmount > 0 || m_bInfinite)
        {
            m_miCommand.trigger(_fOffset);
            iAmount--;

            if (m_bRandomOffset)
            {
                yield return new WaitForSeconds(m_fDelayBetween + Random.Range(m_v2RandomOffset.x, m_v2RandomOffset.y));
            }
            else
            {
                // With a 0.5 s pause and 0.02 s carried in, the wait is 0.48 s; resuming 0.51 s
                // after fStart gives a new offset of 0.01 s.
                float fStart = Time.time - _fOffset;
                yield return new WaitForSeconds(m_fDelayBetween - _fOffset);
                _fOffset = Time.time - fStart - m_fDelayBetween;
            }
        }
        if (m_miCommandAtEnd != null)
        {
            m_miCommandAtEnd.trigger(_fOffset);
        }
        m_bRunningCoro = false;
    }
}

/*
 * Fires a command after m_fDelay seconds. It shortens the wait by the incoming offset and passes
 * the measured lateness on; stop cancels every pending delay.
 */
using UnityEngine;
using System.Collections;

public class TriggerDelay : MiCommand
{
    public string m_strDescription = string.Empty;
    public MiCommand m_miCommand;
    public float m_fDelay = 1.0f;

    public override void trigger(float _fOffset = 0.0f)
    {
        StartCoroutine(delayTrigger(_fOffset));
    }

    IEnumerator delayTrigger(float _fOffset)
    {
        float fStart = Time.time - _fOffset;
        yield return new WaitForSeconds(m_fDelay - _fOffset);
        // For example, a 1.0 s delay with a 0.2 s offset waits 0.8 s; resuming 0.83 s later passes
        // on 0.03 s.
        m_miCommand.trigger(Time.time - fStart - m_fDelay);
    }

    public void stop()
    {
        StopAllCoroutines();
    }
}

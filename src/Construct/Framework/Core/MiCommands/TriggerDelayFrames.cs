/*
 * Fires a command after waiting m_iFrames frames. Each trigger starts its own wait, and the offset
 * is not passed on.
 */
using UnityEngine;
using System.Collections;

public class TriggerDelayFrames : MiCommand
{
    public int m_iFrames = 1;
    public MiCommand m_miCommand;

    public override void trigger(float _fOffset = 0.0f)
    {
        StartCoroutine(delayTrigger());
    }

    IEnumerator delayTrigger()
    {
        int iFrames = 0;
        // With m_iFrames at 0 or less, the loop is skipped and the command fires before
        // StartCoroutine returns.
        while (iFrames < m_iFrames)
        {
            yield return null;
            iFrames++;
        }
        m_miCommand.trigger();
    }
}

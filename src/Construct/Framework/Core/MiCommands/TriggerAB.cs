/*
 * Alternates between two commands on each trigger, starting with A and passing the time offset on.
 */
using UnityEngine;

public class TriggerAB : MiCommand
{
    public MiCommand m_miCommandA;
    public MiCommand m_miCommandB;

    private bool m_bTriggerA = true;

    public override void trigger(float _fOffset = 0.0f)
    {
        if (m_bTriggerA)
        {
            m_miCommandA.trigger(_fOffset);
        }
        else
        {
            m_miCommandB.trigger(_fOffset);
        }
        m_bTriggerA = !m_bTriggerA;
    }
}

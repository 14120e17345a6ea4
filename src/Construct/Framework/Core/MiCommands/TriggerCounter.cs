/*
 * Counts triggers and fires its command once the count reaches m_iCountTarget; with m_bOnlyOnce
 * set, it fires only the first time until reset.
 */
using UnityEngine;

public class TriggerCounter : MiCommand
{
    public int m_iCountTarget = 1;
    public MiCommand m_miCommand;
    public bool m_bOnlyOnce = true;

    private int m_iCount = 0;
    private bool m_bTriggered = false;

    public int iCount
    {
        get { return m_iCount; }
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        // Counted before the once-only check, so iCount keeps rising after firing. For example, a
        // target of 3 fires on the third call and, without m_bOnlyOnce, on every later call too.
        m_iCount++;

        if (m_bTriggered && m_bOnlyOnce) return;

        if (m_iCount >= m_iCountTarget)
        {
            m_miCommand.trigger(_fOffset);
            m_bTriggered = true;
        }
    }

    public void reset()
    {
        m_bTriggered = false;
        m_iCount = 0;
    }

    public void decrease()
    {
        m_iCount--;
    }
}

/*
 * Fires one command from an array per trigger. Commands go in order once, in order looping, or at
 * random without repeating the previous pick.
 */
using UnityEngine;

public class TriggerArray : MiCommand
{
    public MiCommand[] m_arMiCommands;
    public bool m_bLoop = false;
    public bool m_bRandom = false;

    private int m_iCurrentCommand = -1;

    public override void trigger(float _fOffset = 0.0f)
    {
        if (m_bRandom)
        {
            int iRandom = Random.Range(0, m_arMiCommands.Length);
            if (iRandom == m_iCurrentCommand)
                m_iCurrentCommand = (iRandom + 1) % m_arMiCommands.Length;
            else
                m_iCurrentCommand = iRandom;
        }
        else if (m_bLoop)
        {
            m_iCurrentCommand = (m_iCurrentCommand + 1) % m_arMiCommands.Length;
        }
        else
        {
            m_iCurrentCommand++;
        }

        // Without looping, the index keeps growing past the end, so later triggers do nothing
        // until resetTriggerToZero.
        if (m_iCurrentCommand < m_arMiCommands.Length)
            m_arMiCommands[m_iCurrentCommand].trigger(_fOffset);
    }

    public void resetTriggerToZero()
    {
        m_iCurrentCommand = -1;
    }
}

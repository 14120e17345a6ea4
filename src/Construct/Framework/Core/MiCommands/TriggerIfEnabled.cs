/*
 * Forwards a trigger to its command only while this component is enabled.
 */
using UnityEngine;

public class TriggerIfEnabled : MiCommand
{
    public MiCommand m_miCommand;

    public override void trigger(float _fOffset = 0.0f)
    {
        if (enabled)
        {
            m_miCommand.trigger(_fOffset);
        }
    }
}

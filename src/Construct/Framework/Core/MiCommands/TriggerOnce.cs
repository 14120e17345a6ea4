/*
 * Fires its command on the first trigger only, passing the offset on; later triggers are ignored.
 */
using UnityEngine;

public class TriggerOnce : MiCommand
{
    public string m_strDescription = string.Empty;
    public MiCommand m_miCommand;

    private bool m_bTriggered = false;

    public override void trigger(float _fOffset = 0.0f)
    {
        if (m_bTriggered)
        {
            return;
        }
        m_bTriggered = true;
        m_miCommand.trigger(_fOffset);
    }
}

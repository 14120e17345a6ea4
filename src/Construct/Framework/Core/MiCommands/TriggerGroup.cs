/*
 * Fires every command in the array in order, passing this command's collider and the time offset.
 */
using UnityEngine;

public class TriggerGroup : MiCommand
{
    public string m_strDescription = string.Empty;
    public MiCommand[] m_arMiCommands;

    public override void trigger(float _fOffset = 0.0f)
    {
        for (int i = 0; i < m_arMiCommands.Length; i++)
        {
            m_arMiCommands[i].trigger(m_collider, _fOffset);
        }
    }
}

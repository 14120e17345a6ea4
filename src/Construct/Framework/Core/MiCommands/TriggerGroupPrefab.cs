/*
 * Works like TriggerGroup but fires the commands in m_arMiCommandsPrefab first, then those in the
 * inherited array.
 */
using UnityEngine;

public class TriggerGroupPrefab : TriggerGroup
{
    public MiCommand[] m_arMiCommandsPrefab;

    public override void trigger(float _fOffset = 0.0f)
    {
        for (int i = 0; i < m_arMiCommandsPrefab.Length; i++)
        {
            m_arMiCommandsPrefab[i].trigger(m_collider, _fOffset);
        }
        for (int i = 0; i < m_arMiCommands.Length; i++)
        {
            m_arMiCommands[i].trigger(m_collider, _fOffset);
        }
    }
}

/*
 * Reparents a transform on trigger, then sets its local position, rotation and scale.
 */
using UnityEngine;

public class CmdSetParent : MiCommand
{
    public Transform m_transChild;
    public Transform m_transParentTo;
    public Vector3 m_v3LocalPos = Vector3.zero;
    public Vector3 m_v3LocalRotation = Vector3.zero;
    public Vector3 m_v3LocalScale = Vector3.one;

    public override void trigger(float _fOffset = 0.0f)
    {
        m_transChild.parent = m_transParentTo;
        // These are set after reparenting, so they are relative to the new parent, or world values
        // when the parent is null.
        m_transChild.localPosition = m_v3LocalPos;
        m_transChild.localRotation = Quaternion.Euler(m_v3LocalRotation);
        m_transChild.localScale = m_v3LocalScale;
    }
}

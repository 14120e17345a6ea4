/*
 * Moves a transform on trigger, either onto a target transform's world pose or to a fixed position
 * and Euler rotation in world or local space.
 */
using UnityEngine;

public class CmdSetPos : MiCommand
{
    public Transform m_transToTeleport;
    public Transform m_transTarget;
    public Vector3 m_v3Pos;
    public Vector3 m_v3Rot;
    public bool m_bLocal;

    public override void trigger(float _fOffset = 0.0f)
    {
        if (m_transToTeleport == null)
        {
            // Falls back to this command's own transform; the choice is stored, so the fallback is
            // made only once.
            m_transToTeleport = m_transThis;
        }
        if (m_transTarget != null)
        {
            m_transToTeleport.position = m_transTarget.position;
            m_transToTeleport.rotation = m_transTarget.rotation;
        }
        else if (!m_bLocal)
        {
            m_transToTeleport.position = m_v3Pos;
            m_transToTeleport.rotation = Quaternion.Euler(m_v3Rot);
        }
        else
        {
            m_transToTeleport.localPosition = m_v3Pos;
            m_transToTeleport.localRotation = Quaternion.Euler(m_v3Rot);
        }
    }
}

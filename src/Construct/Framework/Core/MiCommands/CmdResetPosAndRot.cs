/*
 * Records the world position and rotation of each listed transform in Awake and restores them
 * every time it is triggered.
 */
using UnityEngine;

public class CmdResetPosAndRot : MiCommand
{
    public Transform[] m_arTrans;
    private Vector3[] m_arV3Pos;
    private Quaternion[] m_arQuat;

    protected override void Awake()
    {
        base.Awake();
        // The saved arrays are sized from m_arTrans once, so the list must keep its length after
        // Awake.
        m_arV3Pos = new Vector3[m_arTrans.Length];
        m_arQuat = new Quaternion[m_arTrans.Length];
        for (int i = 0; i < m_arTrans.Length; i++)
        {
            m_arV3Pos[i] = m_arTrans[i].position;
            m_arQuat[i] = m_arTrans[i].rotation;
        }
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        for (int i = 0; i < m_arTrans.Length; i++)
        {
            m_arTrans[i].position = m_arV3Pos[i];
            m_arTrans[i].rotation = m_arQuat[i];
        }
    }
}

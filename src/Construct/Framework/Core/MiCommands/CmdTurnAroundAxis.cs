/*
 * Spins this transform around a local axis at m_fSpeed degrees per second while the component is
 * enabled, and pauses while no camera sees it.
 */
using UnityEngine;

public class CmdTurnAroundAxis : MiCommand
{
    public Vector3 m_v3Axis = Vector3.up;
    public float m_fSpeed = 100.0f;
    public bool m_bRandomRotationAtStart;

    private bool m_bRunning;

    protected override void Awake()
    {
        base.Awake();
        if (m_bAtStart)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
        // m_bRunning records whether rotation was requested, so becoming visible again resumes
        // only a command that was started.
        m_bRunning = enabled;
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        if (m_bRandomRotationAtStart)
        {
            // Adds a random turn of 0 to 360 degrees before spinning starts.
            m_transThis.Rotate(m_v3Axis, Random.value * 360.0f, Space.Self);
        }
        enabled = true;
        m_bRunning = true;
    }

    void Update()
    {
        m_transThis.Rotate(m_v3Axis, m_fSpeed * Time.deltaTime, Space.Self);
    }

    void OnBecameVisible()
    {
        if (m_bRunning)
        {
            enabled = true;
        }
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}

/*
 * Launches a rigidbody toward a target on trigger. It picks an end point, optionally scattered
 * around the target on the horizontal plane, and turns this transform to face it. It then sets the
 * body's velocity from the MiMath helper that m_eMode selects.
 */
using UnityEngine;

public class CmdThrowObject : MiCommand
{
    public enum Mode
    {
        UseSpeed = 0,
        UseTime
    }
    public Mode m_eMode = Mode.UseSpeed;
    public Transform m_transTarget;
    public float m_fThrowSpeed = 5.0f;
    public float m_fThrowTime = 2.0f;
    public GameObject m_gobjToThrow;
    public bool m_bPositionVariation = false;
    public float m_fRandomRange = 5.0f;

    private Vector3 m_v3TargetPos;
    /// <summary>
    /// The end point used by the last throw, including any random scatter.
    /// </summary>
    public Vector3 v3TargetPos
    {
        get { return m_v3TargetPos; }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        // The throw starts from this command's position, not from the thrown object's position.
        Vector3 v3ToThrowStart = m_transThis.position;
        Vector3 v3End = m_transTarget.position;
        if (m_bPositionVariation)
        {
            // Picks a point inside the unit circle scaled by 1 to m_fRandomRange; its x and y
            // offset world x and z, so the target height is kept.
            Vector2 v2RandomOffset = Random.insideUnitCircle * Random.Range(1.0f, m_fRandomRange);
            v3End = new Vector3(v3End.x + v2RandomOffset.x, v3End.y, v3End.z + v2RandomOffset.y);
        }
        m_v3TargetPos = v3End;
        Vector3 v3StartToEnd = (v3End - v3ToThrowStart);

        m_transThis.rotation = Quaternion.LookRotation(v3StartToEnd);

        Rigidbody rigidbody = m_gobjToThrow.GetComponent<Rigidbody>();
        // Existing motion is cleared so the VelocityChange impulse below becomes the whole launch
        // velocity.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        switch (m_eMode)
        {
            case Mode.UseSpeed:
                rigidbody.AddForce(MiMath.v3ThrowVelocitySpeed(v3ToThrowStart, v3End, m_fThrowSpeed), ForceMode.VelocityChange);
                break;
            case Mode.UseTime:
                rigidbody.AddForce(MiMath.v3ThrowVelocityTime(v3ToThrowStart, v3End, m_fThrowTime), ForceMode.VelocityChange);
                break;
            default:
                break;
        }
    }
}

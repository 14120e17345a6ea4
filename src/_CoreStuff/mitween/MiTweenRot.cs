/*
 * Tweens local rotation by slerping between quaternions built from the euler start and end. They
 * are built in Awake and rebuilt by updateEditor; setStart and setEnd change only the euler
 * fields.
 */
using UnityEngine;

public class MiTweenRot : MiTween {

	public Transform m_transSpeedRef;

	
	private Quaternion m_quatStart, m_quatEnd;
	/// <summary>
	/// Divides the speed-mode rate; stays 1 unless m_transSpeedRef is set, then it is the world
	/// distance to that transform.
	/// </summary>
	private float m_fDisToRotPoint = 1;

	protected override void Awake() {
		base.Awake();
		m_quatStart = Quaternion.Euler(m_v3Start);
		m_quatEnd 	= Quaternion.Euler(m_v3End);

		if (m_transSpeedRef != null) {
			m_fDisToRotPoint	= Vector3.Distance(m_transThis.position, m_transSpeedRef.position);
		}
	}
	public override void updateEditor(float _fCurrentTime) {
		m_quatStart = Quaternion.Euler(m_v3Start);
		m_quatEnd 	= Quaternion.Euler(m_v3End);

		float _fCurveLength = m_acIn[m_acIn.length - 1].time;

		tween(m_acIn.Evaluate(Mathf.InverseLerp(0f, _fCurveLength, _fCurrentTime)));
	}
	protected override void tween(float _fValue) {
		m_transThis.localRotation = Quaternion.Slerp(m_quatStart, m_quatEnd, _fValue);
	}
	protected override float fCalcSpeed(float _fSpeed, float _fCurveLength, Vector3 _v3Start, Vector3 _v3End) {
		// Sums per-axis shortest angle differences, so 350 to 10 degrees counts as 20: speed 45
		// over 90 degrees with curve length 1 gives 0.5 units per second, halved again if
		// m_transSpeedRef is 2 away.
		float _fDistance =	Mathf.Abs(Mathf.DeltaAngle(_v3Start.x, _v3End.x)) +
							Mathf.Abs(Mathf.DeltaAngle(_v3Start.y, _v3End.y)) +
							Mathf.Abs(Mathf.DeltaAngle(_v3Start.z, _v3End.z));
		return _fSpeed / Mathf.Abs(_fDistance) * _fCurveLength / m_fDisToRotPoint;
	}

	/* Sets the start at current rotation. */
	public override void setStart() {
		m_v3Start = transform.localRotation.eulerAngles;
	}
	/* Moves the object to the start rotation. */
	public override void goStart() {
		transform.localRotation = Quaternion.Euler(m_v3Start);
	}
	/* Sets the end at current rotation. */
	public override void setEnd() {
		m_v3End = transform.localRotation.eulerAngles;
	}
	/* Moves the object to the end rotation. */
	public override void goEnd() {
		transform.localRotation = Quaternion.Euler(m_v3End);
	}
}

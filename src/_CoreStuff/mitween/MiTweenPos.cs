using UnityEngine;

public class MiTweenPos : MiTween {

	/// <summary>
	/// The lerp is unclamped, so 1.2 moves 20% past m_v3End and -0.5 lands halfway back beyond
	/// m_v3Start.
	/// </summary>
	protected override void tween(float _fValue) {
		m_transThis.localPosition = MiMath.v3LerpNoClamp(m_v3Start, m_v3End, _fValue);
	}

	/* Sets the start at current position. */
	public override void setStart() {
		// Local position is relative to the parent.
		m_v3Start = transform.localPosition;
	}
	/* Moves the object to the start position. */
	public override void goStart() {
		transform.localPosition = m_v3Start;
	}

	/* Sets the end at current position. */
	public override void setEnd() {
		m_v3End = transform.localPosition;
	}
	/* Moves the object to the end position. */
	public override void goEnd() {
		transform.localPosition = m_v3End;
	}
}

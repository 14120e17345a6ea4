using UnityEngine;

public class MiTweenScale : MiTween {

	/// <summary>
	/// The lerp is unclamped, so 1.5 scales 50% beyond m_v3End, which allows overshoot curves.
	/// </summary>
	protected override void tween(float _fValue) {
		m_transThis.localScale = MiMath.v3LerpNoClamp(m_v3Start, m_v3End, _fValue);
	}

	/* Sets the start at current scale. */
	public override void setStart() {
		// Local scale is relative to the parent.
		m_v3Start = transform.localScale;
	}
	/* Moves the object to the start scale. */
	public override void goStart() {
		transform.localScale = m_v3Start;
	}

	/* Sets the end at current scale. */
	public override void setEnd() {
		m_v3End = transform.localScale;
	}
	/* Moves the object to the end scale. */
	public override void goEnd() {
		transform.localScale = m_v3End;
	}
}

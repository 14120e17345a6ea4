/*
 * Records one value of m_transThis in Awake, chosen by m_eMode, and writes it back in every
 * LateUpdate, undoing changes made to it during Update.
 */
using UnityEngine;

public class TransLock : MiBehaviour
{
	public Mode m_eMode;

	public enum Mode
	{
		position,
		rotation,
		scale
	}
	Quaternion m_quatRotation;
	/// <summary>
	/// Holds position or scale; m_eMode must stay fixed after Awake.
	/// </summary>
	Vector3 v3PosOrScale;

	protected override void Awake()
	{
		base.Awake();
		switch(m_eMode)
		{
			case Mode.position:
				v3PosOrScale = m_transThis.position;
				break;
			case Mode.rotation:
				m_quatRotation = m_transThis.rotation;
				break;
			case Mode.scale:
				v3PosOrScale = m_transThis.localScale;
				break;
		}
	}
	
	void LateUpdate ()
	{
		switch(m_eMode)
		{
			case Mode.position:
				m_transThis.position = v3PosOrScale;
			break;
			case Mode.rotation:
				m_transThis.rotation = m_quatRotation;
			break;
			case Mode.scale:
				m_transThis.localScale = v3PosOrScale;
			break;
		}
	}
}

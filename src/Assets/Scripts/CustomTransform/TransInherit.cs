/*
 * Each frame copies one value from m_transParent onto m_transThis, chosen by m_eMode: world
 * position, world rotation, or local scale.
 */
using UnityEngine;

public class TransInherit : MiBehaviour
{
	public Transform m_transParent;
	public Mode m_eMode;

	public enum Mode
	{
		position,
		rotation,
		scale
	}

	protected override void Awake()
	{
		base.Awake();
	}
	
	// Update is called once per frame
	void Update () {
		switch(m_eMode)
		{
			case Mode.position:
				m_transThis.position = m_transParent.position;
				break;
			case Mode.rotation:
				m_transThis.rotation = m_transParent.rotation;
				break;
			case Mode.scale:
				// Scale copies localScale, not world scale.
				m_transThis.localScale = m_transParent.localScale;
				break;
		}
	}
}

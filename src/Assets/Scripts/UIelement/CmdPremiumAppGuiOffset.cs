/*
 * On trigger, shifts this transform by m_v2Offset when the premium flag is set; repeated triggers
 * add up.
 */
using UnityEngine;

public class CmdPremiumAppGuiOffset : MiCommand
{	
    public Vector2 m_v2Offset;
	public override void trigger(float _fOffset)
	{
		if(GameState.Instance.m_bPremiumApp) m_transThis.localPosition += new Vector3(m_v2Offset.x, m_v2Offset.y, 0f);
	}	
}

/*
 * Forwards its trigger to the level-up popup's okay handler and ignores the offset.
 */
using UnityEngine;

public class CmdMenuPopupLevelUpContinue : MiCommand
{
	public MenuPopupLevelUp m_MenuLevelUp;
	
	public override void trigger(float _fOffset)
	{
		m_MenuLevelUp.onSelectOkay();
	}
}

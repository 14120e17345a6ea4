/*
 * Opens the change-flag popup over this one, passing changeFlag, which only logs a message, as its
 * last callback.
 */
using UnityEngine;

public class MenuPopupFlag : MenuPopup {
	public void onSelectChangeFlag()
	{
		MenuHandler.instance.m_menuPopupChangeFlag.showPopup(MenuHandler.State.MenuPopupChangeFlag, MenuTransition.Forward, this, string.Empty, null, changeFlag);
	}

	private void changeFlag()
	{
		Debug.Log("Flag changed!");
	}
}

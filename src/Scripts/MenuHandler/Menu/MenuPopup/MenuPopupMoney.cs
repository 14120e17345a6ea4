/*
 * Popup that grants fixed amounts of currency without any payment: 10000 pearls or 10 premium per
 * tap. It saves, refreshes the open shop, then closes with the action given to setCloseAction.
 */
using UnityEngine;

public class MenuPopupMoney : MenuPopup {

	private System.Action m_actionClose;

	#region public

	public void onSelectBuyPearls()
	{
		if (CurrentMenuState == MenuState.Active)
		{
			GameState.Instance.m_iPearls += 10000;
			GameState.save(false);

			// The shop list is refreshed only while that popup is not Inactive, so visible prices
			// and affordability update at once.
			if (MenuPopupShop.instance.CurrentMenuState != MenuBase.MenuState.Inactive)
			{
				MenuPopupShop.instance.refreshItemSelection(MenuPopupShop.CurrentCategory);
			}
			
			
			closePopup(m_actionClose);
		}
	}
	
	public void onSelectBuyPremium()
	{
		if (CurrentMenuState == MenuState.Active)
		{
			GameState.Instance.m_iPremium += 10;
			GameState.save(false);

			MenuHandler.instance.m_menuMain.refreshPremium();

			if (MenuPopupShop.instance.CurrentMenuState != MenuBase.MenuState.Inactive)
			{
				MenuPopupShop.instance.refreshItemSelection(MenuPopupShop.CurrentCategory);
			}

			closePopup(m_actionClose);
		}
    }

	/// <summary>
	/// The action stays set for every later close until it is replaced.
	/// </summary>
	public void setCloseAction(System.Action _actionClose)
	{
		m_actionClose = _actionClose;
	}
	#endregion

}

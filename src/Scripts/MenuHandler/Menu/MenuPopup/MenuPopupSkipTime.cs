/*
 * Skips an upgrade's remaining time for one premium unit, whatever the upgrade's price.
 */
using UnityEngine;

public class MenuPopupSkipTime : MenuPopupUpgrade {

	#region public
	public override void onSelectPremium()
	{
		if (CurrentMenuState == MenuState.Active)
		{
			// With 3 premium the balance drops to 2 and the upgrade finishes at once. With 0 the
			// money popup opens.
			if (GameState.Instance.m_iPremium > 0)
			{
				GameState.Instance.m_iPremium--;
				MenuHandler.instance.m_menuMain.refreshPremium();
				m_shopUpgradeObject.finishUpgrading();
			}
			else
			{
				MenuHandler.instance.m_menuPopupMoney.showPopup(MenuHandler.State.MenuPopupMoney, MenuTransition.Forward, this, "Not enough Premium!");
			}
		}
	}

	#endregion private

}

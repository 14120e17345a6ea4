/*
 * Shows the choice between paying for an area upgrade with pearls or with premium.
 * showPopupUpgrade must store the upgrade object before the popup shows, because both buy handlers
 * read its prices from it.
 */
using UnityEngine;

public class MenuPopupUpgrade : MenuPopup {

	protected AreaUpgradeObject m_shopUpgradeObject;

	#region public

	public void showPopupUpgrade(MenuHandler.State _eNextState, MenuTransition _eMenuTransition, MenuBase _parentMenu, AreaUpgradeObject _shopUpgrade, string _strMessage = "")
	{
		m_shopUpgradeObject = _shopUpgrade;
		showPopup(_eNextState, _eMenuTransition, _parentMenu, _strMessage);
	}

	public virtual void onSelectPearls()
	{
		if (CurrentMenuState == MenuState.Active)
		{
			// Only a higher price blocks buying; a price equal to the balance is enough.
			if (m_shopUpgradeObject.m_areaUpgrade.iGetPricePearls() > GameState.Instance.m_iPearls)
			{
				MenuHandler.instance.m_menuPopupMoney.showPopup(MenuHandler.State.MenuPopupMoney, MenuTransition.Forward, this, "Not enough Pearls!");
			}
			else
			{
				// The false flag selects payment in pearls; the premium handler passes true. The
				// popup closes after buying with no close callback.
				MenuAreaUpgrade.instance.buyUpgrade(m_shopUpgradeObject, false);

				closePopup(null);
			}
		}
	}
	
	public virtual void onSelectPremium()
	{
		if (CurrentMenuState == MenuState.Active)
		{
			if (m_shopUpgradeObject.m_areaUpgrade.iGetPricePremium() > GameState.Instance.m_iPremium)
			{
				MenuHandler.instance.m_menuPopupMoney.showPopup(MenuHandler.State.MenuPopupMoney, MenuTransition.Forward, this, "Not enough Premium!");
			}
			else
			{
				MenuAreaUpgrade.instance.buyUpgrade(m_shopUpgradeObject, true);

				closePopup(null);
			}
		}
	}
	#endregion private
}

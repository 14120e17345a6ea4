/*
 * Pays for a barrel refresh with premium currency and confirms it through onSelectYes. During the
 * refresh tutorial the refresh is free. When premium is short, the player is sent to the premium
 * shop, or shown a message in the premium app.
 */
using UnityEngine;

public class MenuPopupRefreshBarrels : MenuPopup {

	#region privateVars
	private MenuHandler m_MenuHandler;
	#endregion

	#region inspector vars
	[SerializeField]
	public int m_iPriceRefreshBarrels = 20;
	#endregion


	#region MonoBehaviour
	protected override void Start()
	{
		base.Start();
		m_MenuHandler = MenuHandler.instance;
	}
	#endregion

	#region public
	public void onRefreshBarrels()
	{
		// Ignored during menu transitions or when this popup is not Active.
		if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
		{
			if (MenuHandler.m_bRefreshTutorial) 
			{
				onSelectYes();
			}
			else
			{
				// With a price of 20, a balance of 25 becomes 5 and the refresh goes ahead. A
				// balance of 15 changes nothing and leads to the shortage branch.
				if (GameState.Instance.m_iPremium >= m_iPriceRefreshBarrels)
				{
					GameState.Instance.m_iPremium -= m_iPriceRefreshBarrels;
					m_MenuHandler.m_menuMain.refreshPremium();

					// The purchase is reported after the balance is lowered and before onSelectYes
					// confirms it.
					MiSingleton<ParseCommunicator>.instance.shopRefreshBarrelBonusBuy();

					onSelectYes();
				}
				else
				{
					if(GameState.Instance.m_bPremiumApp == false)
					{
						m_MenuHandler.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuTransition.Forward, this, string.Empty);
					}
					else
					{
						MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuTransition.Forward, this, string.Format(Localization.instance.Get(LocaText.Str.label_message_premium.ToString()), GameState.Instance.m_iPremium, m_iPriceRefreshBarrels));
					}
				}
			}
		}
	}
	#endregion

}

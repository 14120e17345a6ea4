using UnityEngine;

// ################################################################################

/// <summary>
/// Shop item object.
/// Handles the ShopItemObject visualization and actions.
/// </summary>
public class ShopItemObject : ShopItemObjectBase
{
	/// <summary>
	/// The label with the premium currency amount.
	/// </summary>
	public UILabel m_uiLabelPremium;
	/// <summary>
	/// The sprite containing the thumbnail of the shop item.
	/// </summary>
	public UISprite m_uiSpriteThumbnail;
	/// <summary>
	/// The sprite's default scale.
	/// </summary>
	protected Vector3 m_v3DefaultScale;
	
	/// <summary>
	/// Button to select an already purchased item.
	/// </summary>
	public UIButton m_uiButtonEquip;
	/// <summary>
	/// Buy item button gameobject.
	/// </summary>
	public GameObject m_gobjButtonBuy;
	
	/// <summary>
	/// The background sprite.
	/// </summary>
	public UISprite m_uiSpriteBackground;
	/// <summary>
	/// The selected sprite.
	/// </summary>
	public UISprite m_uiSpriteSelected;
	
	/// <summary>
	/// Selected sprite's name.
	/// </summary>
	public string m_strSelectedName;
	/// <summary>
	/// Deselected sprite's name.
	/// </summary>
	public string m_strDeselectedName;
	
	/// <summary>
	/// Background tints applied by selectObject and deselectObject.
	/// </summary>
	public Color m_colorSelected;
	public Color m_colorDeselected;
	
	/// <summary>
	/// Special sprite that shows a special item like booster characters.
	/// </summary>
	public UISprite m_uiSpriteSpecial;
	
	/// <summary>
	/// Init the ShopItemObject with a given item and the parent menu.
	/// </summary>
	/// <param name="_shopItem">A shop item, all the information for this object</param>
	/// <param name="_parentMenu">The parent menu this object is in.</param>
	public override void init( ShopItem _shopItem, MenuBase _parentMenu)
	{
		// The base init resets the item state to locked.
		base.init( _shopItem, _parentMenu);
		
		// Captured once here, so refreshItem can restore the thumbnail scale on every refresh.
		m_v3DefaultScale = m_uiSpriteThumbnail.cachedTransform.localScale;
	}
	
	/// <summary>
	/// Refresh the visualization of this object.
	/// </summary>
	public override void refreshItem()
	{
		base.refreshItem();
		
		// The selection look is cleared on every refresh. Callers reselect afterwards if needed.
		deselectObject();
		
		// Both buttons start hidden. The switch below shows at most one, and a locked item keeps
		// both hidden.
		m_uiButtonEquip.isEnabled = false;
		m_gobjButtonBuy.gameObject.SetActive(false);
		
		// don't show the price for the characters, they are mostly bought with fb credits
		if( m_shopItem.m_eCategory == ShopItemHandler.Category.Characters)
		{
			m_uiLabelPremium.text = "Info";
		}
		else
		{
			m_uiLabelPremium.text = m_shopItem.m_iPricePremium.ToString() + "<prem>";
		}

		// depending on the state: show the right button & background
		switch( m_shopItem.CurrentState)
		{
			// item is locked, so just hide the buttons
			case( ShopItem.State.locked):
				break;

			// you can buy it, so show the buy button
			// (exception: non consumables can be bought too, even if you have some)
			default:
				switch( m_shopItem.m_eType)
				{
					// non consumable: mostly boosters (double points, strong mouth)
					case( ShopItem.Type.NonConsumable):
						m_gobjButtonBuy.gameObject.SetActive( true);
						break;
					
					// consumables, mostly skins
					default:
						// user has already the item? Then show the equip button
						if( GameState.Instance.m_listShopItemAmountLists[(int)m_shopItem.m_eItemID] > 0)
						{
							m_uiButtonEquip.isEnabled = true;
						}
						else	// buy the item if he has nothing yet
						{
							m_gobjButtonBuy.gameObject.SetActive( true);                        
						}
						break;
				}
				break;
		}
		
		// Fill booster to shows which character can be boosted
		// most of the time its the same fill, but sometimes it's changing
		if( m_shopItem.m_eCategory == ShopItemHandler.Category.Characters)
		{
			m_uiSpriteSpecial.gameObject.SetActive( true);
			
			// if you have a character, it should be green in all cases (except for all of the single characters)
			m_uiSpriteSpecial.color = MenuHandler.instance.m_menuMain.m_colorBooster;
			
			// the premium app uses other booster sprites
			bool	bPremiumApp = GameState.Instance.m_bPremiumApp;
			
			// set sprite
			switch( m_shopItem.m_eItemID)
			{
				// finny has no booster
				case( ShopItem.ItemID.CharacterFinny):
					m_uiSpriteSpecial.gameObject.SetActive( false);
					break;
				
				// hippo booster, or the leah booster in the premium app
				case( ShopItem.ItemID.CharacterHippo):
					if( !bPremiumApp)
					{
						m_uiSpriteSpecial.spriteName = MenuHandler.instance.m_menuMain.m_strHippoBooster;
					}
					else
					{
						m_uiSpriteSpecial.spriteName = MenuHandler.instance.m_menuMain.m_strLeahBooster;
					}
					break;
				
				// leah has no booster in the premium app
				case( ShopItem.ItemID.CharacterLeah):
					if( !bPremiumApp)
					{
						m_uiSpriteSpecial.spriteName = MenuHandler.instance.m_menuMain.m_strLeahBooster;
					}
					else
					{
						m_uiSpriteSpecial.gameObject.SetActive( false);
					}
					break;
				
				// monkey booster, or the hippo booster in the premium app
				case( ShopItem.ItemID.CharacterMonkey):
					if( !bPremiumApp)
					{
						m_uiSpriteSpecial.spriteName = MenuHandler.instance.m_menuMain.m_strMonkeyBooster;
					}
					else
					{
						m_uiSpriteSpecial.spriteName = MenuHandler.instance.m_menuMain.m_strHippoBooster;
					}
					break;
				
				// hippo and monkey bundle
				case( ShopItem.ItemID.CharacterBundleHippoMonkey):
					// without the premium app this item doesn't make any sense
					if( !bPremiumApp)
					{
						// Hides the whole shop entry, not just the booster sprite.
						gameObject.SetActive( false);
					}
					// in the premium app the item shows only if you have it not yet
					else
					{
						// The bundle stays visible only while the amount at list index 142 is
						// zero.
						if( GameState.Instance.m_listShopItemAmountLists[ 142] > 0)
						{
							gameObject.SetActive( false);
						}
						else
						{
							gameObject.SetActive( true);
						}
					}
					break;
			}
		}
		else
		{
			// Non-character items never show the booster sprite.
			m_uiSpriteSpecial.gameObject.SetActive( false);
		}
		
		// Thumbnail and scale are set last, after any changes to the entry's visibility.
		m_uiSpriteThumbnail.spriteName = m_shopItem.m_strThumbnail;
		m_uiSpriteThumbnail.cachedTransform.localScale = m_v3DefaultScale;
	}
		
	/// <summary>
	/// If one wants to buy the item, start the buy process.
	/// </summary>
	public override void onSelectBuy()
	{
		// Taps are ignored unless the parent menu is fully active.
		if( m_parentMenu.CurrentMenuState == MenuBase.MenuState.Active)
		{
			// item is bought and can be equipped
			if( m_shopItem.CurrentState == ShopItem.State.purchased &&
				m_shopItem.m_eType == ShopItem.Type.NonConsumable)
			{
				// A purchased non-consumable goes to equipping before the category check, even if
				// it is a premium item.
				MenuPopupShop.instance.equipItem( m_shopItem, this);
			}
			// premium items are bought in the overlay popup on top of the premium shop
			else if( m_shopItem.m_eCategory == ShopItemHandler.Category.Premium)
			{
				MenuHandler.instance.m_menuPopupItemBuyOverlay.showPopupItem( MenuHandler.State.MenuPopupItemBuyOverlay, MenuBase.MenuTransition.Forward, MenuHandler.instance.m_menuPopupShopPremium, m_shopItem, string.Empty, true);
			}
			// show buy item popup
			else if( MiSingleton<InApp>.instance.m_bReceivedProducts)
			{
				MenuHandler.instance.m_menuPopupItemBuy.showPopupItem( MenuHandler.State.MenuPopupItemBuy, MenuBase.MenuTransition.Forward, MenuHandler.instance.m_menuShop, m_shopItem, string.Empty, false);
			}
			else
			{
				MenuHandler.instance.m_menuPopupMessage.showPopup( MenuHandler.State.MenuPopupMessage, MenuBase.MenuTransition.Forward, MenuHandler.instance.m_menuShop, Localization.instance.Get( "label_fb_generic_error"), null, null, true, null);
			}
		}
	}
	
	// ################################################################################
	
	/// <summary>
	/// Select this item visually.
	/// </summary>
	public override void selectObject()
	{
		m_uiSpriteSelected.enabled = true;
		m_uiSpriteBackground.color = m_colorSelected;
	}
	
	/// <summary>
	/// Deselect this item visually.
	/// </summary>
	public override void deselectObject()
	{
		m_uiSpriteSelected.enabled = false;
		m_uiSpriteBackground.color = m_colorDeselected;
	}
}

/*
 * Secondary shop popup that lists the items of the single category set in m_BarrelShop. Awake
 * creates the items once. Each enable refreshes the premium label and the items. When it closes,
 * it refreshes the main shop's random barrel tile category and runs an optional one-shot close
 * action.
 */
using System;
using UnityEngine;

public class MenuPopupShopPremium : MenuPopup
{
	public MenuShopObject m_BarrelShop;

	public GameObject m_goShopItemBarrel;

	public UILabel m_uiLabelPremium;

	private System.Collections.Generic.List<ShopItemObject> m_lShopItemObjects;

	private Action m_actionOnCloseShop;

	/// <summary>
	/// Write-only hook: the action runs once when the popup finishes hiding or toggling, then is
	/// cleared.
	/// </summary>
	public Action actionOnCloseShop
	{
		set
		{
			m_actionOnCloseShop = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		createItemSelection();
	}

	private void createItemSelection()
	{
		m_lShopItemObjects = new System.Collections.Generic.List<ShopItemObject>();
		ShopOffer shopOffer = ShopItemHandler.instance.soGetShopOffer(m_BarrelShop.m_eCategory);
		for (int i = 0; i < shopOffer.m_arShopItems.Length; i++)
		{
			GameObject goShopItem = NGUITools.AddChild(m_BarrelShop.m_goGrid, m_goShopItemBarrel);
			// Same zero-padded naming as the main shop, so grid order matches offer order.
			goShopItem.name = (i + 1).ToString("00") + "ShopItem";
			m_lShopItemObjects.Add(goShopItem.GetComponent<ShopItemObject>());
			m_lShopItemObjects[i].init(shopOffer.m_arShopItems[i], this);
		}
		m_BarrelShop.m_goGrid.GetComponent<UIGrid>().Reposition();
	}

	public void refreshItemSelection()
	{
		ShopOffer shopOffer = ShopItemHandler.instance.soGetShopOffer(m_BarrelShop.m_eCategory);
		shopOffer.refreshOfferProgress(GameState.Instance.m_listIAreas.Count, GameState.Instance.m_iPearls, GameState.Instance.m_iPremium);
		// Offer items and item objects were created in the same order, so index i refers to the
		// same item in both.
		for (int i = 0; i < shopOffer.m_arShopItems.Length; i++)
		{
			m_lShopItemObjects[i].refreshItem();
		}
	}

	protected override void enable()
	{
		base.enable();
		refreshPremium();
		refreshItemSelection();
	}

	protected override void onHideFinished()
	{
		// The main shop's random barrel tile view is refreshed because purchases here change what
		// it shows.
		MenuHandler.instance.m_menuShop.refreshItemSelection(ShopItemHandler.Category.RandomBarrelTile);
		if (m_actionOnCloseShop != null)
		{
			m_actionOnCloseShop();
			// The action is cleared after it runs, so whichever of hide or toggle finishes first
			// consumes it.
			m_actionOnCloseShop = null;
		}
		base.onHideFinished();
	}

	public void refreshPremium()
	{
		m_uiLabelPremium.text = GameState.Instance.m_iPremium.ToString();
	}

	protected override void onToggleFinished()
	{
		base.onToggleFinished();
		if (m_actionOnCloseShop != null)
		{
			m_actionOnCloseShop();
			m_actionOnCloseShop = null;
		}
	}
}

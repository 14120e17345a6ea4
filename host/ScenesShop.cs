// The shop's and the energy's inspector values, which the code does not hold: the prices, the amount an item grants
// and whether it can be bought again (ShopItem), the barrels a random tile is drawn from (Reward), the materials of a
// barrel's shop item (ShopItemObjectBarrel copies them) and the energy's refill time (EnergieBar). Plain values: the
// code charges premium only (MenuPopupShop.buyItem), a pearl price would only mark an item purchasable (ShopOffer), so
// none is set; the premium app (GameState's default) reads m_fValuePremiumApp, the other m_fValue, both the same here.
// Also what `state` adds for the shop.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const int c_iPriceConsumable = 5;
	public const int c_iPricePerRandomTile = 3;
	// the tiles of RandomBarrelTilePackage00..04 and the premium of CurrencyPremiumPackage00..05
	public static readonly int[] c_arRandomTiles = { 1, 3, 5, 10, 20 };
	public static readonly int[] c_arPremiumPackages = { 10, 25, 50, 100, 250, 500 };

	// one energy refills in 5 minutes (the code's default of 5 seconds would refill while a run loads)
	public const int c_iEnergyRefillSeconds = 300;

	// ---- gui scene ----

	private static void shop(GameObject _goRoot)
	{
		_goRoot.GetComponentInChildren<EnergieBar>().m_iTimeToRefillInSeconds = c_iEnergyRefillSeconds;
	}

	public static void shopValues(ShopItemHandler _handler)
	{
		foreach (ShopItem item in _handler.m_arShopOffers[(int)ShopItemHandler.Category.Consumables].m_arShopItems)
			item.m_iPricePremium = c_iPriceConsumable;
		// a tile package is bought again and again
		int iPackage = 0;
		foreach (ShopItem item in _handler.m_arShopOffers[(int)ShopItemHandler.Category.RandomBarrelTile].m_arShopItems)
		{
			item.m_eType = ShopItem.Type.Consumable;
			item.m_fValue = item.m_fValuePremiumApp = c_arRandomTiles[iPackage++];
			item.m_iPricePremium = c_iPricePerRandomTile * (int)item.m_fValue;
		}
		iPackage = 0;
		foreach (ShopItem item in _handler.m_arShopOffers[(int)ShopItemHandler.Category.Premium].m_arShopItems)
			item.m_fValue = item.m_fValuePremiumApp = c_arPremiumPackages[iPackage++];
		// the bundle grants both characters and the chest of its reward (MenuPopupShop.onToggleFinished)
		foreach (ShopItem item in _handler.m_arShopOffers[(int)ShopItemHandler.Category.Characters].m_arShopItems)
		{
			if (item.m_eItemID == ShopItem.ItemID.CharacterBundleHippoMonkey)
				item.m_arIncludedItems = new ShopItem.ItemID[] { ShopItem.ItemID.CharacterHippo, ShopItem.ItemID.CharacterMonkey,
					ShopItem.ItemID.CharacterBundleHippoMonkeyChestReward };
		}
		// the drops' and boosters' values: ScenesProgress
		itemValues(_handler);
	}

	// a random barrel tile is drawn from every barrel (none is rare)
	public static Reward rewardBarrels(Reward _reward)
	{
		_reward.m_lBarrelCommon = new List<ShopItem.ItemID>();
		_reward.m_lBarrelRare = new List<ShopItem.ItemID>();
		foreach (ShopItem.ItemID eItem in Enum.GetValues(typeof(ShopItem.ItemID)))
		{
			if (Assets.category(eItem) == ShopItemHandler.Category.Barrels)
				_reward.m_lBarrelCommon.Add(eItem);
		}
		return _reward;
	}

	// for the host's state line: the consumable equipped, the barrel tiles owned, the time to the next energy
	public static string shopState(GameState _gs)
	{
		int iTiles = 0;
		for (int i = 0; i < _gs.m_listShopItemAmountLists.Count; i++)
		{
			if (Assets.category((ShopItem.ItemID)i) == ShopItemHandler.Category.BarrelTiles)
				iTiles += _gs.m_listShopItemAmountLists[i];
		}
		string str = ", consumable " + _gs.m_iConsumableOne + ", tiles " + iTiles;
		UnityEngine.Object[] arEnergieBar = UnityEngine.Object.FindObjectsOfType(typeof(EnergieBar));
		if (arEnergieBar.Length > 0 && _gs.m_dtEnergieDropTime != GameState.s_dtRefTime)
			str += ", next energy in " + ((EnergieBar)arEnergieBar[0]).tsTimeToNextEnergy.ToString(@"mm\:ss");
		return str;
	}

	// a barrel's shop item: its picture and its label carry a material (the code copies it to show the tiles)
	public static GameObject shopItemBarrel()
	{
		GameObject go = Assets.prefab("ShopItemBarrel", typeof(ShopItemObjectBarrel));
		ShopItemObjectBarrel barrel = go.GetComponent<ShopItemObjectBarrel>();
		barrel.m_uiTexture.material = new Material(Shader.Find("Barrel"));
		barrel.m_uiLabelTexture.material = new Material(Shader.Find("Label"));
		return go;
	}
}

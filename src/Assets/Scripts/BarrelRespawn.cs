/*
 * Replaces this barrel's model with the prefab loaded from the model path of the barrel skin the
 * player has selected in the shop.
 */
using UnityEngine;


public class BarrelRespawn : Barrel
{
	// -----------------------------------------------------------
	public override void init()
	// -----------------------------------------------------------
	{
		changeSkin( Resources.Load( ShopItemHandler.instance.siGetShopItem( (ShopItem.ItemID)GameState.Instance.m_iBarrelSkin, ShopItemHandler.Category.Barrels).m_strModelPath) as GameObject );
	}
}

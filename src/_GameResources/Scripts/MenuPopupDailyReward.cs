/*
 * Grants a daily reward: chooseReward picks one entry of m_lRewards at random with equal odds,
 * adds one to its stored amount in GameState, shows its thumbnail and applies it through the
 * ItemBar.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPopupDailyReward : MenuPopup
{
    public List<ShopItem.ItemID> m_lRewards;
    public UISprite m_spriteReward;
    public float m_fTimeToNewRewardInHours = 24f;

    public void checkForDailyReward( System.DateTime _time )
    {
    }

    private void chooseReward()
    {
        int iNewIndex = UnityEngine.Random.Range( 0, this.m_lRewards.Count );
        ShopItem oReward = ShopItemHandler.instance.siGetShopItem( this.m_lRewards[ iNewIndex ],
                                                                   ShopItemHandler.Category.Consumables );
        // The stored amounts are indexed by the item's ID value.
        GameState.Instance.m_listShopItemAmountLists[ (int)oReward.m_eItemID ] += 1;

        this.m_spriteReward.spriteName = oReward.m_strThumbnail;

        MiSingleton<ItemBar>.instance.doItem( oReward, true );
    }

}

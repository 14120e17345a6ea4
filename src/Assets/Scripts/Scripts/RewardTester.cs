/*
 * Debug on-screen button that draws m_iValue rewards from Reward when pressed. For each item in
 * every drawn chest, it looks up the ShopItem, buys one through the shop popup, applies it through
 * ItemBar and logs its id.
 */
using UnityEngine;

public class RewardTester : MiBehaviour 
{
    public int m_iValue = 200;

    new protected void Awake()
    {
        base.Awake();
    }

    void OnGUI()
    {
        GUILayout.BeginVertical();
        if(GUILayout.Button("TestReward"))
        {
            for(int i = 0; i < m_iValue; i++)
            {
                testReward();
            }
        }
        GUILayout.EndVertical();
    }

    private void testReward()
    {
        Chest chest = Reward.instance.reward();
        for(int i = 0; i < chest.m_lShopItem.Count; i++)
        {
            ShopItem item =ShopItemHandler.instance.siGetShopItem(chest.m_lShopItem[i]);

            MenuPopupShop.instance.buyItem(item, 1);
            ItemBar.instance.doItem(item);

            Debug.Log("buy: " + item.m_eItemID);
        }

        Debug.Log("---------------------------------------------------------------------- fin");
    }
}

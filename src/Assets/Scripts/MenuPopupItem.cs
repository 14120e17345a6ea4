/*
 * Plays item reveal animations, either one item or a list one after another. Each reveal is a
 * LevelUpItem made from m_gobjShowItem under m_gobjParent. Its finish callback either starts the
 * next reveal or closes the popup through onSelectNo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuPopupItem : MenuPopup
{
    private ShopItem m_shopItem;

    public GameObject m_gobjShowItem;
    public GameObject m_gobjParent;
    private int m_iIndex;

    private List<ShopItem> m_lShopItem = new List<ShopItem>();

    private LevelUpItem.Mode m_eMode = LevelUpItem.Mode.singleItem;

    public void showPopupItemSingle(MenuHandler.State _eNextState, MenuTransition _eMenuTransition,
                                 MenuBase _parentMenu, ShopItem _shopItem, string _strMessage = "",
                                 Action _actionOnNo = null, Action _actionOnYes = null, LevelUpItem.Mode _eMode = LevelUpItem.Mode.singleItem )
    {
        // Clearing the list makes onShowFinished take the single-item path.
        m_lShopItem.Clear();
        m_shopItem = _shopItem;

        m_eMode = _eMode;

        base.showPopup(_eNextState, _eMenuTransition, _parentMenu, _strMessage, _actionOnNo, _actionOnYes);
    }

    public void showPopupItemCollection(MenuHandler.State _eNextState, MenuTransition _eMenuTransition,
                                          MenuBase _parentMenu, List<ShopItem> _lShopItems, string _strMessage = "",
                                          Action _actionOnNo = null, Action _actionOnYes = null, LevelUpItem.Mode _eMode = LevelUpItem.Mode.singleItem)
    {
        // The null single item sends onShowFinished down the list path. The list is stored by
        // reference, not copied.
        m_shopItem = null;

        m_lShopItem = _lShopItems;

        m_eMode = _eMode;

        base.showPopup(_eNextState, _eMenuTransition, _parentMenu, _strMessage, _actionOnNo, _actionOnYes);
    }

    protected override void onShowFinished()
    {
        base.onShowFinished();

        if (m_shopItem != null)
        {
            LevelUpItem item = NGUITools.AddChild(m_gobjParent, m_gobjShowItem).GetComponent<LevelUpItem>();
            item.doItem(itemFinished, m_shopItem,m_eMode);
        }
        else if (m_lShopItem.Count > 0)
        {
            m_iIndex = 0;
            nextItem();
        }
    }

    void nextItem()
    {
        // Each reveal's finish callback is nextItem, so three items spawn at indices 0, 1 and 2
        // and the fourth call closes. List items always use singleItem mode, whatever m_eMode
        // holds.
        if (m_iIndex < m_lShopItem.Count)
        {
            LevelUpItem item = NGUITools.AddChild(m_gobjParent, m_gobjShowItem).GetComponent<LevelUpItem>();
            item.doItem(nextItem, m_lShopItem[m_iIndex], LevelUpItem.Mode.singleItem);
            ++m_iIndex;
        }
        else
        {
            itemFinished();
        }
    }

    void itemFinished()
    {
        onSelectNo();
    }
}

/*
 * Shows one shop item's name, description, thumbnail and price, and on Yes routes the purchase by
 * the item's category and state. showPopupItem stores the item and an instant-buy flag before the
 * popup is shown, so enable can fill the labels from that item; with instant buy, the Yes handling
 * runs by itself once the show finishes. Characters and Premium items go through the in-app store
 * when GameState enables it, and other categories are paid in premium currency. Each successful
 * purchase ends in purchaseDone, which grants the item, saves and closes the popup. Random barrel
 * pieces drawn there are shown only after the close completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPopupItemBuy : MenuPopup
{

    /// <summary>
    /// Set by showPopupItem; refreshPopup and every purchase path dereference it, so the popup must
    /// be opened through showPopupItem rather than plain showPopup.
    /// </summary>
    private ShopItem m_shopItem;
    public UILabel		m_uiLabelItemName;
    public UILabel		m_uiLabelItemDescription;
    public UISprite		m_uiSpriteItemThumbnail;
    public UILabel	    m_uiLabelYes;

    /// <summary>
    /// Scale read just before the thumbnail sprite changes and written back right after, so the
    /// thumbnail keeps the scale it had before the swap.
    /// </summary>
    private Vector3		m_v3DefaultScale;

    public UILabel		m_uiLabelPrice;

    private MenuHandler m_menuHandler;

    /// <summary>
    /// When true, onShowFinished calls onSelectYes without user input. A failed purchase then also
    /// closes the popup.
    /// </summary>
    private bool m_bInstantBuy;

    /// <summary>
    /// Pieces drawn by a RandomBarrelTile purchase, held until the popup has closed. It is set to
    /// null after they are shown, so later closes show nothing.
    /// </summary>
    private List<ShopItem> m_lRandomPieces = new List<ShopItem>();

    #region MonoBehaviour

    protected override void enable()
    {
        base.enable();
        refreshPopup();
        if (m_menuHandler == null)
        {
            m_menuHandler = MenuHandler.instance;
        }
    }
    #endregion

    protected void refreshPopup()
    {
        // Both localized strings are format strings whose first argument is the item's value
        // truncated to an int, so 25.9 is shown as 25.
        m_uiLabelItemName.text = string.Format(Localization.instance.Get(m_shopItem.m_strName), (int)m_shopItem.fValue);
        m_uiLabelItemDescription.text = string.Format(Localization.instance.Get(m_shopItem.m_strDescription), (int)m_shopItem.fValue);
        m_v3DefaultScale = m_uiSpriteItemThumbnail.cachedTransform.localScale;
        m_uiSpriteItemThumbnail.spriteName = m_shopItem.m_strThumbnail;
        m_uiSpriteItemThumbnail.cachedTransform.localScale = m_v3DefaultScale;
        // Default price text in premium currency; it is replaced below when the store knows this
        // item.
        m_uiLabelPrice.text = "<prem>x" + m_shopItem.m_iPricePremium;

        // When the in-app store singleton exists and has product info for this item ID, its price
        // string replaces both the price label and the Yes button text.
        if (MiSingleton<InApp>.instance)
        {
            GoogleSkuInfo info = MiSingleton<InApp>.instance.getProductForItemID(m_shopItem.m_eItemID);
            if (info != null)
            {
                m_uiLabelPrice.text = info.price;
                m_uiLabelYes.text = info.price;
            }
        }
    }

    public void showPopupItem(MenuHandler.State _eNextState, MenuTransition _eMenuTransition, MenuBase _parentMenu, ShopItem _shopItem, string _strMessage = "", bool _bInstantBuy = false)
    {
        m_shopItem = _shopItem;
        m_bInstantBuy = _bInstantBuy;
        showPopup(_eNextState, _eMenuTransition, _parentMenu, _strMessage);
    }

    /// <summary>
    /// Instant buy is started only here, after the show has finished; onSelectYes still does
    /// nothing unless the popup is Active at that moment.
    /// </summary>
    protected override void onShowFinished()
    {
        base.onShowFinished();

        if (m_bInstantBuy)
        {
            onSelectYes();
        }
    }

    #region public

    public override void onSelectYes()
    {
        if (CurrentMenuState == MenuState.Active)
        {
            // The && binds tighter than ||, so this branch takes purchasable items, or purchased
            // items that are Consumable and can be bought again.
            if (m_shopItem.CurrentState == ShopItem.State.purchasable || m_shopItem.CurrentState == ShopItem.State.purchased && m_shopItem.m_eType == ShopItem.Type.Consumable)
            {
                // Characters and Premium items are paid with real money through the in-app store;
                // every other category is paid with premium currency below.
                if (m_shopItem.m_eCategory == ShopItemHandler.Category.Characters || m_shopItem.m_eCategory == ShopItemHandler.Category.Premium)
                {
                    // The store is used only when in-app buying is enabled and product data has
                    // arrived. Without product data a generic error is shown, unless a message
                    // popup is already the current state.
                    if(GameState.Instance.m_bBuyInapp)
                    {
                        if (MiSingleton<InApp>.instance.m_bReceivedProducts)
                        {
                            MiSingleton<InApp>.instance.purchase(m_shopItem.m_eItemID, purchaseDone, this);
                        }
                        else
                        {
                            if (MenuHandler.CurrentState != MenuHandler.State.MenuPopupMessage)
                            {
                                MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuTransition.Forward, this, Localization.instance.Get("label_fb_generic_error"));
                            }
                        }
                    }
                    else
                    {
                        // With in-app buying disabled, the purchase is completed directly without
                        // contacting the store.
                        purchaseDone(true, null);
                    }
                }
                else
                {
                    // Enough premium, for example 10 owned and a price of 8, goes straight to
                    // purchaseDone. With 5 owned and a price of 8, the else branch runs.
                    if (GameState.Instance.m_iPremium >= m_shopItem.m_iPricePremium)
                    {
                        purchaseDone(true, null);
                    }
                    else
                    {
                        // A locked item that cannot be afforded gets no response at all.
                        if (m_shopItem.CurrentState != ShopItem.State.locked)
                        {
                            // Outside the premium app the player is sent to the premium shop. When
                            // in-app buying is on, this needs product data, or the generic error
                            // is shown instead.
                            if(GameState.Instance.m_bPremiumApp == false)
                            {
                                if(GameState.Instance.m_bBuyInapp == false)
                                {
                                    m_menuHandler.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuTransition.Forward, this, string.Empty);
                                }
                                else if (MiSingleton<InApp>.instance.m_bReceivedProducts)
                                {
                                    MenuHandler.instance.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuTransition.Forward, this, string.Empty);
                                }
                                else
                                {
                                    if (MenuHandler.CurrentState != MenuHandler.State.MenuPopupMessage)
                                    {
                                        MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuTransition.Forward, this, Localization.instance.Get("label_fb_generic_error"));
                                    }
                                }
                            }
                            else
                            {
                                // In the premium app the message is formatted with the player's
                                // premium balance first and the item price second.
                                MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuTransition.Forward, this, string.Format(Localization.instance.Get(LocaText.Str.label_message_premium.ToString()), GameState.Instance.m_iPremium, m_shopItem.m_iPricePremium));
                            }
                        }
                    }
                }
            }
            else if (m_shopItem.CurrentState == ShopItem.State.purchased)
            {
                // An owned, non-consumable item is equipped instead of bought again.
                MenuPopupShop.instance.equipItem(m_shopItem, null);
            }
            else if (m_shopItem.CurrentState == ShopItem.State.unlocked)
            {
                // An unlocked but not purchasable item opens the premium shop popup.
                m_menuHandler.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuTransition.Forward, this, string.Empty);
            }
            else
            {
                m_menuHandler.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuTransition.Forward, this, "Item is locked!");
            }
        }
    }
    #endregion private

    /// <summary>
    /// Completion callback for both the store purchase and the direct paths. On failure the popup
    /// stays open, unless it was opened for an instant buy.
    /// </summary>
    private void purchaseDone(bool _bPurchased, StoreKitTransaction _trans)
    {
        if (_bPurchased)
        {
            // Only Characters and Premium purchases are reported to ParseCommunicator and get a
            // purchase sound here; other categories fall through the switch.
            switch (m_shopItem.m_eCategory)
            {
                case ShopItemHandler.Category.Characters:
                    MiSingleton<ParseCommunicator>.instance.shopCharBuy(m_shopItem.m_eItemID);
                    MenuHandler.instance.m_uiSounds.characterPurchase(m_shopItem.m_eItemID);
                    break;
                case ShopItemHandler.Category.Premium:
                    MiSingleton<ParseCommunicator>.instance.shopPremiumBuy(m_shopItem.m_eItemID);
                    MenuHandler.instance.m_uiSounds.purchasePremium();
                    break;
            }

            if (m_shopItem.m_eCategory == ShopItemHandler.Category.Premium)
            {
                // A Premium pack adds its value to the balance: a pack with fValue 50 raises 120
                // to 170. The shop categories whose affordability depends on premium are then
                // refreshed and the game is saved.
                GameState.Instance.m_iPremium += (int)m_shopItem.fValue;
                m_menuHandler.m_menuMain.refreshPremium();

                MenuHandler.instance.m_menuShop.refreshItemSelection(ShopItemHandler.Category.RandomBarrelTile);
                MenuHandler.instance.m_menuShop.refreshItemSelection(ShopItemHandler.Category.Premium);
                MenuHandler.instance.m_menuShop.refreshItemSelection(ShopItemHandler.Category.Characters);
                GameState.save(false);
            }
            else if (m_shopItem.m_eCategory == ShopItemHandler.Category.RandomBarrelTile)
            {
                // The pieces are drawn now but shown only in randomBarrelTileClosed, after this
                // popup has finished closing.
                m_lRandomPieces = Reward.instance.randomBarrelPieces((int)m_shopItem.fValue);
                MenuPopupShop.instance.buyItem(m_shopItem, true, 1, false, false);
                MenuHandler.instance.m_menuMain.refreshPremium();
                GameState.save(false);
            }
            else
            {
                // The last argument is true only for Characters items; every other category passes
                // false.
                MenuPopupShop.instance.buyItem(m_shopItem, true, 1, false, m_shopItem.m_eCategory == ShopItemHandler.Category.Characters);
            }
            // Every successful purchase closes with randomBarrelTileClosed, which shows pieces
            // only when a barrel purchase left some.
            closePopup(randomBarrelTileClosed);
        }
        else if (m_bInstantBuy)
        {
            closePopup(randomBarrelTileClosed);
        }
    }

    private void randomBarrelTileClosed()
    {
        // Hands over a copy of the list and then clears the field, so the same pieces are never
        // shown twice.
        if (m_lRandomPieces != null && m_lRandomPieces.Count > 0)
        {
            MenuHandler.instance.m_menuShop.showRandomBarrelPieces(new List<ShopItem>(m_lRandomPieces));
            m_lRandomPieces = null;
        }
    }
}

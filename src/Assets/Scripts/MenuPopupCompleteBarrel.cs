/*
 * Popup that lets the player finish a partly unlocked barrel by paying premium currency.
 * showPopupCompleteBarrel shows it over an overlay, picks the price from the number of unlocked
 * tiles, and draws the barrel with a shader selection vector. During the barrel upgrade tutorial
 * the charge comes from the DropPremiumSmall item and cancelling is blocked. onSelectComplete
 * either charges the player and confirms, or routes to a message or the premium shop when funds
 * are short.
 */
using UnityEngine;

public class MenuPopupCompleteBarrel : MenuPopup
{
    private MenuHandler m_MenuHandler;
    public UILabel m_uiLabelPremium;
    public UILabel m_uiLabelQuestion;
    public UITexture m_uiTextureBarrel;
    public int m_iPriceOnePiece = 150;
    public int m_iPriceTwoPiece = 300;
    public int m_iPriceThreePiece = 500;
    /// <summary>
    /// Set only in the non-tutorial branch of the show; it keeps its previous value (0 at first)
    /// when the unlocked tile count is not 1, 2 or 3.
    /// </summary>
    private int m_iCurrentPrice;

    private TutorialElement m_tutEleCompleteBarrel;
    public UILabel m_uiLabelText;
    public UIButton m_uiButtonCancel;
    private ShopItem.ItemID m_eItemID;
    private Material m_matShader;

    public void showPopupCompleteBarrel(MenuHandler.State _eNextState, MenuBase.MenuTransition _eMenuTransition, MenuBase _parentMenu, Vector4 _v4Barrel, Texture _texBarrel, string _strMessage = "", System.Action _actionOnNo = null, System.Action _actionOnYes = null, ShopItem.ItemID _eItemID = ShopItem.ItemID.COUNT, ShopItem _shopItem = null)
    {
        if (m_MenuHandler == null)
        {
            m_MenuHandler = MenuHandler.instance;
        }
        showMenu(_eNextState, _eMenuTransition, _parentMenu);
        // The overlay closes the popup through onSelectNo and sits one depth above it.
        m_MenuHandler.m_menuOverlayPopup.showOverlay(onSelectNo, true);
        m_MenuHandler.m_menuOverlayPopup.setDepth(m_iDepth + 1);
        m_uiButtonCancel.isEnabled = true;
        m_eItemID = _eItemID;

        m_tutEleCompleteBarrel = Tutorial.instance.GetTutorial(LocaText.Str.tut_barrel_upgrade);
        // Tutorial case: the barrel tutorial was seen but this step is not done yet, so the cancel
        // button and the overlay's close action are both removed.
        if (m_tutEleCompleteBarrel.m_bSeen && !GameState.Instance.m_bTutorialCompleteBarrel)
        {
            m_uiLabelText.text = string.Format(Localization.instance.Get("label_complete_barrel_00"), (int)ShopItemHandler.instance.siGetShopItem(ShopItem.ItemID.DropPremiumSmall).fValue);
            m_uiButtonCancel.isEnabled = false;
            m_MenuHandler.m_menuOverlayPopup.changeLastParameters(null, false);
        }
        else
        {
            // Fewer unlocked tiles cost more: with the default prices 1 tile costs 500, 2 cost 300
            // and 3 cost 150.
            if (_shopItem.iTilesUnlocked() == 1)
            {
                m_iCurrentPrice = m_iPriceThreePiece;
            }
            else if (_shopItem.iTilesUnlocked() == 2)
            {
                m_iCurrentPrice = m_iPriceTwoPiece;
            }
            else if (_shopItem.iTilesUnlocked() == 3)
            {
                m_iCurrentPrice = m_iPriceOnePiece;
            }
            m_uiLabelText.text = string.Format(Localization.instance.Get("label_complete_barrel_00"), m_iCurrentPrice);
        }


        _parentMenu.CurrentMenuState = MenuBase.MenuState.Overlayed;
        m_actionOnNo = _actionOnNo;
        m_actionOnYes = _actionOnYes;
        
        m_MenuHandler.m_uiSounds.popupMovement(true);
        updateVisuals(_v4Barrel, _texBarrel);
        
        if (m_uiLabelMessage != null)
        {
            m_uiLabelMessage.text = _strMessage;
        }
    }

    public void refreshPremium()
    {
        m_uiLabelPremium.text = GameState.Instance.m_iPremium.ToString();
    }

    private void updateVisuals(Vector4 _v4Barrel, Texture _texBarrel)
    {
        refreshPremium();


        m_uiTextureBarrel.mainTexture = _texBarrel;
        setBarrelState(_v4Barrel);
    }


    private void setBarrelState(Vector4 _v4)
    {
        // A fresh material copy is made on each call and the previous copy destroyed, so only one
        // copy is held at a time.
        Material matShader = new Material(m_uiTextureBarrel.material);
        if (m_matShader != null)
        {
            Destroy(m_matShader);
        }
        m_matShader = matShader;
        m_uiTextureBarrel.material = matShader;
        matShader.SetVector("_Selection", _v4);
        // When a draw call already exists, its dynamic material also gets the selection, so the
        // material actually being drawn matches.
        if (m_uiTextureBarrel.drawCall)
        {
            m_uiTextureBarrel.drawCall.dynamicMaterial.SetVector("_Selection", _v4);
        }
    }

    public void onSelectComplete()
    {
        if (m_MenuHandler == null)
        {
            m_MenuHandler = MenuHandler.instance;
        }

        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            // Pays if the balance covers the price, or always in the tutorial case. Example: 400
            // premium with two tiles unlocked gives price 300, leaving 100.
            if (m_iCurrentPrice <= GameState.Instance.m_iPremium || (m_tutEleCompleteBarrel.m_bSeen && !GameState.Instance.m_bTutorialCompleteBarrel))
            {
                MiSingleton<ParseCommunicator>.instance.shopCompleteBarrelWithPremium(m_eItemID);

                if (m_tutEleCompleteBarrel.m_bSeen && !GameState.Instance.m_bTutorialCompleteBarrel)
                {
                    GameState.Instance.m_bTutorialCompleteBarrel = true;
                    // The tutorial charge is the DropPremiumSmall value, not m_iCurrentPrice, and
                    // marking the step done makes later opens charge normally.
                    GameState.Instance.m_iPremium -= (int)ShopItemHandler.instance.siGetShopItem(ShopItem.ItemID.DropPremiumSmall).fValue;
                }
                else
                {
                    GameState.Instance.m_iPremium -= m_iCurrentPrice;
                }

                m_MenuHandler.m_menuMain.refreshPremium();

                onSelectYes();
            }
            else
            {
                // Short on premium: premium-app builds show a message with balance and price,
                // others open the premium shop once products have arrived, otherwise a generic
                // error; each popup opens only if it isn't already the current state.
                if (GameState.Instance.m_bPremiumApp)
                {
                    if (MenuHandler.CurrentState != MenuHandler.State.MenuPopupMessage)
                    {
                        MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuBase.MenuTransition.Forward, this, string.Format(Localization.instance.Get(LocaText.Str.label_message_premium.ToString()), GameState.Instance.m_iPremium, m_iCurrentPrice));
                    }
                }
                else
                {
                    if (MiSingleton<InApp>.instance.m_bReceivedProducts)
                    {
                        if (MenuHandler.CurrentState != MenuHandler.State.MenuPopupShopPremium)
                        {
                            MenuHandler.instance.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuBase.MenuTransition.Forward, this);
                        }
                    }
                    else
                    {
                        if (MenuHandler.CurrentState != MenuHandler.State.MenuPopupMessage)
                        {
                            MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuBase.MenuTransition.Forward, this, Localization.instance.Get("label_fb_generic_error"));
                        }
                    }
                }
            }
        }
    }
}

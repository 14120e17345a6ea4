/*
 * Continue screen after a game over. It shows the premium cost, the best and current scores, and a
 * 3D model of the player's current skin under m_transContinueChar. The model appears only after
 * the show transition ends and is hidden on hide, toggle and back, so it never sits over a
 * transition. A trade spends m_iTradeCost premium, saves and closes with the game handler's
 * revive. With too little premium it opens the premium shop or a message popup, each set to call
 * refreshScreen on close. While the continue tutorial is shown, cancel is disabled.
 */
using UnityEngine;
using System;

public class MenuPopupGameOver : MenuPopup
{
    public UILabel m_uiLabelPrem;
    public Transform m_transContinueChar;
    private GameObject m_goCurrentCharacter;
    private MenuHandler m_MenuHandler;
    /// <summary>
    /// Premium spent per continue, also formatted into the question label.
    /// </summary>
    public int m_iTradeCost = 3;

    public String m_strText = "Buy <health> for <prem> x";
    public UILabel m_uiLabelQuestion;
    public UILabel m_uiLabelHighscore;
    public UILabel m_uiLabelCurrentScore;
    public UIButton m_uiButtonCancel;

    private bool m_bTutContinue = false;

    protected override void Start()
    {
        base.Start();
        m_MenuHandler = MenuHandler.instance;
    }

    protected override void enable()
    {
        base.enable();
        m_uiLabelQuestion.text = String.Format(Localization.instance.Get("label_continue_question_00"), m_iTradeCost);
        MiTime.instance.setTime(1.0f);
        calcScore();
    }

    void calcScore()
    {
        m_uiLabelHighscore.text = UserHandler.instance.playerUser.m_iScore.ToString();
        // The current score comes from Score.preCalcScore on every enable; the highscore comes
        // from the player user.
        m_uiLabelCurrentScore.text = Score.instance.preCalcScore().ToString();
    }

    public override void showPopup(MenuHandler.State _eNextState, MenuTransition _eMenuTransition, MenuBase _parentMenu, string _strMessage = "", Action _actionOnNo = null, Action _actionOnYes = null, bool _bOverlayOnSelectBack = true, Action _actionOnSelectOverlay = null)
    {
        // The 3D UI camera must be on for the character model, which stays hidden until
        // onShowFinished.
        m_MenuHandler.m_goUICamera3D.SetActive(true);
        m_transContinueChar.gameObject.SetActive(false);
        base.showPopup(_eNextState, _eMenuTransition, _parentMenu, _strMessage, _actionOnNo, _actionOnYes, _bOverlayOnSelectBack, _actionOnSelectOverlay);
        refreshPremium();
    }

    protected override void onShowFinished()
    {
        base.onShowFinished();
        m_transContinueChar.gameObject.SetActive(true);
        // The stored skin number is cast to an item ID to find the character's shop item and model
        // path.
        refreshCharacter(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iPlayerSkin, ShopItemHandler.Category.Characters));
        // Tutorial display reports whether the continue tutorial is shown; while it is, cancel is
        // disabled so the player can only continue.
        m_bTutContinue = Tutorial.instance.display(LocaText.Str.tut_continue);
        m_uiButtonCancel.isEnabled = !m_bTutContinue;
    }

    public void refreshCharacter(ShopItem _shopItem)
    {
        MenuMain menuMain = m_MenuHandler.m_menuMain;

        // The previous model is destroyed, so repeated refreshes, such as refreshScreen after the
        // shop, leave a single model.
        if (m_goCurrentCharacter != null)
        {
            Destroy(m_goCurrentCharacter);
        }

        m_goCurrentCharacter = Instantiate(Resources.Load(_shopItem.m_strModelPath) as GameObject) as GameObject;

        // The new model is placed under the continue anchor and moved to the UI3DMainMenu layer by
        // the main menu's helpers.
        menuMain.reparentTo(m_goCurrentCharacter.transform, m_transContinueChar);
        menuMain.changeLayerTo(m_goCurrentCharacter, (int)MiLayer.UI3DMainMenu);

        m_goCurrentCharacter.GetComponent<PlayerVis>().m_playerAnim.playTradeAnim();
        m_MenuHandler.m_uiSounds.chracterTrade(_shopItem.m_eItemID);
    }

    public void refreshPremium()
    {
        m_uiLabelPrem.text = GameState.Instance.m_iPremium.ToString();
    }

    protected override void startHideTransition(MenuTransition _eMenuTransition)
    {
        m_transContinueChar.gameObject.SetActive(false);
        base.startHideTransition(_eMenuTransition);
    }

    protected override void startToggleTransition(MenuTransition _eMenuTransition)
    {
        m_transContinueChar.gameObject.SetActive(false);
        base.startToggleTransition(_eMenuTransition);
    }

    override protected void backToParentMenu()
    {
        base.backToParentMenu();
        m_transContinueChar.gameObject.SetActive(false);

        // Stops the trade sound that refreshCharacter started.
        m_MenuHandler.m_uiSounds.stopCharacterTrade();
    }

    /// <summary>
    /// The close action for the shop and message popups. It shows the model hidden before they
    /// opened and the premium balance after a possible purchase.
    /// </summary>
    void refreshScreen()
    {
        m_transContinueChar.gameObject.SetActive(true);
        refreshCharacter(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iPlayerSkin, ShopItemHandler.Category.Characters));
        refreshPremium();
    }

    public void onSelectTradeLifes()
    {
        // In the tutorial the player continues even without enough premium, since premium is
        // deducted only when it covers the cost. With 2 premium and a cost of 3, nothing is taken
        // and the revive still runs.
        if (m_bTutContinue && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            m_MenuHandler.m_goUICamera3D.SetActive(false);
            if (GameState.Instance.m_iPremium >= m_iTradeCost)
            {
                GameState.Instance.m_iPremium -= m_iTradeCost;
                m_MenuHandler.m_menuMain.refreshPremium();
                GameState.save();
            }
            closePopup(new System.Action(GameHandler.instance.revive));
        }

        // The normal path needs the popup active and no transition. With 5 premium and a cost of
        // 3, 2 remain, the game saves and the revive runs on close.
        if (CurrentMenuState == MenuBase.MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            if (GameState.Instance.m_iPremium >= m_iTradeCost)
            {
                GameState.Instance.m_iPremium -= m_iTradeCost;
                GameState.save();
                m_MenuHandler.m_menuMain.refreshPremium();
                m_MenuHandler.m_goUICamera3D.SetActive(false);
                closePopup(new System.Action(GameHandler.instance.revive));
            }
            else if (MenuHandler.CurrentState != MenuHandler.State.Transition && MenuHandler.CurrentState != MenuHandler.State.MenuPopupShopPremium)
            {
                m_transContinueChar.gameObject.SetActive(false);
                // Without the premium-app flag, the shop opens only once store products are
                // received; otherwise a connection message appears unless a message popup is
                // already up. With the flag, the message shows the balance and the cost.
                if (!GameState.Instance.m_bPremiumApp)
                {
                    if(InApp.instance.m_bReceivedProducts)
                    {
                        MenuHandler.instance.m_menuPopupShopPremium.actionOnCloseShop = new System.Action(refreshScreen);
                        MenuHandler.instance.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuTransition.Forward, this);
                    }
                    else if(MenuHandler.CurrentState != MenuHandler.State.MenuPopupMessage)
                    {
                        MenuHandler.instance.m_menuPopupMessage.actionOnCloseMessage = new System.Action(refreshScreen);
                        MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuTransition.Forward, this,"Please check your Internet Connection!");
                    }
                }
                else
                {
                    MenuHandler.instance.m_menuPopupMessage.actionOnCloseMessage = new System.Action(refreshScreen);
                    MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuTransition.Forward, this, string.Format(Localization.instance.Get(LocaText.Str.label_message_premium.ToString()), GameState.Instance.m_iPremium, m_iTradeCost));
                }
            }
        }
        // The trade sound stops on every tap, whichever branch ran.
        m_MenuHandler.m_uiSounds.stopCharacterTrade();
    }
}

/*
 * Drives one NGUI panel that serves as both the options menu and the pause menu. On enable it
 * picks which button group to show from the pending menu state, and refreshes the flag labels and
 * the sound sprites. Its button handlers flip settings on the shared GameState singleton and
 * update the matching labels or yes/no sprites. Leaving the game and resetting progress both go
 * through MenuHandler's message popup, which calls back into loadMainMenu or resetProgress on
 * confirmation. Going back routes to whichever parent menu opened this one, and onToggleFinished
 * resumes play when the target state is InGame.
 */
using MiniJSON;
using UnityEngine;

public class MenuOptions : MenuAnimatedNGUI
{
    public GameObject m_goButtonsOptions;
    public GameObject m_goButtonsPause;
    public GameObject m_goButtonsOptionsQA;
    public GameObject m_goButtonsPauseQA;
    public GameObject m_goButtonsRestore;

    public GameObject m_goButtonFacebook;
    public GameObject m_goButtonCloud;

    public UILabel m_uiLabelFBLogout;

    /// <summary>
    /// Cached GameState reference, refreshed in enable. Some handlers write through it while others
    /// use GameState.Instance directly, so the two agree only while the cache still points at the
    /// current singleton.
    /// </summary>
    private GameState m_GameState;
    public UILabel m_uiLabelGodMode;
    public UISprite m_uiSpriteSFX;
    public UISprite m_uiSpriteSFXIngameOptions;

    public string m_strSpriteYes;
    public string m_strSpriteNo;
    public UISprite m_uiSpriteMusic;
    public UISprite m_uiSpriteMusicIngameOptions;
    public UILabel m_uiLabelQAMode;
    public UILabel m_uiLabelIAP;

    protected override void Awake()
    {
        base.Awake();
        m_goButtonFacebook.SetActive(false);
        m_goButtonCloud.SetActive(false);
    }

    protected override void enable()
    {
        base.enable();
        if (GameState.Instance != null)
        {
            // Re-caches only when the singleton has been replaced, so a new instance is picked up
            // the next time the menu opens.
            if (m_GameState == null || !ReferenceEquals(m_GameState, GameState.Instance))
            {
                m_GameState = GameState.Instance;
            }
        }

        // m_eNextState decides the mode. The Options branch hides the restore, pause and QA groups
        // and shows the current god mode, QA and IAP flags. The Pause branch only swaps the button
        // groups. Any other state leaves the groups as they were.
        if (m_eNextState == MenuHandler.State.MenuOptions)
        {
            updateFBButton();
            m_goButtonsRestore.SetActive(false);
            m_goButtonsOptions.SetActive(true);
            m_goButtonsPause.SetActive(false);
            m_goButtonsOptionsQA.SetActive(false);
            m_goButtonsPauseQA.SetActive(false);
            m_uiLabelGodMode.text = "God Mode: " + GlobalData.s_bGodMode;
            m_uiLabelQAMode.text = "QA Mode: " + m_GameState.m_bQARun;
            m_uiLabelIAP.text = "IAP:" + m_GameState.m_bBuyInapp;

            setSFXVisuals();

            setMusicVisuals();
        }
        else if (m_eNextState == MenuHandler.State.MenuPause)
        {
            m_goButtonsOptions.SetActive(false);
            m_goButtonsPause.SetActive(true);
            m_goButtonsOptionsQA.SetActive(false);
            m_goButtonsPauseQA.SetActive(false);
        }
    }

    public void updateFBButton()
    {
    }

    public void showOptions(MenuHandler.State _eNextState, MenuBase.MenuTransition _eMenuTransition = MenuTransition.None)
    {
        // The menu for the current state becomes the previous menu. If there is none, no
        // transition runs, but the overlay and popup sound still do.
        MenuBase previousMenu = MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);

        if (previousMenu != null)
        {
            showMenu(_eNextState, _eMenuTransition, previousMenu);
        }

        // Registers onSelectBack as the overlay's callback and puts the overlay at depth 0.
        MenuHandler.instance.m_menuOverlayMenu.showOverlay(onSelectBack, true);
        MenuHandler.instance.m_menuOverlayMenu.setDepth(0);
        MenuHandler.instance.m_uiSounds.popupMovement(true);
    }

    public void onSelectStats()
    {
        if (CurrentMenuState == MenuState.Active)
        {
            switchMenu(MenuHandler.State.MenuStats, this, this, MenuBase.MenuTransition.Forward);
        }
    }

    public void onSelectWorldMap()
    {
        // The Transition check keeps the confirmation popup from opening while menus are
        // switching.
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuBase.MenuTransition.Forward, this, Localization.instance.Get("label_message_leave"), null, loadMainMenu, true);
        }
    }

    /// <summary>
    /// Runs only as the confirm callback of the leave popup. It clears Unity's global AudioListener
    /// pause so audio is not left silenced in the loaded scene.
    /// </summary>
    private void loadMainMenu()
    {
        AudioListener.pause = false;
        NoahPlayer.instance.trackingGameOver(true);
        hideMenu(MenuBase.MenuTransition.Backward);
        Announcer.instance.hide();

        LoadingHandler.instance.load("main_scene");
        // Queues the main menu to appear once the scene load finishes.
        MenuHandler.instance.showMenuAfterLoad(MenuHandler.State.MenuMain, MenuBase.MenuTransition.Backward);
    }

    public void onSelectRestore()
    {
        if (CurrentMenuState == MenuState.Active)
        {
            // restoreShopItem is handed over as the delegate that receives each restored purchase
            // result.
            InApp.instance.restorePurchases(new InApp.delegateReturn(ShopItemHandler.instance.restoreShopItem), this);
        }
    }

    public void onSelectReset()
    {
        if (CurrentMenuState == MenuState.Active)
        {
            MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuTransition.Forward, this, Localization.instance.Get("label_message_reset"), null, resetProgress, true);
        }
    }

    public void onSelectCheat()
    {
        // Grants one more of every shop item, for example amounts [0, 3] become [1, 4]. It marks
        // every tutorial as seen and moves the chest tutorial index to the end of the normal or
        // premium chest list, then saves.
        for (int i=0; i<GameState.Instance.m_listShopItemAmountLists.Count; i++)
        {
            m_GameState.m_listShopItemAmountLists[i]++;
        }

        foreach (TutorialElement element in Tutorial.instance.m_Tutorials)
        {
            element.m_bSeen = true;
        }

        if (GameState.Instance.m_bPremiumApp == false)
        {
            m_GameState.m_iChestTutIndex = Reward.instance.m_lTutorialChests.Count;
        }
        else
        {
            m_GameState.m_iChestTutIndex = Reward.instance.m_lTutorialChestsPremium.Count;
        }

        GameState.save(false);
    }

    public void onAutoPlay()
    {
        if (NoahPlayer.instance != null)
        {
            NoahPlayer.instance.m_bAutoPlay = !NoahPlayer.instance.m_bAutoPlay;
        }
    }

    public void onGodMode()
    {
        if (NoahPlayer.instance != null)
        {
            NoahPlayer.instance.m_playerHealth.bGodModeCheat = !NoahPlayer.instance.m_playerHealth.bGodModeCheat;
        }
    }

    public void onSelectGodMode()
    {
        GlobalData.s_bGodMode = !GlobalData.s_bGodMode;
        m_uiLabelGodMode.text = "God Mode: " + GlobalData.s_bGodMode;
    }

    public void resetProgress()
    {
        // The tracking ID is read before delete, because after delete the old state object no
        // longer holds it. It then continues at one higher, for example 7 becomes 8.
        int trackingID = m_GameState.m_iTrackingID;
        GameState.delete();        
        // Writes and closes the cleared state first. The new ID is then set on GameState.Instance,
        // not on the cached m_GameState, and saved a second time so the incremented value
        // persists.
        Communicator.save(false);
        Communicator.close();

        trackingID++;
        GameState.Instance.m_iTrackingID = trackingID;

        Communicator.save(false);

        // After the data reset, each system that holds its own copy of progress (shop, barrel,
        // main menu, Facebook session, item bar, user, level, friend scores, tutorial, energy) is
        // reset or refreshed. Most calls are skipped when that singleton does not exist.
        if (MenuPopupShop.instance != null)
        {
            MenuPopupShop.instance.resetShop();
        }

        MenuHandler.instance.m_menuBarrel.reset();

        MenuHandler.instance.m_menuMain.refreshMenu(false);
        MenuHandler.instance.m_menuMain.refresh3DVisuals(false);

        FBHandler.instance.action(FBHandler.FBAction.LOGOUT);

        if (ItemBar.instance != null)
        {
            ItemBar.instance.reset();
            ItemBar.instance.createGameStateList();
        }

        if (UserHandler.instance)
        {
            UserHandler.instance.clearPlayer();
        }

        if (PlayerLevel.instance)
        {
            PlayerLevel.instance.refreshPlayerLevelInstant();
        }

        
        if(FriendScores.instance != null)
        {
            FriendScores.instance.resetFriendScores();
        }

        if(MenuFriendScores.instance != null)
        {
            MenuFriendScores.instance.refreshFriendScores();
        }
        
        if(Tutorial.instance != null)
        {
            Tutorial.instance.ResetTutorial();
        }

        if(EnergieBar.instance != null)
        {
            EnergieBar.instance.completeRefill(true);
        }
    }

    /// <summary>
    /// Redraws the main menu, player level and 3D visuals without changing any saved state.
    /// </summary>
    public void resetVis()
    {
        MenuHandler.instance.m_menuMain.refreshMenu(false);
        MenuHandler.instance.m_menuMain.refreshPlayerLevel();
        MenuHandler.instance.m_menuMain.refresh3DVisuals(false);

        if (PlayerLevel.instance)
        {
            PlayerLevel.instance.refreshPlayerLevelInstant();
        }
    }

    public void onSelectSFX()
    {
        // Sound effects are a binary toggle: exactly 1.0 becomes 0.0, and any other value, such as
        // 0.5, becomes 1.0. GameHandler.restoreOptions then applies the new volume.
        if (GameState.Instance.m_fVolumeSfx == 1.0f)
        {
            GameState.Instance.m_fVolumeSfx = 0.0f;
        }
        else
        {
            GameState.Instance.m_fVolumeSfx = 1.0f;
        }

        GameHandler.instance.restoreOptions();

        setSFXVisuals();
    }

    private void setSFXVisuals()
    {
        // The yes sprite shows only at exactly 1.0, so a volume of 0.5 shows no. The options
        // sprite and the in-game sprite are always set together.
        if (GameState.Instance.m_fVolumeSfx == 1.0f)
        {
            m_uiSpriteSFX.spriteName = m_strSpriteYes;
            m_uiSpriteSFXIngameOptions.spriteName = m_strSpriteYes;
        }
        else
        {
            m_uiSpriteSFX.spriteName = m_strSpriteNo;
            m_uiSpriteSFXIngameOptions.spriteName = m_strSpriteNo;
        }
    }

    public void onSelectMusic()
    {
        // Same exact-1.0 toggle as the sound effects, applied to the music volume.
        if (GameState.Instance.m_fVolumeMusic == 1.0f)
        {
            GameState.Instance.m_fVolumeMusic = 0.0f;
        }
        else
        {
            GameState.Instance.m_fVolumeMusic = 1.0f;
        }
        setMusicVisuals();
    }

    private void setMusicVisuals()
    {
        if (GameState.Instance.m_fVolumeMusic == 1.0f)
        {
            m_uiSpriteMusicIngameOptions.spriteName = m_strSpriteYes;
            m_uiSpriteMusic.spriteName = m_strSpriteYes;
        }
        else
        {
            m_uiSpriteMusicIngameOptions.spriteName = m_strSpriteNo;
            m_uiSpriteMusic.spriteName = m_strSpriteNo;
        }
    }

    public void onSelectLogout()
    {
        // The same button logs out when the Facebook SDK reports a session and starts the login
        // flow otherwise.
        if (CurrentMenuState == MenuState.Active)
        {
            if(FB.IsLoggedIn)
            {
                FBHandler.instance.action(FBHandler.FBAction.LOGOUT);
            }
            else
            {
                fbLogin();
            }
        }
    }

    public void fbLogin()
    {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            // The login popup receives the FBHandler callback, the failure and cancel handlers,
            // and login itself, so the LOGIN action is started through the popup rather than here.
            MenuHandler.instance.m_menuPopupFBInfo.showPopup(MenuHandler.State.MenuPopupFBInfo, MenuTransition.Forward, this,
                FBHandler.instance.loginCallback, loginFailed, loginCanceled, login, Localization.instance.Get("label_fb_info_login"));
        }
    }

    private void login(Facebook.FacebookDelegate _fbDelegate)
    {
        // Only the delegate varies here; it is forwarded so FBHandler reports the login result to
        // the callback the popup supplied.
        FBHandler.instance.action(FBHandler.FBAction.LOGIN, null, string.Empty, 0, null, ShopItem.ItemID.COUNT, _fbDelegate);
    }

    private void loginFailed(FBResult _result)
    {
        Debug.Log("failed");
    }

    private void loginCanceled()
    {

    }

    public void onSelectCloud()
    {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            // Opens the cloud popup with the same Active and non-Transition guard as the other
            // popups.
            MenuHandler.instance.m_menuPopupCloud.showPopup(MenuHandler.State.MenuPopupCloud, MenuTransition.Forward, this, string.Empty, null, null, true, null);
        }
    }

    public void onSelectQAMode()
    {
        // Flips the QA flag on the live singleton and rewrites the label to match.
        GameState.Instance.m_bQARun = !GameState.Instance.m_bQARun;
        m_uiLabelQAMode.text = "QA Mode: " + GameState.Instance.m_bQARun.ToString();
    }

    public void onSelectIAPMode()
    {
        // Flips the in-app purchase flag on the live singleton and rewrites its label.
        GameState.Instance.m_bBuyInapp = !GameState.Instance.m_bBuyInapp;
        m_uiLabelIAP.text = "IAP: " + GameState.Instance.m_bBuyInapp.ToString();
    }

    public void onSelectCredits()
    {
        if (CurrentMenuState == MenuState.Active)
        {
        }
    }

    public void onSelectHelp()
    {
        if (CurrentMenuState == MenuState.Active)
        {
        }
    }

    public void onSelectSkipSegment()
    { 
        NoahPlayer.instance.skipSegment();
    }

    protected override void backToParentMenu()
    {
        // Plays the closing popup sound. Then the parent that opened this menu decides which state
        // to toggle back to; a parent other than these four gets no toggle, but the overlay is
        // still hidden.
        MenuHandler.instance.m_uiSounds.popupMovement(false);

        if (m_parentMenu == MenuHandler.instance.m_menuStart)
        {
            MenuHandler.instance.m_menuStart.scaleLogo(true);
            toggleMenu(MenuHandler.State.MenuStart, MenuTransition.Backward);
        }

        if (m_parentMenu == MenuHandler.instance.m_menuMain)
        {
            toggleMenu(MenuHandler.State.MenuMain, MenuTransition.Backward);
        }
        else if (m_parentMenu == MenuHandler.instance.m_menuShop)
        {
            toggleMenu(MenuHandler.State.MenuShop, MenuTransition.Backward);
        }
        else if (m_parentMenu == MenuHandler.instance.m_menuInGame)
        {
            toggleMenu(MenuHandler.State.InGame, MenuTransition.Backward);
        }

        // Hides the overlay only when it is active, so the overlay is not hidden twice.
        if (MenuHandler.instance.m_menuOverlayMenu.CurrentOverlayState == MenuOverlay.OverlayState.Active)
        {
            MenuHandler.instance.m_menuOverlayMenu.hideOverlay();
        }
    }

    protected override void onToggleFinished()
    {
        // Returning to InGame resumes the game and unpauses audio; any other target turns the
        // start menu particles back on. The base handler runs last, after this state-specific
        // work.
        if (m_eNextState == MenuHandler.State.InGame)
        {
            GameHandler.instance.resumeGame();
            AudioListener.pause = false;
        }
        else
        {
            MenuHandler.instance.m_menuStart.enableParticles(true);
        }

        base.onToggleFinished();
    }
}

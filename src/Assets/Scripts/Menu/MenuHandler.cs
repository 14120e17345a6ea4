/*
 * A MonoBehaviour singleton that survives scene loads and holds references to every menu and
 * popup. It keeps the current menu state in a static field that other menus read to block input
 * during transitions or while a popup is open. getMenuBaseByState maps a state to its menu.
 * showMenuAfterLoad hides the in-game menu, then starts a coroutine that waits until
 * LoadingHandler is fading out before showing the requested menu.
 */
using UnityEngine;
using System.Collections;

public class MenuHandler : MonoBehaviour {

    private static MenuHandler s_instance = null;
    /// <summary>
    /// Set in Awake; there is no duplicate check, so each Awake replaces the reference.
    /// </summary>
    public static MenuHandler instance {
        get { return s_instance; }
    }

    /// <summary>
    /// Transition and None have no menu of their own; getMenuBaseByState returns null for them.
    /// </summary>
    public enum State {
        None = 0,
        InGame,
        Transition,

        MenuMain,
        MenuOptions,
        MenuStart,
        MenuPause,
        MenuScore,
        MenuStats,
        MenuShop,
        MenuPopupMessage,
        MenuPopupGameOver,
        MenuPopupItemBuy,
        MenuPopupUpgradeBuy,
        MenuPopupSkipTime,
        MenuPopupMoney,
        MenuPopupFBMessages,
        MenuPopupFlag,
        MenuPopupChangeFlag,
        MenuPopupDailyReward,
        MenuPopupDailyTutorial,
        MenuPopupLevelUp,
        MenuBarrel,
        MenuPopupEnergie,
        MenuPopupCompleteBarrel,
        MenuPopupSendBarrelTile,
        MenuPopupItemBar,
        MenuPopupFBInfo,
        MenuPopupFBFriendSelector,
        MenuPopupCloud,
        MenuPopupShopPremium,
        MenuPopupItemBuyOverlay,
        MenuPopupRefreshBarrels,
        MenuPopupNoFBLogin,
        MenuPopupCredits,
        MenuPopupItem,
        MenuPopupIAPInfo,
    }

    /// <summary>
    /// Static, so the value survives scene loads; Start reads it to choose between the in-game menu
    /// and the start menu.
    /// </summary>
    private static State s_eCurrentState;
    public static State CurrentState {
        get { return s_eCurrentState; }
        set { s_eCurrentState = value; }
    }

    #region variables

    public MenuInGame m_menuInGame;
    public MenuMain m_menuMain;
    public MenuOptions m_menuOptions;
    public MenuStart m_menuStart;
    public MenuScore m_menuScore;
    public MenuStats m_menuStats;
    public MenuPopupShop m_menuShop;
    public MenuBarrel m_menuBarrel;
    public MenuPopupMessage m_menuPopupMessage;
    public MenuPopupGameOver m_menuPopupGameOver;
    public MenuPopupItemBuy m_menuPopupItemBuy;
    public MenuPopupUpgradeBuy m_menuPopupUpgradeBuy;
    public MenuPopupSkipTime m_menuPopupSkipTime;
    public MenuPopupMoney m_menuPopupMoney;
    public MenuPopupFBMessages m_menuPopupFBMessages;
    public MenuPopupFlag m_menuPopupFlag;
    public MenuPopup m_menuPopupChangeFlag;
    public MenuPopupDailyReward m_menuPopupDailyReward;
    public MenuPopupTutorial m_menuPopupTutorial;
    public MenuPopupLevelUp m_menuPopupLevelUp;
    public MenuPopupEnergy m_menuPopupEnergie;
    public MenuPopupCompleteBarrel m_menuPopupCompleteBarrel;
    public MenuPopupSendBarrelTile m_menuPopupSendBarrelTile;
    public MenuPopupItemBar m_menuPopupItemBar;
    public MenuPopupFBInfo m_menuPopupFBInfo;
    public MenuPopupFBFriendSelector m_menuPopupFBFriendSelector;
    public MenuPopupCloud m_menuPopupCloud;
    public MenuPopupShopPremium m_menuPopupShopPremium;
    public MenuPopupItemBuyOverlay m_menuPopupItemBuyOverlay;
    public MenuPopupRefreshBarrels m_menuPopupRefreshBarrels;
    public MenuPopupNoFBLogin m_menuPopupNoFBLogin;
    public MenuPopupCredits m_menuPopupCredits;
    public MenuPopupItem m_menuPopupItem;
    public MenuPopupIAPInfo m_menuPopupIAPInfo;
    public MenuOverlayPopup m_menuOverlayPopup;
    public MenuOverlayMenu m_menuOverlayMenu;

    public GameObject m_goUICamera3D;
    public GameObject m_goUICameraBack;
    public GameObject m_goUICameraFront;
    public Camera m_camFront;

    public UISounds m_uiSounds;

    /// <summary>
    /// Set by MenuBarrel.checkDepletedBarrels to whether the refresh tutorial was displayed.
    /// </summary>
    public static bool m_bRefreshTutorial;
    #endregion

    #region Runtime functions

    /// <summary>
    /// Caps the frame rate at 60, registers the singleton and keeps this object across scene loads.
    /// The front camera is cached from its GameObject so other code can use m_camFront directly.
    /// </summary>
    void Awake() {
        Application.targetFrameRate = 60;

        s_instance = this;
        DontDestroyOnLoad(this);

        m_camFront = m_goUICameraFront.camera;
    }

    void Start() {
        // If the state was already InGame before this scene started, the in-game menu is shown and
        // the main and start menus are hidden, all without transitions. Otherwise only the state
        // is set here and no menu is shown.
        if(CurrentState == State.InGame) {
            m_menuInGame.m_bActiveOnStart = true;
            m_menuInGame.showMenu(State.InGame, MenuBase.MenuTransition.None, null);
            m_menuMain.hideMenu(MenuBase.MenuTransition.None);
            m_menuStart.hideMenu(MenuBase.MenuTransition.None);
        }
        else {
            CurrentState = State.MenuStart;
        }
    }

    #endregion

    #region Menu Handling

    /// <summary>
    /// Most states map to the menu of the same name, with two exceptions: MenuPause returns the
    /// options menu and MenuPopupDailyTutorial returns the tutorial popup.
    /// </summary>
    public MenuBase getMenuBaseByState(State _eState) {
        switch(_eState) {
            case State.InGame:
                return m_menuInGame;
            case State.MenuMain:
                return m_menuMain;
            case State.MenuOptions:
                return m_menuOptions;
            case State.MenuStart:
                return m_menuStart;
            case State.MenuPause:
                return m_menuOptions;
            case State.MenuScore:
                return m_menuScore;
            case State.MenuStats:
                return m_menuStats;
            case State.MenuShop:
                return m_menuShop;
            case State.MenuPopupMessage:
                return m_menuPopupMessage;
            case State.MenuPopupGameOver:
                return m_menuPopupGameOver;
            case State.MenuPopupItemBuy:
                return m_menuPopupItemBuy;
            case State.MenuPopupUpgradeBuy:
                return m_menuPopupUpgradeBuy;
            case State.MenuPopupSkipTime:
                return m_menuPopupSkipTime;
            case State.MenuPopupMoney:
                return m_menuPopupMoney;
            case State.MenuPopupFBMessages:
                return m_menuPopupFBMessages;
            case State.MenuPopupFlag:
                return m_menuPopupFlag;
            case State.MenuPopupChangeFlag:
                return m_menuPopupChangeFlag;
            case State.MenuPopupDailyReward:
                return m_menuPopupDailyReward;
            case State.MenuPopupDailyTutorial:
                return m_menuPopupTutorial;
            case State.MenuPopupLevelUp:
                return m_menuPopupLevelUp;
            case State.MenuBarrel:
                return m_menuBarrel;
            case State.MenuPopupEnergie:
                return m_menuPopupEnergie;
            case State.MenuPopupCompleteBarrel:
                return m_menuPopupCompleteBarrel;
            case State.MenuPopupSendBarrelTile:
                return m_menuPopupSendBarrelTile;
            case State.MenuPopupItemBar:
                return m_menuPopupItemBar;
            case State.MenuPopupFBInfo:
                return m_menuPopupFBInfo;
            case State.MenuPopupFBFriendSelector:
                return m_menuPopupFBFriendSelector;
            case State.MenuPopupCloud:
                return m_menuPopupCloud;
            case State.MenuPopupShopPremium:
                return m_menuPopupShopPremium;
            case State.MenuPopupItemBuyOverlay:
                return m_menuPopupItemBuyOverlay;
            case State.MenuPopupRefreshBarrels:
                return m_menuPopupRefreshBarrels;
            case State.MenuPopupNoFBLogin:
                return m_menuPopupNoFBLogin;
            case State.MenuPopupCredits:
                return m_menuPopupCredits;
            case State.MenuPopupItem:
                return m_menuPopupItem;
            case State.MenuPopupIAPInfo:
                return m_menuPopupIAPInfo;
            default:
                // Reached for None, Transition and any state not listed; callers must handle the
                // null.
                Debug.LogWarning("getMenuBaseByState is missing State: " + _eState, this.gameObject);
                return null;
        }
    }

    /// <summary>
    /// The in-game menu is hidden only if it is active, so calling this from a menu screen does not
    /// hide it a second time.
    /// </summary>
    public void showMenuAfterLoad(State _eNextState, MenuBase.MenuTransition _eMenuTransition = MenuBase.MenuTransition.None) {

        if(m_menuInGame.CurrentMenuState == MenuBase.MenuState.Active) {
            m_menuInGame.hideMenu(MenuBase.MenuTransition.Forward);
        }

        StartCoroutine(showMenuAfterLoadCoro(_eNextState, _eMenuTransition));
    }

    public void showIngameMenu() {
        m_menuInGame.showMenu(State.InGame, MenuBase.MenuTransition.Forward);
    }

    IEnumerator showMenuAfterLoadCoro(State _eNextState, MenuBase.MenuTransition _eMenuTransition) {
        // Polls once per frame; if loading never reaches FadingOut, the coroutine keeps waiting.
        while(LoadingHandler.CurrentLoadingState != LoadingHandler.LoadingState.FadingOut) {
            yield return null;
        }

        // InGame always uses the default transition of showMenu, whatever transition was passed
        // in.
        if(_eNextState == State.InGame) {
            m_menuInGame.showMenu(State.InGame);
        }
        else if(getMenuBaseByState(_eNextState) != null) {
            getMenuBaseByState(_eNextState).showMenu(_eNextState, _eMenuTransition);
        }
        else {
            Debug.LogWarning("There is no MenuBase assigned to the MenuState: " + _eNextState, this.gameObject);
        }
    }
    #endregion
}

/*
 * Builds one shop tile per item of the barrel shop offer and pairs each tile with a saved
 * DailyActiveBarrel record at the same index. Each enable resets the scroll panel and back-button
 * tweens, refreshes the tiles, then checkTutPos scrolls to a tile picked by whichever tutorial
 * flag in GameState is set, in the order premium, double pieces, new barrel tiles. camFinished
 * later follows the same order and starts the tutorial chain showTutorial, checkDoublePieces,
 * checkDepletedBarrels, where each step calls the next or passes it to Tutorial.display.
 * m_lastShopItemObjectBarrelTile is shared by every step of that chain and is cleared only by
 * reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBarrel : MenuAnimatedNGUI {

    #region Variables

    /// <summary>
    /// Converted once in Awake into s_tsDailyActiveBarrelTimeSpan, which every
    /// DailyActiveBarrel.updateState call receives.
    /// </summary>
    public int m_iTimeDailyActiveBarrelInHours = 12;

    public GameObject m_goShopItemBarrel;
    public BoxCollider m_dragCollider;
    /// <summary>
    /// Colliders of every tile's UIDragScrollView, gathered after the grid is built; enableDrag
    /// switches them together with m_dragCollider.
    /// </summary>
    private List<Collider> m_lDragCollider = new List<Collider>();

    public MenuShopObject m_BarrelShop;

    /// <summary>
    /// Static, so every instance shares the last value set in Awake; the default of 12 hours gives
    /// a span of 12:00:00.
    /// </summary>
    public static System.TimeSpan s_tsDailyActiveBarrelTimeSpan;

    public int m_iTutBarrelBonusCount = 3;
    /// <summary>
    /// checkDepletedBarrels needs an exact match: with 2, one or three inactive barrels do not
    /// start the refresh tutorial.
    /// </summary>
    public int m_iTutDepletedBarrels = 2;

    public Vector3 m_v3PanelStartPos;
    /// <summary>
    /// Lower bound for the panel's target y in checkTutPos. A tile at local y -300 gives a target
    /// of 300, while a tile at -20 gives 20, which is raised to 54.
    /// </summary>
    private float m_fMaxPanelTop = 54f;
    private float m_fPanelSpeed = 1000f;

    public enum SpringPanelMovement {
        done,
        moving,
    }

    // Animation
    public static SpringPanelMovement m_eSpringPanelMovement = SpringPanelMovement.done;

    /// <summary>
    /// Index i here matches m_arShopItems[i] of the offer and m_lDailyActiveBarrel[i] in GameState.
    /// </summary>
    private List<ShopItemObjectBarrel> m_lShopItemObjects;

    public UILabel m_uiLabelPremium;

    public MiTweenScale m_tweenScaleBackButton;
    public MiTweenPos m_tweenPosBackButton;

    /// <summary>
    /// createItemSelection sets it to the tile whose item id equals GameState.m_iBarrelSkin; it
    /// stays null if none match.
    /// </summary>
    public ShopItemObjectBase SelectedShopBarrel {
        get { return m_SelectedShopBarrel; }
        set { m_SelectedShopBarrel = value; }
    }

    private ShopItemObjectBase m_SelectedShopBarrel;

    [HideInInspector]
    public bool m_bDoublePieces;

    public GameObject m_gobjRandomBarrelPieces;

    #endregion

    protected override void Awake() {
        base.Awake();
        // Must run before createItemSelection, because that method passes this span to
        // updateState.
        s_tsDailyActiveBarrelTimeSpan = new System.TimeSpan( m_iTimeDailyActiveBarrelInHours, 0, 0 );
        createItemSelection();
    }

    protected override void Start() {
        base.Start();

        m_Tutorial = Tutorial.instance;
    }

    /// <summary>
    /// The panel is sent back to its start position and the back-button tweens are rewound here;
    /// springPanelFinished plays them again later. Because m_bDoublePieces was just cleared,
    /// refreshItemSelection cannot change the double-piece tutorial flag during this call.
    /// </summary>
    protected override void enable() {
        base.enable();

        m_bDoublePieces = false;

        SpringPanel.Begin( m_BarrelShop.m_uiPanel.cachedGameObject, m_v3PanelStartPos, m_fPanelSpeed );
        m_eSpringPanelMovement = SpringPanelMovement.done;

        m_tweenPosBackButton.stop();
        m_tweenScaleBackButton.stop();
        m_tweenPosBackButton.goStart();
        m_tweenScaleBackButton.goStart();

        refreshPremium();

        refreshItemSelection();
        checkRandomBarrelPiece();

        checkTutPos();
    }

    public void checkRandomBarrelPiece() {
        // The random barrel pieces object is visible only once the upgrade tutorial has been seen.
        m_gobjRandomBarrelPieces.SetActive(m_Tutorial.GetTutorial(LocaText.Str.tut_barrel_upgrade).m_bSeen);
    }

    /// <summary>
    /// Only the first matching flag runs. If no tile qualifies, m_lastShopItemObjectBarrelTile
    /// keeps the value it had from an earlier call.
    /// </summary>
    public void checkTutPos() { 
        if(GameState.Instance.m_bPremiumTutorial) {
            for(int i = 0; i < m_lShopItemObjects.Count; i++) {
                int iTilesUnlocked = m_lShopItemObjects[i].m_shopItem.iTilesUnlocked();
                // Picks the first tile, in offer order, that has 2 or 3 pieces unlocked.
                if(iTilesUnlocked >= 2  && iTilesUnlocked < 4) {
                    m_lastShopItemObjectBarrelTile = m_lShopItemObjects[i];
                    break;
                }
            }

            if(m_lastShopItemObjectBarrelTile == null)
                return;

            // Negating the tile's local y gives the panel offset that brings the tile into view;
            // the value is then raised to at least m_fMaxPanelTop.
            float fPosY = m_lastShopItemObjectBarrelTile.transform.localPosition.y * -1.0f;
            SpringPanel.Begin( m_BarrelShop.m_uiPanel.cachedGameObject, new Vector3( 0, fPosY < m_fMaxPanelTop ? m_fMaxPanelTop : fPosY, 0 ), m_fPanelSpeed );
        }
        else if(GameState.Instance.m_bDoublePieceTutorial) {
            ShopItem si = ShopItemHandler.instance.siDoublePieces();
            if(si == null) {
                // Clearing the flag makes camFinished and checkDoublePieces skip the double-piece
                // steps.
                GameState.Instance.m_bDoublePieceTutorial = false;
                return;
            }

            for(int i = 0; i < m_lShopItemObjects.Count; i++) {
                if(m_lShopItemObjects[i].m_shopItem.m_eItemID == si.m_eItemID) {
                    m_lastShopItemObjectBarrelTile = m_lShopItemObjects[i];
                    break;
                }
            }

            if(si != null) {
                float fPosY = m_lastShopItemObjectBarrelTile.transform.localPosition.y * -1.0f;
                SpringPanel.Begin( m_BarrelShop.m_uiPanel.cachedGameObject, new Vector3( 0, fPosY < m_fMaxPanelTop ? m_fMaxPanelTop : fPosY, 0 ), m_fPanelSpeed );
            }
        }
        else if(GameState.Instance.m_lNewBarrelTiles.Count > 0) {

            // Only the first new tile is used, and the panel moves only if its item is found among
            // the tiles.
            ShopItem sibt = ShopItemHandler.instance.siGetBarrelItemForBarrelPiece(GameState.Instance.m_lNewBarrelTiles[0]);

            for(int i = 0; i < m_lShopItemObjects.Count; i++) {
                if(m_lShopItemObjects[i].m_shopItem.m_eItemID == sibt.m_eItemID) {
                    m_lastShopItemObjectBarrelTile = m_lShopItemObjects[i];

                    float fPosY = m_lShopItemObjects[i].transform.localPosition.y * -1.0f;
                    SpringPanel.Begin( m_BarrelShop.m_uiPanel.cachedGameObject, new Vector3( 0, fPosY < m_fMaxPanelTop ? m_fMaxPanelTop : fPosY, 0 ), m_fPanelSpeed );

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Follows the same flag order as checkTutPos. Drag is turned back on and the back button plays
    /// only through springPanelFinished, so the premium case without a tile and the final else
    /// branch leave both unchanged. Only the premium flag is cleared here.
    /// </summary>
    public void camFinished() {
        if(GameState.Instance.m_bPremiumTutorial) {

            if(m_lastShopItemObjectBarrelTile == null) {
                showTutorial();
                return;
            }

            springPanelFinished();

            GameState.Instance.m_bPremiumTutorial = false;
        }
        else if(GameState.Instance.m_bDoublePieceTutorial) {
            ShopItem si = ShopItemHandler.instance.siDoublePieces();
            if(si == null) {
                GameState.Instance.m_bDoublePieceTutorial = false;
                showTutorial();
                return;
            }

            springPanelFinished();
        }
        else if(GameState.Instance.m_lNewBarrelTiles.Count > 0) {
            springPanelFinished();
        }
        else {
            showTutorial();
        }
    }

    /// <summary>
    /// Runs once the panel has settled: drag comes back, the tutorial chain starts and the back
    /// button animates in.
    /// </summary>
    private void springPanelFinished() {
        m_eSpringPanelMovement = SpringPanelMovement.done;
        enableDrag();
        showTutorial();

        m_tweenPosBackButton.play();
        m_tweenScaleBackButton.play();
    }

    private void showTutorial() {
        // without a barrel to show it at, the upgrade tutorial goes on as skipped
        if(m_lastShopItemObjectBarrelTile == null) {
            checkDoublePieces();
            return;
        }

        // If display returns true, the tile is brought to the foreground, its Facebook button is
        // disabled and greyed out, and scrolling on it is stopped so the arrow stays on the tile.
        if(m_Tutorial.display(
               LocaText.Str.tut_barrel_upgrade,
               true,
               tutUpgradeBarrel,
               null,
               checkDoublePieces)) {
            m_lastShopItemObjectBarrelTile.setInForeground();
            m_lastShopItemObjectBarrelTile.m_uiButtonFB.isEnabled = false;
            m_lastShopItemObjectBarrelTile.m_uiLabelFB.color = Color.grey;
            m_lastShopItemObjectBarrelTile.m_uiDragScrollView.enabled = false;



            MenuHandler.instance.m_menuPopupTutorial.placeArrow (
                m_lastShopItemObjectBarrelTile.transform,
                m_Tutorial.GetTutorial(LocaText.Str.tut_barrel_upgrade),
                MainMenuCameraMovement.instance.m_gobjCamBarrelTut.camera);
        }
    }

	/// <summary>
	/// Undoes what showTutorial did to the buttons and runs the tile's use action. Scrolling is
	/// turned back on in checkDoublePieces, not here.
	/// </summary>
	private void tutUpgradeBarrel () {
        m_lastShopItemObjectBarrelTile.setInBackground();
        m_lastShopItemObjectBarrelTile.onSelectUse();
        m_lastShopItemObjectBarrelTile.m_uiButtonFB.isEnabled = true;
        m_lastShopItemObjectBarrelTile.m_uiLabelFB.color = Color.white;
	}

    /// <summary>
    /// Turns scrolling on the tile back on, then shows either the Facebook or the non-Facebook
    /// trade tutorial. Whenever no trade tutorial is displayed, control falls through to
    /// checkDepletedBarrels.
    /// </summary>
    private void checkDoublePieces() {

        if(m_lastShopItemObjectBarrelTile != null)
            m_lastShopItemObjectBarrelTile.m_uiDragScrollView.enabled = true;


        if(m_Tutorial.GetTutorial(LocaText.Str.tut_barrel_upgrade).m_bSeen) {
            RefreshButtonParenting.instance.checkIfActive();
            FacebookParenting.instance.checkIfActive();
            
            checkRandomBarrelPiece();

        }
        if(GameState.Instance.m_bDoublePieceTutorial) {
            if(FB.IsLoggedIn) {
                if(m_Tutorial.display(LocaText.Str.tut_barrel_trade, true, tutFBTrade)) {

                    m_lastShopItemObjectBarrelTile.setInForeground();
                    m_lastShopItemObjectBarrelTile.m_uiButtonUse.isEnabled = false;

                    MenuHandler.instance.m_menuPopupTutorial.placeArrow (
                        m_lastShopItemObjectBarrelTile.transform,
                        m_Tutorial.GetTutorial(LocaText.Str.tut_barrel_trade),
                        MainMenuCameraMovement.instance.m_gobjCamBarrelTut.camera);
                }
                else {
                    checkDepletedBarrels();
                }
                
            }
            else {
                if(m_Tutorial.display(LocaText.Str.tut_barrel_trade_nofb, true, tutNoFBTrade)) {
                    m_lastShopItemObjectBarrelTile.setInForeground();

                    // Saved so that tutNoFBTrade can restore exactly the states the buttons had
                    // before.
                    m_bFBButtonState = m_lastShopItemObjectBarrelTile.m_uiButtonFB.isEnabled;
                    m_bUseButtonState = m_lastShopItemObjectBarrelTile.m_uiButtonUse.isEnabled;

                    m_lastShopItemObjectBarrelTile.m_uiButtonFB.isEnabled = false;
                    m_lastShopItemObjectBarrelTile.m_uiButtonUse.isEnabled = false;
                }
                else {
                    checkDepletedBarrels();
                }
                
            }
        }
        else {
            checkDepletedBarrels();
        }
    }

    private void tutNoFBTrade() {
        m_lastShopItemObjectBarrelTile.setInBackground();

        m_lastShopItemObjectBarrelTile.m_uiButtonFB.isEnabled = m_bFBButtonState;
        m_lastShopItemObjectBarrelTile.m_uiButtonUse.isEnabled = m_bUseButtonState;

        checkDepletedBarrels();
    }


    /// <summary>
    /// MenuHandler.m_bRefreshTutorial records whether the refresh tutorial was actually displayed.
    /// Its arrow uses the main menu camera rather than the barrel tutorial camera.
    /// </summary>
    private void checkDepletedBarrels() {
        if(iDepletedBarrels() == m_iTutDepletedBarrels) {
            MenuHandler.m_bRefreshTutorial = m_Tutorial.display(LocaText.Str.tut_barrel_refresh, true, onSelectRefresh);
            if(MenuHandler.m_bRefreshTutorial) {
                RefreshButtonParenting.instance.highlight(true);

                TutorialElement te = m_Tutorial.GetTutorial(LocaText.Str.tut_barrel_refresh);
                MenuHandler.instance.m_menuPopupTutorial.placeArrow (
                    te.m_arTransArrow[0],
                    te,
                    MainMenuCameraMovement.instance.camera);
            }
        }
    }

	/// <summary>
	/// Only the use button is restored on this path; the Facebook button state is not saved before
	/// this tutorial.
	/// </summary>
	private void tutFBTrade () {
        m_lastShopItemObjectBarrelTile.setInBackground();
        m_lastShopItemObjectBarrelTile.m_uiButtonUse.isEnabled = true;
        m_lastShopItemObjectBarrelTile.onSelectFB();
	}

    public void refreshPremium() {
        m_uiLabelPremium.text = GameState.Instance.m_iPremium.ToString();
    }

    /// <summary>
    /// Reuses the saved record at each index, or appends a new one carrying the item id, so the
    /// saved list grows to match the offer but never shrinks. For example, with 5 offer items and 3
    /// saved records, indexes 3 and 4 are created.
    /// </summary>
    private void createItemSelection() {
        GameState gamestate = GameState.Instance;

        m_lShopItemObjects = new List<ShopItemObjectBarrel>();

        ShopOffer shopOffer = ShopItemHandler.instance.soGetShopOffer(m_BarrelShop.m_eCategory);

        for(int i = 0; i < shopOffer.m_arShopItems.Length; i++) {
            DailyActiveBarrel dab = new DailyActiveBarrel();
            if(gamestate.m_lDailyActiveBarrel.Count <= i) {
                gamestate.m_lDailyActiveBarrel.Add(dab);
                dab.m_eItemID = shopOffer.m_arShopItems[i].m_eItemID;
            }
            else {
                dab = gamestate.m_lDailyActiveBarrel[i];
            }
            dab.updateState(s_tsDailyActiveBarrelTimeSpan);

            GameObject goNewShopItem = NGUITools.AddChild(m_BarrelShop.m_goGrid, m_goShopItemBarrel);
            // Zero-padded: i = 0 gives "01ShopItem", so names compare in creation order up to 99
            // items.
            goNewShopItem.name = (i + 1).ToString("00") + "ShopItem";

            m_lShopItemObjects.Add(goNewShopItem.GetComponent<ShopItemObjectBarrel>());
            m_lShopItemObjects[i].init(shopOffer.m_arShopItems[i], this);
            m_lShopItemObjects[i].dailyActiveBarrel = dab;

            if(GameState.Instance.m_iBarrelSkin == (int)shopOffer.m_arShopItems[i].m_eItemID) {
                m_SelectedShopBarrel = m_lShopItemObjects[i];
            }
        }

        m_BarrelShop.m_goGrid.GetComponent<UIGrid>().Reposition();

        // Passing true includes inactive tiles, so their colliders are toggled as well.
        UIDragScrollView[] adsv = m_BarrelShop.m_goGrid.GetComponentsInChildren<UIDragScrollView>(true);
        m_lDragCollider.Clear();
        for(int i = 0; i < adsv.Length; i++) {
            m_lDragCollider.Add(adsv[i].gameObject.GetComponent<Collider>());
        }
    }

    public void refreshItemSelection() {
        ShopOffer shopOffer = ShopItemHandler.instance.soGetShopOffer(m_BarrelShop.m_eCategory);

        // Offer progress is recomputed from the area count, pearls and premium currency before any
        // tile is redrawn.
        shopOffer.refreshOfferProgress(GameState.Instance.m_listIAreas.Count, GameState.Instance.m_iPearls, GameState.Instance.m_iPremium);

        for(int i = 0; i < shopOffer.m_arShopItems.Length; i++) {
            // Assumes the tile list is at least as long as the current offer.
            m_lShopItemObjects[i].dailyActiveBarrel.updateState(s_tsDailyActiveBarrelTimeSpan);
            m_lShopItemObjects[i].refreshItem();
        }

        if(m_bDoublePieces) {
            if(FB.IsLoggedIn) {
                if(m_Tutorial.GetTutorial(LocaText.Str.tut_barrel_trade).m_bSeen) {
                    GameState.Instance.m_bDoublePieceTutorial = false;
                }
                else {
                    GameState.Instance.m_bDoublePieceTutorial = true;
                }
            }
            else {
                if(m_Tutorial.GetTutorial(LocaText.Str.tut_barrel_trade_nofb).m_bSeen) {
                    GameState.Instance.m_bDoublePieceTutorial = false;
                }
                else {
                    GameState.Instance.m_bDoublePieceTutorial = true;
                }
            }
        }
    }

    public void reset() {
        // Tiles are destroyed back to front, and the list itself is rebuilt by
        // createItemSelection.
        for(int i = m_lShopItemObjects.Count - 1; i >= 0; i--) {
            NGUITools.Destroy(m_lShopItemObjects[i].gameObject);
        }

        UIGrid uiGrid = m_BarrelShop.m_goGrid.GetComponent<UIGrid>();
        uiGrid.Reposition();
        // Asks the grid to lay out again on a later update, after the destroyed tiles are gone.
        uiGrid.repositionNow = true;

        m_lastShopItemObjectBarrelTile = null;

        createItemSelection();
    }

    /// <summary>
    /// The panel collider and every tile collider always end up in the same state.
    /// </summary>
    private void enableDrag(bool _bEnable = true) {
        m_dragCollider.enabled = _bEnable;

        for(int i = 0; i < m_lDragCollider.Count; i++) {
            m_lDragCollider[i].enabled = _bEnable;
        }
    }

    public void onSelectPremium() {
        // Without a received product list, the premium shop popup is not opened and a connection
        // message appears instead. Each branch also skips if its own popup is already showing.
        if(MiSingleton<InApp>.instance.m_bReceivedProducts) {
            if(CurrentMenuState == MenuState.Active &&
               MenuHandler.CurrentState != MenuHandler.State.Transition &&
               m_eSpringPanelMovement != SpringPanelMovement.moving &&
               MenuHandler.CurrentState != MenuHandler.State.MenuPopupShopPremium) {
                MenuHandler.instance.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuTransition.Forward, this);
            }
        }
        else {
            if(CurrentMenuState == MenuState.Active &&
               MenuHandler.CurrentState != MenuHandler.State.Transition &&
               m_eSpringPanelMovement != SpringPanelMovement.moving &&
               MenuHandler.CurrentState != MenuHandler.State.MenuPopupMessage) {
                MenuHandler.instance.m_menuPopupMessage.showPopup(
                    MenuHandler.State.MenuPopupMessage,
                    MenuTransition.Forward,
                    this,
                    "Please check your Internet Connection!");
            }
        }
    }

    public void onSelectShop() {
        if(CurrentMenuState == MenuState.Active &&
           MenuHandler.CurrentState != MenuHandler.State.Transition &&
           m_eSpringPanelMovement != SpringPanelMovement.moving) {
            // If the shop is already open, only its category changes; the click is logged only
            // when the shop opens.
            if(MenuHandler.CurrentState != MenuHandler.State.MenuShop) {

                MiSingleton<ParseCommunicator>.instance.uiClickOnRandomBarrelPieces();

                MenuHandler.instance.m_menuShop.showShop(MenuHandler.State.MenuShop, MenuTransition.Forward, this, ShopItemHandler.Category.RandomBarrelTile);
            }
            else {
                MenuHandler.instance.m_menuShop.selectCategory(ShopItemHandler.Category.RandomBarrelTile);
            }
        }
    }

    public void onSelectRefresh() {
        // While the refresh tutorial is on, a click only closes the tutorial and removes the
        // highlight; the purchase popup does not open.
        if(m_Tutorial.teCurrent != null &&
           m_Tutorial.teCurrent.m_eTutText == LocaText.Str.tut_barrel_refresh &&
           m_Tutorial.eState == Tutorial.State.on) {
            RefreshButtonParenting.instance.highlight(false);
            m_Tutorial.Hide();
            return;
        }

        if(CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && m_eSpringPanelMovement != SpringPanelMovement.moving) {

            MiSingleton<ParseCommunicator>.instance.uiClickOnRefreshBarrelBonus();

            // The popup price is placed into the localized text, and boughtRefreshBarrel runs when
            // the purchase succeeds.
            MenuHandler.instance.m_menuPopupRefreshBarrels.showPopup(
                MenuHandler.State.MenuPopupRefreshBarrels,
                MenuTransition.Forward,
                this,
                string.Format(Localization.instance.Get("tut_barrel_refresh"), MenuHandler.instance.m_menuPopupRefreshBarrels.m_iPriceRefreshBarrels), null, boughtRefreshBarrel, true, MenuHandler.instance.m_menuPopupRefreshBarrels.onSelectNo);
        }
    }

    /// <summary>
    /// Every saved record is reset, including ones beyond the current offer, and then the tiles are
    /// redrawn.
    /// </summary>
    private void boughtRefreshBarrel() {
        for(int i = 0; i < GameState.Instance.m_lDailyActiveBarrel.Count; i++) {
            GameState.Instance.m_lDailyActiveBarrel[i].reset();
        }

        refreshItemSelection();
    }

    /// <summary>
    /// Blocked while the panel moves. The new tile list is cleared and saved only when it had
    /// entries, which avoids a save when nothing changed.
    /// </summary>
    protected override void backToParentMenu() {

        if(m_eSpringPanelMovement != SpringPanelMovement.moving) {
            if(MainMenuCameraMovement.instance != null) {
                MainMenuCameraMovement.instance.triggerBarrelMenu(0.0f);
            }
            MenuHandler.instance.m_uiSounds.menuBarrelsMovement(false);

            if(GameState.Instance.m_lNewBarrelTiles.Count > 0) {
                GameState.Instance.m_lNewBarrelTiles.Clear();

                GameState.save(false);
            }

            base.backToParentMenu();
        }
    }

    public void randomBarrelPiece() {
    }

    private ShopItemObjectBarrel m_lastShopItemObjectBarrelTile;

    /// <summary>
    /// Counts inactive records over the whole saved list, not just the tiles that are shown.
    /// </summary>
    private int iDepletedBarrels() {
        int i = 0;
        List<DailyActiveBarrel> ldab = GameState.Instance.m_lDailyActiveBarrel;
        for(int j = 0; j < ldab.Count; j++) {
            if(ldab[j].m_eState == DailyActiveBarrel.State.inactive)
                i++;
        }
        return i;
    }

    private Tutorial m_Tutorial;

    public void unloadBarrelTextures() {
        for(int i = 0; i < m_lShopItemObjects.Count; i++) {
            m_lShopItemObjects[i].unloadTexture();
        }

        // Frees assets that are no longer referenced once the tile textures have been released.
        Resources.UnloadUnusedAssets();
    }

    private bool m_bFBButtonState;
    private bool m_bUseButtonState;
}

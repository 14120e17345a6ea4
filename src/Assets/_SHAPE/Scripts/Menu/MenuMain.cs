/*
 * Main menu that shows the equipped barrel, character and consumable as 3D models, keeps premium
 * and Facebook counters current, and routes button presses to other menus through MenuHandler.
 * Enabling it switches the UI cameras back on, clears collectables, resets MiTime and refreshes
 * the premium counts, item bar, highscores and message badge. Most buttons act only while this
 * menu is Active, no transition is running and PlayerLevel is done. Play checks energy, may show a
 * tutorial prompt, takes one energy point and, after a short wait, starts the game and loads
 * level_00. Once loading is done, the menu is hidden.
 */
using Facebook;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MenuMain : MenuAnimatedNGUI
{
	// **************************************** F I E L D S ***************************************
	public GameObject m_goMenuUpgrade = null;
	public UILabel m_uiLabelCountPremium = null;
	public UIPanel m_uiPanel = null;
	
	private GameObject m_goCurrentBarrel = null;
	public Transform m_transAnchorBarrel = null;
	
	private GameObject m_goCurrentCharacter = null;
	public Transform m_transAnchorCharacter = null;
	
	private GameObject m_goCurrentConsumable = null;
	public Transform m_transAnchorConsumable = null;
	
	public Transform m_transFriendScores = null;
	public Transform m_transFriendScoresAnchor = null;
	
	
	/// <summary>
	/// -1 marks that no model has been spawned yet, so the first refresh with any real item ID
	/// instantiates one.
	/// </summary>
	private int m_iNumberBarrel = -1;
	private int m_iNumberCharacter = -1;
	private int m_iNumberConsumable = -1;
	
	private CultureInfo m_cultureInfo = null;

    public UIAnchor[] m_lMainMenuAnchor = null;

    public ItemBar m_ItemBar = null;

    public GameObject m_goFBLogin = null;
    public GameObject m_goFBMessages = null;
    public UILabel m_uiLabelFBMessages = null;
    // positions for char and barrel
    public Transform m_transBarrelButton = null;
    public Transform m_transLevelBar = null;
    public Transform m_transEnergy = null;
    public Transform m_transItemBar = null;
    public Transform m_transPremium = null;
    public PlaceXUnderCharacter m_placeXBarrel = null;
    public PlaceXUnderCharacter m_placeXChar = null;
    private MenuHandler m_menuHandler = null;

    private Tutorial m_Tutorial = null;
    public GameObject m_gobjBoosterVis = null;
    public string m_strLeahBooster = null;
    public string m_strHippoBooster = null;
    public string m_strMonkeyBooster = null;
    public UISprite m_uiSpriteBooster = null;
    public Color m_colorBooster;
    /// <summary>
    /// Set by reduceEnergyVis when the tutorial callback has already taken the energy point, so
    /// waitBeforePlay does not take a second one; onSelectPlay clears it on each press.
    /// </summary>
    private bool m_bEnergyAllreadyReduced = false;
    /// <summary>
    /// Seconds waitBeforePlay waits between taking energy and starting the game.
    /// </summary>
    public float m_fWaitForSecondsBeforeGameStart = 0.5f;
	// ***************************** P R O P E R T I E S / I N D E X **************************
	
    protected override void Awake() {
        base.Awake();

        m_cultureInfo = CultureInfo.GetCultureInfo("de-DE");
    }
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
        m_menuHandler = MenuHandler.instance;
        m_Tutorial = Tutorial.instance;

        m_goFBLogin.SetActive(false);
        m_goFBMessages.SetActive(false);
	}
	
	protected override void enable()
	{
		base.enable();

        m_uiPanel.alpha = 1;

        // enable can run before Start has cached the handler, so it is fetched here if still
        // missing.
        if(!m_menuHandler) {
            m_menuHandler = MenuHandler.instance;
        }
        if(m_menuHandler) {
            m_menuHandler.m_goUICamera3D.SetActive(true);
            m_menuHandler.m_goUICameraFront.SetActive(true);
        }
        if (MiSingleton<CollectableUIHandler>.instance) {
            MiSingleton<CollectableUIHandler>.instance.clearCollectables();
        }
        MiSingleton<ItemBar>.instance.checkIfTutorialIsFinished();
        MiTime.instance.resetAll();
        UI3DHandler.instance.activate3DMenus();
		refreshMenu();
        m_ItemBar.refreshGameStateList();
        FriendScores.instance.recreateHighscore();

        refreshFBMessages();
	}

    public void updateButtonPos(Transform _transChar, Transform _transBarrel) {
        m_placeXChar.updateButtonPos(_transChar);
        m_placeXBarrel.updateButtonPos(_transBarrel);
    }

    protected override void onShowFinished() {
        // The anchors are switched on once the show animation ends; hideMenuMain(true) switches
        // them off before hiding.
        setAncorActive(true);
        base.onShowFinished();

        checkDailyReward();
        refreshFriendScores(m_transFriendScoresAnchor);
    }

    protected override void disable() {
        base.disable();
    }

    public void checkDailyReward() {
    }
	
	public void refreshPremium()
	{
		m_uiLabelCountPremium.text = GameState.Instance.m_iPremium.ToString();
        // Each of these menus displays the premium count, so they are all refreshed together.
        m_menuHandler.m_menuPopupShopPremium.refreshPremium();
        m_menuHandler.m_menuBarrel.refreshPremium();
        m_menuHandler.m_menuPopupCompleteBarrel.refreshPremium();
        m_menuHandler.m_menuPopupEnergie.refreshPremium();
        m_menuHandler.m_menuPopupGameOver.refreshPremium();
        m_menuHandler.m_menuShop.refreshPremium();
	}

    public void refreshFBMessages() {
        // The badge shows pending requests plus user invites, for example 2 + 1 shows "3". A
        // non-zero total starts the message tween; zero stops it and resets the icon's rotation so
        // it does not stay at a mid-tween angle.
        m_uiLabelFBMessages.text = (FBHandler.instance.m_fbRequests.Count + GameState.Instance.m_lUserInvites.Count).ToString();
        if (FBHandler.instance.m_fbRequests.Count > 0 || GameState.Instance.m_lUserInvites.Count > 0) {
            if (FacebookParenting.instance != null) {
                FacebookParenting.instance.m_tweenMessage.trigger();
            }
        } else {
            if(FacebookParenting.instance != null) {
                FacebookParenting.instance.m_tweenMessage.stop();
                FacebookParenting.instance.m_gobjMessages.transform.localRotation = Quaternion.identity;
            }
        }
    }

	/// <summary>
	/// Swaps the barrel model only when the item ID changes or _bForceUpdate is set. The old model
	/// is destroyed, the new one is loaded from Resources and placed on the anchor with a reset
	/// transform, and the choice is stored in GameState.
	/// </summary>
	public void refreshBarrel(ShopItem _shopItem, bool _bForceUpdate=false)
	{
		int iBarrel = (int)_shopItem.m_eItemID;
		
		if(m_iNumberBarrel != iBarrel || _bForceUpdate)
		{
			if(m_goCurrentBarrel != null)
			{
				Destroy(m_goCurrentBarrel);
			}
			m_goCurrentBarrel = Instantiate(Resources.Load(_shopItem.m_strModelPath) as GameObject) as GameObject;
			Transform trans = m_goCurrentBarrel.transform;
			trans.parent = m_transAnchorBarrel;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
			
			GameState.Instance.m_iBarrelSkin = iBarrel;
			
			m_iNumberBarrel = iBarrel;
		}
	}
	
	/// <summary>
	/// Swaps the character the same way, also picking the booster icon from the character and the
	/// premium flag and optionally playing the equip sound. The shop idle animation plays on every
	/// call, even when nothing changed, so a character with a PlayerVis must already exist.
	/// </summary>
	public void refreshCharacter(ShopItem _shopItem, bool _bForceUpdate=false, bool _bSound = true)
	{
		int iSkin = (int)_shopItem.m_eItemID;
		
		if(m_iNumberCharacter != iSkin || _bForceUpdate)
		{
			if(m_goCurrentCharacter != null)
			{
				Destroy(m_goCurrentCharacter);
			}
			m_goCurrentCharacter = Instantiate(Resources.Load(_shopItem.m_strModelPath) as GameObject) as GameObject;
			Transform trans = m_goCurrentCharacter.transform;
			trans.parent = m_transAnchorCharacter;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
			
			GameState.Instance.m_iPlayerSkin = iSkin;
			
			m_iNumberCharacter = iSkin;
            // Color and visibility are reset first; the cases below hide the icon or change its
            // sprite, and characters not listed keep the previous sprite name.
            m_uiSpriteBooster.color = m_colorBooster;
            m_gobjBoosterVis.SetActive(true);
            switch(_shopItem.m_eItemID) {
                case ShopItem.ItemID.CharacterFinny:
                    m_gobjBoosterVis.SetActive(false);
                    break;
                case ShopItem.ItemID.CharacterHippo:
                    if(!GameState.Instance.m_bPremiumApp) {
                        m_uiSpriteBooster.spriteName = m_strHippoBooster;
                        m_uiSpriteBooster.color = m_colorBooster;
                    // Premium App
                    } else {
                        m_uiSpriteBooster.spriteName = m_strLeahBooster;
                        m_uiSpriteBooster.color = m_colorBooster;
                    }
                    break;
                case ShopItem.ItemID.CharacterLeah:
                    if(!GameState.Instance.m_bPremiumApp) {
                        m_uiSpriteBooster.spriteName = m_strLeahBooster;
                        m_uiSpriteBooster.color = m_colorBooster;
                    // Premium App
                    } else {
                        // In the premium build Leah shows no booster icon.
                        m_gobjBoosterVis.SetActive(false);
                    }
                    break;
                case ShopItem.ItemID.CharacterMonkey:
                    if(!GameState.Instance.m_bPremiumApp) {
                        m_uiSpriteBooster.spriteName = m_strMonkeyBooster;
                    // Premium App
                    } else {
                        m_uiSpriteBooster.spriteName = m_strHippoBooster;
                        m_uiSpriteBooster.color = m_colorBooster;
                    }
                    break;
            }
            if(_bSound) {
    			MenuHandler.instance.m_uiSounds.characterEquip(_shopItem.m_eItemID);
            }
		}
		PlayerVis playerVis = m_goCurrentCharacter.GetComponent<PlayerVis>();
		playerVis.m_playerAnim.playShopIdleAnim(true);
	}
	
	/// <summary>
	/// Has no force flag, so the same consumable ID never respawns.
	/// </summary>
	public void refreshConsumable(ShopItem _shopItem)
	{
		int iConsumable = (int)_shopItem.m_eItemID;
		
		if(m_iNumberConsumable != iConsumable)
		{
			if(m_goCurrentConsumable != null)
			{
				Destroy(m_goCurrentConsumable);
			}
			m_goCurrentConsumable = Instantiate(Resources.Load(_shopItem.m_strModelPath) as GameObject) as GameObject;
			Transform trans = m_goCurrentConsumable.transform;
			trans.parent = m_transAnchorConsumable;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
			
			// Moves the whole model to the UI3DMainMenu layer so that cameras culling by that
			// layer draw it.
			changeLayerTo(m_goCurrentConsumable, (int)MiLayer.UI3DMainMenu);
			
			GameState.Instance.m_iConsumableOne = iConsumable;
			
			m_iNumberConsumable = iConsumable;	
		}
	}

    public void reparentTo(Transform _transTarget, Transform _transParent) {
        _transTarget.parent = _transParent;
        _transTarget.localPosition = Vector3.zero;
        _transTarget.localRotation = Quaternion.identity;
        _transTarget.localScale = Vector3.one;
    }
	
	public void changeLayerTo(GameObject _goTarget, int _iLayer)
	{
		// Called without includeInactive, so this covers the root and active children only;
		// inactive children keep their old layer.
		Transform[] lTransform = _goTarget.GetComponentsInChildren<Transform>();
		for(int i = 0; i < lTransform.Length; i++)
		{
			lTransform[i].gameObject.layer = _iLayer;
		}
	}
	
	public void refreshFriendScores(Transform _transAnchor)
	{
        if (FriendScores.instance) {
            FriendScores.instance.checkIfHighscoreHasToBeAnimated();
        }
	}
	
	public void refreshPlayerLevel()
	{
        if (MiSingleton<PlayerLevel>.instance) {
            MiSingleton<PlayerLevel>.instance.refreshPlayerLevel();
        }
	}
	
	public void refreshMenu(bool _bForceUpdate=false)
	{
		refreshPremium();
	}
	
    public void refresh3DVisuals(bool _bForceUpdate = false) {
        // Rebuilds from the skins saved in GameState; the character is refreshed without the equip
        // sound.
        refreshBarrel(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iBarrelSkin, ShopItemHandler.Category.Barrels), _bForceUpdate);
		refreshCharacter(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iPlayerSkin, ShopItemHandler.Category.Characters), _bForceUpdate, false);
    }
	
	public void onSelectPlay()
	{
		// Play needs the current state to be MenuMain. With energy left, non-premium builds show
		// the tut_energy_00 prompt wired to delayedPlay and reduceEnergyVis, while premium builds
		// start directly. With no energy, the tut_energy_01 prompt is wired to the energy popup.
		if(CurrentMenuState == MenuState.Active && MenuHandler.CurrentState == MenuHandler.State.MenuMain && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
            if(GameState.Instance.m_iEnergy > 0) {
                m_bEnergyAllreadyReduced = false;
                if(!GameState.Instance.m_bPremiumApp) {
                        Tutorial.instance.display(LocaText.Str.tut_energy_00, true, delayedPlay, reduceEnergyVis, delayedPlay);
                } else {
                    delayedPlay();
                }
                MenuHandler.instance.m_uiSounds.menuPlay();
            } else {
                Tutorial.instance.display(LocaText.Str.tut_energy_01, false, onSelectEnergie, null, onSelectEnergie);
            }
		}
	}
    public void delayedPlay() {
        // Non-premium builds with an active menu go through the delayed coroutine, which also
        // takes energy. Otherwise the game starts at once with no energy taken here, because a
        // coroutine cannot start on an inactive object.
        if(gameObject.activeInHierarchy && !GameState.Instance.m_bPremiumApp) {
            StartCoroutine(waitBeforePlay());
        } else {
            GameState.Instance.checkDailyActiveBarrel();
            UI3DHandler.instance.reparent3DMenus();
            GameHandler.instance.playGame();
            // hideMenuSceneLoad runs as the load callback, so the menu hides only after loading.
            LoadingHandler.instance.load("level_00", hideMenuSceneLoad);
        }
    }

    IEnumerator waitBeforePlay() {
        // Setting Transition makes every handler gated on "not Transition" ignore input during the
        // wait.
        MenuHandler.CurrentState = MenuHandler.State.Transition;
        // Skipped when reduceEnergyVis already took the point, so one play costs exactly one
        // energy.
        if(!m_bEnergyAllreadyReduced) {
            MiSingleton<EnergieBar>.instance.reduceEnergie(1);
        }
        yield return new WaitForSeconds(m_fWaitForSecondsBeforeGameStart);
        GameState.Instance.checkDailyActiveBarrel();
        UI3DHandler.instance.reparent3DMenus();
        GameHandler.instance.playGame();
        LoadingHandler.instance.load("level_00", hideMenuSceneLoad);
    }

    private void reduceEnergyVis() {
        MiSingleton<EnergieBar>.instance.reduceEnergie(1);

        m_bEnergyAllreadyReduced = true;
    }
	
	void hideMenuSceneLoad()
	{
		hideMenuMain(false);
	}

    void hideMenuMain(bool _bWithTransition=false)
	{
        // With a transition the anchors are switched off first and the menu animates out; without
        // one it hides instantly.
        if (_bWithTransition) {
            setAncorActive(false);
            hideMenu(MenuBase.MenuTransition.Forward);
        } else {
            hideMenu(MenuBase.MenuTransition.None);
        }
	}

    private void setAncorActive(bool _bActive) {
        for (int i = 0; i < m_lMainMenuAnchor.Length; i++) {
            m_lMainMenuAnchor[i].enabled = _bActive;
        }
    }
	
	protected override void backToParentMenu ()
	{
        if(CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
            if (MainMenuCameraMovement.instance) {
                // The camera move runs only if the main-menu camera exists; the menu swap runs
                // either way.
                MainMenuCameraMovement.instance.triggerStartMenu(0f);
            }
            hideMenu(MenuBase.MenuTransition.Forward);
            m_menuHandler.m_menuStart.showMenu(MenuHandler.State.MenuStart, MenuBase.MenuTransition.Backward, null);
		}
	}

    public void onSelectEnergie() {
        // While the out-of-energy prompt is showing, this press only hides the prompt instead of
        // opening the popup.
        if(m_Tutorial.teCurrent != null && m_Tutorial.teCurrent.m_eTutText == LocaText.Str.tut_energy_01 && m_Tutorial.eState == Tutorial.State.on) {
            Tutorial.instance.Hide();
            return;
        }
        if(CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
            // Pressing again while the energy popup is current closes it.
            if(MenuHandler.CurrentState != MenuHandler.State.MenuPopupEnergie) {
                m_menuHandler.m_menuPopupEnergie.showPopup(MenuHandler.State.MenuPopupEnergie, MenuBase.MenuTransition.Forward, this, string.Empty, null, null, true, null);
            } else {
                m_menuHandler.m_menuPopupEnergie.onSelectBack();
            }
        }
    }
    public void onSelectFBInvite() {
    }

    private void sendInvite(FacebookDelegate _fbDelegate) {
        FBHandler.instance.action(FBHandler.FBAction.INVITE, null, string.Empty, 0, null, ShopItem.ItemID.COUNT, _fbDelegate);
    }

    private void sendInviteSucceeded(FBResult _fbResult) {
        // Reads the recipient ID list under "to" from the invite response JSON.
        Dictionary<string, object> dict = Json.Deserialize(_fbResult.Text) as Dictionary<string, object>;
        object objRecipients = new object();
        if(dict.TryGetValue("to", out objRecipients)) {
            List<object> lsResult = (List<object>) objRecipients;
            for(int i = 0; i < lsResult.Count; i++) {
                string strId = (string) lsResult[i];
                // Each recipient is reported and recorded only once across all invites, for
                // example IDs A, B, A with B already stored report one invite.
                if(!GameState.Instance.m_lSendedFBInvites.Contains(strId)) {
                    MiSingleton<ParseCommunicator>.instance.fbSendInvite(1);
                    GameState.Instance.m_lSendedFBInvites.Add(strId);
                }
            }
        }
        // State is saved even when the response has no recipients.
        GameState.save(false);
    }

    private void sendInviteFailed(FBResult _fbResult) {
    }
    private void sendInviteCanceled() {
    }

    public void onSelectFBMessages() {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
        }
    }

	public void onSelectShop()
	{
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
			// The shop button opens the shop on Barrels, or closes it back to the main menu if it
			// is already open.
			if(MenuHandler.CurrentState != MenuHandler.State.MenuShop)
			{
                m_menuHandler.m_menuShop.showShop(MenuHandler.State.MenuShop, MenuBase.MenuTransition.Forward, this, ShopItemHandler.Category.Barrels);
			} else {
				m_menuHandler.m_menuShop.toggleMenu(MenuHandler.State.MenuMain, MenuBase.MenuTransition.Backward);
			}
		}
	}

    public void onSelectBarrels() {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
            if(MenuHandler.CurrentState != MenuHandler.State.MenuBarrel) {
                if(MainMenuCameraMovement.instance != null) {
                    MainMenuCameraMovement.instance.triggerBarrelMenu(0);
                }
                m_menuHandler.m_uiSounds.menuBarrelsMovement(true);
                // Main hides with a transition so its anchors are off before the barrel menu
                // slides in.
                hideMenuMain(true);
                m_menuHandler.m_menuBarrel.showMenu(MenuHandler.State.MenuBarrel, MenuBase.MenuTransition.Forward, this);
            } else {
                m_menuHandler.m_menuBarrel.onSelectBack();
            }
        }
    }

    public void onSelectCharacters() {
        selectShopCategory(ShopItemHandler.Category.Characters);
    }

    public void onSelectConsumables() {
        selectShopCategory(ShopItemHandler.Category.Consumables);
    }

    public void onSelectPremium() {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
            // Premium needs the store products; without them a generic error popup is shown unless
            // a message popup is already current.
            if(MiSingleton<InApp>.instance.m_bReceivedProducts) {
                if(MenuHandler.CurrentState != MenuHandler.State.MenuPopupShopPremium) {
                    MiSingleton<ParseCommunicator>.instance.uiClickOnPremiumMenuMain();
                    m_menuHandler.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuBase.MenuTransition.Forward, this, string.Empty, null, null, true, null);
                }
            } else if(MenuHandler.CurrentState != MenuHandler.State.MenuPopupMessage) {
                MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuBase.MenuTransition.Forward, this, Localization.instance.Get("label_fb_generic_error"), null, null, true, null);
            }
        }
    }

    void selectShopCategory(ShopItemHandler.Category _eCategory) {
		if(CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
			// If the shop is already open, only its category is switched instead of reopening it.
			if(MenuHandler.CurrentState != MenuHandler.State.MenuShop) {
                m_menuHandler.m_menuShop.showShop(MenuHandler.State.MenuShop, MenuBase.MenuTransition.Forward, this, _eCategory);
			} else {
				m_menuHandler.m_menuShop.selectCategory(_eCategory);
			}
		}
	}

    public void onSelectDailyReward() {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && PlayerLevel.m_eCurrState == PlayerLevel.State.done) {
            m_menuHandler.m_menuPopupDailyReward.showPopup(MenuHandler.State.MenuPopupDailyReward, MenuBase.MenuTransition.Forward, this, "Your Daily Reward", null, null, true, null);
        }
    }

    public void onLevelUp() {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition) {
            // Shows the level-up prompt, which leads to the level-up popup through showChest.
            Tutorial.instance.display(LocaText.Str.tut_levelup, true, showChest, null, showChest);
        }
    }

    void showChest() {
        m_menuHandler.m_menuPopupLevelUp.showPopup(MenuHandler.State.MenuPopupLevelUp, MenuBase.MenuTransition.Forward, this, "LEVEL UP!", null, null, true, null);
    }

    protected override void startShowTransition(MenuBase.MenuTransition _eMenuTransition) {
        base.startShowTransition(_eMenuTransition);
    }
}

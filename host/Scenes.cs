// The scene table: each scene the code loads, with its root objects and the game's components on them, as the scene
// files would hold them (worked out from the code: who loads which scene, who asks X.instance, who keeps itself
// with DontDestroyOnLoad). Scenes are not written as files: each one is built here, the generic Filler fills the
// fields the table leaves empty, and the engine wakes the objects once the builder returns. Explicit values stand
// only where the game needs a specific one. Also the resources the code loads by path.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static void register()
	{
		// Every scene the code loads must be registered before Program.start loads the first one.
		EngineHost.RegisterScene(GameHandler.c_strStartScene, buildStartScene);
		EngineHost.RegisterScene(StartGameHandler.s_strBenchmarkScene, buildBenchmarkScene);
		EngineHost.RegisterScene(GameHandler.c_strGUIScene, buildGuiScene);
		EngineHost.RegisterScene(GameHandler.c_strMainScene, buildMainScene);
		EngineHost.RegisterScene(GameHandler.c_strGraphicScene, buildGraphicScene);
		EngineHost.RegisterScene(GameHandler.c_strFirstLevel, buildLevel);
		registerTools();
		// The resources too: the text files, the sounds, the level and the shop models are
		// registered here.
		Assets.register();
	}

	// the first scene: StartGameHandler shows the splash and runs the benchmark on a first start; the game's keepers
	// wait (inactive) under the start scene parent until it is done: GameHandler then loads gui_scene and main_scene
	private static void buildStartScene()
	{
		StartGameHandler startGameHandler = add<StartGameHandler>(null, "StartGameHandler");
		startGameHandler.m_texSplash = new Texture2D(640, 1136);
		GameObject goParent = new GameObject("StartSceneParent");
		// Deactivated before the keepers are added under it, so none of them wakes when the
		// builder returns; StartGameHandler holds the parent for later.
		goParent.SetActive(false);
		startGameHandler.m_goStartSceneParent = goParent;

		add<Localization>(goParent, "Localization");
		add<ParseCommunicator>(goParent, "ParseCommunicator");
		UserHandler userHandler = add<UserHandler>(goParent, "UserHandler");
		// Two experience tables on their own children, each with the values of xpSettings().
		userHandler.m_xpSettings = xpSettings(userHandler.gameObject, "XPSettings");
		userHandler.m_xpSettingsPremiumApp = xpSettings(userHandler.gameObject, "XPSettingsPremiumApp");
		reward(rewardBarrels(add<Reward>(goParent, "Reward")));
		add<LoadingHandlerNoah>(goParent, "LoadingHandler");
		GameHandler gameHandler = add<GameHandler>(goParent, "GameHandler");
		gameHandler.m_segmentPreLoader = Assets.segmentPreLoader();
		// The parent is a second root, not a child of the handler, so it is passed to the filler
		// on its own.
		Filler.fill(startGameHandler.gameObject, goParent);
	}

	// DeviceTest measures the frame rate of CPUTest and GPUTest (lazy singletons the code makes itself)
	private static void buildBenchmarkScene()
	{
		DeviceTest deviceTest = add<DeviceTest>(null, "Benchmark");
		// The benchmark parent is the DeviceTest's own object.
		deviceTest.m_goBenchmarkParent = deviceTest.gameObject;
		Filler.fill(deviceTest.gameObject);
	}

	// the menus, kept through every level load by MenuHandler (DontDestroyOnLoad), with the shop's catalogue, the
	// tutorial, the sounds of the menus, the bars of the main menu, the in-game overlays and the 3D menus
	private static void buildGuiScene()
	{
		MenuHandler menuHandler = add<MenuHandler>(null, "UI Root");
		GameObject goRoot = menuHandler.gameObject;
		menuHandler.m_goUICamera3D = add<Camera>(goRoot, "Camera3D").gameObject;
		menuHandler.m_goUICameraBack = add<Camera>(goRoot, "CameraBack").gameObject;
		menuHandler.m_goUICameraFront = add<Camera>(goRoot, "CameraFront").gameObject;

		Assets.shop(goRoot);
		add<InApp>(goRoot, "InApp");
		UISounds uiSounds = add<UISounds>(goRoot, "UISounds");
		uiSounds.m_goAudioSource = Assets.audioSource();
		// The same container object the characters' sounds use.
		uiSounds.m_gobjBarrelSfxContainer = Assets.barrelSfxContainer();
		Tutorial tutorial = add<Tutorial>(goRoot, "Tutorial");
		tutorial.m_Tutorials = Assets.tutorials();

		// one sprite (and one sound trigger) per energy point
		EnergieBar energieBar = add<EnergieBar>(goRoot, "EnergieBar");
		// Both arrays hold one entry per energy point, c_iMaxEnergy in all; entry i is point i.
		energieBar.m_arEnergie = new UISprite[GameState.c_iMaxEnergy];
		energieBar.m_arTGEnergyLost = new TriggerGroup[GameState.c_iMaxEnergy];
		for (int i = 0; i < GameState.c_iMaxEnergy; i++)
		{
			energieBar.m_arEnergie[i] = add<UISprite>(energieBar.gameObject, "Energy" + i);
			energieBar.m_arTGEnergyLost[i] = add<TriggerGroup>(energieBar.gameObject, "EnergyLost" + i);
		}
		add<ItemBar>(goRoot, "ItemBar");
		add<PlayerLevel>(goRoot, "PlayerLevel");
		add<CollectableUIHandler>(goRoot, "CollectableUIHandler");
		add<SpecialBar>(goRoot, "SpecialBar");
		add<GUIPosHelperAnchorBottomLeft>(goRoot, "GUIPosHelperAnchorBottomLeft");
		announcer(add<Announcer>(goRoot, "Announcer"));
		add<PolaroidEffect>(goRoot, "PolaroidEffect");
		// The top bar and the title menu are the menus marked active at start.
		add<MenuTopBar>(goRoot, "MenuTopBar").m_bActiveOnStart = true;

		UI3DHandler ui3DHandler = add<UI3DHandler>(goRoot, "UI3D");
		FriendScores friendScores = add<FriendScores>(ui3DHandler.gameObject, "FriendScores");
		// The friends' rows go into this grid's object, and the `friends` command reads them back
		// from it.
		friendScores.m_goTable = add<UIGrid>(friendScores.gameObject, "Table").gameObject;
		friendScores.m_goFriendScore = Assets.prefab("FriendScore", typeof(FriendScoreObject));
		add<BarrelShopReference>(ui3DHandler.gameObject, "BarrelShop");
		add<FBMenu>(ui3DHandler.gameObject, "FBMenu");
		add<RefreshButtonReference>(ui3DHandler.gameObject, "RefreshButton");

		// each menu of MenuHandler (the title menu shows first)
		MenuStart menuStart = add<MenuStart>(goRoot, "MenuStart");
		menuStart.m_bActiveOnStart = true;
		menuStart.m_arTexTitle = new Texture[] { new Texture2D(512, 256), new Texture2D(512, 256) };
		menuStart.m_arStrLanguageSprites = new string[] { "flag_english", "flag_german" };
		add<MenuMain>(goRoot, "MenuMain");
		add<MenuInGame>(goRoot, "MenuInGame");
		add<MenuOptions>(goRoot, "MenuOptions");
		menuScore(add<MenuScore>(goRoot, "MenuScore"));
		add<MenuStats>(goRoot, "MenuStats");
		MenuPopupShop menuShop = add<MenuPopupShop>(goRoot, "MenuShop");
		menuShop.m_lMenuShopCategory = new List<MenuShopObject>();
		// Only these four categories get a page in the shop menu. Barrels gets another page in
		// MenuBarrel, and Premium has its page in MenuPopupShopPremium.
		foreach (ShopItemHandler.Category eCategory in new ShopItemHandler.Category[] { ShopItemHandler.Category.Barrels,
			ShopItemHandler.Category.Characters, ShopItemHandler.Category.Consumables, ShopItemHandler.Category.RandomBarrelTile })
			menuShop.m_lMenuShopCategory.Add(Assets.shopCategory(menuShop.gameObject, eCategory));
		menuShop.m_goShopItem = Assets.prefab("ShopItem", typeof(ShopItemObject));
		menuShop.m_goShopItemBarrel = shopItemBarrel();
		MenuBarrel menuBarrel = add<MenuBarrel>(goRoot, "MenuBarrel");
		menuBarrel.m_BarrelShop = Assets.shopCategory(menuBarrel.gameObject, ShopItemHandler.Category.Barrels);
		add<MenuPopupMessage>(goRoot, "MenuPopupMessage");
		add<MenuPopupGameOver>(goRoot, "MenuPopupGameOver");
		add<MenuPopupItemBuy>(goRoot, "MenuPopupItemBuy");
		add<MenuPopupUpgradeBuy>(goRoot, "MenuPopupUpgradeBuy");
		add<MenuPopupSkipTime>(goRoot, "MenuPopupSkipTime");
		add<MenuPopupMoney>(goRoot, "MenuPopupMoney");
		add<MenuPopupFBMessages>(goRoot, "MenuPopupFBMessages");
		add<MenuPopupFlag>(goRoot, "MenuPopupFlag");
		// A plain MenuPopup, wired straight into MenuHandler's field.
		menuHandler.m_menuPopupChangeFlag = add<MenuPopup>(goRoot, "MenuPopupChangeFlag");
		add<MenuPopupDailyReward>(goRoot, "MenuPopupDailyReward");
		add<MenuPopupTutorial>(goRoot, "MenuPopupTutorial");
		add<MenuPopupLevelUp>(goRoot, "MenuPopupLevelUp");
		add<MenuPopupEnergy>(goRoot, "MenuPopupEnergie");
		add<MenuPopupCompleteBarrel>(goRoot, "MenuPopupCompleteBarrel");
		add<MenuPopupSendBarrelTile>(goRoot, "MenuPopupSendBarrelTile");
		add<MenuPopupItemBar>(goRoot, "MenuPopupItemBar");
		add<MenuPopupFBInfo>(goRoot, "MenuPopupFBInfo");
		add<MenuPopupFBFriendSelector>(goRoot, "MenuPopupFBFriendSelector");
		add<MenuPopupCloud>(goRoot, "MenuPopupCloud");
		MenuPopupShopPremium menuShopPremium = add<MenuPopupShopPremium>(goRoot, "MenuPopupShopPremium");
		menuShopPremium.m_BarrelShop = Assets.shopCategory(menuShopPremium.gameObject, ShopItemHandler.Category.Premium);
		// The premium shop uses the shop's plain item prefab as its barrel item.
		menuShopPremium.m_goShopItemBarrel = menuShop.m_goShopItem;
		add<MenuPopupItemBuyOverlay>(goRoot, "MenuPopupItemBuyOverlay");
		add<MenuPopupRefreshBarrels>(goRoot, "MenuPopupRefreshBarrels");
		add<MenuPopupNoFBLogin>(goRoot, "MenuPopupNoFBLogin");
		add<MenuPopupCredits>(goRoot, "MenuPopupCredits");
		add<MenuPopupItem>(goRoot, "MenuPopupItem");
		add<MenuPopupIAPInfo>(goRoot, "MenuPopupIAPInfo");
		add<MenuOverlayPopup>(goRoot, "MenuOverlayPopup");
		add<MenuOverlayMenu>(goRoot, "MenuOverlayMenu");
		progress(goRoot);
		social(goRoot);
		menus(goRoot);
		shop(goRoot);
		// This runs last, after the helpers above have added their parts, so the filler fills only
		// what is still empty under the whole root.
		Filler.fill(goRoot);
	}

	// the main menu's 3D world: the camera moving between the title, main and barrel menus, and the places the 3D
	// menus of gui_scene are moved to while it is shown
	private static void buildMainScene()
	{
		MainMenuCameraMovement camMove = add<MainMenuCameraMovement>(null, "MainCamera");
		// The camera sits on the same object as the movement script.
		camMove.gameObject.AddComponent<Camera>();
		GUISetTransform anchorBarrel = add<GUISetTransform>(null, "AnchorBarrel");
		anchorBarrel.m_eTransType = GUISetTransform.Type.barrelTrans;
		GUISetTransform anchorChar = add<GUISetTransform>(null, "AnchorCharacter");
		anchorChar.m_eTransType = GUISetTransform.Type.charTrans;
		camMove.m_transAnchorBarrel = anchorBarrel.transform;
		camMove.m_transAnchorChar = anchorChar.transform;
		camMove.m_gobjCamBarrelTut = add<Camera>(camMove.gameObject, "CamBarrelTut").gameObject;
		FacebookParenting facebook = add<FacebookParenting>(null, "FacebookParenting");
		socialMain(facebook);
		GameObject goRefresh = add<RefreshButtonParenting>(null, "RefreshButtonParenting").gameObject;
		GameObject goBarrelShop = add<BarrelShopParenting>(null, "BarrelShopParenting").gameObject;
		GameObject goFriendScores = add<FriendScoreParenting>(null, "FriendScoreParenting").gameObject;
		MiMusic music = add<MiMusic>(null, "Music");
		music.m_MusicTrackMusic = Assets.musicTrack(music.gameObject);
		music.m_bAtStart = true;
		// Every object here is a scene root (null parent), so each one must be handed to the
		// filler.
		Filler.fill(camMove.gameObject, anchorBarrel.gameObject, anchorChar.gameObject, facebook.gameObject, goRefresh, goBarrelShop, goFriendScores, music.gameObject);
	}

	// loaded once by SegmentPreLoader and kept: the areas and the background layer of the levels
	private static void buildGraphicScene()
	{
		GraphicSegmentsHolder holder = add<GraphicSegmentsHolder>(null, "GraphicSegments");
		GameObject goRoot = holder.gameObject;
		goRoot.AddComponent<GraphicSegmentsGenerator>();
		holder.m_gobjBackground = Assets.prefab("Background", typeof(GraphicSegmentsBackgroundType));
		add<GraphicSegmentsBackgroundLayer>(goRoot, "BackgroundLayer");
		Filler.fill(goRoot);
	}

	// ---- helpers ----

	public static Transform child(GameObject _goParent, string _strName)
	{
		GameObject go = new GameObject(_strName);
		// Unlike add, the parent must not be null.
		go.transform.parent = _goParent.transform;
		return go.transform;
	}

	// a new object (under _goParent, else a root) carrying T
	public static T add<T>(GameObject _goParent, string _strName) where T : Component
	{
		GameObject go = new GameObject(_strName);
		if (_goParent != null)
			go.transform.parent = _goParent.transform;
		return go.AddComponent<T>();
	}

	// the experience a level takes (the last one repeats)
	private static XPSettings xpSettings(GameObject _goParent, string _strName)
	{
		XPSettings settings = add<XPSettings>(_goParent, _strName);
		// Five steps, each double the one before.
		settings.m_lExperienceToNextLevel = new List<int> { 100, 200, 400, 800, 1600 };
		return settings;
	}
}

// The scene table's part for the player's progress between runs, as the scene files would hold it: the chests Reward
// hands out (the tutorial chests first, then the slot chests by chance) and the item lists they draw from (the
// barrels are ScenesShop's), the values of the items a chest or the item bar holds (drops, boosters), the item bar's
// slots, the level-up popup's item, and the area upgrades: MenuAreaUpgrade with its offer as the main menu's upgrade
// object (MenuMain.m_goMenuUpgrade), and MenuWorldMap, whose enable builds them (no menu state, no MenuHandler field
// and no opener in the code: the host's `popup MenuWorldMap` shows it over the main menu).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// ---- Reward (start scene) ----

	private static void reward(Reward _reward)
	{
		// the standard barrel is owned from the start: no tile of it drops, no tutorial barrel is it
		_reward.m_lBarrelCommon.Remove((ShopItem.ItemID)GameState.c_iStandardBarrelSkin);
		_reward.m_lBoosterItemsCommon = new List<ShopItem.ItemID> { ShopItem.ItemID.ConsumableKickstartSmall,
			ShopItem.ItemID.ConsumableXPBoosterSmall, ShopItem.ItemID.ConsumableDropchanceSmall };
		_reward.m_lBoosterItemsRare = new List<ShopItem.ItemID> { ShopItem.ItemID.ConsumableKickstartMedium,
			ShopItem.ItemID.ConsumableXPBoosterMedium, ShopItem.ItemID.ConsumableDropchanceMedium, ShopItem.ItemID.ConsumableKickstartLarge,
			ShopItem.ItemID.ConsumableXPBoosterLarge, ShopItem.ItemID.ConsumableDropchanceLarge };
		_reward.m_lExperienceItemsCommon = new List<ShopItem.ItemID> { ShopItem.ItemID.DropExperienceSmall, ShopItem.ItemID.DropExperienceMedium };
		_reward.m_lExperienceItemsRare = new List<ShopItem.ItemID> { ShopItem.ItemID.DropExperienceLarge };
		_reward.m_lPremiumItemsCommon = new List<ShopItem.ItemID> { ShopItem.ItemID.DropPremiumSmall, ShopItem.ItemID.DropPremiumMedium };
		_reward.m_lPremiumItemsRare = new List<ShopItem.ItemID> { ShopItem.ItemID.DropPremiumLarge };
		_reward.m_lEnergieItemsCommon = new List<ShopItem.ItemID> { ShopItem.ItemID.DropEnergie };
		_reward.m_lEnergieItemsRare = new List<ShopItem.ItemID> { ShopItem.ItemID.DropCompleteEnergie };
		_reward.m_fBoosterRareDropChance = _reward.m_fExperienceRareDropChance = _reward.m_fPremiumRareDropChance = _reward.m_fEnergieRareDropChance = 0.1f;
		_reward.m_fBoosterRareDropChanceBoosterActive = _reward.m_fExperienceRareDropChanceBoosterActive = 0.3f;
		_reward.m_fPremiumRareDropChanceBoosterActive = _reward.m_fEnergieRareDropChanceBossterActive = 0.3f;

		// the tutorial chests: a first barrel's tile (the barrel tutorial completes it) and a kickstart for the item bar;
		// a second barrel's tile and a booster; its next tile and the premium (its tutorial shows that barrel); a
		// double tile of the first barrel
		List<Chest> listTutorial = new List<Chest> {
			chest(1f, Chest.SlotTypes.TutorialBarrel00, Chest.SlotTypes.TutorialKickstart),
			chest(1f, Chest.SlotTypes.TutorialBarrel01, Chest.SlotTypes.TutorialBooster),
			chest(1f, Chest.SlotTypes.TutorialBarrel01, Chest.SlotTypes.TutorialPremium),
			chest(1f, Chest.SlotTypes.TutorialBarrel00Double, Chest.SlotTypes.MoneySlot) };
		_reward.m_lTutorialChests = listTutorial;
		_reward.m_lTutorialChestsPremium = listTutorial;

		// the slot chests: two slots most often, four (rare) seldom; more slots while the drop chance booster runs
		_reward.m_TwoSlotChest = slotChest(2, 0.6f, 0.4f,
			chest(0.5f, Chest.SlotTypes.ContentSlot, Chest.SlotTypes.MoneySlot), chest(0.5f, Chest.SlotTypes.ContentSlot, Chest.SlotTypes.EnergieSlot));
		_reward.m_ThreeSlotChest = slotChest(3, 0.3f, 0.4f,
			chest(1f, Chest.SlotTypes.ContentSlot, Chest.SlotTypes.MoneySlot, Chest.SlotTypes.EnergieSlot));
		_reward.m_FourSlotChest = slotChest(4, 0.1f, 0.2f,
			chest(1f, Chest.SlotTypes.ContentSlot, Chest.SlotTypes.FixedBarrel, Chest.SlotTypes.MoneySlot, Chest.SlotTypes.ContentSlot));
		// the premium app has no energy
		_reward.m_TwoSlotChestPremium = slotChest(2, 0.6f, 0.4f, chest(1f, Chest.SlotTypes.ContentSlot, Chest.SlotTypes.MoneySlot));
		_reward.m_ThreeSlotChestPremium = slotChest(3, 0.3f, 0.4f,
			chest(1f, Chest.SlotTypes.ContentSlot, Chest.SlotTypes.MoneySlot, Chest.SlotTypes.ContentSlot));
		_reward.m_FourSlotChestPremium = slotChest(4, 0.1f, 0.2f,
			chest(1f, Chest.SlotTypes.ContentSlot, Chest.SlotTypes.FixedBarrel, Chest.SlotTypes.MoneySlot, Chest.SlotTypes.ContentSlot));
	}

	private static Chest chest(float _fChance, params Chest.SlotTypes[] _arSlots)
	{
		Chest chest = new Chest();
		chest.m_fChance = _fChance;
		chest.m_eSlotTypes = _arSlots;
		return chest;
	}

	private static SlotChest slotChest(int _iSlots, float _fChance, float _fChanceBoosterActive, params Chest[] _arChests)
	{
		SlotChest slotChest = new SlotChest();
		slotChest.m_iSlotCount = _iSlots;
		slotChest.m_fChance = _fChance;
		slotChest.m_fChanceBoosterActive = _fChanceBoosterActive;
		slotChest.m_lChest = new List<Chest>(_arChests);
		return slotChest;
	}

	// ---- gui scene ----

	private static void progress(GameObject _goRoot)
	{
		// the tutorial popup's four labels (one per side it anchors to), which every level-up and chest tutorial shows
		MenuPopupTutorial menuTutorial = _goRoot.GetComponentInChildren<MenuPopupTutorial>();
		menuTutorial.m_uiLabel = new UILabel[4];
		for (int i = 0; i < menuTutorial.m_uiLabel.Length; i++)
			menuTutorial.m_uiLabel[i] = add<UILabel>(menuTutorial.gameObject, "Label" + i);

		// where the tutorial popup places its arrows (kept with the menus, as the popup keeps it from its start; the
		// arrows go under its depth object), and the arrows of the barrel menu's tutorials: at the barrel they point
		// to, the refresh one at the refresh button
		menuTutorial.m_transDepth = child(menuTutorial.gameObject, "Depth");
		add<GUIPosHelperAnchorBottomLeftMainMenu>(_goRoot, "GUIPosHelperAnchorBottomLeftMainMenu");
		Tutorial tutorial = _goRoot.GetComponentInChildren<Tutorial>();
		foreach (TutorialElement element in tutorial.m_Tutorials)
		{
			if (element.m_eTutText == LocaText.Str.tut_barrel_upgrade || element.m_eTutText == LocaText.Str.tut_barrel_trade)
				arrow(element, null);
			else if (element.m_eTutText == LocaText.Str.tut_barrel_refresh)
				arrow(element, _goRoot.GetComponentInChildren<RefreshButtonReference>().transform);
		}

		// the item bar's slots
		ItemBar itemBar = _goRoot.GetComponentInChildren<ItemBar>();
		itemBar.m_arSlots = new ItemBarSlot[3];
		for (int i = 0; i < itemBar.m_arSlots.Length; i++)
			itemBar.m_arSlots[i] = add<ItemBarSlot>(itemBar.gameObject, "Slot" + i);

		// each barrel of the barrel menu scrolls by dragging its collider (MenuBarrel switches them on and off): the
		// menu's own barrel item, ScenesShop's with that collider (the shop's items keep none)
		MenuBarrel menuBarrel = _goRoot.GetComponentInChildren<MenuBarrel>();
		menuBarrel.m_goShopItemBarrel = shopItemBarrel();
		menuBarrel.m_goShopItemBarrel.GetComponent<ShopItemObjectBarrel>().m_uiDragScrollView.gameObject.AddComponent<BoxCollider>();

		// the level-up popup's item (one per chest item) and the holder it appears in
		MenuPopupLevelUp menuLevelUp = _goRoot.GetComponentInChildren<MenuPopupLevelUp>();
		menuLevelUp.m_goItem = Assets.prefab("LevelUpItem", typeof(LevelUpItem));
		menuLevelUp.m_gobjItemHolder = child(menuLevelUp.gameObject, "ItemHolder").gameObject;

		// the area upgrades in the main menu
		MenuMain menuMain = _goRoot.GetComponentInChildren<MenuMain>();
		MenuAreaUpgrade menuAreaUpgrade = add<MenuAreaUpgrade>(menuMain.gameObject, "MenuUpgrade");
		menuMain.m_goMenuUpgrade = menuAreaUpgrade.gameObject;
		menuAreaUpgrade.m_areaUpgradeOffer = areaUpgradeOffer(menuAreaUpgrade.gameObject);
		menuAreaUpgrade.m_goAreaUpgrade = Assets.prefab("AreaUpgrade", typeof(AreaUpgradeObject));
		menuAreaUpgrade.m_uiPanelScrollArea = add<UIPanel>(menuAreaUpgrade.gameObject, "ScrollArea");
		menuAreaUpgrade.m_goAreaGrid = add<UIGrid>(menuAreaUpgrade.m_uiPanelScrollArea.gameObject, "Grid").gameObject;
		menuAreaUpgrade.m_goDragCollider = child(menuAreaUpgrade.gameObject, "DragCollider").gameObject;
		add<MenuWorldMap>(_goRoot, "MenuWorldMap");
	}

	// the areas' upgrades (the main menu's, the Simulator's): three levels, each dearer and longer than the last
	private static AreaUpgradeOffer areaUpgradeOffer(GameObject _go)
	{
		AreaUpgradeOffer offer = _go.AddComponent<AreaUpgradeOffer>();
		AreaUpgrade areaUpgrade = new AreaUpgrade();
		areaUpgrade.m_arIPricePearls = new int[] { 50, 150, 400 };
		areaUpgrade.m_arIPricePremium = new int[] { 10, 20, 40 };
		areaUpgrade.m_arIUpgradeTime = new int[] { 600, 1800, 3600 };
		offer.m_arAreaUpgrades = new AreaUpgrade[] { areaUpgrade };
		return offer;
	}

	private static void arrow(TutorialElement _element, Transform _transTarget)
	{
		_element.m_arTransArrow = _transTarget != null ? new Transform[] { _transTarget } : new Transform[0];
		_element.m_arArrowOffset = new Vector3[] { Vector3.zero };
		_element.m_arArrowRotation = new Vector3[] { Vector3.zero };
	}

	// what a drop grants (experience, premium) and how long a booster runs (minutes)
	private static void itemValues(ShopItemHandler _handler)
	{
		value(_handler, ShopItem.ItemID.DropExperienceSmall, 50f);
		value(_handler, ShopItem.ItemID.DropExperienceMedium, 100f);
		value(_handler, ShopItem.ItemID.DropExperienceLarge, 250f);
		value(_handler, ShopItem.ItemID.DropPremiumSmall, 10f);
		value(_handler, ShopItem.ItemID.DropPremiumMedium, 25f);
		value(_handler, ShopItem.ItemID.DropPremiumLarge, 50f);
		for (ShopItem.ItemID e = ShopItem.ItemID.ConsumableKickstartMedium; e <= ShopItem.ItemID.ConsumableDropchanceLarge; e++)
			duration(_handler, e);
		duration(_handler, ShopItem.ItemID.ConsumableKickstartSmall);
	}

	private static void value(ShopItemHandler _handler, ShopItem.ItemID _eItem, float _fValue)
	{
		ShopItem item = _handler.siGetShopItem(_eItem);
		item.m_fValue = _fValue;
		item.m_fValuePremiumApp = _fValue;
	}

	// small 15, medium 30, large 60 minutes
	private static void duration(ShopItemHandler _handler, ShopItem.ItemID _eItem)
	{
		string str = _eItem.ToString();
		_handler.siGetShopItem(_eItem).m_iDurationInMinutes = str.EndsWith("Small") ? 15 : str.EndsWith("Medium") ? 30 : 60;
	}

	// ---- level ----

	// an active kickstart's flight (NoahPlayer.v3kickstartMovement): at three times the player's speed, in an arc
	// (out of the screen and up, back down) to the kickstart segment's start barrel, with its particles (stopped at
	// the landing)
	private static void kickstart(NoahPlayer _player)
	{
		_player.m_playerParticle = add<PlayerParticle>(_player.gameObject, "PlayerParticle");
		_player.m_playerParticle.m_psKickstart = add<ParticleSystem>(_player.m_playerParticle.gameObject, "Kickstart");
		_player.m_acKickStartSpeedMulti = AnimationCurve.Linear(0f, 3f, 1f, 3f);
		_player.m_acKickStartZ = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 5f), new Keyframe(1f, 0f));
		_player.m_acKickStartY = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 5f), new Keyframe(1f, 0f));
	}

	// ---- state ----

	// the save's progress: the level shown, the chest kept, the item bar (a running booster with its start) and the
	// boosters on, the barrels being collected (tiles owned of four), the daily barrels used in the last 12 hours and
	// the boost, the areas' levels (an upgrade running marked)
	public static string progressState(GameState _gs)
	{
		string str = ", level shown " + (_gs.m_NoahUser.m_iVisLevel + 1);
		if (_gs.m_Chest != null)
			str += ", chest " + string.Join("+", _gs.m_Chest.m_lShopItem);
		for (int i = 0; i < _gs.m_lItemBarItems.Count; i++)
		{
			if (_gs.m_lItemBarItems[i] != ShopItem.ItemID.COUNT)
				str += ", slot " + i + " " + _gs.m_lItemBarItems[i] + (_gs.m_lItemBarItemsTime[i] != GameState.s_dtRefTime ? " running since " + _gs.m_lItemBarItemsTime[i].ToString("HH:mm:ss") : "");
		}
		if (_gs.m_bKickstartActive)
			str += ", kickstart on";
		if (_gs.m_bXPBoosterActive)
			str += ", xp booster on";
		if (_gs.m_bDropChanceBoosterActive)
			str += ", drop chance booster on";
		for (ShopItem.ItemID e = 0; e < ShopItem.ItemID.COUNT && (int)e < _gs.m_listShopItemAmountLists.Count; e++)
		{
			if (Assets.category(e) != ShopItemHandler.Category.Barrels || _gs.m_listShopItemAmountLists[(int)e] > 0)
				continue;
			int iTiles = 0;
			foreach (ShopItem.ItemID eTile in Assets.tiles(e))
				iTiles += _gs.m_listShopItemAmountLists[(int)eTile] > 0 ? 1 : 0;
			if (iTiles > 0)
				str += ", " + e + " " + iTiles + "/4";
		}
		int iUsed = _gs.m_lDailyActiveBarrel.FindAll(delegate (DailyActiveBarrel _dab) { return System.DateTime.UtcNow.Subtract(_dab.m_dtLastUsed) <= MenuBarrel.s_tsDailyActiveBarrelTimeSpan; }).Count;
		if (iUsed > 0)
			str += ", daily barrels used " + iUsed;
		if (_gs.m_bXPBoostDailyBarrel)
			str += ", daily barrel boost";
		for (int i = 0; i < _gs.m_listIAreas.Count; i++)
			str += ", area " + i + " level " + _gs.m_listIAreas[i] + (i < _gs.m_listBIsUpgrading.Count && _gs.m_listBIsUpgrading[i] ? " upgrading" : "");
		return str;
	}
}

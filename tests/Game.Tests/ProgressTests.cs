using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameRun;

// The player's progress between runs through the host's scenes: the level-up and its chest, the item bar's boosters,
// the barrel collection and the area upgrades. Each starts from a save past the first run (the premium app, as
// GameState makes it). Time the code reads from the clock (DateTime.Now / UtcNow) passes as for a player who comes
// back later: the stored time is set back and the game started again.
public class ProgressTests : IDisposable
{
	private readonly List<string> m_listExceptions = new List<string>();
	private string m_strData;

	// no test's game logs an exception; the menu state is left as a new process has it
	public void Dispose()
	{
		// CurrentState is static and outlives the host. Resetting it keeps one test's menu state
		// out of the next.
		MenuHandler.CurrentState = MenuHandler.State.None;
		Assert.Empty(m_listExceptions);
	}

	// a save changed by _prepare, then the host's start: the title menu
	private void start(Action<GameState> _prepare)
	{
		m_strData = newDataFolder("progress");
		writeSave(m_strData, _prepare);
		restart(null);
	}

	// the player quits, the save is changed by _change (if any), the game starts again
	private void restart(Action<GameState> _change)
	{
		if (_change != null)
			changeSave(_change);
		startHost(m_strData, m_listExceptions);
		// 30 frames bring the restarted host to the title menu.
		run("frames 30");
	}

	// the title menu's start button: the main menu
	private static void toMainMenu() { run("press MenuStart onSelectStart", "frames 60"); }

	// a button of a popup (or menu) and the frames its transition takes
	private static void press(params string[] _arButtons) { Array.ForEach(_arButtons, delegate (string _str) { run("press " + _str, "frames 10"); }); }

	// the tutorial shown now: read for its shortest time, then a tap hides it
	private static void tutorial(LocaText.Str _eTut)
	{
		Assert.Equal(_eTut, Tutorial.instance.teCurrent.m_eTutText);
		Assert.Equal(Tutorial.State.on, Tutorial.instance.eState);
		// 35 frames pass the tutorial's minimum time. A tap before it would be ignored and the
		// tutorial would stay on.
		run("frames 35", "tap", "frames 5");
	}

	private static void allTutorialsSeen(GameState _gs)
	{
		foreach (LocaText.Str e in Enum.GetValues(typeof(LocaText.Str)))
			if (e.ToString().StartsWith("tut_"))
				_gs.m_listTutorials.Add(e);
	}

	// the shop's amounts as MenuPopupShop starts them (the standard skins owned) and one of each item given; the
	// daily active barrels of the shop's first _iUsed barrels used an hour ago (MenuBarrel adds the others)
	private static void barrels(GameState _gs, int _iUsed, params ShopItem.ItemID[] _arItems)
	{
		firstShopAmounts(_gs);
		foreach (ShopItem.ItemID e in _arItems)
			_gs.m_listShopItemAmountLists[(int)e]++;
		for (int i = 0; i < _iUsed; i++)
			_gs.m_lDailyActiveBarrel.Add(new DailyActiveBarrel { m_eItemID = ShopItem.ItemID.BarrelForest + i, m_dtLastUsed = DateTime.UtcNow.AddHours(-1) });
	}

	// a run's XP (as Score gives it) fills two levels; on the main menu the bar runs up, the level-up shows the first
	// tutorial chest, which the save keeps until it is opened (over a restart too); ten clicks open it, each item is
	// granted (a barrel tile into the collection, a kickstart into the item bar) and the save holds the result
	[Fact]
	public void levelUpChestIsKeptUntilOpenedThenGrantedAndSaved()
	{
		start(delegate (GameState _gs) { });
		// 200 XP fills two levels, which the bar shows on the main menu.
		UserHandler.instance.playerUser.addXP(200f);
		toMainMenu();
		tutorial(LocaText.Str.tut_experience);
		// 40 frames let the XP bar run up to the level-up.
		run("frames 40");
		tutorial(LocaText.Str.tut_levelup);
		Assert.Equal(MenuHandler.State.MenuPopupLevelUp, MenuHandler.CurrentState);
		GameState gs = saved();
		// The tile is drawn by chance, so it is read from the save. The kickstart is always the
		// second item.
		ShopItem.ItemID eTile = gs.m_Chest.m_lShopItem[0];
		Assert.Equal(new List<ShopItem.ItemID> { eTile, ShopItem.ItemID.ConsumableKickstartSmall }, gs.m_Chest.m_lShopItem);
		// Index 1 means the first tutorial chest has been handed out.
		Assert.Equal(1, gs.m_iChestTutIndex);

		restart(null);
		toMainMenu();
		// The chest kept in the save brings the level-up popup back after the restart.
		Assert.True(MenuHandler.instance.m_menuPopupLevelUp.gameObject.activeSelf);
		Assert.Equal(gs.m_Chest.m_lShopItem, GameState.Instance.m_Chest.m_lShopItem);
		tutorial(LocaText.Str.tut_openchest);
		for (int i = 0; i < 10; i++)
			run("press MenuPopupLevelUp clickChest");
		// Up to 8 reveals, each 70 frames and a tap. The loop stops as soon as the chest is gone.
		for (int i = 0; i < 8 && GameState.Instance.m_Chest != null; i++)
			run("frames 70", "tap");

		gs = saved();
		Assert.Null(gs.m_Chest);
		// The tile was not owned before, so its amount is 1.
		Assert.Equal(1, gs.m_listShopItemAmountLists[(int)eTile]);
		Assert.Equal(ShopItem.ItemID.ConsumableKickstartSmall, gs.m_lItemBarItems[0]);
		Assert.Equal(1, gs.m_NoahUser.m_iVisLevel);
	}

	// Reward.reward hands out the tutorial chests in their order (their index kept in the save), then slot chests of
	// two to four items drawn by chance, each an item of the shop
	[Fact]
	public void rewardGivesTheTutorialChestsInOrderThenSlotChests()
	{
		start(delegate (GameState _gs) { });
		List<Chest> listTutorial = Reward.instance.m_lTutorialChestsPremium;
		for (int i = 0; i < listTutorial.Count; i++)
			Assert.Equal(listTutorial[i].m_eSlotTypes.Length, Reward.instance.reward().m_lShopItem.Count);
		HashSet<int> setSizes = new HashSet<int>();
		// 60 draws are enough for chance to bring up each of the sizes 2, 3 and 4.
		for (int i = 0; i < 60; i++)
		{
			List<ShopItem.ItemID> list = Reward.instance.reward().m_lShopItem;
			setSizes.Add(list.Count);
			Assert.DoesNotContain(list, delegate (ShopItem.ItemID _eItem) { return ShopItemHandler.instance.siGetShopItem(_eItem) == null; });
		}
		Assert.Equal(new HashSet<int> { 2, 3, 4 }, setSizes);
		GameState.save();
		Assert.Equal(listTutorial.Count, saved().m_iChestTutIndex);
	}

	// a booster in the item bar is activated and confirmed: its flag and start are saved and it runs on in simulated
	// time (the clock hardly moves); a player back after its 15 minutes finds it run out: flag and slot cleared, and
	// so the next save
	[Fact]
	public void boosterActivatedRunsThenExpiresAndIsCleared()
	{
		// s_dtRefTime is the time of a slot that was never started.
		start(delegate (GameState _gs) { allTutorialsSeen(_gs); _gs.m_lItemBarItems.Add(ShopItem.ItemID.ConsumableXPBoosterSmall); _gs.m_lItemBarItemsTime.Add(GameState.s_dtRefTime); });
		toMainMenu();
		ItemBarSlot slot = ItemBar.instance.m_arSlots[0];
		Assert.Equal(ItemBarSlot.State.available, slot.eCurrentState);
		press("ItemBarSlot activate");
		Assert.Equal(Localization.instance.Get("label_booster_question_activate"), MenuHandler.instance.m_menuPopupItemBar.m_uiLabelQuestion.text);
		press("MenuPopupItemBar onSelectYes");
		GameState gs = saved();
		Assert.True(gs.m_bXPBoosterActive);
		// The booster's start is taken from the UTC clock, within a minute of now.
		Assert.InRange((DateTime.UtcNow - gs.m_lItemBarItemsTime[0]).TotalSeconds, 0, 60);
		// These are 60 simulated seconds. The clock barely moves, so the booster keeps running.
		run("wait 60");
		Assert.Equal(ItemBarSlot.State.running, slot.eCurrentState);

		// Moving the start 16 minutes back puts it past the booster's 15 minutes.
		restart(delegate (GameState _gs) { _gs.m_lItemBarItemsTime[0] = _gs.m_lItemBarItemsTime[0].AddMinutes(-16); });
		toMainMenu();
		Assert.Null(ItemBar.instance.m_arSlots[0].shopItem);
		GameState.save();
		gs = saved();
		Assert.False(gs.m_bXPBoosterActive);
		// An empty slot holds ShopItem.ItemID.COUNT and the reference time again.
		Assert.Equal(ShopItem.ItemID.COUNT, gs.m_lItemBarItems[0]);
		Assert.Equal(GameState.s_dtRefTime, gs.m_lItemBarItemsTime[0]);
	}

	// a kickstart started five minutes ago (as the save keeps it) is on: the next run's first tap fires it and the
	// player flies on over the first segments' barrels
	[Fact]
	public void runningKickstartFiresTheNextRunsFirstShot()
	{
		start(delegate (GameState _gs) { allTutorialsSeen(_gs); _gs.m_lItemBarItems.Add(ShopItem.ItemID.ConsumableKickstartSmall); _gs.m_lItemBarItemsTime.Add(DateTime.UtcNow.AddMinutes(-5)); });
		toMainMenu();
		Assert.True(GameState.Instance.m_bKickstartActive);
		// 6 seconds bring the run to its first shot. The tap fires the kickstart, which is being
		// prepared 0.2 seconds later.
		run("press MenuMain onSelectPlay", "wait 6", "tap", "wait 0.2");
		Assert.Contains("player: prepareKickstart at x 0", Program.state());
		run("wait 1.5");
		Assert.Contains("player: kickstart at x", Program.state());
		// Past x 60, the player has flown over the first segments' barrels.
		Assert.True(NoahPlayer.instance.transform.position.x > 60f);
	}

	// completing a barrel costs premium by the tiles it misses (one tile owned: 500, three: 150), refreshing the daily
	// barrels 20: with too little the message says so and nothing changes; a completed barrel is equipped and saved,
	// a refresh makes every daily barrel ready again
	[Fact]
	public void barrelsAreCompletedAndRefreshedForPremiumOrTheMessageSaysTooLittle()
	{
		start(delegate (GameState _gs)
		{
			allTutorialsSeen(_gs);
			_gs.m_bTutorialCompleteBarrel = true;
			_gs.m_iPremium = 190;
			// Cannon owns tiles 00, 01 and 03, so one is missing. Cracker owns only 02.
			barrels(_gs, 2, ShopItem.ItemID.BarrelCannonTile00, ShopItem.ItemID.BarrelCannonTile01, ShopItem.ItemID.BarrelCannonTile03, ShopItem.ItemID.BarrelCrackerTile02);
		});
		toMainMenu();
		run("press MenuMain onSelectBarrels", "frames 45");
		// the shop's barrels in their order: Forest, Cannon, Cracker, ...
		press("ShopItemObjectBarrel#2 onSelectUse", "MenuPopupCompleteBarrel onSelectComplete");
		Assert.Equal(MenuHandler.State.MenuPopupMessage, MenuHandler.CurrentState);
		Assert.Equal(190, GameState.Instance.m_iPremium);
		press("MenuPopupMessage onSelectBack", "MenuPopupCompleteBarrel onSelectNo");
		// #1 is Cannon: 190 - 150 = 40, and its missing tile 02 is granted.
		press("ShopItemObjectBarrel#1 onSelectUse", "MenuPopupCompleteBarrel onSelectComplete");
		GameState gs = saved();
		Assert.Equal(40, gs.m_iPremium);
		Assert.Equal(1, gs.m_listShopItemAmountLists[(int)ShopItem.ItemID.BarrelCannonTile02]);
		Assert.Equal((int)ShopItem.ItemID.BarrelCannon, gs.m_iBarrelSkin);

		// A refresh costs 20, so 40 - 20 = 20.
		press("MenuBarrel onSelectRefresh", "MenuPopupRefreshBarrels onRefreshBarrels");
		Assert.Equal(20, GameState.Instance.m_iPremium);
		Assert.All(GameState.Instance.m_lDailyActiveBarrel, delegate (DailyActiveBarrel _dab) { Assert.Equal(GameState.s_dtRefTime, _dab.m_dtLastUsed); });
		// The second refresh leaves 0, and the third finds too little.
		press("MenuBarrel onSelectRefresh", "MenuPopupRefreshBarrels onRefreshBarrels", "MenuBarrel onSelectRefresh", "MenuPopupRefreshBarrels onRefreshBarrels");
		Assert.Equal(MenuHandler.State.MenuPopupMessage, MenuHandler.CurrentState);
		Assert.Equal(0, GameState.Instance.m_iPremium);
	}

	// the premium tutorial with no barrel of two or three tiles: the barrel menu opens without the upgrade tutorial
	// (it has no barrel to show), which a later visit with such a barrel shows
	[Fact]
	public void upgradeTutorialWaitsForABarrelToUpgrade()
	{
		// No tile is given, so no barrel of two or three tiles exists for the upgrade tutorial.
		start(delegate (GameState _gs) { barrels(_gs, 0); _gs.m_bPremiumTutorial = true; });
		toMainMenu();
		run("press MenuMain onSelectBarrels", "frames 45");
		Assert.Equal(MenuHandler.State.MenuBarrel, MenuHandler.CurrentState);
		Assert.Equal(Tutorial.State.off, Tutorial.instance.eState);
		Assert.False(Tutorial.instance.GetTutorial(LocaText.Str.tut_barrel_upgrade).m_bSeen);

		// Two Cannon tiles make a barrel of two, which the upgrade tutorial can show.
		restart(delegate (GameState _gs) { barrels(_gs, 0, ShopItem.ItemID.BarrelCannonTile00, ShopItem.ItemID.BarrelCannonTile01); });
		toMainMenu();
		run("press MenuMain onSelectBarrels", "frames 45");
		tutorial(LocaText.Str.tut_barrel_upgrade);
	}

	// the chest's click animation follows the share of the clicks needed: up to a third the first, up to two thirds
	// the second, then the third
	[Fact]
	public void chestClickAnimationFollowsTheShareOfClicksNeeded()
	{
		start(delegate (GameState _gs) { });
		ChestVis chestVis = MenuHandler.instance.m_menuPopupLevelUp.m_chestVis;
		chestVis.m_Animation = chestVis.gameObject.AddComponent<Animation>();
		AnimationClip[] arClips = { new AnimationClip(), new AnimationClip(), new AnimationClip() };
		for (int i = 0; i < arClips.Length; i++)
		{
			arClips[i].name = "chest_click0" + i;
			chestVis.m_Animation.AddClip(arClips[i], arClips[i].name);
		}
		chestVis.m_acChestClick00 = arClips[0];
		chestVis.m_acChestClick01 = arClips[1];
		chestVis.m_acChestClick02 = arClips[2];
		for (int iCount = 1; iCount < 4; iCount++)
		{
			// Click 1 of 4 is a quarter (first clip), 2 of 4 a half (second clip), and 3 of 4
			// three quarters, past two thirds (third clip).
			chestVis.playClickAnimation(iCount, 4);
			Assert.True(chestVis.m_Animation.IsPlaying(arClips[iCount - 1].name));
		}
	}

	// two daily barrels used today, the refresh tutorial not seen: it shows, its refresh is free and makes every daily
	// barrel ready; then Play (the premium app plays at once) takes the equipped barrel's daily boost: the score's
	// bonus is on and the barrel used up for 12 hours; a player back after them finds it ready again
	[Fact]
	public void dailyBarrelsRefreshFreeInTheTutorialAndBoostOncePerTwelveHours()
	{
		start(delegate (GameState _gs) { allTutorialsSeen(_gs); _gs.m_listTutorials.Remove(LocaText.Str.tut_barrel_refresh); _gs.m_iPremium = 5; barrels(_gs, 2); });
		toMainMenu();
		run("press MenuMain onSelectBarrels", "frames 45");
		tutorial(LocaText.Str.tut_barrel_refresh);
		Assert.Equal(MenuHandler.State.MenuPopupRefreshBarrels, MenuHandler.CurrentState);
		press("MenuPopupRefreshBarrels onRefreshBarrels");
		GameState gs = GameState.Instance;
		// Premium is still 5 after the refresh, so the tutorial's refresh cost nothing.
		Assert.Equal(5, gs.m_iPremium);
		Assert.All(gs.m_lDailyActiveBarrel, delegate (DailyActiveBarrel _dab) { Assert.Equal(DailyActiveBarrel.State.ready, _dab.m_eState); });

		press("MenuBarrel onSelectBack");
		run("frames 45", "press MenuMain onSelectPlay", "frames 5");
		// This is the daily barrel of the equipped skin, which Play used.
		DailyActiveBarrel dab = gs.m_lDailyActiveBarrel.Find(delegate (DailyActiveBarrel _dab) { return (int)_dab.m_eItemID == gs.m_iBarrelSkin; });
		Assert.True(gs.m_bXPBoostDailyBarrel);
		Assert.Equal(DailyActiveBarrel.State.active, dab.m_eState);
		Assert.InRange((DateTime.UtcNow - dab.m_dtLastUsed).TotalSeconds, 0, 60);
		// Within 12 hours of its use the barrel gives no boost, so the check turns the boost off.
		gs.checkDailyActiveBarrel();
		Assert.False(gs.m_bXPBoostDailyBarrel);
		// 12 hours and a minute back, the barrel is ready again and the check turns the boost on.
		dab.m_dtLastUsed = dab.m_dtLastUsed.AddHours(-12).AddMinutes(-1);
		gs.checkDailyActiveBarrel();
		Assert.True(gs.m_bXPBoostDailyBarrel);
	}

	// the first area reached, on the world map: its upgrade bought with pearls runs 10 minutes, kept in the save; a
	// player back after them finds it done (level 1); the next, bought with pearls, is skipped for a premium; the next
	// is bought with premium at once; with too few pearls the money popup says so. The level is what SegmentLoader
	// reads. The world map's buttons reset the run's highscore and lead to the change-flag popup.
	[Fact]
	public void areaUpgradeBoughtWithPearlsFinishesWhenItsTimeHasPassed()
	{
		// Area 0 is reached, with 300 pearls, 50 premium and a highscore for the reset to clear.
		start(delegate (GameState _gs) { allTutorialsSeen(_gs); _gs.m_listIAreas.Add(0); _gs.m_iPearls = 300; _gs.m_iPremium = 50; _gs.m_iHighscore = 500; });
		toMainMenu();
		run("popup MenuWorldMap", "frames 40", "press AreaUpgradeObject onSelectUpgrade", "frames 10");
		Assert.Equal(MenuHandler.State.MenuPopupUpgradeBuy, MenuHandler.CurrentState);
		press("MenuPopupUpgradeBuy onSelectPearls");
		GameState gs = saved();
		// The first upgrade costs 50 pearls: 300 - 50 = 250.
		Assert.Equal(250, gs.m_iPearls);
		Assert.True(gs.m_listBIsUpgrading[0]);
		// The remaining total seconds are the 10 minutes, 600 seconds, less the frames that have
		// passed since.
		Assert.InRange(gs.m_listDUpgradingTotalSeconds[0] - MenuAreaUpgrade.instance.dGetTotalSeconds(DateTime.Now), 590, 600);
		run("wait 30");
		Assert.Equal(0, GameState.Instance.iAreaLevel(0));

		// Moving 600 seconds back means the upgrade's time has run out at the next start.
		restart(delegate (GameState _gs) { _gs.m_listDUpgradingTotalSeconds[0] -= 600; });
		toMainMenu();
		run("popup MenuWorldMap", "frames 40");
		Assert.Equal(1, saved().iAreaLevel(0));
		Assert.False(saved().m_listBIsUpgrading[0]);

		// The second upgrade costs 150 pearls (250 - 150 = 100, as seen below). The skip costs 1
		// premium: 50 to 49.
		press("AreaUpgradeObject onSelectUpgrade", "MenuPopupUpgradeBuy onSelectPearls");
		Assert.True(GameState.Instance.m_listBIsUpgrading[0]);
		press("AreaUpgradeObject onSelectSkipTime", "MenuPopupSkipTime onSelectPremium");
		Assert.Equal(2, saved().iAreaLevel(0));
		Assert.Equal(49, saved().m_iPremium);

		// Bought with premium at once: 49 - 40 = 9, and the level is 3.
		press("AreaUpgradeObject onSelectUpgrade", "MenuPopupUpgradeBuy onSelectPremium");
		Assert.Equal(3, saved().iAreaLevel(0));
		Assert.Equal(9, saved().m_iPremium);
		// 100 pearls are too few for the next upgrade, so the money popup says so and nothing is
		// taken.
		press("AreaUpgradeObject onSelectUpgrade", "MenuPopupUpgradeBuy onSelectPearls");
		Assert.Equal(MenuHandler.State.MenuPopupMoney, MenuHandler.CurrentState);
		Assert.Equal("Not enough Pearls!", MenuHandler.instance.m_menuPopupMoney.m_uiLabelMessage.text);
		Assert.Equal(100, GameState.Instance.m_iPearls);

		press("MenuPopupMoney onSelectBack", "MenuWorldMap onSelectResetRun");
		Assert.Equal(0, GameState.Instance.m_iHighscore);
		press("MenuWorldMap onSelectFlag", "MenuPopupFlag onSelectChangeFlag");
		Assert.Equal(MenuHandler.State.MenuPopupChangeFlag, MenuHandler.CurrentState);
	}
}

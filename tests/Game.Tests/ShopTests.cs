using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using static GameRun;

// The shop, the premium shop and the energy through the host's scenes, from the main menu of a save past the first
// run (GameState's own defaults otherwise: the premium app, in-app purchases on, 50 premium). The billing stand-in
// answers unpaid. Energy time is the wall clock (DateTime.UtcNow): the drop time in the save is set back, as for a
// player who returns later.
public class ShopTests
{
	private readonly List<string> m_listExceptions = new List<string>();

	// a save changed by _prepare, the host's start and the title's start button: the main menu
	private void startAtMainMenu(Action<GameState> _prepare)
	{
		string strData = newDataFolder("shop");
		// the first shop amounts are set before _prepare, so _prepare can override them
		writeSave(strData, delegate (GameState _gs) { firstShopAmounts(_gs); _prepare(_gs); });
		startHost(strData, m_listExceptions);
		run("frames 30", "press MenuStart onSelectStart", "frames 60");
		Assert.Equal(MenuHandler.State.MenuMain, MenuHandler.CurrentState);
	}

	/// <summary>
	/// the amounts list is indexed by the item id's int value
	/// </summary>
	private static int amount(GameState _gs, ShopItem.ItemID _eItem) { return _gs.m_listShopItemAmountLists[(int)_eItem]; }

	// what `press` names the active shop item object of that item by
	private static string shopItem<T>(ShopItem.ItemID _eItem) where T : ShopItemObjectBase
	{
		Object[] arObjects = Object.FindObjectsOfType(typeof(T));
		// the index follows FindObjectsOfType's order, the same order `press` resolves "Type#i" by
		int i = Array.FindIndex(arObjects, delegate (Object _obj) { return ((T)_obj).m_shopItem.m_eItemID == _eItem; });
		Assert.True(i >= 0, _eItem + " is not shown");
		return typeof(T).Name + "#" + i;
	}

	// the one model under a main menu anchor
	private static string childName(Transform _trans)
	{
		Assert.Equal(1, _trans.childCount);
		return _trans.GetChild(0).name;
	}

	// a consumable bought for its premium price is granted, equipped on the main menu's model and saved; with too
	// little premium the premium app shows the price message, the other app the premium shop, and nothing changes
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void buyingWithEnoughPremiumGrantsAndSaves_tooLittleGrantsNothing(bool _bPremiumApp)
	{
		// two premium left after the magnet, below the godmode's price of 5
		int iPremium = Scenes.c_iPriceConsumable + 2;
		startAtMainMenu(delegate (GameState _gs) { _gs.m_iPremium = iPremium; _gs.m_bPremiumApp = _bPremiumApp; });
		run("press MenuMain onSelectConsumables", "frames 60");
		run("press " + shopItem<ShopItemObject>(ShopItem.ItemID.ConsumableMagnet) + " onSelectBuy", "frames 30");
		Assert.Equal(MenuHandler.State.MenuPopupItemBuy, MenuHandler.CurrentState);
		run("press MenuPopupItemBuy onSelectYes", "frames 60");

		Assert.Equal(MenuHandler.State.MenuShop, MenuHandler.CurrentState);
		Assert.Contains("ConsumableMagnet", childName(MenuHandler.instance.m_menuMain.m_transAnchorConsumable));
		// equipped after buyItem's save: the choice is saved with the next save
		Assert.Equal((int)ShopItem.ItemID.ConsumableMagnet, GameState.Instance.m_iConsumableOne);
		// the save already holds the bought magnet and the spent premium
		GameState gs = saved();
		Assert.Equal(2, gs.m_iPremium);
		Assert.Equal(1, amount(gs, ShopItem.ItemID.ConsumableMagnet));

		run("press " + shopItem<ShopItemObject>(ShopItem.ItemID.ConsumableGodmode) + " onSelectBuy", "frames 30");
		run("press MenuPopupItemBuy onSelectYes", "frames 60");
		// only the premium app shows the price message; the other app opens the premium shop
		if (_bPremiumApp)
		{
			Assert.Equal(MenuHandler.State.MenuPopupMessage, MenuHandler.CurrentState);
			Assert.Equal("You have 2 Premium, but this costs 5. Get more Premium in the shop!",
				MenuHandler.instance.m_menuPopupMessage.m_uiLabelMessage.text);
		}
		else
			Assert.Equal(MenuHandler.State.MenuPopupShopPremium, MenuHandler.CurrentState);
		gs = saved();
		Assert.Equal(2, gs.m_iPremium);
		Assert.Equal(0, amount(gs, ShopItem.ItemID.ConsumableGodmode));
		// the failed buy leaves the magnet still equipped
		Assert.Equal((int)ShopItem.ItemID.ConsumableMagnet, GameState.Instance.m_iConsumableOne);
		Assert.Empty(m_listExceptions);
	}

	// random tile packages (1 and 3 tiles) grant as many tiles as they say (those shown), once, for their price, and
	// the save keeps them
	[Fact]
	public void randomTilePackagesGrantTheirTilesOnceAndSaveThem()
	{
		// both popups marked seen, so the barrel menu and shop open without them
		startAtMainMenu(delegate (GameState _gs) { _gs.m_listTutorials.AddRange(new LocaText.Str[] { LocaText.Str.tut_barrel_upgrade, LocaText.Str.tut_barrel_new }); });
		run("press MenuMain onSelectBarrels", "frames 60", "press MenuBarrel onSelectShop", "frames 60");
		int iPrice = 0;
		foreach (ShopItem.ItemID ePackage in new ShopItem.ItemID[] { ShopItem.ItemID.RandomBarrelTilePackage00, ShopItem.ItemID.RandomBarrelTilePackage01 })
		{
			// the prices added up, so premium can be checked after both purchases
			iPrice += ShopItemHandler.instance.siGetShopItem(ePackage).m_iPricePremium;
			run("press " + shopItem<ShopItemObject>(ePackage) + " onSelectBuy", "frames 30");
			run("press MenuPopupItemBuy onSelectYes", "wait 10");
			Assert.Equal(MenuHandler.State.MenuShop, MenuHandler.CurrentState);
		}

		ShopItem[] arTiles = ShopItemHandler.instance.soGetShopOffer(ShopItemHandler.Category.BarrelTiles).m_arShopItems;
		Func<GameState, int> tiles = delegate (GameState _gs) { return arTiles.Sum(delegate (ShopItem _tile) { return amount(_gs, _tile.m_eItemID); }); };
		// 1 tile plus 3 tiles
		Assert.Equal(4, tiles(GameState.Instance));
		GameState gs = saved();
		Assert.Equal(4, tiles(gs));
		Assert.Equal(50 - iPrice, gs.m_iPremium);
		// the package's own amount is 1: it was granted once
		Assert.Equal(1, amount(gs, ShopItem.ItemID.RandomBarrelTilePackage01));
		Assert.Empty(m_listExceptions);
	}

	// a character and a barrel skin chosen in the shop swap the main menu's models, are saved (the barrel at once, the
	// character with the next save: the energy the next run takes), and the next run (a second one: the level is
	// loaded again) plays them. A save past the tutorial run.
	[Fact]
	public void equippedCharacterAndBarrelSkinArePlayedByTheNextRun()
	{
		startAtMainMenu(delegate (GameState _gs)
		{
			// the other app, with no price message in between
			_gs.m_bPremiumApp = false;
			_gs.m_bTutorial = false;
			// the character and the cannon tiles are owned, so the shop can equip both without
			// buying
			foreach (ShopItem.ItemID eItem in new ShopItem.ItemID[] { ShopItem.ItemID.CharacterLeah, ShopItem.ItemID.BarrelCannonTile00,
				ShopItem.ItemID.BarrelCannonTile01, ShopItem.ItemID.BarrelCannonTile02, ShopItem.ItemID.BarrelCannonTile03 })
				_gs.m_listShopItemAmountLists[(int)eItem] = 1;
			_gs.m_listTutorials.AddRange(new LocaText.Str[] { LocaText.Str.tut_barrel_upgrade, LocaText.Str.tut_barrel_new, LocaText.Str.tut_characters, LocaText.Str.tut_energy_00 });
		});
		run("press MenuMain onSelectPlay", "frames 150");
		Assert.All(Object.FindObjectsOfType(typeof(Barrel)), delegate (Object _bar) { Assert.StartsWith("BarrelForest", ((Barrel)_bar).m_barrelVis.name); });
		// back to the main menu over the world map, so the next play loads the level again
		run("press MenuInGame onSelectPause", "frames 30", "press MenuOptions onSelectWorldMap", "frames 30", "press MenuPopupMessage onSelectYes", "frames 150");
		Assert.Equal(MenuHandler.State.MenuMain, MenuHandler.CurrentState);
		// leaving the pause must also lift the audio pause
		Assert.False(AudioListener.pause);

		run("press MenuMain onSelectShop", "frames 60");
		// the Barrels page lists every barrel, with its name
		Object[] arShown = Object.FindObjectsOfType(typeof(ShopItemObjectBarrel));
		Assert.Equal(ShopItemHandler.instance.soGetShopOffer(ShopItemHandler.Category.Barrels).m_arShopItems.Length, arShown.Length);
		Assert.All(arShown, delegate (Object _obj) { Assert.NotEmpty(((ShopItemObjectBarrel)_obj).m_uiLabelName.text); });
		run("press " + shopItem<ShopItemObjectBarrel>(ShopItem.ItemID.BarrelCannon) + " onSelectUse", "frames 30");
		run("press MenuPopupShop onSelectClose", "frames 60", "press MenuMain onSelectCharacters", "frames 60");
		// for a character already owned, buy equips it
		run("press " + shopItem<ShopItemObject>(ShopItem.ItemID.CharacterLeah) + " onSelectBuy", "frames 30");
		MenuMain menuMain = MenuHandler.instance.m_menuMain;
		Assert.StartsWith("CharacterLeah", childName(menuMain.m_transAnchorCharacter));
		Assert.StartsWith("BarrelCannon", childName(menuMain.m_transAnchorBarrel));
		Assert.Equal((int)ShopItem.ItemID.CharacterLeah, GameState.Instance.m_iPlayerSkin);
		// the barrel skin is in the save at once; the character only after the next save
		Assert.Equal((int)ShopItem.ItemID.BarrelCannon, saved().m_iBarrelSkin);

		run("press MenuPopupShop onSelectClose", "frames 60", "press MenuMain onSelectPlay", "frames 150");
		// the next run's energy cost saved the character
		Assert.Equal((int)ShopItem.ItemID.CharacterLeah, saved().m_iPlayerSkin);
		Assert.NotNull(NoahPlayer.instance);
		Assert.StartsWith("CharacterLeah", NoahPlayer.instance.m_playerVis.name);
		Object[] arBarrels = Object.FindObjectsOfType(typeof(Barrel));
		Assert.NotEmpty(arBarrels);
		Assert.All(arBarrels, delegate (Object _bar) { Assert.StartsWith("BarrelCannon", ((Barrel)_bar).m_barrelVis.name); });
		Assert.Empty(m_listExceptions);
	}

	// a premium package bought in the premium shop goes to the store, which answers unpaid: the IAP popup says so and
	// nothing is granted; restoring the purchases (options) restores nothing
	[Fact]
	public void purchaseAnsweredUnpaidGrantsNothingAndShowsTheFailure()
	{
		// 100 pearls, so any change to them would show in the save
		startAtMainMenu(delegate (GameState _gs) { _gs.m_iPearls = 100; });
		run("press MenuMain onSelectPremium", "frames 60");
		Assert.Equal(MenuHandler.State.MenuPopupShopPremium, MenuHandler.CurrentState);
		run("press " + shopItem<ShopItemObject>(ShopItem.ItemID.CurrencyPremiumPackage02) + " onSelectBuy", "frames 60");
		Assert.Equal(MenuHandler.State.MenuPopupIAPInfo, MenuHandler.CurrentState);
		MenuPopupIAPInfo menuIAPInfo = MenuHandler.instance.m_menuPopupIAPInfo;
		Assert.Equal(Billing.c_strUnpaidPurchase, menuIAPInfo.m_uiLabelMessage.text);
		Assert.True(menuIAPInfo.m_gobjOk.activeSelf);
		run("press MenuPopupIAPInfo onSelectOk", "frames 60");
		Assert.Equal(MenuHandler.State.MenuPopupShopPremium, MenuHandler.CurrentState);
		GameState gs = saved();
		// the default 50 premium, untouched
		Assert.Equal(50, gs.m_iPremium);
		Assert.Equal(100, gs.m_iPearls);
		Assert.Equal(0, amount(gs, ShopItem.ItemID.CurrencyPremiumPackage02));

		run("press MenuPopupShopPremium onSelectBack", "frames 60", "press MenuMain onSelectBack", "frames 60", "press MenuStart onSelectOptions", "frames 60");
		run("press MenuOptions onSelectRestore", "frames 60");
		Assert.Equal(Billing.c_strUnpaidRestore, menuIAPInfo.m_uiLabelMessage.text);
		run("press MenuPopupIAPInfo onSelectOk", "frames 60");
		Assert.Equal(MenuHandler.State.MenuOptions, MenuHandler.CurrentState);
		Assert.Equal(50, saved().m_iPremium);
		Assert.Empty(m_listExceptions);
	}

	// energy refills one per interval since the drop time, up to the maximum, where the timer stops
	[Theory]
	[InlineData(1, 3)]
	[InlineData(4, 5)]
	public void energyRefillsOnePerIntervalUpToTheMaximum(int _iEnergy, int _iExpected)
	{
		TimeSpan tsInterval = TimeSpan.FromSeconds(Scenes.c_iEnergyRefillSeconds);
		// 2.5 intervals back: two energies refilled, half an interval toward the third
		DateTime dtDrop = DateTime.UtcNow - 2.5 * tsInterval;
		startAtMainMenu(delegate (GameState _gs) { _gs.m_bPremiumApp = false; _gs.m_iEnergy = _iEnergy; _gs.m_dtEnergieDropTime = dtDrop; });

		GameState gs = saved();
		// 1 + 2 = 3; 4 + 2 stops at the maximum 5
		Assert.Equal(_iExpected, gs.m_iEnergy);
		if (_iExpected < GameState.c_iMaxEnergy)
		{
			// the drop time moves on by whole intervals only, keeping the half already elapsed
			Assert.Equal(dtDrop + 2 * tsInterval, gs.m_dtEnergieDropTime);
			// half an interval is left, minus the time the start took
			Assert.InRange(MiSingleton<EnergieBar>.instance.tsTimeToNextEnergy, 0.4 * tsInterval, 0.5 * tsInterval);
		}
		else
			Assert.Equal(GameState.s_dtRefTime, gs.m_dtEnergieDropTime);
		Assert.Empty(m_listExceptions);
	}

	// the energy popup shows the time to the next energy and refills all for its premium price; with too little
	// premium it opens the premium shop
	[Theory]
	[InlineData(10)]
	[InlineData(2)]
	public void energyPopupRefillsAllForPremium(int _iPremium)
	{
		startAtMainMenu(delegate (GameState _gs)
		{
			// dropped just now, so nothing is refilled before the popup opens
			_gs.m_bPremiumApp = false; _gs.m_iPremium = _iPremium; _gs.m_iEnergy = 1; _gs.m_dtEnergieDropTime = DateTime.UtcNow;
		});
		run("press MenuMain onSelectEnergie", "frames 30");
		MenuPopupEnergy menuEnergy = MenuHandler.instance.m_menuPopupEnergie;
		TimeSpan tsNext = MiSingleton<EnergieBar>.instance.tsTimeToNextEnergy;
		// minutes and seconds, two digits each
		Assert.Equal(tsNext.Minutes.ToString("00") + ":" + tsNext.Seconds.ToString("00"), menuEnergy.m_uiLabelTimeValue.text);
		run("press MenuPopupEnergy onSelectPremium", "frames 60");

		GameState gs = saved();
		// the refill's price decides the branch
		if (_iPremium >= menuEnergy.m_iPremiumPriceToRefill)
		{
			Assert.Equal(MenuHandler.State.MenuMain, MenuHandler.CurrentState);
			Assert.Equal(_iPremium - menuEnergy.m_iPremiumPriceToRefill, gs.m_iPremium);
			Assert.Equal(GameState.c_iMaxEnergy, gs.m_iEnergy);
			Assert.Equal(GameState.s_dtRefTime, gs.m_dtEnergieDropTime);
		}
		else
		{
			// too little premium opens the premium shop over the popup; premium and energy stay as
			// they were
			Assert.Equal(MenuBase.MenuState.Active, MenuHandler.instance.m_menuPopupShopPremium.CurrentMenuState);
			Assert.Equal(_iPremium, gs.m_iPremium);
			Assert.Equal(1, gs.m_iEnergy);
		}
		Assert.Empty(m_listExceptions);
	}
}

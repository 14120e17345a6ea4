// The assets of the scene table: the prefabs the code instantiates, the shop's catalogue, the tutorials, and the
// resources the code loads by path (the language files, the credits text, the shop's models, the sounds, the level
// segments). Art and sound are blank placeholders: only their names and the components the code looks for are real.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Assets
{
	// the folder of each shop category's models (ShopItem.m_strModelPath = folder + item id)
	private const string c_strModels = "Models/";
	private const string c_strSfx = "Sfx/";

	public static void register()
	{
		// the game's text files (src/Resources, copied beside the host) by their path there: the language files, the credits
		string strFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		if (Directory.Exists(strFolder))
		{
			// Every .txt under the folder, at any depth, is registered under its relative path
			// with no extension and with '/' separators: a file at "a/b.txt" there becomes "a/b".
			// A missing folder registers no text at all.
			foreach (string strFile in Directory.GetFiles(strFolder, "*.txt", SearchOption.AllDirectories))
				text(Path.ChangeExtension(Path.GetRelativePath(strFolder, strFile), null).Replace(Path.DirectorySeparatorChar, '/'), File.ReadAllText(strFile));
		}

		// Must come before the models below: character() reads the container this sets, and
		// barrelSfxContainer() returns null until then.
		registerBarrelSfx();
		registerLevel();

		// the models of the shop: characters carry PlayerVis / PlayerAnim, barrels BarrelVis
		foreach (ShopItem.ItemID eItem in Enum.GetValues(typeof(ShopItem.ItemID)))
		{
			// Only characters and barrels get a model; every other id, COUNT included, registers
			// none.
			ShopItemHandler.Category eCategory = category(eItem);
			if (eCategory == ShopItemHandler.Category.Characters)
				EngineHost.RegisterResource(c_strModels + eItem, character(eItem.ToString()));
			else if (eCategory == ShopItemHandler.Category.Barrels)
				EngineHost.RegisterResource(c_strModels + eItem, barrelSkin(eItem.ToString()));
		}
	}

	private static void text(string _strPath, string _strText)
	{
		TextAsset textAsset = new TextAsset(_strText);
		// The asset's name is the last path segment ("a/b" gives "b"). A path without '/' keeps
		// its whole text, since LastIndexOf then returns -1.
		textAsset.name = _strPath.Substring(_strPath.LastIndexOf('/') + 1);
		EngineHost.RegisterResource(_strPath, textAsset);
	}

	// a prefab (never woken until instantiated) of these components, filled
	public static GameObject prefab(string _strName, params Type[] _arTypes)
	{
		return EngineHost.BuildAsset<GameObject>(delegate
		{
			GameObject go = new GameObject(_strName);
			for (int i = 0; i < _arTypes.Length; i++)
				go.AddComponent(_arTypes[i]);
			// Fill runs after every component is added, so the filler sees all their fields.
			Filler.fill(go);
			return go;
		});
	}

	// a sound: one blank clip
	public static SfxInfo sfx(string _strName)
	{
		SfxInfo sfxInfo = new SfxInfo();
		sfxInfo.name = _strName;
		sfxInfo.m_arAudioClip = new AudioClip[] { Resources.Load<AudioClip>(c_strSfx + _strName) };
		return sfxInfo;
	}

	public static GameObject audioSource()
	{
		return prefab("AudioSource", typeof(AudioSource));
	}

	// ---- start ----

	public static SegmentPreLoader segmentPreLoader()
	{
		SegmentPreLoader preLoader = prefab("SegmentPreLoader", typeof(SegmentPreLoader)).GetComponent<SegmentPreLoader>();
		preLoader.m_segmentLoader = segmentLoader();
		return preLoader;
	}

	// ---- gui ----

	// the shop's catalogue: one offer per category, one item per item id (the standard skins owned from the start; the
	// bundle's chest reward is only a count in the save, MenuPopupShop / PlayerLevel read it); prices and values: ScenesShop
	public static void shop(GameObject _goParent)
	{
		ShopItemHandler handler = Scenes.add<ShopItemHandler>(_goParent, "ShopItemHandler");
		int iCount = (int)ShopItemHandler.Category.COUNT;
		handler.m_arShopOffers = new ShopOffer[iCount];
		List<ShopItem>[] arItems = new List<ShopItem>[iCount];
		for (int i = 0; i < iCount; i++)
		{
			// Offer i is category i. The arrays here are indexed by (int)Category, which holds
			// only while that enum counts from 0 up to COUNT.
			handler.m_arShopOffers[i] = Scenes.add<ShopOffer>(handler.gameObject, ((ShopItemHandler.Category)i).ToString());
			handler.m_arShopOffers[i].m_eShopCategory = (ShopItemHandler.Category)i;
			arItems[i] = new List<ShopItem>();
		}
		List<Texture> listThumbnails = new List<Texture>();
		foreach (ShopItem.ItemID eItem in Enum.GetValues(typeof(ShopItem.ItemID)))
		{
			// COUNT is the enum's end marker, not an item.
			if (eItem == ShopItem.ItemID.COUNT || eItem == ShopItem.ItemID.CharacterBundleHippoMonkeyChestReward)
				continue;
			ShopItemHandler.Category eCategory = category(eItem);
			ShopItem item = Scenes.add<ShopItem>(handler.m_arShopOffers[(int)eCategory].gameObject, eItem.ToString());
			item.m_eItemID = eItem;
			item.m_eCategory = eCategory;
			item.m_strName = eItem.ToString();
			item.m_strProductID = eItem.ToString();
			item.m_strThumbnail = eItem.ToString();
			item.m_strModelPath = c_strModels + eItem;
			item.m_eType = eCategory == ShopItemHandler.Category.Consumables ? ShopItem.Type.Consumable : ShopItem.Type.NonConsumable;
			// These two ids start owned, one each.
			if ((int)eItem == GameState.c_iStandardPlayerSkin || (int)eItem == GameState.c_iStandardBarrelSkin)
				item.m_iStartAmount = 1;
			// Empty rather than null for every item that is not a barrel.
			item.m_arDependentItems = new ShopItem.ItemID[0];
			if (eCategory == ShopItemHandler.Category.Barrels)
			{
				item.m_arDependentItems = tiles(eItem);
				// One blank thumbnail per barrel, named as its item's thumbnail; the list keeps
				// the barrels in enum order.
				Texture texThumbnail = new Texture2D(64, 64);
				texThumbnail.name = item.m_strThumbnail;
				listThumbnails.Add(texThumbnail);
			}
			arItems[(int)eCategory].Add(item);
		}
		for (int i = 0; i < iCount; i++)
			handler.m_arShopOffers[i].m_arShopItems = arItems[i].ToArray();
		handler.m_arBarrelTextures = listThumbnails.ToArray();
		Scenes.shopValues(handler);
	}

	// a category page of a shop menu: its object, its scroll panel and its grid
	public static MenuShopObject shopCategory(GameObject _goParent, ShopItemHandler.Category _eCategory)
	{
		MenuShopObject shopObject = new MenuShopObject();
		shopObject.m_eCategory = _eCategory;
		shopObject.m_goCategory = Scenes.child(_goParent, _eCategory.ToString()).gameObject;
		shopObject.m_uiPanel = Scenes.add<UIPanel>(shopObject.m_goCategory, "Panel");
		shopObject.m_goGrid = Scenes.add<UIGrid>(shopObject.m_uiPanel.gameObject, "Grid").gameObject;
		return shopObject;
	}

	// the category of an item id, from its name
	public static ShopItemHandler.Category category(ShopItem.ItemID _eItem)
	{
		string str = _eItem.ToString();
		// The order of the tests matters: "DropExperience" and "DropPremium" must be checked
		// before "Drop", or they would land in Energie. A "Barrel" name with "Tile" anywhere in it
		// is a tile. A name matching none of the prefixes, COUNT included, falls to
		// RandomBarrelTile.
		if (str.StartsWith("Consumable"))
			return ShopItemHandler.Category.Consumables;
		if (str.StartsWith("Currency"))
			return ShopItemHandler.Category.Premium;
		if (str.StartsWith("Character"))
			return ShopItemHandler.Category.Characters;
		if (str.StartsWith("Barrel"))
			return str.Contains("Tile") ? ShopItemHandler.Category.BarrelTiles : ShopItemHandler.Category.Barrels;
		if (str.StartsWith("DropExperience"))
			return ShopItemHandler.Category.Experience;
		if (str.StartsWith("DropPremium"))
			return ShopItemHandler.Category.PremiumDrop;
		if (str.StartsWith("Drop"))
			return ShopItemHandler.Category.Energie;
		return ShopItemHandler.Category.RandomBarrelTile;
	}

	// a barrel is made of its four tiles, named after it (BarrelForestTile00..03)
	public static ShopItem.ItemID[] tiles(ShopItem.ItemID _eBarrel)
	{
		ShopItem.ItemID[] arTiles = new ShopItem.ItemID[4];
		for (int i = 0; i < arTiles.Length; i++)
			arTiles[i] = (ShopItem.ItemID)Enum.Parse(typeof(ShopItem.ItemID), _eBarrel + "Tile0" + i);
		return arTiles;
	}

	// each barrel's sound, loaded by path (BarrelSfxContainer.m_sfxBarrelX = "Sfx/BarrelX")
	private static GameObject s_goBarrelSfxContainer;
	public static GameObject barrelSfxContainer()
	{
		return s_goBarrelSfxContainer;
	}

	private static void registerBarrelSfx()
	{
		s_goBarrelSfxContainer = prefab("BarrelSfxContainer", typeof(BarrelSfxContainer));
		BarrelSfxContainer container = s_goBarrelSfxContainer.GetComponent<BarrelSfxContainer>();
		// Only public fields are seen. Each string field named m_sfx... gets its path set and a
		// sound registered under that same path.
		foreach (System.Reflection.FieldInfo fi in typeof(BarrelSfxContainer).GetFields())
		{
			if (fi.FieldType != typeof(string) || !fi.Name.StartsWith("m_sfx"))
				continue;
			string strName = fi.Name.Substring("m_sfx".Length);
			fi.SetValue(container, c_strSfx + strName);
			EngineHost.RegisterResource(c_strSfx + strName, sfx(strName));
		}
	}

	// one tutorial per tutorial text (its name is the text's key)
	public static List<TutorialElement> tutorials()
	{
		List<TutorialElement> list = new List<TutorialElement>();
		foreach (LocaText.Str eStr in Enum.GetValues(typeof(LocaText.Str)))
		{
			// Only texts whose key starts with "tut_" make a tutorial; its ID is the enum's value.
			if (!eStr.ToString().StartsWith("tut_"))
				continue;
			TutorialElement element = new TutorialElement();
			element.m_sName = eStr.ToString();
			element.m_iID = (int)eStr;
			element.m_eTutText = eStr;
			// No arrows, highlights, disabled buttons or dependencies: these are empty arrays, not
			// null.
			element.m_arTransArrow = new Transform[0];
			element.m_arArrowOffset = new Vector3[0];
			element.m_arArrowRotation = new Vector3[0];
			element.m_arTransHighlight = new Transform[0];
			element.m_arButtonDeactivate = new UIButton[0];
			element.m_lDependentTutorials = new LocaText.Str[0];
			tutorialLevel(element);
			list.Add(element);
		}
		return list;
	}

	// ---- main menu and level ----

	public static MiMusicTrack musicTrack(GameObject _goParent)
	{
		MiMusicTrack track = Scenes.add<MiMusicTrack>(_goParent, "MusicTrack");
		track.m_audioSource = track.gameObject.AddComponent<AudioSource>();
		track.m_audioSource.loop = true;
		return track;
	}

	// a character's model: PlayerVis with its PlayerAnim, skin renderer and sounds
	public static GameObject character(string _strName)
	{
		return EngineHost.BuildAsset<GameObject>(delegate
		{
			GameObject go = new GameObject(_strName);
			PlayerVis playerVis = go.AddComponent<PlayerVis>();
			playerVis.m_playerAnim = go.AddComponent<PlayerAnim>();
			playerVis.m_playerAnim.m_anim = go.AddComponent<Animation>();
			// its skinned mesh, named as in its model ("CharacterFinny": "player_finny_00"), which FindingNoah looks for
			playerVis.m_renderSkin = Scenes.add<SkinnedMeshRenderer>(go, "player_" + _strName.Substring("Character".Length).ToLowerInvariant() + "_00");
			// Each character gets its own PlayerSounds and audio source prefabs; only the barrel
			// sound container is shared.
			playerVis.m_goPlayerSounds = prefab("PlayerSounds", typeof(PlayerSounds));
			PlayerSounds playerSounds = playerVis.m_goPlayerSounds.GetComponent<PlayerSounds>();
			playerSounds.m_goAudioSource = audioSource();
			playerSounds.m_barrelSfxContainer = barrelSfxContainer().GetComponent<BarrelSfxContainer>();
			Filler.fill(go);
			return go;
		});
	}

	// a barrel's model: BarrelVis with its animation and renderer
	public static GameObject barrelSkin(string _strName)
	{
		return EngineHost.BuildAsset<GameObject>(delegate
		{
			GameObject go = new GameObject(_strName);
			BarrelVis barrelVis = go.AddComponent<BarrelVis>();
			barrelVis.m_anim = go.AddComponent<Animation>();
			Filler.fill(go);
			return go;
		});
	}
}

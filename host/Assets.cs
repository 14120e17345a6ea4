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
		// the language files (src/Resources/Localization, copied beside the host) and the credits
		string strFolder = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");
		if (Directory.Exists(strFolder))
		{
			foreach (string strFile in Directory.GetFiles(strFolder, "*.txt"))
				text("Localization/" + Path.GetFileNameWithoutExtension(strFile), File.ReadAllText(strFile));
		}
		text("credits", "Noah\n\nGame\nThe team\n\nMusic\nThe composer\n");

		registerBarrelSfx();
		EngineHost.RegisterResource("ScenePrefabs/" + c_strSegment, segment(c_strSegment, 4));
		EngineHost.RegisterResource("ScenePrefabs/" + c_strSegmentAreaEnd, segment(c_strSegmentAreaEnd, 2));

		// the models of the shop: characters carry PlayerVis / PlayerAnim, barrels BarrelVis
		foreach (ShopItem.ItemID eItem in Enum.GetValues(typeof(ShopItem.ItemID)))
		{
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
			Filler.fill(go);
			return go;
		});
	}

	// a sound: one blank clip
	public static SfxInfo sfx(string _strName)
	{
		SfxInfo sfxInfo = new SfxInfo();
		sfxInfo.name = _strName;
		AudioClip clip = Resources.Load<AudioClip>(c_strSfx + _strName);
		sfxInfo.m_arAudioClip = new AudioClip[] { clip };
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

	// the shop's catalogue: one offer per category, one item per item id (the standard skins owned from the start)
	public static void shop(GameObject _goParent)
	{
		ShopItemHandler handler = Scenes.add<ShopItemHandler>(_goParent, "ShopItemHandler");
		int iCount = (int)ShopItemHandler.Category.COUNT;
		handler.m_arShopOffers = new ShopOffer[iCount];
		List<ShopItem>[] arItems = new List<ShopItem>[iCount];
		for (int i = 0; i < iCount; i++)
		{
			handler.m_arShopOffers[i] = Scenes.add<ShopOffer>(handler.gameObject, ((ShopItemHandler.Category)i).ToString());
			handler.m_arShopOffers[i].m_eShopCategory = (ShopItemHandler.Category)i;
			arItems[i] = new List<ShopItem>();
		}
		List<Texture> listThumbnails = new List<Texture>();
		foreach (ShopItem.ItemID eItem in Enum.GetValues(typeof(ShopItem.ItemID)))
		{
			if (eItem == ShopItem.ItemID.COUNT)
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
			if ((int)eItem == GameState.c_iStandardPlayerSkin || (int)eItem == GameState.c_iStandardBarrelSkin)
				item.m_iStartAmount = 1;
			item.m_arDependentItems = new ShopItem.ItemID[0];
			if (eCategory == ShopItemHandler.Category.Barrels)
			{
				// a barrel is made of its four tiles
				List<ShopItem.ItemID> listTiles = new List<ShopItem.ItemID>();
				for (int j = 0; j < 4; j++)
					listTiles.Add((ShopItem.ItemID)Enum.Parse(typeof(ShopItem.ItemID), eItem + "Tile0" + j));
				item.m_arDependentItems = listTiles.ToArray();
				Texture texThumbnail = new Texture2D(64, 64);
				texThumbnail.name = item.m_strThumbnail;
				listThumbnails.Add(texThumbnail);
			}
			arItems[(int)eCategory].Add(item);
		}
		for (int i = 0; i < iCount; i++)
			handler.m_arShopOffers[i].m_arShopItems = arItems[i].ToArray();
		handler.m_arBarrelTextures = listThumbnails.ToArray();
	}

	// a category page of a shop menu: its object, its scroll panel and its grid
	public static MenuShopObject shopCategory(GameObject _goParent, ShopItemHandler.Category _eCategory)
	{
		MenuShopObject shopObject = new MenuShopObject();
		shopObject.m_eCategory = _eCategory;
		shopObject.m_goCategory = new GameObject(_eCategory.ToString());
		shopObject.m_goCategory.transform.parent = _goParent.transform;
		shopObject.m_uiPanel = Scenes.add<UIPanel>(shopObject.m_goCategory, "Panel");
		shopObject.m_goGrid = Scenes.add<UIGrid>(shopObject.m_uiPanel.gameObject, "Grid").gameObject;
		return shopObject;
	}

	// the category of an item id, from its name
	public static ShopItemHandler.Category category(ShopItem.ItemID _eItem)
	{
		string str = _eItem.ToString();
		if (str.StartsWith("Consumable"))
			return ShopItemHandler.Category.Consumables;
		if (str.StartsWith("CharacterBundle") || str.StartsWith("Currency"))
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
			if (!eStr.ToString().StartsWith("tut_"))
				continue;
			TutorialElement element = new TutorialElement();
			element.m_sName = eStr.ToString();
			element.m_iID = (int)eStr;
			element.m_eTutText = eStr;
			element.m_arTransArrow = new Transform[0];
			element.m_arArrowOffset = new Vector3[0];
			element.m_arArrowRotation = new Vector3[0];
			element.m_arTransHighlight = new Transform[0];
			element.m_arButtonDeactivate = new UIButton[0];
			element.m_lDependentTutorials = new LocaText.Str[0];
			list.Add(element);
		}
		return list;
	}

	// ---- main menu and level ----

	public static MiMusicTrack musicTrack(GameObject _goParent)
	{
		MiMusicTrack track = Scenes.add<MiMusicTrack>(_goParent, "MusicTrack");
		track.m_audioSource = track.gameObject.AddComponent<AudioSource>();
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

	// the level segments, loaded by path "ScenePrefabs/<name>": the play segment (its scene id 0) and the area end
	public const string c_strSegment = "Segment00";
	public const string c_strSegmentAreaEnd = "SegmentAreaEnd";
	public const float c_fBarrelStep = 10f;

	// SegmentLoader's pools: every distance plays segment 0, an area ends with segment 1
	public static SegmentLoader segmentLoader()
	{
		SegmentLoader loader = prefab("SegmentLoader", typeof(SegmentLoader)).GetComponent<SegmentLoader>();
		loader.m_arSceneNameAndID = new SegmentLoader.SceneNameAndID[] {
			new SegmentLoader.SceneNameAndID(c_strSegment, 0), new SegmentLoader.SceneNameAndID(c_strSegmentAreaEnd, 1) };
		loader.m_arSegmentWidth = new float[] { 3 * c_fBarrelStep, c_fBarrelStep };
		loader.m_arSegmentPool = new SegmentPool[] { pool(0) };
		loader.m_arSegmentPoolTutorial = new SegmentPool[] { pool(0) };
		loader.m_SpecialSegments = pool(0);
		loader.m_spAreaEnd = pool(1);
		return loader;
	}

	private static SegmentPool pool(int _iSegment)
	{
		SegmentPool segmentPool = new SegmentPool();
		segmentPool.m_arSegments = new Object[0];
		segmentPool.m_arIntSegments = new int[] { _iSegment };
		return segmentPool;
	}

	// the smallest segment the code plays: barrels in a row c_fBarrelStep apart (each one's shot ends in the next
	// one), a pearl between each two and a death zone below; its last barrel is the next segment's first
	private static GameObject segment(string _strName, int _iBarrels)
	{
		return EngineHost.BuildAsset<GameObject>(delegate
		{
			GameObject go = new GameObject(_strName);
			Segment seg = go.AddComponent<Segment>();
			seg.m_goChild = new GameObject("Child");
			seg.m_goChild.transform.parent = go.transform;
			List<Collectable> listPearls = new List<Collectable>();
			Barrel barLast = null;
			for (int i = 0; i < _iBarrels; i++)
			{
				Barrel bar = barrel(go, "Barrel" + i, new Vector3(i * c_fBarrelStep, 0f, 0f));
				if (i == 0)
					seg.m_barStart = bar;
				if (i > 0)
					listPearls.Add(pearl(seg.m_goChild, new Vector3((i - 0.5f) * c_fBarrelStep, 0f, 0f)));
				barLast = bar;
			}
			seg.m_barEnd = barLast;
			seg.m_arCollectable = listPearls.ToArray();
			DeathZone deathZone = Scenes.add<DeathZone>(seg.m_goChild, "DeathZone");
			deathZone.m_eType = DeathZone.Type.die;
			deathZone.transform.localPosition = new Vector3(_iBarrels * c_fBarrelStep * 0.5f, -8f, 0f);
			BoxCollider boxCollider = deathZone.gameObject.AddComponent<BoxCollider>();
			boxCollider.isTrigger = true;
			boxCollider.size = new Vector3((_iBarrels + 1) * c_fBarrelStep, 2f, 10f);
			Filler.fill(go);
			return go;
		});
	}

	// a barrel: its trigger, the player's place in it and the end of its shot (at the next barrel)
	private static Barrel barrel(GameObject _goParent, string _strName, Vector3 _v3Pos)
	{
		Barrel bar = Scenes.add<Barrel>(_goParent, _strName);
		bar.transform.localPosition = _v3Pos;
		bar.m_sphereCol = bar.gameObject.AddComponent<SphereCollider>();
		bar.m_sphereCol.isTrigger = true;
		bar.gameObject.AddComponent<BarrelTrigger>().m_barrel = bar;
		bar.m_barrelVis = Scenes.add<BarrelVis>(bar.gameObject, "BarrelVis");
		bar.m_barrelVis.m_anim = bar.m_barrelVis.gameObject.AddComponent<Animation>();
		bar.m_transPlayerPos = Scenes.child(bar.gameObject, "PlayerPos");
		bar.m_transTargetPos = Scenes.child(bar.gameObject, "TargetPos");
		bar.m_transTargetPos.localPosition = new Vector3(c_fBarrelStep, 0f, 0f);
		bar.m_transCamPos = Scenes.child(bar.gameObject, "CamPos");
		bar.m_transCamPos.localPosition = new Vector3(c_fBarrelStep * 0.5f, 0f, -30f);
		return bar;
	}

	private static Collectable pearl(GameObject _goParent, Vector3 _v3Pos)
	{
		Collectable pearl = Scenes.add<Collectable>(_goParent, "Pearl");
		pearl.transform.localPosition = _v3Pos;
		SphereCollider col = pearl.gameObject.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = 0.5f;
		pearl.m_col = col;
		pearl.m_eType = Collectable.Type.pearl;
		return pearl;
	}

	// the player on the player layer, its capsule, its skin (the code puts the chosen one on at its start)
	public static NoahPlayer player()
	{
		NoahPlayer player = Scenes.add<NoahPlayer>(null, "Player");
		GameObject go = player.gameObject;
		go.layer = MiLayerMask.iPlayer;
		player.m_capsuleCollider = go.AddComponent<CapsuleCollider>();
		player.m_capsuleCollider.isTrigger = true;
		player.m_capsuleCollider.radius = 0.5f;
		player.m_fSpeed = 30f;
		GameObject goSkin = (GameObject)Object.Instantiate(Resources.Load(c_strModels + ShopItem.ItemID.CharacterFinny));
		goSkin.transform.parent = go.transform;
		player.m_playerVis = goSkin.GetComponent<PlayerVis>();
		return player;
	}
}

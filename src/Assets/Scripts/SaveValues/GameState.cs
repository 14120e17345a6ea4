/*
 * Keeps one player's saved progress, currencies, drop chances, tutorial flags and volume settings,
 * with a single cached copy behind the static Instance property. Instance loads that copy lazily
 * through SaveLoad under a name built from c_strFileName plus the current file number. A failed or
 * null load, or a stored version that differs from c_strCurrentSaveGameVersion, is replaced by a
 * fresh default state that is saved at once. Persistence uses ISerializable: GetObjectData writes
 * each field under a string key and the serialization constructor reads the same keys back, so
 * both must change together. save, delete and close act on the cached copy.
 */
using UnityEngine;
using System;                       // For Serializable
using System.Runtime.Serialization; // For ISerializable
using System.Security.Permissions;  // For Serialize/Deserialize
using System.Collections.Generic;

/// <summary>
/// With ISerializable, the formatter calls GetObjectData and the (SerializationInfo,
/// StreamingContext) constructor instead of copying fields itself, so only fields named in those
/// two members persist.
/// </summary>
[Serializable()]
public class GameState : ISerializable
{
	/// <summary>
	/// Base save name; getFileName appends the file number, e.g. file number 2 yields "GameState2".
	/// </summary>
	private const string c_strFileName = "GameState";

    /// <summary>
    /// Instance compares each state's stored version against this string, so changing it makes
    /// every existing save be deleted and replaced with defaults on next access.
    /// </summary>
    public const string c_strCurrentSaveGameVersion = "1.075";
	/// <summary>
	/// New states and refillLifes both set m_iLifes to this value.
	/// </summary>
	private const int c_iMaxLifes = 1;
	public const int c_iMaxEnergy = 5;
    public const int c_iStandardPlayerSkin = 3; // boul
    public const int c_iStandardBarrelSkin = 7; // deadshot

	/// <summary>
	/// Cached state returned by Instance; null means the next Instance access loads from disk.
	/// </summary>
	static GameState s_gameState;

	
	// Save File Numbers
	static int s_iFileNumber = 0;

	/// <summary>
	/// Written into every save and checked by Instance; new states take
	/// c_strCurrentSaveGameVersion.
	/// </summary>
	string m_strSaveGameVersion;
	/// <summary>
	/// Field initializers like this run before either constructor body, but both constructors
	/// assign the field again, so this initial value never survives.
	/// </summary>
	public bool m_bFirstRun = true;

	public DeviceTest.eDeviceGroup m_eDeviceGroup;

	// play time
	public long m_lPlayedTicks;

	public int m_iTrackingID;

		// randomizer
	public int m_iRandomSeed;

    //Currency
	public int m_iLifes;
	public int m_iEnergy;

	// Highscore
	public int m_iHighscore;
	public int m_iHighscoreTemp;

	// Currency
	public int m_iPearls;
	public int m_iPearlsTemp;

	// Premium Currency
	public int m_iPremium;  // 50 is new Player Gift!

	// more Highscore
	public int m_iHighscorePearls;
	public float m_fHighscoreDistance;

	// Skins
	public int m_iBarrelSkin;
	public int m_iPlayerSkin;

	// Consumables
	public int m_iConsumableOne;
	public int m_iConsumableTwo;

	// Areas
	public List<int> m_listIAreas;
	public int m_iCountAreasTemp;

	// Sheltercenter
	public List<double> m_listDUpgradingTotalSeconds;
	public List<bool> m_listBIsUpgrading;

	// Shopcenter
	public List<int> m_listShopItemAmountLists;

	public List<LocaText.Str> m_listTutorials;

	// Daily Reward
	public DateTime m_dtDailyRewardUTCTime;

	public bool m_bTutorial;    // true as Standard
	public bool m_bTutorialCompleteBarrel;
	public bool m_bPremiumTutorial;
	public bool m_bBoosterTutorial;
	/// <summary>
	/// Neither written by GetObjectData nor read back, so it is false after every load whatever it
	/// held when saved.
	/// </summary>
	public bool m_bDoublePieceTutorial;

	public NoahUser m_NoahUser;

	// BarrelChances
	public bool m_bDropChanceBoosterActive;
	public bool m_bKickstartActive;
	public bool m_bXPBoosterActive;
	public float m_fCurrentSameSlotCountChance;
	public float m_fCurrentBarrelTileMustDropChance;
	public float m_fCurrentBarrelTileCanNotDropChance;
	public float m_fCurrentNewBarrelDropChance;
	public float m_fCurrentDoubleTileDropChance;
    /// <summary>
    /// Both constructors replace this list, with a new empty list or the deserialized one.
    /// </summary>
    public List<ShopItem.ItemID> m_lNewBarrelTiles = new List<ShopItem.ItemID>();
	/// <summary>
	/// Item slots like this start at ShopItem.ItemID.COUNT in a new state and are persisted by enum
	/// value.
	/// </summary>
	public ShopItem.ItemID m_itemBooster;
	public float m_fCurrentBoosterSameItemChance;
	public ShopItem.ItemID m_itemExperience;
	public float m_fCurrentExperienceSameItemChance;
	public ShopItem.ItemID m_itemPremium;
	public float m_fCurrentPremiumSameItemChance;
	public ShopItem.ItemID m_itemEnergie;
	public float m_fCurrentEnergieSameItemChance;
	public List<float> m_lfCurrentDependentItemMustDropLastTile;
	public List<float> m_lfCurrentDependentItemShouldDrop;

	// Chest
	public Chest m_Chest;

	public int m_iChestTutIndex;
	public ShopItem.ItemID m_TutBarrel00;
	public ShopItem.ItemID m_TutBarrel01;

	public List<ShopItem.ItemID> m_lItemBarItems;
	public List<DateTime> m_lItemBarItemsTime;
	
	//Energy drop time
	public DateTime m_dtEnergieDropTime;

	// DailyActiveBarrel
	public List<DailyActiveBarrel> m_lDailyActiveBarrel;
	/// <summary>
	/// Set or cleared by checkDailyActiveBarrel depending on whether the equipped barrel's entry
	/// activates.
	/// </summary>
	public bool m_bXPBoostDailyBarrel;

	/// <summary>
	/// Not serialized and not set by the default constructor, so it is false after every load.
	/// </summary>
	public bool m_bQARun;
	public bool m_bBuyInapp;

	// Settings
	public float m_fVolumeSfx = 1.0f;
	public float m_fVolumeMusic = 1.0f;

	public List<string> m_lSendedFBInvites;
	public List<string> m_lReceivedFBInvites;
	public List<NoahUser> m_lUserInvites;

	// addedAfterGameLaunch
	public int m_iHighscorePrarieDogs;
	public bool m_bPremiumApp;

	/// <summary>
	/// Starts as DateTime.MinValue in a new state; save() stamps DateTime.UtcNow just before
	/// writing.
	/// </summary>
	public DateTime m_dtFileSaved; //changes every time when GameState is saved

	#region ISerialable
	// Serialization-Konstruktor
	public GameState(SerializationInfo _info, StreamingContext _context)
	{
		// Reads every key GetObjectData writes; SerializationInfo.GetValue throws when a key is
		// absent, so a save lacking a newer key cannot be read, and if that exception reaches
		// Instance it is logged and defaults are used.
		m_strSaveGameVersion = (string)_info.GetValue("strSaveGameVersion", typeof(string));
		// Enum fields are unboxed as int and then cast back to the enum type.
		m_eDeviceGroup = (DeviceTest.eDeviceGroup)(int)_info.GetValue("eDeviceGroup", typeof(DeviceTest.eDeviceGroup));
		m_lPlayedTicks = (long)_info.GetValue("lPlayedTicks", typeof(long));
		m_iRandomSeed = (int)_info.GetValue("iRandomSeed", typeof(int));
		m_iLifes = (int)_info.GetValue("iLifes", typeof(int));
		m_iEnergy = (int)_info.GetValue("iEnergy", typeof(int));
		m_iHighscore = (int)_info.GetValue("iHighscore", typeof(int));
		m_iHighscoreTemp = (int)_info.GetValue("iHighscoreTemp", typeof(int));
		m_iPearls = (int)_info.GetValue("iPearls", typeof(int));
		m_iPearlsTemp = (int)_info.GetValue("iPearlsTemp", typeof(int));
		m_iPremium = (int)_info.GetValue("iPremium", typeof(int));
		m_iHighscorePearls = (int)_info.GetValue("iHighscorePearls", typeof(int));
		m_fHighscoreDistance = (float)_info.GetValue("fHighscoreDistance", typeof(float));
		m_iBarrelSkin = (int)_info.GetValue("iBarrelSkin", typeof(int));
		m_iPlayerSkin = (int)_info.GetValue("iPlayerSkin", typeof(int));
		m_iConsumableOne = (int)_info.GetValue("iConsumableOne", typeof(int));
		m_iConsumableTwo = (int)_info.GetValue("iConsumableTwo", typeof(int));
		m_listIAreas = (List<int>)_info.GetValue("listIAreas", typeof(List<int>));
		m_iCountAreasTemp = (int)_info.GetValue("iCountAreasTemp", typeof(int));
		m_listDUpgradingTotalSeconds = (List<double>)_info.GetValue("listDUpgradingTotalSeconds", typeof(List<double>));
		m_listBIsUpgrading = (List<bool>)_info.GetValue("listBIsUpgrading", typeof(List<bool>));
		m_listShopItemAmountLists = (List<int>)_info.GetValue("listShopItemAmountLists", typeof(List<int>));
		m_listTutorials = (List<LocaText.Str>)_info.GetValue("listTutorials", typeof(List<LocaText.Str>));
		m_dtDailyRewardUTCTime = (DateTime)_info.GetValue("dtDailyRewardUTCTime", typeof(DateTime));
		m_bTutorial = (bool)_info.GetValue("bTutorial", typeof(bool));
		m_iTrackingID = (int)_info.GetValue("iTrackingID", typeof(int));
		m_NoahUser = (NoahUser)_info.GetValue("NoahUser", typeof(NoahUser));
		m_bDropChanceBoosterActive = (bool)_info.GetValue("bDropChanceBoosterActive", typeof(bool));
		m_bKickstartActive = (bool)_info.GetValue("bKickstartActive", typeof(bool));
		m_bXPBoosterActive = (bool)_info.GetValue("bXPBoosterActive", typeof(bool));
		
		m_fCurrentSameSlotCountChance = (float)_info.GetValue("fCurrentSameSlotCountChance", typeof(float));
		m_fCurrentBarrelTileMustDropChance = (float)_info.GetValue("fCurrentBarrelTileMustDropChance", typeof(float));
		m_fCurrentBarrelTileCanNotDropChance = (float)_info.GetValue("fCurrentBarrelTileCanNotDropChance", typeof(float));
		m_fCurrentNewBarrelDropChance = (float)_info.GetValue("fCurrentNewBarrelDropChance", typeof(float));
		m_fCurrentDoubleTileDropChance = (float)_info.GetValue("fCurrentDoubleTileDropChance", typeof(float));
		m_itemBooster = (ShopItem.ItemID)(int)_info.GetValue("itemBooster", typeof(ShopItem.ItemID));
		m_fCurrentBoosterSameItemChance = (float)_info.GetValue("fCurrentBoosterSameItemChance", typeof(float));
		m_itemExperience = (ShopItem.ItemID)(int)_info.GetValue("itemExperience", typeof(ShopItem.ItemID));
		m_fCurrentExperienceSameItemChance = (float)_info.GetValue("fCurrentExperienceSameItemChance", typeof(float));
		m_itemPremium = (ShopItem.ItemID)(int)_info.GetValue("itemPremium", typeof(ShopItem.ItemID));
		m_fCurrentPremiumSameItemChance = (float)_info.GetValue("fCurrentPremiumSameItemChance", typeof(float));
		m_itemEnergie = (ShopItem.ItemID)(int)_info.GetValue("itemEnergie", typeof(ShopItem.ItemID));
		m_fCurrentEnergieSameItemChance = (float)_info.GetValue("fCurrentEnergieSameItemChance", typeof(float));
		m_lfCurrentDependentItemMustDropLastTile = (List<float>)_info.GetValue("lfCurrentDependentItemMustDropLastTile", typeof(List<float>));
		m_lfCurrentDependentItemShouldDrop = (List<float>)_info.GetValue("lfCurrentDependentItemShouldDrop", typeof(List<float>));

		m_iChestTutIndex = (int)_info.GetValue("iChestTutIndex", typeof(int));
		m_TutBarrel00 = (ShopItem.ItemID)(int)_info.GetValue("TutBarrel00", typeof(ShopItem.ItemID));
		m_TutBarrel01 = (ShopItem.ItemID)(int)_info.GetValue("TutBarrel01", typeof(ShopItem.ItemID));
		
		m_lItemBarItems = (List<ShopItem.ItemID>)_info.GetValue("lItemBarItems", typeof(List<ShopItem.ItemID>));
		m_lItemBarItemsTime = (List<DateTime>)_info.GetValue("lItemBarItemsTime", typeof(List<DateTime>));
		m_dtEnergieDropTime = (DateTime)_info.GetValue("dtEnergieDropTime", typeof(DateTime));
		
		m_lDailyActiveBarrel = (List<DailyActiveBarrel>)_info.GetValue("lDailyActiveBarrel", typeof(List<DailyActiveBarrel>));
		m_bXPBoostDailyBarrel = (bool)_info.GetValue("bXPBoostDailyBarrel", typeof(bool));

		
		m_fVolumeSfx = (float)_info.GetValue("fVolumeSfx", typeof(float));
		m_fVolumeMusic = (float)_info.GetValue("fVolumeMusic", typeof(float));
		
		m_lSendedFBInvites = (List<string>)_info.GetValue ("lSendedFBInvites", typeof(List<string>));
		m_lReceivedFBInvites = (List<string>)_info.GetValue ("lReceivedFBInvites", typeof(List<string>));
		m_lUserInvites = (List<NoahUser>)_info.GetValue ("lUserInvites", typeof(List<NoahUser>));
		
		m_bFirstRun = (bool)_info.GetValue ("bFirstRun", typeof(bool));
		m_bTutorialCompleteBarrel = (bool)_info.GetValue("bTutorialCompleteBarrel", typeof(bool));
		m_bPremiumTutorial = (bool)_info.GetValue("bPremiumTutorial", typeof(bool));
		m_bBoosterTutorial = (bool)_info.GetValue ("bBoosterTutorial", typeof(bool));
		m_lNewBarrelTiles = (List<ShopItem.ItemID>)_info.GetValue ("lNewBarrelTiles", typeof(List<ShopItem.ItemID>));

		m_bBuyInapp = (bool)_info.GetValue ("bBuyInapp", typeof(bool));
		m_iHighscorePrarieDogs = (int)_info.GetValue ("iHighscorePrarieDogs", typeof(int));
		m_bPremiumApp = (bool)_info.GetValue ("bPremiumApp", typeof(bool));
		m_dtFileSaved = (DateTime)_info.GetValue ("dtFileSaved", typeof(DateTime));

	}
	
	// GetObjectData wird von ISerializable vorgeschrieben und von der
	// Serialisierung aufgerufen.
	[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter = true)]
	public void GetObjectData(SerializationInfo _info,StreamingContext _context)
	{
		// Each key here must match the key read in the serialization constructor;
		// m_bDoublePieceTutorial, m_bQARun and m_Chest are not written, so their values do not
		// survive a save.
		_info.AddValue("strSaveGameVersion", m_strSaveGameVersion);
		_info.AddValue("eDeviceGroup", m_eDeviceGroup);
		_info.AddValue("lPlayedTicks", m_lPlayedTicks);
		_info.AddValue("iRandomSeed", m_iRandomSeed);
		_info.AddValue("iLifes", m_iLifes);
		_info.AddValue("iEnergy", m_iEnergy);
		_info.AddValue("iHighscore", m_iHighscore);
		_info.AddValue("iHighscoreTemp", m_iHighscoreTemp);
		_info.AddValue("iPearls", m_iPearls);
		_info.AddValue("iPearlsTemp", m_iPearlsTemp);
		_info.AddValue("iPremium", m_iPremium);
		_info.AddValue("iHighscorePearls", m_iHighscorePearls);
		_info.AddValue("fHighscoreDistance", m_fHighscoreDistance);
		_info.AddValue("iBarrelSkin", m_iBarrelSkin);
		_info.AddValue("iPlayerSkin", m_iPlayerSkin);
		_info.AddValue("iConsumableOne", m_iConsumableOne);
		_info.AddValue("iConsumableTwo", m_iConsumableTwo);
		_info.AddValue("listIAreas", m_listIAreas);
		_info.AddValue("iCountAreasTemp", m_iCountAreasTemp);
		_info.AddValue("listDUpgradingTotalSeconds", m_listDUpgradingTotalSeconds);
		_info.AddValue("listBIsUpgrading", m_listBIsUpgrading);
		_info.AddValue("listShopItemAmountLists", m_listShopItemAmountLists);
		_info.AddValue("listTutorials", m_listTutorials);
		_info.AddValue("dtDailyRewardUTCTime", m_dtDailyRewardUTCTime);
		_info.AddValue("bTutorial", m_bTutorial);
		_info.AddValue("iTrackingID", m_iTrackingID);
		_info.AddValue("NoahUser", m_NoahUser);
		_info.AddValue("bDropChanceBoosterActive", m_bDropChanceBoosterActive);
		_info.AddValue("bKickstartActive", m_bKickstartActive);
		_info.AddValue("bXPBoosterActive", m_bXPBoosterActive);
		
		_info.AddValue("fCurrentSameSlotCountChance", m_fCurrentSameSlotCountChance);
		_info.AddValue("fCurrentBarrelTileMustDropChance", m_fCurrentBarrelTileMustDropChance);
		_info.AddValue("fCurrentBarrelTileCanNotDropChance", m_fCurrentBarrelTileCanNotDropChance);
		_info.AddValue("fCurrentNewBarrelDropChance", m_fCurrentNewBarrelDropChance);
		_info.AddValue("fCurrentDoubleTileDropChance", m_fCurrentDoubleTileDropChance);
		
		_info.AddValue("itemBooster", m_itemBooster);
		_info.AddValue("fCurrentBoosterSameItemChance", m_fCurrentBoosterSameItemChance);
		_info.AddValue("itemExperience", m_itemExperience);
		_info.AddValue("fCurrentExperienceSameItemChance", m_fCurrentExperienceSameItemChance);
		_info.AddValue("itemPremium", m_itemPremium);
		_info.AddValue("fCurrentPremiumSameItemChance", m_fCurrentPremiumSameItemChance);
		_info.AddValue("itemEnergie", m_itemEnergie);
		_info.AddValue("fCurrentEnergieSameItemChance", m_fCurrentEnergieSameItemChance);
		_info.AddValue("lfCurrentDependentItemMustDropLastTile", m_lfCurrentDependentItemMustDropLastTile);
		_info.AddValue("lfCurrentDependentItemShouldDrop", m_lfCurrentDependentItemShouldDrop);
		
		_info.AddValue("iChestTutIndex", m_iChestTutIndex);
		_info.AddValue("TutBarrel00", m_TutBarrel00);
		_info.AddValue("TutBarrel01", m_TutBarrel01);
		
		_info.AddValue("lItemBarItems", m_lItemBarItems);
		_info.AddValue("lItemBarItemsTime", m_lItemBarItemsTime);
		_info.AddValue("dtEnergieDropTime", m_dtEnergieDropTime);
		
		_info.AddValue("lDailyActiveBarrel", m_lDailyActiveBarrel);
		_info.AddValue("bXPBoostDailyBarrel", m_bXPBoostDailyBarrel);
		
		_info.AddValue("fVolumeSfx", m_fVolumeSfx);
		_info.AddValue("fVolumeMusic", m_fVolumeMusic);
		
		_info.AddValue ("lSendedFBInvites", m_lSendedFBInvites);
		_info.AddValue ("lReceivedFBInvites", m_lReceivedFBInvites);
		_info.AddValue ("lUserInvites", m_lUserInvites);
		
		_info.AddValue ("bFirstRun", m_bFirstRun);
		_info.AddValue("bTutorialCompleteBarrel", m_bTutorialCompleteBarrel);
		_info.AddValue("bPremiumTutorial", m_bPremiumTutorial);
		_info.AddValue ("bBoosterTutorial", m_bBoosterTutorial);
		_info.AddValue ("lNewBarrelTiles", m_lNewBarrelTiles);

		_info.AddValue ("bBuyInapp", m_bBuyInapp);
		_info.AddValue ("iHighscorePrarieDogs", m_iHighscorePrarieDogs);
		_info.AddValue ("bPremiumApp", m_bPremiumApp);
		// save() stamps this field before the write, so the file carries its own save time.
		_info.AddValue ("dtFileSaved", m_dtFileSaved);
	}
	#endregion
	
	/// <summary>
	/// Builds the default state used for a first run or after a failed or outdated load.
	/// </summary>
	public GameState()
	{
		m_strSaveGameVersion = c_strCurrentSaveGameVersion;
		m_eDeviceGroup = DeviceTest.eDeviceGroup.Low;
		m_lPlayedTicks = 0;
		// The int overload of Random.Range excludes its maximum, so the seed falls in int.MinValue
		// through int.MaxValue - 1.
		m_iRandomSeed = UnityEngine.Random.Range(int.MinValue,int.MaxValue);
		m_iLifes = c_iMaxLifes;
		m_iEnergy = c_iMaxEnergy;
		m_iHighscore = 0;
		m_iHighscoreTemp = 0;
		m_iPearls = 0;
		m_iPearlsTemp = 0;
		m_iPremium = 50;
		m_iHighscorePearls = 0;
		m_fHighscoreDistance = 0.0f;
		m_iBarrelSkin = c_iStandardBarrelSkin;
		m_iPlayerSkin = c_iStandardPlayerSkin;
		m_iConsumableOne = 0;
		m_iConsumableTwo = 0;
		m_listIAreas = new List<int>();
		m_iCountAreasTemp = 0;
		m_listDUpgradingTotalSeconds = new List<double>();
		m_listBIsUpgrading = new List<bool>();
		m_listShopItemAmountLists = new List<int>();
		m_listTutorials = new List<LocaText.Str>();
		// A new state starts with these three tutorial entries in m_listTutorials.
		m_listTutorials.Add(LocaText.Str.tut_barrel_trade);
		m_listTutorials.Add(LocaText.Str.tut_barrel_trade_nofb);
		m_listTutorials.Add(LocaText.Str.tut_barrel_friend);
		// Both this timer and m_dtEnergieDropTime start at the fixed s_dtRefTime rather than the
		// current time.
		m_dtDailyRewardUTCTime = s_dtRefTime;
		m_bTutorial = true;
		m_iTrackingID = 0;
		m_NoahUser = new NoahUser();
		m_bDropChanceBoosterActive = false;
		m_bKickstartActive = false;
		m_bXPBoosterActive = false;
		
		m_fCurrentSameSlotCountChance = 0.0f;
		m_fCurrentBarrelTileMustDropChance = 0.0f;
		m_fCurrentBarrelTileCanNotDropChance = 0.0f;
		m_fCurrentNewBarrelDropChance = 0.0f;
		m_fCurrentDoubleTileDropChance = 0.0f;
		
		// COUNT fills these item slots at start; the tutorial barrels below start the same way.
		m_itemBooster = ShopItem.ItemID.COUNT;
		m_fCurrentBoosterSameItemChance = 0.0f;
		m_itemExperience = ShopItem.ItemID.COUNT;
		m_fCurrentExperienceSameItemChance = 0.0f;
		m_itemPremium = ShopItem.ItemID.COUNT;
		m_fCurrentPremiumSameItemChance = 0.0f;
		m_itemEnergie = ShopItem.ItemID.COUNT;
		m_fCurrentEnergieSameItemChance = 0.0f;
		m_lfCurrentDependentItemMustDropLastTile = new List<float>();
		m_lfCurrentDependentItemShouldDrop = new List<float>();
		
		m_iChestTutIndex = 0;
		m_TutBarrel00 = ShopItem.ItemID.COUNT;
		m_TutBarrel01 = ShopItem.ItemID.COUNT;
		
		m_lItemBarItems = new List<ShopItem.ItemID>();
		m_lItemBarItemsTime = new List<DateTime>();
		m_dtEnergieDropTime = s_dtRefTime;
		
		m_lDailyActiveBarrel = new List<DailyActiveBarrel>();
		
		m_bXPBoostDailyBarrel = false;
		
		m_fVolumeSfx = 1.0f;
		m_fVolumeMusic = 1.0f;
		
		m_lSendedFBInvites = new List<string>();
		m_lReceivedFBInvites = new List<string>();
		m_lUserInvites = new List<NoahUser>();
		
		m_bFirstRun = true;
		m_bTutorialCompleteBarrel = false;
		m_bPremiumTutorial = false;
		m_bBoosterTutorial = false;
		m_lNewBarrelTiles = new List<ShopItem.ItemID>();

		m_bBuyInapp = true;
		m_iHighscorePrarieDogs = 0;
		m_bPremiumApp = true;
		// new DateTime() equals DateTime.MinValue, so a fresh state reads as never saved until
		// save() stamps it.
		m_dtFileSaved = new DateTime();
	}
	
	
	/// <summary>
	/// The file number getFileName uses when called without an explicit number.
	/// </summary>
	public static int FileNumber
	{
		get{ return s_iFileNumber; }
	}
	
	
	/// <summary>
	/// Changes only the number; the cached state is kept, so Instance still returns the old state
	/// and save() writes it under the new name until close() or delete() clears the cache.
	/// </summary>
	static public void setFileNumber(int _iFileNumber)
	{
		s_iFileNumber = _iFileNumber;
	}
	
	// Filename combining the Constant with the Filenumber
	static public string getFileName(int _iFileNumber = -1)
	{
		// -1 means use the current file number, so -1 itself can never name a file; e.g.
		// getFileName(3) gives "GameState3", while getFileName() with number 0 gives "GameState0".
		if(-1 != _iFileNumber)
		{
			return c_strFileName + _iFileNumber;
		}
		
		return c_strFileName + s_iFileNumber;
	}
	
	static public GameState Instance
	{
		get
		{
			// Loads only when nothing is cached; later accesses return the cached object without
			// touching disk.
			if(s_gameState == null)
			{
                try
                {
                    s_gameState = SaveLoad.Load<GameState>(getFileName());
                }
                catch (Exception e)
                {
                    // A load failure is logged and swallowed, falling through to the default-state
                    // branch below.
                    Debug.LogError("EXCEPTION: " + e.ToString() + " STACK " + e.StackTrace.ToString());
                }
			}
			// Reached when the load returned null or threw.
			if(s_gameState == null)
			{
				s_gameState = new GameState();
				// save() reads Instance again; that re-entry goes no deeper because s_gameState is
				// already set and holds the current version.
				GameState.save();
			}
			// This check runs on every access, so a state assigned through the setter with another
			// version string is also discarded; delete() removes the file and nulls the cache
			// before defaults are rebuilt and saved.
			if (s_gameState.m_strSaveGameVersion != c_strCurrentSaveGameVersion)
			{
				Debug.Log("Wrong Save Game Version (" + s_gameState.m_strSaveGameVersion + "), converting to " + c_strCurrentSaveGameVersion + " via DELETING!");
				GameState.delete();
				s_gameState = new GameState();
				GameState.save();
				s_gameState.m_strSaveGameVersion = c_strCurrentSaveGameVersion;
			}
			
			return s_gameState;
		}	
		// Replaces the cached state without saving; the getter still applies its version check to
		// the new object.
		set
		{
			Debug.Log ("replaced gamestate!!!!");
			s_gameState = value;
		}
	}
	
	public string SaveGameVersion
	{
		get { return m_strSaveGameVersion; }
		set { m_strSaveGameVersion = value; }
	}
	
	/// <summary>
	/// Formats m_lPlayedTicks as hh:mm:ss with an optional ddd_ prefix; hours come from
	/// TimeSpan.Hours and wrap at 24, so 90061 seconds gives 01d_01:01:01 with days and 01:01:01
	/// without.
	/// </summary>
	public string strTimePlayed(bool _bAddDays = false)
	{
		TimeSpan ts = TimeSpan.FromTicks(m_lPlayedTicks);
		string strTimePlayed = string.Empty;
		if(_bAddDays) strTimePlayed += ts.Days.ToString("00") + "d_";
		strTimePlayed += ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") ;
		return strTimePlayed;
	}
	
	/// <summary>
	/// Returns the stored level for an area index, or 0 when the list is null or too short; e.g.
	/// with two entries, index 2 or 5 gives 0.
	/// </summary>
	public int iAreaLevel(int _iArea)
	{
		if(null != m_listIAreas && m_listIAreas.Count > _iArea)
		{
			return m_listIAreas[_iArea];
		}
		return 0;
	}

	/// <summary>
	/// Does nothing until the tut_barrel_new tutorial has been seen; otherwise it updates each
	/// entry matching the equipped barrel skin and stops at the first one whose activateDailyBarrel
	/// returns true, setting m_bXPBoostDailyBarrel, and clears the flag if none activates.
	/// </summary>
	public void checkDailyActiveBarrel()
	{
		if (Tutorial.instance.GetTutorial(LocaText.Str.tut_barrel_new).m_bSeen) 
		{
			for(int i=0; i<m_lDailyActiveBarrel.Count; i++)
			{
				// m_iBarrelSkin is cast to ShopItem.ItemID, so skin numbers and item IDs share one
				// numbering here.
				if(m_lDailyActiveBarrel[i].m_eItemID == (ShopItem.ItemID)m_iBarrelSkin)
				{
					m_lDailyActiveBarrel[i].updateState(MenuBarrel.s_tsDailyActiveBarrelTimeSpan);
					
					if(m_lDailyActiveBarrel[i].activateDailyBarrel())
					{
						m_bXPBoostDailyBarrel = true;
						// Returning here skips the clearing below and leaves later matching
						// entries unupdated.
						return;
					}
				}
			}
			m_bXPBoostDailyBarrel = false;
		}	
	}
	
	public void refillLifes()
	{
		m_iLifes = c_iMaxLifes;
	}


	/// <summary>
	/// Reads Instance, so calling it with nothing cached first loads or creates the state before
	/// writing it to the current file name.
	/// </summary>
	static public void save(bool _bQuitting = false)
	{
		GameState.Instance.m_dtFileSaved = DateTime.UtcNow;
		SaveLoad.Save<GameState>(GameState.Instance, getFileName());
	}
	
	/// <summary>
	/// Removes the file for the current file number and drops the cached copy, so the next Instance
	/// access loads again from that name.
	/// </summary>
	static public void delete()
	{
		SaveLoad.Delete(getFileName());
		close();
	}
	
	/// <summary>
	/// Discards the cached state without saving; unsaved changes are lost and the next Instance
	/// access reloads from disk.
	/// </summary>
	static public void close()
	{
		s_gameState = null;
	}

	/// <summary>
	/// Fixed reference time used as the starting value of the daily reward and energy drop
	/// timestamps.
	/// </summary>
	public static DateTime s_dtRefTime = new DateTime(1990, 6, 12, 10, 20, 0);
}

/*
 * Plays the game's menu and UI sound effects. Each public method picks an SfxInfo set in the
 * inspector, by character, open/close flag or current barrel skin. It then passes that SfxInfo to
 * the inherited playOneShotNoRepeat together with that sound's own int field by ref, or it starts
 * and stops a looping source through playLoop. The object is kept across scene loads, and its
 * audio sources play on while the listener is paused. Awake must run before barrelPress, because
 * Awake resolves the barrel sound container.
 */
using UnityEngine;

public class UISounds : PlaySounds {
	public GameObject m_gobjBarrelSfxContainer = null;
	/// <summary>
	/// Taken from m_gobjBarrelSfxContainer in Awake; barrelPress reads it, so that GameObject must
	/// be assigned in the inspector and carry a BarrelSfxContainer.
	/// </summary>
	BarrelSfxContainer m_barrelSfxContainer = null;

	//FinnyHappy
	public SfxInfo m_sfxInfoFinnyHappy00 = null;
	public SfxInfo m_sfxInfoFinnyHappy01 = null;
	
	//LeahHappy
	public SfxInfo m_sfxInfoLeahHappy00 = null;
	public SfxInfo m_sfxInfoLeahHappy01 = null;
	
	//HippoHappy
	public SfxInfo m_sfxInfoHippoHappy00 = null;
	public SfxInfo m_sfxInfoHippoHappy01 = null;

	//MonkeyHappy
	public SfxInfo m_sfxInfoMonkeyHappy00 = null;
	public SfxInfo m_sfxInfoMonkeyHappy01 = null;
	
	//FinnyPurchase
	public SfxInfo m_sfxInfoFinnyPurchase = null;
	
	//LeahPurchase
	public SfxInfo m_sfxInfoLeahPurchase = null;
	
	//HippoPurchase
	public SfxInfo m_sfxInfoHippoPurchase = null;
	
	//MonkeyPurchase
	public SfxInfo m_sfxInfoMonkeyPurchase = null;
	
	//FinnyEquip
	public SfxInfo m_sfxInfoFinnyEquip = null;
	
	//LeahEquip
	public SfxInfo m_sfxInfoLeahEquip = null;
	
	//HippoEquip
	public SfxInfo m_sfxInfoHippoEquip = null;
	
	//MonkeyEquip
	public SfxInfo m_sfxInfoMonkeyEquip = null;
	
	//FinnyTrade
	public SfxInfo m_sfxInfoFinnyTrade = null;
	
	//LeahTrade
	public SfxInfo m_sfxInfoLeahTrade = null;
	
	//HippoTrade
	public SfxInfo m_sfxInfoHippoTrade = null;
	
	//MonkeyTrade
	public SfxInfo m_sfxInfoMonkeyTrade = null;

	//FinnyTap
	public SfxInfo m_sfxInfoFinnyTap = null;
	
	//LeahTap
	public SfxInfo m_sfxInfoLeahTap	= null;
	
	//HippoTap
	public SfxInfo m_sfxInfoHippoTap = null;
	
	//MonkeyTap
	public SfxInfo m_sfxInfoMonkeyTap = null;

	//MenuBarrelsOpen
	public SfxInfo m_sfxInfoMenuBarrelsOpen = null;
	
	//MenuBarrelsClose
	public SfxInfo m_sfxInfoMenuBarrelsClose = null;
	
	//ButtonPress
	public SfxInfo m_sfxInfoButtonPress = null;

	//PopupOpen
	public SfxInfo m_sfxInfoPopupOpen = null;
	
	//PopupClose
	public SfxInfo m_sfxInfoPopupClose = null;

	//MenuPlay
	public SfxInfo m_sfxInfoMenuPlay = null;
	
	//NewRank
	public SfxInfo m_sfxInfoNewRank = null;

	//GainEXP
	public SfxInfo m_sfxInfoGainEXP = null;
	/// <summary>
	/// Handle to the running EXP loop returned by playLoop; null while no loop is known to be
	/// playing.
	/// </summary>
	AudioSource m_asGainEXP = null;
	
	//LevelUp
	public SfxInfo m_sfxInfoLevelUp = null;
	
	//NumberCount
	public SfxInfo m_sfxInfoNumberCount = null;
	/// <summary>
	/// Same role as m_asGainEXP, for the number count loop.
	/// </summary>
	AudioSource m_asNumberCount = null;
	
	//PurchasePremium
	public SfxInfo m_sfxInfoPurchasePremium = null;
	
	//PurchaseItem;
	public SfxInfo m_sfxInfoPurchaseItem = null;
	
	//PurchaseEnery
	public SfxInfo m_sfxInfoPurchaseEnergy = null;
	
	//BoosterActivate
	public SfxInfo m_sfxInfoBoosterActivate = null;
	
	//BoosterOver
	public SfxInfo m_sfxInfoBoosterOver = null;

	//BarrelComplete
	public SfxInfo m_sfxInfoBarrelComplete = null;

	//ChestAppear
	public SfxInfo m_sfxInfoChestAppear = null;
	
	//ChestHit
	public SfxInfo m_sfxInfoChestHit = null;
	
	//ChestOpen
	public SfxInfo m_sfxInfoChestOpen = null;
	
	//ChestClose
	public SfxInfo m_sfxInfoChestClose = null;
	
	//ChestRare
	public SfxInfo m_sfxInfoChestDropRare = null;
	
	//ScoreFinal
	public SfxInfo m_sfxInfoScoreFinal = null;
	
	//ScoreHighscore
	public SfxInfo m_sfxInfoScoreHighscore = null;
	
	//ItemAppear
	public SfxInfo m_sfxInfoChestItemAppear = null;
	
	//FinnyHappy
	int m_iFinnyHappy00 = -1;
	/// <summary>
	/// Each of these ints starts at -1 and is passed by ref to playOneShotNoRepeat, which can read
	/// and overwrite it between calls; every sound has its own field, so the state kept for one
	/// sound never mixes with another's.
	/// </summary>
	int m_iFinnyHappy01 = -1;
	
	//LeahHappy
	int m_iLeahHappy00 = -1;
	int m_iLeahHappy01 = -1;
	
	//HippoHappy
	int m_iHippoHappy00 = -1;
	int m_iHippoHappy01 = -1;
	
	//MonkeyHappy
	int m_iMonkeyHappy00 = -1;
	int m_iMonkeyHappy01 = -1;
	
	//FinnyPurchase
	int m_iFinnyPurchase = -1;
	
	//LeahPurchase
	int m_iLeahPurchase = -1;
	
	//HippoPurchase
	int m_iHippoPurchase = -1;
	
	//MonkeyPurchase
	int m_iMonkeyPurchase = -1;
	
	//FinnyEquip
	int m_iFinnyEquip = -1;
	
	//LeahEquip
	int m_iLeahEquip = -1;
	
	//HippoEquip
	int m_iHippoEquip = -1;
	
	//MonkeyEquip
	int m_iMonkeyEquip = -1;
	
	//FinnyTrade
	int m_iFinnyTrade = -1;
	
	//LeahTrade
	int m_iLeahTrade = -1;
	
	//HippoTrade
	int m_iHippoTrade = -1;
	
	//MonkeyTrade
	int m_iMonkeyTrade = -1;
	
	//FinnyTap
	int m_iFinnyTap = -1;
	
	//LeahTap
	int m_iLeahTap = -1;
	
	//HippoTap
	int m_iHippoTap = -1;
	
	//MonkeyTap
	int m_iMonkeyTap = -1;

	//MenuBarrelsOpen
	int m_iMenuBarrelsOpen = -1;
	
	//MenuBarrelsClose
	int m_iMenuBarrelsClose = -1;
	
	//ButtonPress
	int m_iButtonPress = -1;
	/// <summary>
	/// One field shared by every barrel skin, since barrelPress passes it whatever SfxInfo the
	/// current skin maps to.
	/// </summary>
	int m_iBarrelPress = -1;
	
	//PopupOpen
	int m_iPopupOpen = -1;
	
	//PopupClose
	int m_iPopupClose = -1;
	
	//MenuPlay
	int m_iMenuPlay = -1;
	
	//NewRank
	int m_iNewRank = -1;
	
	//LevelUp
	int m_iLevelUp = -1;

	//PurchasePremium
	int m_iPurchasePremium = -1;
	
	//PurchaseItem;
	int m_iPurchaseItem = -1;
	
	//PurchaseEnery
	int m_iPurchaseEnergy = -1;
	
	//BoosterActivate
	int m_iBoosterActivate = -1;
	
	//BoosterOver
	int m_iBooserOver = -1;

	//BarrelComplete
	int m_iBarrelComplete = -1;
	
	//ChestAppear
	int m_iChestAppear = -1;
	
	//ChestHit
	int m_iChestHit = -1;
	
	//ChestOpen
	int m_iInfoChestOpen = -1;
	
	//ChestClose
	int m_iInfoChestClose = -1;
	
	//ChestRare
	int m_iInfoDropRare = -1;
	
	//ScoreFinal
	int m_iInfoScoreFinal = -1;
	
	//ScoreHighscore
	int m_iInfoScoreHighscore = -1;
	
	//ItemAppear
	int m_iInfoChestItemAppear = -1;

	protected override void Awake()
	{
		base.Awake();
		// Called after base.Awake, so the base setup is in place before init runs.
		init(2);
		// Keeps this object, and the sources it owns, alive when a new scene loads.
		DontDestroyOnLoad(gameObject);
		
		// Dereferences m_gobjBarrelSfxContainer directly, so leaving it unassigned makes Awake
		// throw here.
		m_barrelSfxContainer = m_gobjBarrelSfxContainer.GetComponent< BarrelSfxContainer >();
		// Covers the sources that are in m_listAudioSource at this point; with ignoreListenerPause
		// set, Unity keeps them playing while AudioListener.pause is true.
		for(int i = 0; i < m_listAudioSource.Count; ++i)
		{
			m_listAudioSource[ i ].ignoreListenerPause = true;
		}
	}
	
	/// <summary>
	/// A _iHappyState of 0 selects the 00 clip, and any other value, for example 1 or -1, selects
	/// 01; IDs other than the four characters fall through the switch silently.
	/// </summary>
	public void scoreScreenHappy(int _iHappyState, ShopItem.ItemID _eChar)
	{
		switch(_eChar)
		{
		case ShopItem.ItemID.CharacterFinny:
			if(_iHappyState == 0)
			{
				playOneShotNoRepeat(m_sfxInfoFinnyHappy00, ref m_iFinnyHappy00);
			}
			else
			{
				playOneShotNoRepeat(m_sfxInfoFinnyHappy01, ref m_iFinnyHappy01);
			}
			break;
		case ShopItem.ItemID.CharacterLeah:
			if(_iHappyState == 0)
			{
				playOneShotNoRepeat(m_sfxInfoLeahHappy00, ref m_iLeahHappy00);
			}
			else
			{
				playOneShotNoRepeat(m_sfxInfoLeahHappy01, ref m_iLeahHappy01);
			}
			break;
		case ShopItem.ItemID.CharacterHippo:
			if(_iHappyState == 0)
			{
				playOneShotNoRepeat(m_sfxInfoHippoHappy00, ref m_iHippoHappy00);
			}
			else
			{
				playOneShotNoRepeat(m_sfxInfoHippoHappy01, ref m_iHippoHappy01);
			}
			break;
		case ShopItem.ItemID.CharacterMonkey:
			if(_iHappyState == 0)
			{
				playOneShotNoRepeat(m_sfxInfoMonkeyHappy00, ref m_iMonkeyHappy00);
			}
			else
			{
				playOneShotNoRepeat(m_sfxInfoMonkeyHappy01, ref m_iMonkeyHappy01);
			}
			break;
		}
	}
	
	/// <summary>
	/// Maps each of the four character IDs to its purchase sound; the Equip and Trade methods below
	/// use the same mapping.
	/// </summary>
	public void characterPurchase(ShopItem.ItemID _eChar)
	{
		switch(_eChar)
		{
		case ShopItem.ItemID.CharacterFinny:
			playOneShotNoRepeat(m_sfxInfoFinnyPurchase, ref m_iFinnyPurchase);
			break;
		case ShopItem.ItemID.CharacterLeah:
			playOneShotNoRepeat(m_sfxInfoLeahPurchase, ref m_iLeahPurchase);
			break;
		case ShopItem.ItemID.CharacterHippo:
			playOneShotNoRepeat(m_sfxInfoHippoPurchase, ref m_iHippoPurchase);
			break;
		case ShopItem.ItemID.CharacterMonkey:
			playOneShotNoRepeat(m_sfxInfoMonkeyPurchase, ref m_iMonkeyPurchase);
			break;
		}
	}
	
	public void characterEquip(ShopItem.ItemID _eChar)
	{
		switch(_eChar)
		{
		case ShopItem.ItemID.CharacterFinny:
			playOneShotNoRepeat(m_sfxInfoFinnyEquip, ref m_iFinnyEquip);
			break;
		case ShopItem.ItemID.CharacterLeah:
			playOneShotNoRepeat(m_sfxInfoLeahEquip, ref m_iLeahEquip);
			break;
		case ShopItem.ItemID.CharacterHippo:
			playOneShotNoRepeat(m_sfxInfoHippoEquip, ref m_iHippoEquip);
			break;
		case ShopItem.ItemID.CharacterMonkey:
			playOneShotNoRepeat(m_sfxInfoMonkeyEquip, ref m_iMonkeyEquip);
			break;
		}
	}
	
	public void chracterTrade(ShopItem.ItemID _eChar)
	{
		switch(_eChar)
		{
		case ShopItem.ItemID.CharacterFinny:
			playOneShotNoRepeat(m_sfxInfoFinnyTrade, ref m_iFinnyTrade);
			break;
		case ShopItem.ItemID.CharacterLeah:
			playOneShotNoRepeat(m_sfxInfoLeahTrade, ref m_iLeahTrade);
			break;
		case ShopItem.ItemID.CharacterHippo:
			playOneShotNoRepeat(m_sfxInfoHippoTrade, ref m_iHippoTrade);
			break;
		case ShopItem.ItemID.CharacterMonkey:
			playOneShotNoRepeat(m_sfxInfoMonkeyTrade, ref m_iMonkeyTrade);
			break;
		}
	}
	
	/// <summary>
	/// Stops whatever m_audioSource is playing without checking which clip that is.
	/// </summary>
	public void stopCharacterTrade()
	{
		m_audioSource.Stop();
	}
	
	/// <summary>
	/// Forwards the caller's _iClip to the three-argument playOneShotNoRepeat along with the
	/// character's own tap state.
	/// </summary>
	public void characterTap(ShopItem.ItemID _eChar, int _iClip)
	{
		switch(_eChar)
		{
		case ShopItem.ItemID.CharacterFinny:
			playOneShotNoRepeat(m_sfxInfoFinnyTap, ref m_iFinnyTap, _iClip);
			break;
		case ShopItem.ItemID.CharacterLeah:
			playOneShotNoRepeat(m_sfxInfoLeahTap, ref m_iLeahTap, _iClip);
			break;
		case ShopItem.ItemID.CharacterHippo:
			playOneShotNoRepeat(m_sfxInfoHippoTap, ref m_iHippoTap, _iClip);
			break;
		case ShopItem.ItemID.CharacterMonkey:
			playOneShotNoRepeat(m_sfxInfoMonkeyTap, ref m_iMonkeyTap, _iClip);
			break;
		}
	}
	
	/// <summary>
	/// True plays the open sound and false plays the close sound, each with its own repeat state.
	/// </summary>
	public void menuBarrelsMovement(bool _bOpen)
	{
		if(_bOpen)
		{
			playOneShotNoRepeat(m_sfxInfoMenuBarrelsOpen, ref m_iMenuBarrelsOpen);
		}
		else
		{
			playOneShotNoRepeat(m_sfxInfoMenuBarrelsClose, ref m_iMenuBarrelsClose);
		}
	}
	
	public void buttonPress()
	{
		playOneShotNoRepeat(m_sfxInfoButtonPress, ref m_iButtonPress);
	}
	
	public void barrelPress()
	{
		// The current skin number from GameState is cast to a ShopItem.ItemID and looked up in the
		// container, so the sound follows the skin chosen at the moment of the press.
		playOneShotNoRepeat(m_barrelSfxContainer.getSfxInfo((ShopItem.ItemID)GameState.Instance.m_iBarrelSkin), ref m_iBarrelPress);
	}
	
	public void popupMovement(bool _bOpen)
	{
		if(_bOpen)
		{
			playOneShotNoRepeat(m_sfxInfoPopupOpen, ref m_iPopupOpen);
		}
		else
		{
			playOneShotNoRepeat(m_sfxInfoPopupClose, ref m_iPopupClose);
		}
	}
	
	public void menuPlay()
	{
		playOneShotNoRepeat(m_sfxInfoMenuPlay, ref m_iMenuPlay);
	}
	
	public void newRank()
	{
		playOneShotNoRepeat(m_sfxInfoNewRank, ref m_iNewRank);
	}
	
	/// <summary>
	/// True (re)starts the loop and false ends it. Calling with false when nothing runs does
	/// nothing, thanks to the null check.
	/// </summary>
	public void gainEXP(bool _bStart)
	{
		if(_bStart)
		{
			// Stops the previous loop first; otherwise its handle would be overwritten below and
			// that source would keep looping with no reference left to stop it.
			if(m_asGainEXP != null)
			{
				m_asGainEXP.Stop();
			}
			m_asGainEXP = playLoop(m_sfxInfoGainEXP, false, 0.0f);
		}
		else
		{
			if(m_asGainEXP != null)
			{
				m_asGainEXP.Stop();
				// Cleared so a later stop call doesn't stop a source that may by then be reused
				// for another sound.
				m_asGainEXP = null;
			}
		}
	}
	
	public void levelUp()
	{
		// Ends the EXP loop before the level-up sting so the two don't overlap.
		gainEXP(false);
		playOneShotNoRepeat(m_sfxInfoLevelUp, ref m_iLevelUp);
	}
	
	/// <summary>
	/// Same start/stop rules as gainEXP, applied to m_asNumberCount.
	/// </summary>
	public void numberCount(bool _bStart)
	{
		if(_bStart)
		{
			if(m_asNumberCount != null)
			{
				m_asNumberCount.Stop();
			}
			m_asNumberCount = playLoop(m_sfxInfoNumberCount, false, 0.0f);
		}
		else
		{
			if(m_asNumberCount != null)
			{
				m_asNumberCount.Stop();
				m_asNumberCount = null;
			}
		}
	}
	
	public void purchasePremium()
	{
		playOneShotNoRepeat(m_sfxInfoPurchasePremium, ref m_iPurchasePremium);
	}
	
	public void purchaseItem()
	{
		playOneShotNoRepeat(m_sfxInfoPurchaseItem, ref m_iPurchaseItem);
	}
	
	public void purchaseEnergy()
	{
		playOneShotNoRepeat(m_sfxInfoPurchaseEnergy, ref m_iPurchaseEnergy);
	}
	
	public void boosterActivate()
	{
		playOneShotNoRepeat(m_sfxInfoBoosterActivate, ref m_iBoosterActivate);
	}
	
	public void boosterOver()
	{
		playOneShotNoRepeat(m_sfxInfoBoosterOver, ref m_iBooserOver);
	}
	
	public void barrelComplete()
	{
		playOneShotNoRepeat(m_sfxInfoBarrelComplete, ref m_iBarrelComplete);
	}
	
	public void chestAppear()
	{
		playOneShotNoRepeat(m_sfxInfoChestAppear, ref m_iChestAppear);
	}
	
	public void chestHit()
	{
		playOneShotNoRepeat(m_sfxInfoChestHit, ref m_iChestHit);
	}
	
	public void chestOpen()
	{
		playOneShotNoRepeat(m_sfxInfoChestOpen, ref m_iInfoChestOpen);
	}
	
	public void chestClose()
	{
		playOneShotNoRepeat(m_sfxInfoChestClose, ref m_iInfoChestClose);
	}
	
	public void chestDropRare()
	{
		playOneShotNoRepeat(m_sfxInfoChestDropRare, ref m_iInfoDropRare);
	}
	
	public void scoreFinal()
	{
		playOneShotNoRepeat(m_sfxInfoScoreFinal, ref m_iInfoScoreFinal);
	}
	
	public void scoreHighscore()
	{
		playOneShotNoRepeat(m_sfxInfoScoreHighscore, ref m_iInfoScoreHighscore);
	}
	
	public void itemAppear()
	{
		playOneShotNoRepeat(m_sfxInfoChestItemAppear, ref m_iInfoChestItemAppear);
	}
}

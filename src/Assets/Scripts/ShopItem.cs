/*
 * Describes one shop entry: inspector-set catalog data such as prices, category, start amount and
 * value, plus runtime display state. ItemID values, cast to int, index GameState's per-item lists,
 * so an item's owned amount and its drop values live there, keyed by ID. Dependent items are
 * counted, turned into a capped progress ratio, or sampled at random from the owned or unowned
 * ones. calcChanceValues stores a range for a chance roll, and fValue switches on the premium-app
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItem : MonoBehaviour
{


	/// <summary>
	/// Each entry's position is its index into GameState lists, so inserting or reordering entries
	/// changes the index every later item reads. COUNT comes last, so it equals the number of real
	/// items and doubles as the "no item" result of getDependentItem.
	/// </summary>
	public enum ItemID {
		// CONSUMABLE
		ConsumableShield,
		ConsumableMagnet,
		ConsumableKickstartSmall,
		
		// CHARACTER TILES
		CharacterFinny,
		CharacterLeah,
		CharacterMonkey,
		CharacterHippo,
		
		// STANDARD BARREL
		BarrelForest,
		BarrelCannon,
		BarrelCracker,
		BarrelHat,
		BarrelMario,
		BarrelMoneyBag,
		BarrelMuffin,
		BarrelPiggy,
		BarrelPopcorn,
		BarrelRings,
		BarrelTuba,
		
		// CONSUMABLE
		ConsumableGodmode,
		ConsumableHelper,
		ConsumableFlightPath,
		
		// CURRENCY
		CurrencyPremiumPackage00,
		CurrencyPremiumPackage01,
		CurrencyPremiumPackage02,
		CurrencyPremiumPackage03,
		
		// STANDARD BARREL
		BarrelGun,
		BarrelCan,
		BarrelOctopus,
		BarrelPumpkin,
		BarrelCrown,
		BarrelCrate,
		BarrelToilet,
		BarrelCocktail,
		BarrelIcecone,
		BarrelClock,
		
		// BARREL TILES
		BarrelForestTile00,
		BarrelForestTile01,
		BarrelForestTile02,
		BarrelForestTile03,
		BarrelCannonTile00,
		BarrelCannonTile01,
		BarrelCannonTile02,
		BarrelCannonTile03,
		BarrelCrackerTile00,
		BarrelCrackerTile01,
		BarrelCrackerTile02,
		BarrelCrackerTile03,
		BarrelHatTile00,
		BarrelHatTile01,
		BarrelHatTile02,
		BarrelHatTile03,
		BarrelMarioTile00,
		BarrelMarioTile01,
		BarrelMarioTile02,
		BarrelMarioTile03,
		BarrelMoneyBagTile00,
		BarrelMoneyBagTile01,
		BarrelMoneyBagTile02,
		BarrelMoneyBagTile03,
		BarrelMuffinTile00,
		BarrelMuffinTile01,
		BarrelMuffinTile02,
		BarrelMuffinTile03,
		BarrelPiggyTile00,
		BarrelPiggyTile01,
		BarrelPiggyTile02,
		BarrelPiggyTile03,
		BarrelPopcornTile00,
		BarrelPopcornTile01,
		BarrelPopcornTile02,
		BarrelPopcornTile03,
		BarrelRingsTile00,
		BarrelRingsTile01,
		BarrelRingsTile02,
		BarrelRingsTile03,
		BarrelTubaTile00,
		BarrelTubaTile01,
		BarrelTubaTile02,
		BarrelTubaTile03,
		BarrelGunTile00,
		BarrelGunTile01,
		BarrelGunTile02,
		BarrelGunTile03,
		BarrelCanTile00,
		BarrelCanTile01,
		BarrelCanTile02,
		BarrelCanTile03,
		BarrelOctopusTile00,
		BarrelOctopusTile01,
		BarrelOctopusTile02,
		BarrelOctopusTile03,
		BarrelPumpkinTile00,
		BarrelPumpkinTile01,
		BarrelPumpkinTile02,
		BarrelPumpkinTile03,
		BarrelCrownTile00,
		BarrelCrownTile01,
		BarrelCrownTile02,
		BarrelCrownTile03,
		BarrelCrateTile00,
		BarrelCrateTile01,
		BarrelCrateTile02,
		BarrelCrateTile03,
		BarrelToiletTile00,
		BarrelToiletTile01,
		BarrelToiletTile02,
		BarrelToiletTile03,
		BarrelCocktailTile00,
		BarrelCocktailTile01,
		BarrelCocktailTile02,
		BarrelCocktailTile03,
		BarrelIceconeTile00,
		BarrelIceconeTile01,
		BarrelIceconeTile02,
		BarrelIceconeTile03,
		BarrelClockTile00,
		BarrelClockTile01,
		BarrelClockTile02,
		BarrelClockTile03,
		
		// CONSUMABLE
		ConsumableKickstartMedium,
		ConsumableKickstartLarge,
		
		ConsumableXPBoosterSmall,
		ConsumableXPBoosterMedium,
		ConsumableXPBoosterLarge,
		
		ConsumableDropchanceSmall,
		ConsumableDropchanceMedium,
		ConsumableDropchanceLarge,
		
		// SINGLE DROPS
		DropExperienceSmall,
		DropExperienceMedium,
		DropExperienceLarge,
		DropPremiumSmall,
		DropPremiumMedium,
		DropPremiumLarge,
		DropEnergie,
		DropCompleteEnergie,
		
		// CURRENCY
		CurrencyPremiumPackage04,
		CurrencyPremiumPackage05,
		
		// BUNDLES
     	RandomBarrelTilePackage00,
		RandomBarrelTilePackage01,
		RandomBarrelTilePackage02,
		RandomBarrelTilePackage03,
		RandomBarrelTilePackage04,
		
     	CharacterBundleHippoMonkey,
		CharacterBundleHippoMonkeyChestReward,
		
		COUNT,
	}
    public string m_strModelPath;
	public string m_strProductID;

    public ItemID m_eItemID;
    public string m_strName;
    public string m_strDescription;
    public string m_strThumbnail;
    public Color m_colorThumbnailStandard = Color.white;

    public int m_iPricePearls;
    public int m_iPricePremium;

    public int m_iStartAmount;

    public int m_iLevel;
    public bool m_bRare;
    public Type m_eType; // consumable or non-consumable

    public ShopItemHandler.Category m_eCategory; // tiles/character/powerup ... for shop
    public ItemID[] m_arDependentItems;
	/// <summary>
	/// Set only by fCalcDependentItemsPercentage; reads 0 until that runs.
	/// </summary>
	private float m_fDepentendItemsPercentage;
	/// <summary>
	/// x is the lower and y the upper bound written by calcChanceValues.
	/// </summary>
	private Vector2 m_v2ChanceValues;

	public float fDependentItemsPercentage
	{
		get
		{
			return this.m_fDepentendItemsPercentage;
		}
	}

	/// <summary>
	/// Divides _iCount by the number of dependents, caps the result at 1, then scales it for rare
	/// items, so a rare result can go above 1. Example: 3 of 4 gives 0.75, and rare with multiplier
	/// 2 gives 1.5. With no dependents the division gives Infinity or NaN, and Mathf.Min returns 1
	/// for any count of zero or more.
	/// </summary>
	public float fCalcDependentItemsPercentage(int _iCount, bool _bRare = false, float _fRareMultiplier = 1.0f)
	{
		m_fDepentendItemsPercentage = Mathf.Min((float) _iCount / ((float) this.m_arDependentItems.Length), 1f);

		if(_bRare)
		{
			this.m_fDepentendItemsPercentage = this.m_fDepentendItemsPercentage * _fRareMultiplier;
		}

		return this.m_fDepentendItemsPercentage;
	}

	/// <summary>
	/// Counts the dependent items whose owned amount in GameState is above zero.
	/// </summary>
	public int iTilesUnlocked()
	{
		int _iTilesUnlocked = 0;

		for(int i = 0; i < this.m_arDependentItems.Length; ++i)
		{
			if(GameState.Instance.m_listShopItemAmountLists[((int)this.m_arDependentItems[i])] > 0)
			{
				_iTilesUnlocked = _iTilesUnlocked + 1;
			}
		}

		return _iTilesUnlocked;
	}
	
	
	/// <summary>
	/// Reads and writes GameState at this item's ID, so the value outlives this component and is
	/// shared by every ShopItem with the same ItemID.
	/// </summary>
	public float fCurrentDepenentItemMustDropLastTile
	{
		get
		{
			return GameState.Instance.m_lfCurrentDependentItemMustDropLastTile[((int) this.m_eItemID)];
		}
		set
		{
			GameState.Instance.m_lfCurrentDependentItemMustDropLastTile[((int) this.m_eItemID)] = value;
		}
	}
	
	/// <summary>
	/// Also stored in GameState by ItemID, like the must-drop value above.
	/// </summary>
	public float fCurrentDepenentItemShouldDrop
	{
		get
		{
			return GameState.Instance.m_lfCurrentDependentItemShouldDrop[((int) this.m_eItemID)];
		}
		set
		{
			GameState.Instance.m_lfCurrentDependentItemShouldDrop[((int) this.m_eItemID)] = value;
		}
	}
	
	public Vector2 v2ChanceValues
	{
		get
		{
			return this.m_v2ChanceValues;
		}
	}

	/// <summary>
	/// Stores the range [current, current + chance). Example: 0.3 and 0.2 give (0.3, 0.5). Passing
	/// each item's y as the next item's current chance makes the ranges adjacent.
	/// </summary>
	public void calcChanceValues(float _fCurrChance, float _fChanceOfObject)
	{
		this.m_v2ChanceValues.x = _fCurrChance;
		this.m_v2ChanceValues.y = _fCurrChance + _fChanceOfObject;
	}
	
	/// <summary>
	/// With _bDouble false it picks among dependents the player doesn't own yet (amount 0); with
	/// true, among owned ones. The integer Random.Range excludes its upper bound, so each candidate
	/// is equally likely. It returns COUNT when nothing qualifies, including an empty array.
	/// </summary>
	public ShopItem.ItemID getDependentItem(bool _bDouble = false)
	{
		List<ShopItem.ItemID>  _listPosDependentItems = new List<ShopItem.ItemID>();
		
		for(int i = 0; i < this.m_arDependentItems.Length; ++i)
		{
			if(!_bDouble)
			{
				if(GameState.Instance.m_listShopItemAmountLists[((int)this.m_arDependentItems[i])] == 0)
				{
					_listPosDependentItems.Add(this.m_arDependentItems[i]);
				}
			}
			else
			{
				if(GameState.Instance.m_listShopItemAmountLists[((int)this.m_arDependentItems[i])] > 0)
				{
					_listPosDependentItems.Add(this.m_arDependentItems[i]);
				}
			}
		}

		if(_listPosDependentItems.Count > 0)
		{
			return _listPosDependentItems[Random.Range(0, _listPosDependentItems.Count)];
		}
		
		return ShopItem.ItemID.COUNT;
	}
	
	public int m_iDurationInMinutes;
	public int m_iDependentProgress;
	public ItemID[] m_arIncludedItems;
	public float m_fValue;
	public float m_fValuePremiumApp;
	
	public float fValue
	{
		get
		{
			// Uses the premium-app value whenever GameState flags the premium app.
			if(GameState.Instance.m_bPremiumApp)
			{
				return this.m_fValuePremiumApp;
			}
			return this.m_fValue;
		}
	}
	
	public enum Type
    {
        Consumable,
        NonConsumable
    }

    public enum State
    {
        locked,
        unlocked,
        purchasable,
        purchased
    }

    /// <summary>
    /// Defaults to locked, the first enum value, and is changed from outside, for example by
    /// ShopOffer.refreshOfferProgress.
    /// </summary>
    private State m_eCurrentState; // for shop, displaying lock or something else

    public State CurrentState
    {
        get {return m_eCurrentState; }
        set {m_eCurrentState = value; }
    }

	private StoreKitProduct m_StoreKitProduct;
	
	public StoreKitProduct storeKitProduct
	{
		get{return this.m_StoreKitProduct;}
		set{this.m_StoreKitProduct = value;}
	}
}

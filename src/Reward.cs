/*
 * Builds the contents of reward chests and hands out barrel tiles, using Unity's random generator
 * and counters kept on GameState and on the ShopItems. reward() either fills the next fixed
 * tutorial chest or rolls a slot chest and then a chest layout inside it, and fillChest turns each
 * slot type into an item ID. Barrel tiles come from getBarrelTile, which weighs brand-new barrels,
 * nearly finished barrels and weighted random tiles. Booster, experience, premium and energy items
 * share getItemForCategory. Many rolls raise a chance each time they miss and reset it on a hit,
 * so results depend on earlier calls. The public methods reload m_GameState before the private
 * helpers read it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity component kept across scene loads; the static instance points at the last one that ran
/// Awake.
/// </summary>
public class Reward : MiBehaviour {
    //singleton
    private static Reward m_Instance = null;

    /// <summary>
    /// Cached GameState, reassigned at the start of reward, randomBarrelPieces and
    /// randomBarrelPiecesUnique; the private helpers expect one of these to have run first.
    /// </summary>
    private GameState m_GameState;

    /// <summary>
    /// Awake puts the two-, three- and four-slot chests into m_lSlotChests in that order; the
    /// premium app uses the Premium variants instead.
    /// </summary>
    public SlotChest m_TwoSlotChest;
    public SlotChest m_TwoSlotChestPremium;
    public SlotChest m_ThreeSlotChest;
    public SlotChest m_ThreeSlotChestPremium;
    public SlotChest m_FourSlotChest;
    public SlotChest m_FourSlotChestPremium;

    /// <summary>
    /// Fixed chests handed out in list order before any random chest, indexed by
    /// GameState.m_iChestTutIndex; the premium app reads m_lTutorialChestsPremium with the same
    /// index.
    /// </summary>
    public List<Chest> m_lTutorialChests;
    public List<Chest> m_lTutorialChestsPremium;

    /// <summary>
    /// The three slot chests in use; their order sets the order of the chance ranges built in
    /// updateRandomValuesSlotChests.
    /// </summary>
    private List<SlotChest> m_lSlotChests;

    /// <summary>
    /// A barrel counts as incomplete while its amount in GameState.m_listShopItemAmountLists is 0.
    /// Tile ranges are built and searched over common first, then rare.
    /// </summary>
    public List<ShopItem.ItemID> m_lBarrelCommon;
    public List<ShopItem.ItemID> m_lBarrelRare;

    public List<ShopItem.ItemID> m_lBoosterItemsCommon;
    public List<ShopItem.ItemID> m_lBoosterItemsRare;
    /// <summary>
    /// Rare-list chances for boosters, scaled by the monkey multiplier before use; the
    /// BoosterActive value is only tried while GameState.m_bDropChanceBoosterActive is set.
    /// </summary>
    public float m_fBoosterRareDropChance;
    public float m_fBoosterRareDropChanceBoosterActive;

    /// <summary>
    /// The experience, premium and energy groups follow the same pattern as the booster fields and
    /// are read by getItemForCategory.
    /// </summary>
    public List<ShopItem.ItemID> m_lExperienceItemsCommon;
    public List<ShopItem.ItemID> m_lExperienceItemsRare;
    public float m_fExperienceRareDropChance;
    public float m_fExperienceRareDropChanceBoosterActive;

    public List<ShopItem.ItemID> m_lPremiumItemsCommon;
    public List<ShopItem.ItemID> m_lPremiumItemsRare;
    public float m_fPremiumRareDropChance;
    public float m_fPremiumRareDropChanceBoosterActive;

    public List<ShopItem.ItemID> m_lEnergieItemsCommon;
    public List<ShopItem.ItemID> m_lEnergieItemsRare;
    public float m_fEnergieRareDropChance;
    public float m_fEnergieRareDropChanceBossterActive;

    //-----------------
    //--later balancing
    //-----------------
    public int m_iBarrelRandomAfterLevel = 20;

    /// <summary>
    /// reward() copies this into m_fCurrMonkeyMultiplier for the standard app with the
    /// CharacterMonkey skin, otherwise uses 1.0. It scales rare item chances, the rare new-barrel
    /// chance and rare tile weights, e.g. a 0.2 chance becomes 0.204.
    /// </summary>
    public float m_fMonkeyMultiplier = 1.02f;
    private float m_fCurrMonkeyMultiplier = 1.0f;

    /// <summary>
    /// Added to GameState.m_fCurrentSameSlotCountChance each time a repeated slot count is kept;
    /// see getSlotChest.
    /// </summary>
    public float m_fSameSlotCountChance = 0.2f;
    /// <summary>
    /// int.MaxValue matches no slot count, so the first rolled slot chest is never treated as a
    /// repeat.
    /// </summary>
    private int m_iLastSlotCount = int.MaxValue;

    /// <summary>
    /// Only x is read: in getItemContenSlot a roll above x tries a barrel tile, otherwise a booster
    /// is given.
    /// </summary>
    public Vector2 m_v2BarrelToBoosterDropChance = new Vector2(0.5f,0.5f);
    /// <summary>
    /// Must-drop grows by this after each booster fallback and resets to 0 when a tile drops;
    /// can-not-drop grows by the next field per tile and resets on a booster, so content slots
    /// swing between tiles and boosters.
    /// </summary>
    public float m_fBarrelTileMustDropChance = 0.2f;
    public float m_fBarrelTileCanNotDropChance = 0.2f;
    /// <summary>
    /// getBarrelTile tries a brand-new barrel only while barrelStations() is at most this, and
    /// raises the new-barrel chance only while it is below.
    /// </summary>
    public int m_iMaxBarrel = 5;
    public float m_fNewBarrelDropChance = 0.2f;
    /// <summary>
    /// Growth of a barrel's last-tile chance in checkBarrelTileMustDropChance, applied only up to
    /// m_iBarrelRandomAfterLevel.
    /// </summary>
    public float m_fLastBarrelTileDropChance = 0.2f;
    /// <summary>
    /// Growth of a barrel's should-drop value when the shared tile roll is not below it; common and
    /// rare variants.
    /// </summary>
    public float m_fContinueBarrelTileDropChance = 0.2f;
    public float m_fContinueBarrelTileDropChanceRare = 0.1f;
    /// <summary>
    /// Bonus added to a barrel's weight for one call when its should-drop value beats the tile
    /// roll; the bonus is not stored.
    /// </summary>
    public float m_fContinueBarrelTileDropChanceRiseValue = 0.4f;
    public float m_fContinueBarrelTileDropChanceRiseValueRare = 0.2f;
    /// <summary>
    /// x is subtracted from the double-tile chance after a double piece (floor 0), y is added after
    /// a single piece (cap 1).
    /// </summary>
    public Vector2 m_v2DoubleTileDropChanceRise = new Vector2(0.3f,0.2f);
    /// <summary>
    /// Passed to fCalcDependentItemsPercentage for rare barrels when barrelStations counts barrels
    /// in progress.
    /// </summary>
    public float m_fRareMultiplier = 0.3f;
    /// <summary>
    /// Chance that dropNewBarrel uses the rare list, before the monkey multiplier; the Booster
    /// value replaces it while the drop chance booster is active.
    /// </summary>
    public float m_fNewBarrelRareDropChance = 0.2f;
    public float m_fNewBarrelRareDropChanceBooster = 0.4f;

    public float m_fBoosterSameItemChance = 0.2f;


    /// <summary>
    /// Only x is read: getItemMoneySlot gives experience when its roll is below x, premium
    /// otherwise.
    /// </summary>
    public Vector2 m_v2ExperienceToPremiumDropChance = new Vector2(0.5f,0.5f);

    public float m_fExperienceSameItemChance = 0.2f;
    public float m_fPremiumSameItemChance = 0.2f;
    public float m_fEnergieSameItemChance = 0.2f;

    

    //B----------------------
    //constructor & destructor

    public Reward() : base() {

    }

    //E----------------------
    //--------------------
    //--B-getter & setter-

    public static Reward instance {
        get {
            return m_Instance;
        }
    }

    //E--------------------

    //-------------
    //--B-methods-

    protected override void Awake() {
        base.Awake();
        
        // Each instance that wakes overwrites m_Instance, so the latest one is returned by the
        // getter.
        DontDestroyOnLoad(this);
        m_Instance = this;

        // Only Awake fills m_lSlotChests, so the app flag is read once here.
        if (!GameState.Instance.m_bPremiumApp)
            m_lSlotChests = new List<SlotChest>{ m_TwoSlotChest, m_ThreeSlotChest, m_FourSlotChest };
        else
            m_lSlotChests = new List<SlotChest>{ m_TwoSlotChestPremium, m_ThreeSlotChestPremium, m_FourSlotChestPremium };
    }

    /// <summary>
    /// Returns _iAmount tiles, each a random dependent item of a random common barrel; repeats are
    /// possible and rare barrels are never used. The barrel menu's item selection is refreshed
    /// before returning; zero or a negative amount gives an empty list.
    /// </summary>
    public List<ShopItem> randomBarrelPieces(int _iAmount) {
        m_GameState = GameState.Instance;

        List<ShopItem> lReturnItems = new List<ShopItem>();

        for (int i = 0; i < _iAmount; i++) {
            
            ShopItem.ItemID eRandomBarrel = m_lBarrelCommon[Random.Range(0, m_lBarrelCommon.Count)];
            ShopItem siBarrel = ShopItemHandler.instance.siGetShopItem(eRandomBarrel);

            ShopItem.ItemID eRandomTile = siBarrel.m_arDependentItems[Random.Range(0, siBarrel.m_arDependentItems.Length)];
            ShopItem siTile = ShopItemHandler.instance.siGetShopItem(eRandomTile);

            lReturnItems.Add(siTile);

        }
        MenuHandler.instance.m_menuBarrel.refreshItemSelection();
        return lReturnItems;
    }

    /// <summary>
    /// Prefers tiles for incomplete barrels, leaving out both tutorial barrels, and tops up with
    /// randomBarrelPieces when fewer than _iAmount were found. Example: _iAmount 3 with one
    /// incomplete barrel runs the loop once and adds two random common tiles.
    /// </summary>
    public List<ShopItem.ItemID> randomBarrelPiecesUnique(int _iAmount) {
        m_GameState = GameState.Instance;

        List<ShopItem.ItemID> lReturnItems = new List<ShopItem.ItemID>();

        List<ShopItem.ItemID> lIncompleteBarrels = new List<ShopItem.ItemID>();
        if (checkIfCommonBarrelsLeft())
            lIncompleteBarrels.AddRange(getIncompleteCommonBarrels());
        if (checkIfRareBarrelsLeft())
            lIncompleteBarrels.AddRange(getIncompleteRareBarrels());

        Debug.Log("barrels missing pieces " + lIncompleteBarrels.Count);

        int iIndexOfIncompleteBarrel = 0;
        int iCountIncompleteBarrels = lIncompleteBarrels.Count;

        // At most min(initial candidates, _iAmount) passes, and each removes at most one
        // candidate, so the list is never empty when indexed. A candidate can be picked again
        // until it is removed.
        while (iIndexOfIncompleteBarrel < iCountIncompleteBarrels && iIndexOfIncompleteBarrel < _iAmount) {

            iIndexOfIncompleteBarrel++;

            int iRandomIndex = Random.Range(0, lIncompleteBarrels.Count);
            ShopItem.ItemID eRandomBarrel = lIncompleteBarrels[iRandomIndex];

            ShopItem siBarrel = ShopItemHandler.instance.siGetShopItem(eRandomBarrel);
            // A barrel with at most one tile still missing leaves the candidates once picked, so
            // it is given at most once here.
            if (siBarrel.iTilesUnlocked() >= siBarrel.m_arDependentItems.Length - 1) {
                lIncompleteBarrels.RemoveAt(iRandomIndex);
            }

            ShopItem.ItemID eMissingTile = ShopItemHandler.instance.siGetShopItem(eRandomBarrel).getDependentItem(false);

            lReturnItems.Add(eMissingTile);

        }

        if (lReturnItems.Count < _iAmount) {
            int iRandomTiles = _iAmount - lReturnItems.Count;
            List<ShopItem> loShopItemTilesBarrels = randomBarrelPieces(iRandomTiles);

            for(int i = 0; i < loShopItemTilesBarrels.Count; i++) {
                lReturnItems.Add(loShopItemTilesBarrels[i].m_eItemID);
            }
        }

        return lReturnItems;
    }

    /// <summary>
    /// Sets the monkey multiplier, then either fills the next tutorial chest and advances the
    /// shared index, or rolls a slot chest and a chest layout from it. Once the index is past the
    /// list end, every call takes the random path.
    /// </summary>
    public Chest reward() {
        
        m_GameState = GameState.Instance;

        Chest cReturn = new Chest();

        // Any case other than standard app with the monkey skin resets the multiplier to 1.0, so
        // an earlier bonus does not carry over.
        if (!m_GameState.m_bPremiumApp) {
            if (m_GameState.m_iPlayerSkin == (int)ShopItem.ItemID.CharacterMonkey)
                m_fCurrMonkeyMultiplier = m_fMonkeyMultiplier;
            else
                m_fCurrMonkeyMultiplier = 1.0f;
        } else {
            m_fCurrMonkeyMultiplier = 1.0f;
        }

        if (!m_GameState.m_bPremiumApp) {
            if (m_GameState.m_iChestTutIndex >= m_lTutorialChests.Count) {
                cReturn = createChest(getSlotChest());
            } else {
                cReturn = fillChest(m_lTutorialChests[m_GameState.m_iChestTutIndex]);
                m_GameState.m_iChestTutIndex += 1;
            }
        } else {
            if (m_GameState.m_iChestTutIndex >= m_lTutorialChestsPremium.Count) {
                cReturn = createChest(getSlotChest());
            } else {
                cReturn = fillChest(m_lTutorialChestsPremium[m_GameState.m_iChestTutIndex]);
                m_GameState.m_iChestTutIndex += 1;
            }
        }

        return cReturn;
    }

    /// <summary>
    /// Rolls a slot chest and damps repeats of the previous slot count. A repeat is rerolled among
    /// the other slot chests when the accumulated same-count chance is at least the roll; otherwise
    /// it is kept and the chance grows. Example: chance 0.0, roll 0.3 keeps it and the chance
    /// becomes 0.2; a later repeat with roll 0.15 is rerolled since 0.2 ≥ 0.15.
    /// </summary>
    private SlotChest getSlotChest() {
        float fValue = Random.Range(0f, 1f);

        // ermittlung des slot chests
        SlotChest sc = new SlotChest();

        updateRandomValuesSlotChests();

        sc = chooseSlotByRandomValue(fValue);

        //abfrage ob einer der früher geangenen slot chests zweimal hintereinander kommt
        if (m_iLastSlotCount == sc.m_iSlotCount) {
            //wenn ja: wird es ein anderer chest oder bleibt es der gleiche
            if (m_GameState.m_fCurrentSameSlotCountChance >= fValue) {
                //Bleibt es bei dem gleichen?
                if (m_lSlotChests.Count <= 1) {
                    Debug.LogError("Only one SlotChest assigned!");
                    return sc;
                }

                // Bound of the reroll is the sum of the other chests' chances, matching the end of
                // the ranges rebuilt without the current count next.
                float fFullPercentage = calcFullPercentage(sc.m_iSlotCount);

                //wird es ein anderer chest
                fValue = Random.Range(0f, fFullPercentage);
                updateRandomValuesSlotChests(sc.m_iSlotCount);
                sc = chooseSlotByRandomValue(fValue);
            } else {
                m_GameState.m_fCurrentSameSlotCountChance += m_fSameSlotCountChance;
                // Returns before the reset below, so the same-count chance keeps growing while the
                // repeat is kept.
                return sc;
            }
        }

        // A new or rerolled count becomes the reference and clears the repeat chance.
        m_iLastSlotCount = sc.m_iSlotCount;
        m_GameState.m_fCurrentSameSlotCountChance = 0.0f;

        return sc;
    }

    /// <summary>
    /// Lays the slot chests' ranges end to end in list order: each gets the previous upper bound
    /// and its own chance (booster value if active), and its upper bound y is carried on. The
    /// default int.MaxValue excludes nothing; an excluded chest is skipped and its values are left
    /// untouched.
    /// </summary>
    private void updateRandomValuesSlotChests(int _iExcludeSlotChest = int.MaxValue) {
        float fChanceValuesLastEntry = 0.0f;

        for (int i =0; i< m_lSlotChests.Count; i++) {

            if (m_lSlotChests[i].m_iSlotCount != _iExcludeSlotChest) {
                if (m_GameState.m_bDropChanceBoosterActive)
                    m_lSlotChests[i].calcChanceValues(fChanceValuesLastEntry, m_lSlotChests[i].m_fChanceBoosterActive);
                else
                    m_lSlotChests[i].calcChanceValues(fChanceValuesLastEntry, m_lSlotChests[i].m_fChance);

                fChanceValuesLastEntry = m_lSlotChests[i].v2ChanceValues.y;
            }

        }
    }

    /// <summary>
    /// Scans from the last entry and returns the first whose range (x, y] holds the value, or null
    /// if none does. Example: ranges (0,0.5], (0.5,0.8], (0.8,1] and value 0.6 return the second.
    /// </summary>
    private SlotChest chooseSlotByRandomValue(float _fValue) {
        // ermittlung des slot chests
        for (int i = m_lSlotChests.Count-1; i >=0; i--) {
            if (_fValue > m_lSlotChests[i].v2ChanceValues.x) {
                if (_fValue <= m_lSlotChests[i].v2ChanceValues.y) {
                   return m_lSlotChests[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Sum of all slot chests' chances except the given count, using booster values when the
    /// booster is active.
    /// </summary>
    private float calcFullPercentage(int _iSlotChestCountToExclude) {
        float fReturn = 0.0f;

        for (int i = 0; i < m_lSlotChests.Count; i++) {

            if (m_lSlotChests[i].m_iSlotCount != _iSlotChestCountToExclude) {
                if (m_GameState.m_bDropChanceBoosterActive)
                    fReturn += m_lSlotChests[i].m_fChanceBoosterActive;
                else
                    fReturn += m_lSlotChests[i].m_fChance;
            }
        }

        return fReturn;
    }

    private Chest createChest(SlotChest _sc) {
        Chest cChestBase = getChestFromSlotChest(_sc);
        return fillChest(cChestBase);
    }

    private Chest fillChest(Chest _cBase) {
        Chest cChestFilled = new Chest();

        // A base with exactly four slots counts as rare, which makes content and fixed barrel
        // slots attempt a barrel tile first.
        bool bRare = _cBase.m_eSlotTypes.Length == 4;

        for (int i = 0; i < _cBase.m_eSlotTypes.Length; i++)
            cChestFilled.m_lShopItem.Add(getShopItemForSlotType(_cBase.m_eSlotTypes[i], bRare));

        return cChestFilled;
    }

    /// <summary>
    /// Rebuilds the ranges of this slot chest's chests from m_fChance on each call, with no booster
    /// variant, and picks one with a roll in 0..1.
    /// </summary>
    private Chest getChestFromSlotChest(SlotChest _sc) {
        updateRandomValuesChests(ref _sc.m_lChest);

        // ermittlung der reward
        float fRandomValue = Random.Range(0f, 1f);
        return chooseChestByRandomValue(fRandomValue, _sc.m_lChest);
    }

    /// <summary>
    /// Tutorial barrel slots pass GameState's tutorial barrel field by ref so a barrel chosen the
    /// first time is stored there, and record the tile in m_lNewBarrelTiles. Unknown types log an
    /// error and return COUNT.
    /// </summary>
    private ShopItem.ItemID getShopItemForSlotType(Chest.SlotTypes _eSlotType, bool _bRare = false) {
        switch (_eSlotType) {
            case Chest.SlotTypes.ContentSlot:
                return getItemContenSlot(_bRare);
            case Chest.SlotTypes.MoneySlot:
                return getItemMoneySlot();
            case Chest.SlotTypes.EnergieSlot:
                return getItemEnergieSlot();
            case Chest.SlotTypes.TutorialBarrel00: {
                ShopItem.ItemID eBarrel = getTutBarrel(ref m_GameState.m_TutBarrel00);
                m_GameState.m_lNewBarrelTiles.Add(eBarrel);
                return eBarrel;
            }
            case Chest.SlotTypes.TutorialBarrel00Double: {
                ShopItem.ItemID eBarrel = getTutBarrel(ref m_GameState.m_TutBarrel00, true);
                m_GameState.m_lNewBarrelTiles.Add(eBarrel);
                return eBarrel;
            }
            case Chest.SlotTypes.TutorialBarrel01: {
                ShopItem.ItemID eBarrel = getTutBarrel(ref m_GameState.m_TutBarrel01);
                m_GameState.m_lNewBarrelTiles.Add(eBarrel);
                return eBarrel;
            }
            case Chest.SlotTypes.TutorialPremium:
                return ShopItem.ItemID.DropPremiumSmall;
            case Chest.SlotTypes.TutorialBooster:
                return getBooster();
            case Chest.SlotTypes.FixedBarrel:
                return getBarrelPiece(_bRare);
            case Chest.SlotTypes.TutorialKickstart:
                return ShopItem.ItemID.ConsumableKickstartSmall;
            default:
                Debug.LogError("Requested ItemID for non set SlotType");
            return ShopItem.ItemID.COUNT;
        }
    }

    /// <summary>
    /// COUNT marks an unset tutorial barrel: a new barrel is chosen with rare excluded, unless only
    /// rare ones remain, and its first dependent item returned. When the stored barrel yields COUNT
    /// it is replaced the same way.
    /// </summary>
    private ShopItem.ItemID getTutBarrel(ref ShopItem.ItemID _eTutBarrel, bool _bDoublePiece = false) {
        //wenn noch nciht gesetzt ersten lange barrel holen
        if (_eTutBarrel == ShopItem.ItemID.COUNT) {
            ShopItem siItemTutBarrel = dropNewBarrel(true);
            _eTutBarrel = siItemTutBarrel.m_eItemID;
            return siItemTutBarrel.getDependentItem();
        } else {
            ShopItem siItemTutBarrel = ShopItemHandler.instance.siGetShopItem(_eTutBarrel);
            ShopItem.ItemID eReturn;
            if (_bDoublePiece)
                eReturn = siItemTutBarrel.getDependentItem(true);
            else
                eReturn = siItemTutBarrel.getDependentItem(false);

            //set now new long barrel if player have completed first
            if (eReturn == ShopItem.ItemID.COUNT) {
                siItemTutBarrel = dropNewBarrel(true);
                _eTutBarrel = siItemTutBarrel.m_eItemID;
                eReturn = siItemTutBarrel.getDependentItem();
            }

            return eReturn;
        }
    }

    /// <summary>
    /// Used for FixedBarrel slots. Tries a tile when the must-drop chance beats the roll or the
    /// chest is rare, then tries again while any barrel is incomplete; only if both fail does it
    /// give a booster and shift the chances toward a tile next time.
    /// </summary>
    private ShopItem.ItemID getBarrelPiece(bool _bRare) {
        ShopItem.ItemID eItemID;

        float fRandomValue = Random.Range(0f, 1f);
        if ((m_GameState.m_fCurrentBarrelTileMustDropChance > fRandomValue) || _bRare) {
            if (checkIfCommonBarrelsLeft() || checkIfRareBarrelsLeft()) {

                bool bSucceed = false;
                eItemID = getBarrelTile(out bSucceed);

                // A tile counts only with success reported and a real ID; getBarrelTile can return
                // a booster with _bSucceed false.
                if (eItemID != ShopItem.ItemID.COUNT && bSucceed) {

                    m_GameState.m_lNewBarrelTiles.Add(eItemID);
                    m_GameState.m_fCurrentBarrelTileMustDropChance = 0.0f;
                    m_GameState.m_fCurrentBarrelTileCanNotDropChance += m_fBarrelTileCanNotDropChance;

                    return eItemID;
                }
            }
        }

        if (checkIfRareBarrelsLeft() || checkIfCommonBarrelsLeft()) {

            bool bSucceed = false;
            eItemID = getBarrelTile(out bSucceed);

            if (eItemID != ShopItem.ItemID.COUNT && bSucceed) {

                m_GameState.m_lNewBarrelTiles.Add(eItemID);
                m_GameState.m_fCurrentBarrelTileMustDropChance = 0.0f;
                m_GameState.m_fCurrentBarrelTileCanNotDropChance += m_fBarrelTileCanNotDropChance;

                return eItemID;

            }
        }

        //fallback
        eItemID = getBooster();
        m_GameState.m_fCurrentBarrelTileMustDropChance += m_fBarrelTileMustDropChance;
        m_GameState.m_fCurrentBarrelTileCanNotDropChance = 0.0f;

        return eItemID;
    }

    /// <summary>
    /// this is called when the chest is opened
    /// </summary>
    /// <param name="_bRare">if the barrel is rare</param>
    /// <returns>returns the ItemID</returns>
    private ShopItem.ItemID getItemContenSlot(bool _bRare) {
        ShopItem.ItemID eItemID;

        // One roll serves three tests in order. With must-drop 0.2, can-not-drop 0.1 and x 0.5:
        // roll 0.05 tries a tile, since must-drop is checked first; roll 0.7 misses both chances
        // but is above x, so it tries a tile; roll 0.3 gets a booster.
        float fRandomValue = Random.Range(0f, 1f);
        if ((m_GameState.m_fCurrentBarrelTileMustDropChance > fRandomValue) || _bRare) {
            if (checkIfCommonBarrelsLeft() ||
                checkIfRareBarrelsLeft()) {

                bool bSucceed = false;
                eItemID = getBarrelTile(out bSucceed);

                if (eItemID != ShopItem.ItemID.COUNT && bSucceed) {

                    m_GameState.m_lNewBarrelTiles.Add(eItemID);
                    m_GameState.m_fCurrentBarrelTileMustDropChance = 0.0f;
                    m_GameState.m_fCurrentBarrelTileCanNotDropChance += m_fBarrelTileCanNotDropChance;

                    return eItemID;
                }
            }
        }

        // Gives a booster only while some barrel is incomplete; otherwise the roll falls through
        // to the next test.
        if (m_GameState.m_fCurrentBarrelTileCanNotDropChance > fRandomValue) {

            if (checkIfRareBarrelsLeft() ||
                checkIfCommonBarrelsLeft()) {

                eItemID = getBooster();
                m_GameState.m_fCurrentBarrelTileMustDropChance += m_fBarrelTileMustDropChance;
                m_GameState.m_fCurrentBarrelTileCanNotDropChance = 0.0f;

                return eItemID;
            }
        }

        if (m_v2BarrelToBoosterDropChance.x < fRandomValue) {

            if (checkIfRareBarrelsLeft() ||
                checkIfCommonBarrelsLeft()) {

                bool bSucceed = false;
                eItemID = getBarrelTile(out bSucceed);

                if (eItemID != ShopItem.ItemID.COUNT && bSucceed) {

                    m_GameState.m_lNewBarrelTiles.Add(eItemID);
                    m_GameState.m_fCurrentBarrelTileMustDropChance = 0.0f;
                    m_GameState.m_fCurrentBarrelTileCanNotDropChance += m_fBarrelTileCanNotDropChance;

                    return eItemID;
                } 
            }
        }

        //fallback
        eItemID = getBooster();
        m_GameState.m_fCurrentBarrelTileMustDropChance += m_fBarrelTileMustDropChance;
        m_GameState.m_fCurrentBarrelTileCanNotDropChance = 0.0f;

        return eItemID;
    }

    /// <summary>
    /// Tries, in order, a brand-new barrel, the last tile of a nearly finished common barrel and a
    /// weighted random tile; if no barrel can be picked it tries a new barrel again and finally
    /// gives a booster with _bSucceed false. The roll taken here also decides the double-tile test.
    /// </summary>
    private ShopItem.ItemID getBarrelTile(out bool _bSucceed) {

        //drop new barrel
        float fRandomValue = Random.value;

        int iBarrelStations = barrelStations();
        // With m_iMaxBarrel 5, five barrels in progress still allow a new one, but the chance
        // stops growing because the increase below needs fewer than m_iMaxBarrel.
        if (iBarrelStations <= m_iMaxBarrel && (m_GameState.m_fCurrentNewBarrelDropChance > fRandomValue)) {

            Debug.Log("drop new barrel " + iBarrelStations);

            ShopItem siItemChoosenBarrel = dropNewBarrel();

            if (siItemChoosenBarrel != null && siItemChoosenBarrel.m_eItemID != ShopItem.ItemID.COUNT) {
                m_GameState.m_fCurrentNewBarrelDropChance = 0;
                ShopItem.ItemID eItemChoosenBarrel = siItemChoosenBarrel.getDependentItem();

                _bSucceed = true;
                return eItemChoosenBarrel;
            }
        }

        // Reached whenever no new barrel was returned, including when the roll won but no
        // untouched barrel existed.
        if (iBarrelStations < m_iMaxBarrel)
            m_GameState.m_fCurrentNewBarrelDropChance += m_fNewBarrelDropChance;

        //drop missing barrel 
        ShopItem shopCheck = checkBarrelTileMustDropChance();
        // A hit clears that barrel's last-tile and should-drop chances before returning its tile.
        if (shopCheck != null)
        {
            Debug.Log("drop missing barrel tile " + shopCheck.name);
            
            shopCheck.fCurrentDepenentItemMustDropLastTile = 0;
            shopCheck.fCurrentDepenentItemShouldDrop = 0;

            _bSucceed = true;
            return shopCheck.getDependentItem();
        }


        //drop random tile/booster

        //calculate drop chance
        float fChanceMaximum = calculateBarrelDropChances();

        //drop
        ShopItem siItemChoosenBarrelTile = getChoosenBarrel(Random.Range(0f, fChanceMaximum));

        // getChoosenBarrel scans in the order calculateBarrelDropChances filled the ranges, and
        // the roll is bounded by the end of the last range.
        ShopItem.ItemID eItemChoosenBarrelTile;
        if (siItemChoosenBarrelTile != null) {
            // The double-tile chance is compared with the roll from the start of this method.
            if (m_GameState.m_fCurrentDoubleTileDropChance > fRandomValue) {
                eItemChoosenBarrelTile = siItemChoosenBarrelTile.getDependentItem(true);
                m_GameState.m_fCurrentDoubleTileDropChance = Mathf.Max(m_GameState.m_fCurrentDoubleTileDropChance - m_v2DoubleTileDropChanceRise.x, 0f);
            } else {
                eItemChoosenBarrelTile = siItemChoosenBarrelTile.getDependentItem();
                m_GameState.m_fCurrentDoubleTileDropChance = Mathf.Min(m_GameState.m_fCurrentDoubleTileDropChance + m_v2DoubleTileDropChanceRise.y, 1f);
            }
        } else {
            // No range matched, e.g. when every weight was 0, so a new barrel is tried instead.
            siItemChoosenBarrelTile = dropNewBarrel();
            if (siItemChoosenBarrelTile != null) {
                eItemChoosenBarrelTile = siItemChoosenBarrelTile.getDependentItem();

                if (eItemChoosenBarrelTile != ShopItem.ItemID.COUNT) {
                    m_GameState.m_fCurrentNewBarrelDropChance = 0.0f;
                    ShopItem.ItemID eDependItem = siItemChoosenBarrelTile.getDependentItem();
                    siItemChoosenBarrelTile.fCurrentDepenentItemShouldDrop = 0;

                    _bSucceed = true;
                    return eDependItem;
                } 
            } else {
                eItemChoosenBarrelTile = getBooster();
                m_GameState.m_fCurrentBarrelTileMustDropChance += m_fBarrelTileMustDropChance;
                m_GameState.m_fCurrentBarrelTileCanNotDropChance = 0.0f;

                _bSucceed = false;
                return eItemChoosenBarrelTile;
            }
        }

        // The picked barrel's should-drop value restarts so its weight bonus builds up again.
        siItemChoosenBarrelTile.fCurrentDepenentItemShouldDrop = 0;
        _bSucceed = true;
        return eItemChoosenBarrelTile;
    }

    /// <summary>
    /// Picks a random barrel with no tile unlocked, or null when none qualifies. The rare list is
    /// used when its chance beats the roll and _bNoRare is false, or whenever only rare barrels
    /// remain incomplete; otherwise common if any common is incomplete. A chosen list can still
    /// give null when its incomplete barrels all have tiles unlocked.
    /// </summary>
    private ShopItem dropNewBarrel(bool _bNoRare = false) {
        List<ShopItem.ItemID> lBarrelToChooseFrom;

        float fRandomValue = Random.value;

        float fCurrNewBarrelDropChanceRare = m_fNewBarrelRareDropChance * m_fCurrMonkeyMultiplier;
        if (m_GameState.m_bDropChanceBoosterActive)
            fCurrNewBarrelDropChanceRare = m_fNewBarrelRareDropChanceBooster * m_fCurrMonkeyMultiplier;

        if ((fCurrNewBarrelDropChanceRare > fRandomValue && checkIfRareBarrelsLeft() && !_bNoRare) || (checkIfRareBarrelsLeft() && !checkIfCommonBarrelsLeft())) {
            lBarrelToChooseFrom = new List<ShopItem.ItemID>(m_lBarrelRare);
        } else if (checkIfCommonBarrelsLeft()) {
            lBarrelToChooseFrom = new List<ShopItem.ItemID>(m_lBarrelCommon);
        } else {
            Debug.LogWarning("tried to drop new barrel but you allready have all");
            lBarrelToChooseFrom = new List<ShopItem.ItemID>();
        }

        List<ShopItem.ItemID> lAvailableBarrels = new List<ShopItem.ItemID>();

        for (int i = 0; i < lBarrelToChooseFrom.Count; i++) {
            if (ShopItemHandler.instance.siGetShopItem(lBarrelToChooseFrom[i]).iTilesUnlocked() == 0)
                lAvailableBarrels.Add(lBarrelToChooseFrom[i]);
        }

        if (lAvailableBarrels.Count > 0)
            return ShopItemHandler.instance.siGetShopItem(lAvailableBarrels[Random.Range(0, lAvailableBarrels.Count)]);
        else
            return null;

    }

    /// <summary>
    /// True when any rare barrel's owned amount is 0; the ItemID is cast to int to index the amount
    /// list.
    /// </summary>
    private bool checkIfRareBarrelsLeft() {
        for (int i = 0; i < m_lBarrelRare.Count; i++) {
            if (m_GameState.m_listShopItemAmountLists[(int)m_lBarrelRare[i]] == 0) {
                return true;
            }
        }

        return false; // alle rare barrels vollständig
    }

    /// <summary>
    /// Common counterpart of checkIfRareBarrelsLeft.
    /// </summary>
    private bool checkIfCommonBarrelsLeft() {
        for (int i = 0; i < m_lBarrelCommon.Count; i++) {
            if (m_GameState.m_listShopItemAmountLists[(int)m_lBarrelCommon[i]] == 0) {
                return true;
            }
        }

        return false; //alle common barrels vollständig
    }

    /// <summary>
    /// Incomplete common barrels, leaving out both tutorial barrels so randomBarrelPiecesUnique
    /// does not pick them.
    /// </summary>
    private List<ShopItem.ItemID> getIncompleteCommonBarrels() {

        List<ShopItem.ItemID> lIncompleteBarrels = new List<ShopItem.ItemID>();

        for (int i = 0; i < m_lBarrelCommon.Count; i++) {

            if (m_GameState.m_listShopItemAmountLists[(int)m_lBarrelCommon[i]] == 0 && m_lBarrelCommon[i] != GameState.Instance.m_TutBarrel00 && m_lBarrelCommon[i] != GameState.Instance.m_TutBarrel01) {

                lIncompleteBarrels.Add(m_lBarrelCommon[i]);
                
            }
        }

        return lIncompleteBarrels;
    }

    private List<ShopItem.ItemID> getIncompleteRareBarrels() {

        List<ShopItem.ItemID> lIncompleteBarrels = new List<ShopItem.ItemID>();

        for (int i = 0; i < m_lBarrelRare.Count; i++) {

            if (m_GameState.m_listShopItemAmountLists[(int)m_lBarrelRare[i]] == 0 && m_lBarrelRare[i] != GameState.Instance.m_TutBarrel00 && m_lBarrelRare[i] != GameState.Instance.m_TutBarrel01) {

                lIncompleteBarrels.Add(m_lBarrelRare[i]);

            }
        }

        return lIncompleteBarrels;
    }

    /// <summary>
    /// Builds common followed by rare, the order the ranges were laid out in, and returns the first
    /// barrel whose (x, y] holds the value, or null.
    /// </summary>
    private ShopItem getChoosenBarrel(float _fRandom) {
        List<ShopItem.ItemID> lBarrelToChooseFrom = new List<ShopItem.ItemID>(m_lBarrelCommon);
        lBarrelToChooseFrom.AddRange(m_lBarrelRare);

        for (int i = 0; i < lBarrelToChooseFrom.Count; i++) {
            ShopItem siCurrItem = ShopItemHandler.instance.siGetShopItem(lBarrelToChooseFrom[i]);
            if (_fRandom > siCurrItem.v2ChanceValues.x) {
                if (_fRandom <= siCurrItem.v2ChanceValues.y) {
                    return siCurrItem;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Lays every barrel's tile weight end to end, common first, and returns the end of the last
    /// range as the roll bound. Weight is fDependentItemsPercentage, rare scaled by the monkey
    /// multiplier, and 0 once four or more tiles are unlocked. One shared roll decides per barrel
    /// whether its should-drop value earns a one-call bonus or grows instead, both only up to
    /// m_iBarrelRandomAfterLevel.
    /// </summary>
    private float calculateBarrelDropChances() {
        float fTileDropRandom = Random.Range(0f, 1f);

        float fChanceValuesLastEntry = 0f;

        //common
        for (int i = 0; i < m_lBarrelCommon.Count; i++) {
            ShopItem siCurrItem = ShopItemHandler.instance.siGetShopItem(m_lBarrelCommon[i]);

            float fCurrBarrelTileDropChance = siCurrItem.fDependentItemsPercentage;
            if (siCurrItem.iTilesUnlocked() >= 4)
                fCurrBarrelTileDropChance = 0.0f;

            // Weights of 0, or of 1 and above, get neither bonus nor growth.
            if (fCurrBarrelTileDropChance > 0.0f && fCurrBarrelTileDropChance < 1.0f) {
                // erhöhe drop chance
                if (siCurrItem.fCurrentDepenentItemShouldDrop > fTileDropRandom) {
                    if (UserHandler.instance.playerUser.m_iLevel <= m_iBarrelRandomAfterLevel)
                        fCurrBarrelTileDropChance += m_fContinueBarrelTileDropChanceRiseValue;
                } else {
                    if (UserHandler.instance.playerUser.m_iLevel <= m_iBarrelRandomAfterLevel)
                        siCurrItem.fCurrentDepenentItemShouldDrop += m_fContinueBarrelTileDropChance;
                }
            }


            siCurrItem.calcChanceValues(fChanceValuesLastEntry, fCurrBarrelTileDropChance);

            fChanceValuesLastEntry = siCurrItem.v2ChanceValues.y;
        }

        //rare
        for (int i = 0; i < m_lBarrelRare.Count; i++) {
            ShopItem siCurrItem = ShopItemHandler.instance.siGetShopItem(m_lBarrelRare[i]);

            float fCurrBarrelTileDropChance = siCurrItem.fDependentItemsPercentage * m_fCurrMonkeyMultiplier;
            if (siCurrItem.iTilesUnlocked() >= 4)
                fCurrBarrelTileDropChance = 0.0f;

            if (fCurrBarrelTileDropChance > 0.0f && fCurrBarrelTileDropChance < 1.0f) {
                // erhöhe drop chance
                if (siCurrItem.fCurrentDepenentItemShouldDrop > fTileDropRandom) {
                    if(UserHandler.instance.playerUser.m_iLevel <= m_iBarrelRandomAfterLevel)
                        fCurrBarrelTileDropChance += m_fContinueBarrelTileDropChanceRiseValueRare;
                } else {
                    if (UserHandler.instance.playerUser.m_iLevel <= m_iBarrelRandomAfterLevel)
                        siCurrItem.fCurrentDepenentItemShouldDrop += m_fContinueBarrelTileDropChanceRare;
                }


            }


            siCurrItem.calcChanceValues(fChanceValuesLastEntry, fCurrBarrelTileDropChance);

            fChanceValuesLastEntry = siCurrItem.v2ChanceValues.y;
        }

        return fChanceValuesLastEntry;
    }

    /// <summary>
    /// Checks only common barrels with exactly three tiles unlocked, against one shared roll, and
    /// returns the first whose last-tile chance beats it. Earlier barrels that missed get their
    /// chance raised; later ones are not reached on that call.
    /// </summary>
    private ShopItem checkBarrelTileMustDropChance() {
        float fRandomValue = Random.Range(0f, 1f);
        for (int i = 0; i < m_lBarrelCommon.Count; i++) {
            ShopItem siCurrItem = ShopItemHandler.instance.siGetShopItem(m_lBarrelCommon[i]);

            if (siCurrItem.iTilesUnlocked() == 3) {

                if (siCurrItem.fCurrentDepenentItemMustDropLastTile > fRandomValue) {
                    return siCurrItem;
                } else {
                    if (UserHandler.instance.playerUser.m_iLevel <= m_iBarrelRandomAfterLevel)
                        siCurrItem.fCurrentDepenentItemMustDropLastTile += m_fLastBarrelTileDropChance;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Counts barrels in progress: each barrel's dependent tiles with an owned amount above 0 are
    /// counted and passed to fCalcDependentItemsPercentage, and any result other than 0 or 1 adds
    /// one. Rare barrels use the rare flag and m_fRareMultiplier.
    /// </summary>
    private int barrelStations() {
        int iReturn = 0;

        for (int i = 0; i < m_lBarrelCommon.Count; i++) {
            ShopItem siCurrBarrel = ShopItemHandler.instance.siGetShopItem(m_lBarrelCommon[i]);

            int iItemCount = 0;
            for (int j = 0; j < siCurrBarrel.m_arDependentItems.Length; j++) {
                if (m_GameState.m_listShopItemAmountLists[(int)siCurrBarrel.m_arDependentItems[j]] > 0) {
                    iItemCount++;
                }
            }

            float fItemPercantage = siCurrBarrel.fCalcDependentItemsPercentage(iItemCount, false, 1f);
            if (fItemPercantage != 0f && fItemPercantage != 1) {
                iReturn++;
            }
        }

        for (int i = 0; i < m_lBarrelRare.Count; i++) {
            ShopItem siCurrBarrel = ShopItemHandler.instance.siGetShopItem(m_lBarrelRare[i]);

            int iItemCount = 0;
            for (int j = 0; j < siCurrBarrel.m_arDependentItems.Length; j++) {
                if (m_GameState.m_listShopItemAmountLists[(int)siCurrBarrel.m_arDependentItems[j]] > 0) {
                    iItemCount++;
                }
            }

            float fItemPercantage = siCurrBarrel.fCalcDependentItemsPercentage(iItemCount, true, m_fRareMultiplier);
            if (fItemPercantage != 0f && fItemPercantage != 1) {
                iReturn++;
            }
        }

        return iReturn;
    }

    /// <summary>
    /// The same-item streak and last booster live on GameState, so they persist across calls.
    /// </summary>
    private ShopItem.ItemID getBooster() {
        return getItemForCategory(m_lBoosterItemsCommon, m_lBoosterItemsRare, m_fBoosterRareDropChanceBoosterActive * m_fCurrMonkeyMultiplier, m_fBoosterRareDropChance * m_fCurrMonkeyMultiplier, ref m_GameState.m_fCurrentBoosterSameItemChance, m_fBoosterSameItemChance, ref m_GameState.m_itemBooster);
    }

    /// <summary>
    /// this is called when the chest is opened
    /// </summary>
    private ShopItem.ItemID getItemMoneySlot() {

        // value 1: money, value 2: premiummoney
        float fRandomValue = Random.Range(0f, 1f);

        // Below x gives experience, otherwise premium; y is not read.
        if (m_v2ExperienceToPremiumDropChance.x > fRandomValue) {
            return getExperience();
        } else {
            return getPremium();
        }

    }

    private ShopItem.ItemID getPremium() {
        return getItemForCategory(m_lPremiumItemsCommon, m_lPremiumItemsRare, m_fPremiumRareDropChanceBoosterActive * m_fCurrMonkeyMultiplier, m_fPremiumRareDropChance * m_fCurrMonkeyMultiplier, ref m_GameState.m_fCurrentPremiumSameItemChance, m_fPremiumSameItemChance, ref m_GameState.m_itemPremium);
    }

    private ShopItem.ItemID getExperience() {
        return getItemForCategory(m_lExperienceItemsCommon, m_lExperienceItemsRare, m_fExperienceRareDropChanceBoosterActive * m_fCurrMonkeyMultiplier, m_fExperienceRareDropChance * m_fCurrMonkeyMultiplier, ref m_GameState.m_fCurrentExperienceSameItemChance, m_fExperienceSameItemChance, ref m_GameState.m_itemExperience);
    }

    private ShopItem.ItemID getEnergie() {
        return getItemForCategory(m_lEnergieItemsCommon, m_lEnergieItemsRare, m_fEnergieRareDropChanceBossterActive * m_fCurrMonkeyMultiplier, m_fEnergieRareDropChance * m_fCurrMonkeyMultiplier, ref m_GameState.m_fCurrentEnergieSameItemChance, m_fEnergieSameItemChance, ref m_GameState.m_itemEnergie);
    }

    /// <summary>
    /// Picks the rare or common list, then a random entry, then damps repeats of the previous item.
    /// One roll decides both: the booster rare chance is tried only while the booster is active,
    /// the plain rare chance always. Example: list [A, B, C], index 2 gives C, C was last and
    /// streak 0.4 beats roll 0.3, so C becomes A (wrapping) and the streak resets; otherwise it
    /// grows by _fSameItemChance. A different item resets it.
    /// </summary>
    private ShopItem.ItemID getItemForCategory(List<ShopItem.ItemID> _lCommonItems, List<ShopItem.ItemID> _lRareItems, 
                                                float _fRareDropChanceBoosterActive, float _fRareDropChance, ref float _fCurrentSameItemChance, float _fSameItemChance, ref ShopItem.ItemID _itemUsedBefore) {
        float fRandomValue = Random.Range(0f, 1f);

        List<ShopItem.ItemID> liCurrentUsedItemList = _lCommonItems;
        if (m_GameState.m_bDropChanceBoosterActive && _fRareDropChanceBoosterActive > fRandomValue)
            liCurrentUsedItemList = _lRareItems;

        if (_fRareDropChance > fRandomValue)
            liCurrentUsedItemList = _lRareItems;

        int iRandomIndex = Random.Range(0, liCurrentUsedItemList.Count);
        ShopItem.ItemID idItemID = liCurrentUsedItemList[iRandomIndex];

        if (idItemID == _itemUsedBefore) {
            if (_fCurrentSameItemChance > fRandomValue) {
                idItemID = liCurrentUsedItemList.Count > (iRandomIndex + 1) ? liCurrentUsedItemList[iRandomIndex + 1] : liCurrentUsedItemList[0];
                _fCurrentSameItemChance = 0;
            } else {
                _fCurrentSameItemChance += _fSameItemChance;
            }
        } else {
            _fCurrentSameItemChance = 0;
        }

        // The returned item, swapped or not, becomes the reference through the ref argument.
        _itemUsedBefore = idItemID;

        return idItemID;
    }

    /// <summary>
    /// this is called when the chest is opened
    /// </summary>
    private ShopItem.ItemID getItemEnergieSlot() {
        return getEnergie();
    }

    /// <summary>
    /// Same end-to-end layout as for slot chests, always from m_fChance; only the list's elements
    /// are changed.
    /// </summary>
    private void updateRandomValuesChests(ref List<Chest> _lChests) {
        float fChanceValuesLastEntry = 0.0f;

        for (int i = 0; i < _lChests.Count; i++) {

            _lChests[i].calcChanceValues(fChanceValuesLastEntry, _lChests[i].m_fChance);

            fChanceValuesLastEntry = _lChests[i].v2ChanceValues.y;
        }
    }

    /// <summary>
    /// Reverse scan like chooseSlotByRandomValue; null when the value falls in no range.
    /// </summary>
    private Chest chooseChestByRandomValue(float _fValue, List<Chest> _lChests) {
        // ermittlung des chest
        for (int i = _lChests.Count-1; i >=0; i--) {
            if (_fValue > _lChests[i].v2ChanceValues.x) {
                if (_fValue <= _lChests[i].v2ChanceValues.y) {
                    return _lChests[i];
                }
            }
        }

        return null;
    }

    //E-methods
}

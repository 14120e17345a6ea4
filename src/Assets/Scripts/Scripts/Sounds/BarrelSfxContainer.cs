/*
 * Maps a barrel item id to its sound set. Each barrel has a string field holding a Resources path,
 * and getSfxInfo picks the field for the given id and loads the SfxInfo asset from that path.
 * Paths are set on the component, so changing a barrel's sound means editing its string, not the
 * code.
 */
using UnityEngine;

public class BarrelSfxContainer : MonoBehaviour 
{
    /// <summary>
    /// Paths are relative to a Resources folder and given without a file extension, as
    /// Resources.Load expects. A path with no matching SfxInfo asset makes the load return null.
    /// </summary>
    public string m_sfxBarrelForest;
    public string m_sfxBarrelCannon;
    public string m_sfxBarrelCracker;
    public string m_sfxBarrelHat;
    public string m_sfxBarrelMario;
    public string m_sfxBarrelMoneyBag;
    public string m_sfxBarrelMuffin;
    public string m_sfxBarrelPiggy;
    public string m_sfxBarrelPopcorn;
    public string m_sfxBarrelRings;
    public string m_sfxBarrelTuba;
    public string m_sfxBarrelGun;
    public string m_sfxBarrelCan;
    public string m_sfxBarrelOctopus;
    public string m_sfxBarrelPumpkin;
    public string m_sfxBarrelCrown;
    public string m_sfxBarrelCrate;
    public string m_sfxBarrelToilet;
    public string m_sfxBarrelCocktail;
    public string m_sfxBarrelIcecone;
    public string m_sfxBarrelClock;

    /// <summary>
    /// Loads through Resources.Load on every call rather than keeping the result, so a caller that
    /// needs the sound repeatedly holds on to the returned SfxInfo, as
    /// PlayerSounds.loadBarrelSounds does.
    /// </summary>
    public SfxInfo getSfxInfo(ShopItem.ItemID _eBarrel)
    {
        switch (_eBarrel)
        {
            case ShopItem.ItemID.BarrelForest:
                return Resources.Load<SfxInfo>(m_sfxBarrelForest);
            case ShopItem.ItemID.BarrelCannon:
                return Resources.Load<SfxInfo>(m_sfxBarrelCannon);
            case ShopItem.ItemID.BarrelCracker:
                return Resources.Load<SfxInfo>(m_sfxBarrelCracker);
            case ShopItem.ItemID.BarrelHat:
                return Resources.Load<SfxInfo>(m_sfxBarrelHat);
            case ShopItem.ItemID.BarrelMario:
                return Resources.Load<SfxInfo>(m_sfxBarrelMario);
            case ShopItem.ItemID.BarrelMoneyBag:
                return Resources.Load<SfxInfo>(m_sfxBarrelMoneyBag);
            case ShopItem.ItemID.BarrelMuffin:
                return Resources.Load<SfxInfo>(m_sfxBarrelMuffin);
            case ShopItem.ItemID.BarrelPiggy:
                return Resources.Load<SfxInfo>(m_sfxBarrelPiggy);
            case ShopItem.ItemID.BarrelPopcorn:
                return Resources.Load<SfxInfo>(m_sfxBarrelPopcorn);
            case ShopItem.ItemID.BarrelRings:
                return Resources.Load<SfxInfo>(m_sfxBarrelRings);
            case ShopItem.ItemID.BarrelTuba:
                return Resources.Load<SfxInfo>(m_sfxBarrelTuba);
            case ShopItem.ItemID.BarrelGun:
                return Resources.Load<SfxInfo>(m_sfxBarrelGun);
            case ShopItem.ItemID.BarrelCan:
                return Resources.Load<SfxInfo>(m_sfxBarrelCan);
            case ShopItem.ItemID.BarrelOctopus:
                return Resources.Load<SfxInfo>(m_sfxBarrelOctopus);
            case ShopItem.ItemID.BarrelPumpkin:
                return Resources.Load<SfxInfo>(m_sfxBarrelPumpkin);
            case ShopItem.ItemID.BarrelCrown:
                return Resources.Load<SfxInfo>(m_sfxBarrelCrown);
            case ShopItem.ItemID.BarrelCrate:
                return Resources.Load<SfxInfo>(m_sfxBarrelCrate);
            case ShopItem.ItemID.BarrelToilet:
                return Resources.Load<SfxInfo>(m_sfxBarrelToilet);
            case ShopItem.ItemID.BarrelCocktail:
                return Resources.Load<SfxInfo>(m_sfxBarrelCocktail);
            case ShopItem.ItemID.BarrelIcecone:
                return Resources.Load<SfxInfo>(m_sfxBarrelIcecone);
            case ShopItem.ItemID.BarrelClock:
                return Resources.Load<SfxInfo>(m_sfxBarrelClock);
            // Any id without its own case, including non-barrel items, falls back to the forest
            // barrel sound. A new barrel therefore needs both a field and a case here to get its
            // own sound.
            default:
                return Resources.Load<SfxInfo>(m_sfxBarrelForest);
        }
    }
}

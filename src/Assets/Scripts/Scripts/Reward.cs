/*
 * Serializable data for reward tables: SlotChest groups chests with a slot count and chance
 * values, Chest lists shop item ids and slot types, CategoryValues gives a category a rare drop
 * chance, and RandomSpecialBarrel pairs a level with a barrel item id. SlotChest and Chest each
 * carry a chance weight and can record an interval for it with calcChanceValues.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class SlotChest
{
    public int m_iSlotCount;
    public float m_fChance;
    public float m_fChanceBoosterActive;
    public List<Chest> m_lChest;
    private Vector2 m_v2ChanceValues;

    public Vector2 v2ChanceValues{ get{ return m_v2ChanceValues;}}

    /// <summary>
    /// Records the interval from the current value to the current value plus this entry's chance in
    /// x and y. For example, current 0.3 and chance 0.2 give (0.3, 0.5), so passing a running total
    /// through successive entries lays their intervals end to end.
    /// </summary>
    public void calcChanceValues(float _fCurrChance, float _fChanceOfObject)
    {
        m_v2ChanceValues.x = _fCurrChance;
        m_v2ChanceValues.y = _fCurrChance + _fChanceOfObject;
    }
}

[Serializable]
public class Chest : System.Runtime.Serialization.ISerializable
{
    public enum SlotTypes
    {
        ContentSlot,
        MoneySlot,
        EnergieSlot,
        TutorialBarrel00,
        TutorialBarrel01,
        TutorialPremium,
        TutorialBooster,
        FixedBarrel,
        TutorialBarrel00Double,
        TutorialKickstart
    }
    public float m_fChance;
    private Vector2 m_v2ChanceValues;
    public List<ShopItem.ItemID> m_lShopItem = new List<ShopItem.ItemID>();
    public SlotTypes[] m_eSlotTypes;

    public Chest()
    {
        m_lShopItem = new  List<ShopItem.ItemID>();
    }
    public Vector2 v2ChanceValues{ get{ return m_v2ChanceValues;}}

    public void calcChanceValues(float _fCurrChance, float _fChanceOfObject)
    {
        m_v2ChanceValues.x = _fCurrChance;
        m_v2ChanceValues.y = _fCurrChance + _fChanceOfObject;
    }
   
    public  void GetObjectData(System.Runtime.Serialization.SerializationInfo _info, System.Runtime.Serialization.StreamingContext _context)
    {
    }
}


[Serializable]
public class CategoryValues
{
    public ShopItemHandler.Category m_eCategory;
    public float m_fRareDropChance; 
}

[Serializable]
public class RandomSpecialBarrel
{
    public int m_iLevel;
    private ShopItem.ItemID m_iBarrelID;
    public ShopItem.ItemID iBarrelID
    {
        get{ return m_iBarrelID; }
        set{ m_iBarrelID = value; }
    }
}

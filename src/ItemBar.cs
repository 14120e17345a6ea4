/*
 * Holds the booster slots and mirrors them into GameState's parallel item and start-time lists.
 * Chest contents and single shop items are routed by category: consumables go into slots, while
 * experience, energy and premium drops are applied at once. createGameStateList loads the saved
 * slot data on Start, and refreshGameStateList writes the slots back after changes; both re-run
 * the blocked check once every slot's state is known.
 */
using System.Collections.Generic;

public class ItemBar : MiSingleton<ItemBar>
{
    public ItemBarSlot[] m_arSlots;
    Tutorial m_Tutorial;

    void Start()
    {
        createGameStateList();
    }

    /// <summary>
    /// Adds every item in the chest without refreshing, then syncs GameState once at the end.
    /// </summary>
    public void doChest(Chest _chest)
    {
        List<ShopItem.ItemID> chestContent = _chest.m_lShopItem;
        for (int i = 0; i < chestContent.Count; i++)
        {
            doItem(ShopItemHandler.instance.siGetShopItem(chestContent[i]), false);
        }
        refreshGameStateList();
    }

    /// <summary>
    /// Categories other than the four handled here are ignored; pass _bRefresh to sync GameState
    /// right away.
    /// </summary>
    public void doItem(ShopItem _si, bool _bRefresh = false)
    {
        switch (_si.m_eCategory)
       {
            case ShopItemHandler.Category.Consumables: checkConsumables(_si); break;
            case ShopItemHandler.Category.Experience: addExperience(_si); break;
            case ShopItemHandler.Category.Energie: addEnergie(_si); break;
            case ShopItemHandler.Category.PremiumDrop: addPremium(_si); break;
        }
        if(_bRefresh)
        {
            refreshGameStateList();
        }

    }

    /// <summary>
    /// Clears only the slots; GameState's lists keep their entries until the next
    /// refreshGameStateList.
    /// </summary>
    public void reset()
    {
        for (int i = 0; i < m_arSlots.Length; i++)
        {
            m_arSlots[i].shopItem = null;
            m_arSlots[i].dtStartTime = GameState.s_dtRefTime;
        }
    }

    public void createGameStateList()
    {
        GameState gs = GameState.Instance;
        for (int i = 0; i < m_arSlots.Length; i++)
        { //generate list if empty
            // Pads the saved lists with empty entries (COUNT and the reference time) up to the
            // slot count, so 2 saved entries and 4 slots adds 2. Saved entries that are not COUNT
            // restore both item and start time.
            if (gs.m_lItemBarItems.Count <= i)
            {
                gs.m_lItemBarItems.Add(ShopItem.ItemID.COUNT);
                gs.m_lItemBarItemsTime.Add(GameState.s_dtRefTime);
            }
            else if (gs.m_lItemBarItems[i] != ShopItem.ItemID.COUNT)
            {
                m_arSlots[i].shopItem = ShopItemHandler.instance.siGetShopItem(gs.m_lItemBarItems[i]);
                m_arSlots[i].dtStartTime = gs.m_lItemBarItemsTime[i];
            }
            m_arSlots[i].updateState();
        }

        // Runs only after every updateState call, because a slot is blocked by another slot's
        // running state.
        for (int i = 0; i < m_arSlots.Length; i++)
        {
            m_arSlots[i].checkIfBlocked(m_arSlots, true);
        }
    }

    /// <summary>
    /// Expects both GameState lists to be at least as long as m_arSlots, which createGameStateList
    /// ensures.
    /// </summary>
    public void refreshGameStateList()
    {
        GameState gs = GameState.Instance;
        for(int i = 0; i < m_arSlots.Length; i++)
        {
            m_arSlots[i].updateState();
            if(m_arSlots[i].shopItem)
            {
                gs.m_lItemBarItems[i] = m_arSlots[i].shopItem.m_eItemID;
                gs.m_lItemBarItemsTime[i] = m_arSlots[i].dtStartTime;

            }
            else
            {
                gs.m_lItemBarItems[i] = ShopItem.ItemID.COUNT;
                gs.m_lItemBarItemsTime[i] = GameState.s_dtRefTime;
            }
        }

        for(int i = 0; i < m_arSlots.Length; i++)
        {
            m_arSlots[i].checkIfBlocked(m_arSlots, true);
        }
    }

    /// <summary>
    /// Scans the slots in order and stops at the first one that takes the item: either an empty
    /// slot or a non-running slot that bReplace allows to be upgraded. With slots [Small XP,
    /// empty], a Large XP replaces slot 0. If no slot fits, the item has no effect.
    /// </summary>
    private void checkConsumables(ShopItem _si)
    {
        //replace if higher level | hinzufuegen
        for (int i = 0; i < m_arSlots.Length; i++)
        {
            // Relies on ShopItem's implicit bool conversion to detect an empty slot.
            if (m_arSlots[i].shopItem == false)
            {
                m_arSlots[i].shopItem = _si;
                break;
            }
            else if (m_arSlots[i].eCurrentState != ItemBarSlot.State.running)
            {
                if (bReplace(_si.m_eItemID, m_arSlots[i].shopItem.m_eItemID))
                {
                    m_arSlots[i].shopItem = _si;
                    // Needed because the shopItem setter only recomputes the duration, not the
                    // state or visuals.
                    m_arSlots[i].updateState(true);
                    break;
                }
            }
        }
    }

    private void addPremium(ShopItem _si)
    {
        // The cast truncates fValue, so 2.9 adds 2 premium.
        GameState.Instance.m_iPremium += (int)_si.fValue;
        MenuHandler.instance.m_menuMain.refreshPremium();
    }

    private void addExperience(ShopItem _si)
    {
        UserHandler.instance.playerUser.addXP(_si.fValue);
    }

    private void addEnergie(ShopItem _si)
    {
        // Other Energie item IDs change nothing.
        if (_si.m_eItemID == ShopItem.ItemID.DropEnergie)
        {
            MiSingleton<EnergieBar>.instance.addEnergie(1, false);
        }
        else if (_si.m_eItemID == ShopItem.ItemID.DropCompleteEnergie)
        {
            MiSingleton<EnergieBar>.instance.completeRefill(false);
        }
    }

    /// <summary>
    /// Hides all slots while the booster tutorial flag is off and the booster tutorial has not been
    /// seen, and shows them otherwise; it also caches the tutorial for selectFirstObject.
    /// </summary>
    public void checkIfTutorialIsFinished()
    {
        if(m_Tutorial == null)
        {
            m_Tutorial = Tutorial.instance;
        }
        if (GameState.Instance.m_bBoosterTutorial == false && Tutorial.instance.GetTutorial(LocaText.Str.tut_booster).m_bSeen == false)
        {
            for (int i = 0; i < m_arSlots.Length; i++)
            {
                m_arSlots[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < m_arSlots.Length; i++)
            {
                m_arSlots[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Needs checkIfTutorialIsFinished to have run first so that m_Tutorial is set.
    /// </summary>
    public void selectFirstObject()
    {
        GameState.Instance.m_bBoosterTutorial = false;
        m_Tutorial.Hide();
        GameState.save(false);
    }

    /// <summary>
    /// True only for a higher tier of the same family: equal or lower tiers, other families, and
    /// any Large old item give false. (KickstartLarge, KickstartSmall) is true, while
    /// (KickstartSmall, KickstartLarge) is false.
    /// </summary>
    public bool bReplace(ShopItem.ItemID _newItem, ShopItem.ItemID _oldItem)
    {
        switch (_oldItem)
        {
            case ShopItem.ItemID.ConsumableDropchanceMedium:
                if (_newItem == ShopItem.ItemID.ConsumableDropchanceLarge)
                {
                    return true;
                }
                break;
            case ShopItem.ItemID.ConsumableDropchanceSmall:
                if (_newItem == ShopItem.ItemID.ConsumableDropchanceMedium)
                {
                    return true;
                }
                if (_newItem == ShopItem.ItemID.ConsumableDropchanceLarge)
                {
                    return true;
                }
                break;
            case ShopItem.ItemID.ConsumableKickstartMedium:
                if (_newItem == ShopItem.ItemID.ConsumableKickstartLarge)
                {
                    return true;
                }
                break;
            case ShopItem.ItemID.ConsumableKickstartSmall:
                if (_newItem == ShopItem.ItemID.ConsumableKickstartMedium)
                {
                    return true;
                }
                if (_newItem == ShopItem.ItemID.ConsumableKickstartLarge)
                {
                    return true;
                }
                break;
            case ShopItem.ItemID.ConsumableXPBoosterMedium:
                if (_newItem == ShopItem.ItemID.ConsumableXPBoosterLarge)
                {
                    return true;
                }
                break;
            case ShopItem.ItemID.ConsumableXPBoosterSmall:
                if (_newItem == ShopItem.ItemID.ConsumableXPBoosterMedium)
                {
                    return true;
                }
                if (_newItem == ShopItem.ItemID.ConsumableXPBoosterLarge)
                {
                    return true;
                }
                break;
        }
        return false;
    }
}

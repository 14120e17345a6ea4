/// <summary>
/// Holds one booster slot whose state is derived from its stored item and a start time, where
/// GameState.s_dtRefTime marks an item as not started. Update polls updateState every frame; when
/// the state changes, it refreshes the visuals and asks ItemBar to write all slots back to
/// GameState. A tap calls activate, which opens the item bar popup with this slot and two callbacks
/// that start the timer or refresh the state. While the slot is running, its family flag in
/// GameState is set, and available slots of the same family are shown as blocked.
/// </summary>
public class ItemBarSlot : MiBehaviour
{
    public enum State
    {
        empty = 0,
        available,
        running,
        blocked,
        done
    }

    State m_eCurrentState = State.empty;
    /// <summary>
    /// s_dtRefTime here means the item has not been started.
    /// </summary>
    System.DateTime m_dtStartTime = GameState.s_dtRefTime;
    System.TimeSpan m_tsTimeToFinishItem;
    ShopItem m_ShopItem;

    public UISprite m_uiSpriteThumbnail;
    public UIButton m_uiButton;
    public UISprite m_uiSpriteActive;
    public MiTweenScale m_tweenScale;

    /// <summary>
    /// Elapsed time since the start, updated only by updateState once the item has started.
    /// </summary>
    System.TimeSpan m_tsTimeRunning;
    public UISprite m_uiSpriteTimeRemaining;

    /// <summary>
    /// State snapshot taken at the start of Update to detect a change during that frame.
    /// </summary>
    State m_eTempState = State.empty;

    public ItemBarSlot.State eCurrentState
    {
        get
        {
            return m_eCurrentState;
        }
    }

    public ShopItem shopItem
    {
        get
        {
            return m_ShopItem;
        }
        // A null value keeps the previous duration; m_iDurationInMinutes 30 gives 00:30:00.
        set
        {
            m_ShopItem = value;
            if (m_ShopItem)
            {
                m_tsTimeToFinishItem = new System.TimeSpan(0, m_ShopItem.m_iDurationInMinutes, 0);
            }
        }
    }

    public System.DateTime dtStartTime
    {
        get
        {
            return m_dtStartTime;
        }
        set
        {
            m_dtStartTime = value;
        }
    }

    /// <summary>
    /// Duration minus the elapsed time as of the last updateState: 30 min minus 10 min gives 20
    /// min.
    /// </summary>
    public System.TimeSpan tsTimeRemaining
    {
        get
        {
            return m_tsTimeToFinishItem.Subtract(m_tsTimeRunning);
        }
    }

    /// <summary>
    /// Not started: available if an item is held, otherwise empty, which also turns blocked back
    /// into available, so checkIfBlocked must run after this. Started: done once the elapsed time
    /// reaches the duration, otherwise running.
    /// </summary>
    public void updateState(bool _bRefreshVisuals = false)
    {
        if (m_dtStartTime == GameState.s_dtRefTime)
        {
            if (m_ShopItem)
            {
                m_eCurrentState = State.available;
            }
            else
            {
                m_eCurrentState = State.empty;
            }

            if (_bRefreshVisuals)
            {
                refreshVisuals();
            }
            return;
        }

        m_tsTimeRunning = System.DateTime.UtcNow.Subtract(m_dtStartTime);

        // Expiry turns the family flag off; the item and start time remain until refreshVisuals
        // clears them, which Update triggers on the state change.
        if (m_tsTimeRunning >= m_tsTimeToFinishItem)
        {
            m_eCurrentState = State.done;
            MenuHandler.instance.m_uiSounds.boosterOver();
            activateItem(false);
            if (_bRefreshVisuals)
            {
                refreshVisuals();
            }
            return;
        }


        // Still within the duration, so the booster counts as running and its family flag is set
        // on each call.
        if (m_dtStartTime != GameState.s_dtRefTime)
        {
            m_eCurrentState = State.running;
            activateItem(true);
        }

        if (_bRefreshVisuals)
        {
            refreshVisuals();
        }
    }

    /// <summary>
    /// Only available slots are checked. A slot becomes blocked when another running slot holds an
    /// item of the same family, so a running Small XP booster blocks a slot holding Large XP.
    /// </summary>
    public void checkIfBlocked(ItemBarSlot[] _arSlots, bool _bRefreshVisuals = false)
    {
        if (m_eCurrentState != State.available)
        {
            if (_bRefreshVisuals)
            {
                refreshVisuals();
            }
            return;
        }

        for (int i = 0; i < _arSlots.Length; i++)
        {
            if (_arSlots[i].m_eCurrentState == State.running && _arSlots[i] != this)
            {
                if (_arSlots[i].bSameItemActive(m_ShopItem.m_eItemID))
                {
                    m_eCurrentState = State.blocked;
                }
            }
        }

        if (_bRefreshVisuals)
        {
            refreshVisuals();
        }
    }

    public void updateVisTimeRemaining()
    {
        if (m_dtStartTime != GameState.s_dtRefTime)
        {
            // Fraction of time left: 20 of 30 minutes remaining gives a fill of about 0.67.
            float fTimePercent = (float)(tsTimeRemaining.TotalMilliseconds / m_tsTimeToFinishItem.TotalMilliseconds);
            m_uiSpriteTimeRemaining.fillAmount = fTimePercent;
        }
        else
        {
            // Not started, so the remaining-time overlay is empty.
            m_uiSpriteTimeRemaining.fillAmount = 0f;
        }
    }

    private void refreshVisuals()
    {
        switch (m_eCurrentState)
        {
            // Empty and done both reset the slot; clearing the item and start time here is what
            // frees a finished slot, and the next updateState then reports empty.
            case State.empty:
            case State.done:

                m_ShopItem = null;
                m_dtStartTime = GameState.s_dtRefTime;
                m_uiButton.isEnabled = false;
                m_uiSpriteThumbnail.gameObject.SetActive(false);
                m_uiSpriteActive.gameObject.SetActive(false);

                // Stops the tween and restores the rotation and scale it may have changed.
                m_tweenScale.stop();
                m_transThis.rotation = UnityEngine.Quaternion.identity;
                m_transThis.localScale = UnityEngine.Vector3.one;

                break;
            case State.available:

                m_uiButton.isEnabled = true;
                m_uiSpriteThumbnail.gameObject.SetActive(true);
                m_uiSpriteThumbnail.spriteName = m_ShopItem.m_strThumbnail;
                m_uiSpriteThumbnail.color = m_ShopItem.m_colorThumbnailStandard;
                m_uiSpriteActive.gameObject.SetActive(false);
                
                if (m_tweenScale.eState == MiTween.State.off)
                {
                    m_tweenScale.play();
                }

                break;
            case State.blocked:
                
                m_uiButton.isEnabled = true;
                m_uiSpriteThumbnail.gameObject.SetActive(true);
                m_uiSpriteThumbnail.spriteName = m_ShopItem.m_strThumbnail;
                m_uiSpriteThumbnail.color = m_ShopItem.m_colorThumbnailStandard;
                m_uiSpriteActive.gameObject.SetActive(false);
                
                if (m_tweenScale.eState == MiTween.State.off)
                {
                    m_tweenScale.play();
                }
                break;
            case State.running:

                m_uiButton.isEnabled = true;
                m_uiSpriteThumbnail.gameObject.SetActive(true);
                m_uiSpriteThumbnail.spriteName = m_ShopItem.m_strThumbnail;
                m_uiSpriteThumbnail.color = m_ShopItem.m_colorThumbnailStandard;
                m_uiSpriteActive.gameObject.SetActive(true);

                if (m_tweenScale.eState == MiTween.State.off)
                {
                    m_tweenScale.play();
                }

                break;
        }
    }

    public void activate()
    {
        // While the booster tutorial is showing, this registers activate as the tutorial's
        // after-tutorial delegate and hides the tutorial instead of acting now.
        if(Tutorial.instance.teCurrent != null && Tutorial.instance.teCurrent.m_eTutText == LocaText.Str.tut_booster && Tutorial.instance.eState == Tutorial.State.on)
        {
            Tutorial.instance.teCurrent.m_delegateAfterTutorial = activate;
            Tutorial.instance.Hide();
            return;
        }

        // Only slots holding an item react; empty and done slots ignore taps.
        if (m_eCurrentState == State.available || m_eCurrentState == State.running || m_eCurrentState == State.blocked)
        {

            // Acts only when the main menu is active and no transition is under way; a tap while
            // the item bar popup is already open goes back instead.
            if (MenuHandler.instance.getMenuBaseByState(MenuHandler.State.MenuMain).CurrentMenuState == MenuBase.MenuState.Active
            && MenuHandler.CurrentState != MenuHandler.State.Transition)
            {
                if (MenuHandler.CurrentState != MenuHandler.State.MenuPopupItemBar)
                {
                    // Passes this slot plus callbackUpdate and overlayActivatedSlot to the popup,
                    // which decides when each of them runs.
                    MenuHandler.instance.m_menuPopupItemBar.showPopupSendBarrel(MenuHandler.State.MenuPopupItemBar, MenuBase.MenuTransition.Forward, MenuHandler.instance.m_menuMain, this, string.Empty, callbackUpdate, overlayActivatedSlot);
                }
                else
                {
                    MenuHandler.instance.m_menuPopupItemBar.onSelectBack();
                }
            }
        }
    }

    /// <summary>
    /// Starts the booster by stamping the current UTC time; refreshGameStateList then runs
    /// updateState, which sees the new start time, sets running and stores it in GameState before
    /// saving.
    /// </summary>
    private void overlayActivatedSlot()
    {
        m_dtStartTime = System.DateTime.UtcNow;
        MiSingleton<ItemBar>.instance.refreshGameStateList();

        if (GameState.Instance.m_bBoosterTutorial)
        {
            GameState.Instance.m_bBoosterTutorial = false;
            MenuHandler.instance.m_menuMain.refreshPlayerLevel();
        }

        MiSingleton<ParseCommunicator>.instance.activatedBooster(m_ShopItem.m_eItemID);

        MenuHandler.instance.m_uiSounds.boosterActivate();

        GameState.save(false);
    }

    /// <summary>
    /// Re-reads the state with visuals and syncs GameState, then ends the booster tutorial by
    /// clearing its flag and saving.
    /// </summary>
    private void callbackUpdate()
    {
        updateState(true);
        MiSingleton<ItemBar>.instance.refreshGameStateList();

        if (GameState.Instance.m_bBoosterTutorial)
        {
            GameState.Instance.m_bBoosterTutorial = false;
            GameState.save(false);
            MenuHandler.instance.m_menuMain.refreshPlayerLevel();
        }
    }

    void Update()
    {
        m_eTempState = m_eCurrentState;

        // Runs every frame so that expiry is noticed without any event; the heavier refresh and
        // GameState sync below run only when the state changed.
        updateState(false);

        updateVisTimeRemaining();

        if (m_eTempState != m_eCurrentState)
        {
            m_eTempState = m_eCurrentState;
            refreshVisuals();
            MiSingleton<ItemBar>.instance.refreshGameStateList();
        }
    }

    /// <summary>
    /// Compares families, not tiers, and only while this slot is running.
    /// </summary>
    public bool bSameItemActive(ShopItem.ItemID _itemID)
    {
        if (!m_ShopItem)
        {
            return false;
        }
        if (m_eCurrentState == State.running)
        {
            switch (_itemID)
            {
                case ShopItem.ItemID.ConsumableKickstartMedium:
                case ShopItem.ItemID.ConsumableKickstartLarge:
                case ShopItem.ItemID.ConsumableKickstartSmall:
                    if (m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableKickstartSmall || m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableKickstartMedium || m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableKickstartLarge)
                    {
                        return true;
                    }
                    break;
                case ShopItem.ItemID.ConsumableXPBoosterSmall:
                case ShopItem.ItemID.ConsumableXPBoosterMedium:
                case ShopItem.ItemID.ConsumableXPBoosterLarge:
                    if (m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableXPBoosterSmall || m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableXPBoosterMedium || m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableXPBoosterLarge)
                    {
                        return true;
                    }
                    break;
                case ShopItem.ItemID.ConsumableDropchanceSmall:
                case ShopItem.ItemID.ConsumableDropchanceMedium:
                case ShopItem.ItemID.ConsumableDropchanceLarge:
                    if (m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableDropchanceSmall || m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableDropchanceMedium || m_ShopItem.m_eItemID == ShopItem.ItemID.ConsumableDropchanceLarge)
                    {
                        return true;
                    }
                    break;
            }
        }
        return false;
    }

    private void activateItem(bool _bActive)
    {

        // Reads m_ShopItem without a null check and is called only from updateState's started
        // branches; tiers of a family share one GameState flag.
        switch (m_ShopItem.m_eItemID)
        {
            case ShopItem.ItemID.ConsumableKickstartMedium:
            case ShopItem.ItemID.ConsumableKickstartLarge:
            case ShopItem.ItemID.ConsumableKickstartSmall:
                GameState.Instance.m_bKickstartActive = _bActive;
                break;
            case ShopItem.ItemID.ConsumableXPBoosterSmall:
            case ShopItem.ItemID.ConsumableXPBoosterMedium:
            case ShopItem.ItemID.ConsumableXPBoosterLarge:
                GameState.Instance.m_bXPBoosterActive = _bActive;
                break;
            case ShopItem.ItemID.ConsumableDropchanceSmall:
            case ShopItem.ItemID.ConsumableDropchanceMedium:
            case ShopItem.ItemID.ConsumableDropchanceLarge:
                GameState.Instance.m_bDropChanceBoosterActive = _bActive;
                break;
        }
    }
}

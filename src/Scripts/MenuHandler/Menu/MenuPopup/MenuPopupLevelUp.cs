/*
 * Runs the level-up reward chest: it picks or restores a chest of shop items, makes the player tap
 * it several times in quick succession, then reveals its items one by one. enable persists the
 * chest in GameState before anything is shown, so it survives until onSelectOkay clears it.
 * clickChest counts taps against a reset timer. When enough taps land, a delayed call starts
 * visShopItem, which pops one item per step and is called again by each LevelUpItem when that item
 * has finished. When the list is empty the chest closes, and the popup closes through
 * chestIsClosed and onSelectOkay.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPopupLevelUp : MenuPopup
{
    #region inspector vars
    [SerializeField]
    public GameObject m_goItem;

    [SerializeField]
    public GameObject m_goScrollArea;

    #endregion

    #region privateVars

    /// <summary>
    /// Level-up items from an earlier showing; enable destroys all of them and clears the list
    /// before a new chest is shown.
    /// </summary>
    private List<LevelUpItem> m_lLevelUp = new List<LevelUpItem>();

    private ShopOffer m_BarrelShopOffer;

    private ShopItemHandler m_shopItemHandler;

    private LevelUpItem m_levelUpItem;

    [SerializeField]
    public float m_fStartSpawnDelay = 0.5f;

    private CoroLerp.delegateLerp m_CoroLerpBarrelLerp;
    #endregion

    // Chest things

    private Chest m_Chest;
    private CoroWait m_wcDelayObjectSpawn;

    public GameObject m_gobjParticleItemAppear;
    public MiCommand m_triggerOnShow;

    public ParticleSystem m_psChestSparkle;
    public Renderer[] m_arChestRenderer;
    private List<Material> m_lChestMats;
    /// <summary>
    /// A chest with at least this many items counts as rare: it gets a looping sparkle, tinted
    /// materials and the rare drop sound.
    /// </summary>
    private int m_iRareCount = 4;
    public float m_fRareAlphaValue = 0.5f;

    private Tutorial m_tutorial;
    public UIButton m_uiChestButton;

    /// <summary>
    /// Delays the open-chest tutorial hint. Each tap stops it, and a click-streak reset starts it
    /// again.
    /// </summary>
    private CoroWait m_cwWaitToShowTutorial = new CoroWait();
    public float m_fWaitBeforeTutorial = 1.0f;

    public ChestVis m_chestVis;
    
    private CoroWait.delegateCall m_coroWaitFin;
    private CoroWait m_wcResetClick;
    private CoroWait.delegateCall m_wcResetClickDelegate;
    public float m_fMaxTimeBetweenClicks = 1f;
    /// <summary>
    /// Taps needed to open the chest. Each gap between taps must stay under
    /// m_fMaxTimeBetweenClicks, or the count falls back to zero.
    /// </summary>
    public int m_iClicksNeeded = 10;

    private int m_iClickCount;

    public MiCommand m_cmdFirstClick;

    public GameObject m_gobjItemHolder;

    public float m_fWaitForNextItem = 1.5f;

	public Vector3 m_v3ParticleChestOffset;

    public MiCommand m_triggerChestIsClosed;

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();
        // The coroutine helpers and their delegates are created once here and reused on every
        // showing, so restarting a timer replaces the previous wait on the same helper.
        m_wcDelayObjectSpawn = new CoroWait();
        m_coroWaitFin = new CoroWait.delegateCall(chestOpen);
        m_wcResetClickDelegate = new CoroWait.delegateCall(resetClick);
        m_wcResetClick = new CoroWait();

        // Each chest renderer gets its own new Material, kept in m_lChestMats, so the alpha set in
        // enable changes only these renderers.
        m_lChestMats = new List<Material>();
        for (int i = 0; i < m_arChestRenderer.Length; ++i)
        {
            m_lChestMats.Add(new Material(m_arChestRenderer[i].material));
            m_arChestRenderer[i].material = m_lChestMats[m_lChestMats.Count - 1];
        }
    }

    protected override void enable()
    {
        base.enable();
        if (m_tutorial == null)
        {
            m_tutorial = Tutorial.instance;
        }

        // A new showing always starts the tap count at zero.
        m_iClickCount = 0;

        if (!m_shopItemHandler)
        {
            m_shopItemHandler = ShopItemHandler.instance;
        }

        // The chest cannot be tapped until onShowFinished enables it again.
        m_uiChestButton.isEnabled = false;

        for (int i = m_lLevelUp.Count - 1; i >= 0; --i)
        {
            NGUITools.Destroy(m_lLevelUp[i].gameObject);
        }
        m_lLevelUp.Clear();

        // An unopened chest saved earlier is reused; otherwise Reward rolls a new one. Saving
        // right away keeps the same chest if the popup is shown again before onSelectOkay clears
        // it.
        if (GameState.Instance.m_Chest != null)
        {
            m_Chest = GameState.Instance.m_Chest;
        }
        else
        {
            m_Chest = Reward.instance.reward();
        }
        GameState.Instance.m_Chest = m_Chest;
        GameState.save(false);

        // With m_iRareCount 4, a chest of 4 items sparkles and gets alpha m_fRareAlphaValue, while
        // a chest of 3 items stops the sparkle and gets alpha 0.
        if (m_Chest.m_lShopItem.Count >= m_iRareCount)
        {
            m_psChestSparkle.loop = true;
            m_psChestSparkle.Play();

            for (int i = 0; i < m_lChestMats.Count; ++i)
            {
                Color color = m_lChestMats[i].color;
                color.a = m_fRareAlphaValue;
                m_lChestMats[i].color = color;
            }
        }
        else
        {
            m_psChestSparkle.loop = false;
            m_psChestSparkle.Stop();

            for (int i = 0; i < m_lChestMats.Count; ++i)
            {
                Color color = m_lChestMats[i].color;
                color.a = 0.0f;
                m_lChestMats[i].color = color;
            }
        }

        Communicator.Instance.levelUp(m_Chest.m_lShopItem);

        // The front camera stays on while the popup is open; closed turns it off again.
        MenuHandler.instance.m_camFront.enabled = true;

        MenuHandler.instance.m_uiSounds.chestAppear();
    }

    protected override void onShowFinished()
    {
        base.onShowFinished();
        if (m_triggerOnShow)
        {
            m_triggerOnShow.trigger();
        }
        m_uiChestButton.isEnabled = true;

        // The tutorial hint appears only if no tap arrives within m_fWaitBeforeTutorial seconds.
        m_cwWaitToShowTutorial.start(this, showTutorial, m_fWaitBeforeTutorial);

        if (m_Chest.m_lShopItem.Count >= m_iRareCount)
        {
            MenuHandler.instance.m_uiSounds.chestDropRare();
        }
    }

    private void showTutorial()
    {
        Tutorial.instance.display(LocaText.Str.tut_openchest);
    }

    /// <summary>
    /// Called when the gap between taps ran out: the streak is lost, the click animation stops and
    /// the hint timer restarts.
    /// </summary>
    void resetClick()
    {
        m_iClickCount = 0;
        m_chestVis.stopClickAnimation();
        m_cwWaitToShowTutorial.start(this, showTutorial, m_fWaitBeforeTutorial);
    }

    #endregion

    #region public

    public void clickChest()
    {
        // The first-click command fires once per streak, including again after a reset.
        if (m_iClickCount == 0 && m_cmdFirstClick != null)
        {
            m_cmdFirstClick.trigger();
        }

        m_cwWaitToShowTutorial.stop();

        m_iClickCount++;
            
        // With 10 taps needed, taps 1 to 9 restart the reset timer and advance the click animation
        // with count and total. Tap 10 stops the timer, locks the button, opens the chest and
        // schedules chestOpen after m_fStartSpawnDelay.
        if (m_iClickCount < m_iClicksNeeded)
        {
            m_wcResetClick.start(this, m_wcResetClickDelegate, m_fMaxTimeBetweenClicks);
            m_chestVis.playClickAnimation(m_iClickCount, m_iClicksNeeded);
        }
        else
        {
            m_wcResetClick.stop();

            m_uiChestButton.isEnabled = false;
            m_chestVis.openChest();
            m_wcDelayObjectSpawn.start(this, m_coroWaitFin, m_fStartSpawnDelay);
        }
    }

    #endregion

    #region private

    private void chestOpen()
    {
        visShopItem();
    }

    /// <summary>
    /// Reveal loop: each call shows one item and gives itself to LevelUpItem.doItem as the done
    /// callback, so the next item appears only after the current one has finished.
    /// </summary>
    private void visShopItem()
    {
        if (m_Chest.m_lShopItem.Count <= 0)
        {
            // With nothing left the chest closes and the barrel menu is refreshed; chestIsClosed
            // runs when the close has finished.
            m_chestVis.closeChest(chestIsClosed);
            MenuHandler.instance.m_menuBarrel.refreshItemSelection();
        }
        else
        {
            m_chestVis.showItem();
            LevelUpItem levelUpItem = NGUITools.AddChild(m_gobjItemHolder.gameObject, m_goItem).GetComponent<LevelUpItem>();

            // Items are taken from the end of the chest's list and removed from it, which shrinks
            // the list until the loop ends.
            ShopItem shopItem = m_shopItemHandler.siGetShopItem(m_Chest.m_lShopItem[m_Chest.m_lShopItem.Count - 1]);
            m_Chest.m_lShopItem.RemoveAt(m_Chest.m_lShopItem.Count - 1);

			// An appear particle is spawned under the item holder at m_v3ParticleChestOffset with
			// unit scale.
			Transform transParticleAppear = ((GameObject)GameObject.Instantiate(m_gobjParticleItemAppear)).transform;
			transParticleAppear.parent = m_gobjItemHolder.transform;
			transParticleAppear.localPosition = m_v3ParticleChestOffset;
			transParticleAppear.localScale = Vector3.one;

            levelUpItem.doItem(visShopItem, shopItem, LevelUpItem.Mode.chestItem);
        }
    }

    public void chestIsClosed()
    {
        // If a closing command is set it runs instead, and onSelectOkay is not called from here.
        if (m_triggerChestIsClosed != null)
        {
            m_triggerChestIsClosed.trigger();
        }
        else
        {
            onSelectOkay();
        }
    }

    public void onSelectOkay()
    {
        // Clearing and saving the chest means the next enable rolls a new reward instead of
        // restoring this one.
        GameState.Instance.m_Chest = null;
        GameState.save(false);
        closePopup(closed);
    }

    private void closed()
    {
        MenuHandler.instance.m_camFront.enabled = false;
        MiSingleton<PlayerLevel>.instance.refreshPlayerLevel();
    }

    #endregion

}

/*
 * Builds a horizontal, scrollable row of area upgrade cards from the area levels in GameState,
 * fills in each card's price data and upgrade state, and animates newly gained areas as they
 * unlock. recreateUpgradeSelection runs the whole sequence: it destroys the old cards, creates new
 * ones, fills them, and then calls refreshUpgradeProgress. That step starts staggered unlock
 * coroutines that spring the scroll panel to each new area, and turns dragging back on after the
 * last one. Upgrade end times are stored in GameState as seconds since a fixed reference date, so
 * a running timer can be checked against the current time on a later refresh. buyUpgrade spends
 * currency, starts or completes an upgrade, and runs the progress step again.
 */
using UnityEngine;

public class MenuAreaUpgrade : MonoBehaviour
{
	/// <summary>
	/// Minimum number of cards built, even when fewer areas exist.
	/// </summary>
	private const int c_iUpgradesMin = 4;
	
	private static MenuAreaUpgrade s_instance;
	/// <summary>
	/// Returns the instance whose Awake ran last, or null before any Awake has run.
	/// </summary>
	public static MenuAreaUpgrade instance
	{
		get
		{ return s_instance; }
	}
	
	public AreaUpgradeOffer m_areaUpgradeOffer;
	public GameObject       m_goAreaUpgrade;
	public UIPanel          m_uiPanelScrollArea;
	private GameObject      m_goScrollArea;
	private Transform       m_transScrollArea;
	
	/// <summary>
	/// Speed passed to SpringPanel.Begin when the panel scrolls to an unlocked area.
	/// </summary>
	private float           m_fSpringSpeed = 4.0f;
	public GameObject       m_goAreaGrid;
	private UIGrid          m_uiGrid;
	public GameObject       m_goDragCollider;
    private Vector2         m_v2ClipOffsetDefault;
    private float           m_fScrollAreaWidth;
	private GameObject[]    m_arGoUpgrades;
	private bool            m_bStarted = false;
	
	/// <summary>
	/// Number of cards built: c_iUpgradesMin, or the area count plus one, so that a locked card
	/// follows the last area.
	/// </summary>
	private int     m_iCountAreas;
	private float   m_fAreaWidth;
	private Vector3 m_v3SpringPosition;
	private float   m_fSpringDistance;
	
	/// <summary>
	/// Seconds between successive unlock animations; it also scales the delay before dragging is
	/// turned back on.
	/// </summary>
	private float   m_fFadeTime = .75f;
	
	/// <summary>
	/// Number of unlock coroutines started by the latest refreshUpgradeProgress;
	/// activateDragDealayed uses it to wait until all of them have run.
	/// </summary>
	private int     m_iUnlockCounter;
	
	/// <summary>
	/// Zero point for the stored upgrade end times; changing it shifts every saved timer.
	/// </summary>
	private System.DateTime m_dateTimeReference = new System.DateTime(2013, 11, 1);
	
	private System.Collections.Generic.List<AreaUpgradeObject> m_listAreaUpgradeObjects = new System.Collections.Generic.List<AreaUpgradeObject>();
	
	
	void Awake()
	{
		s_instance = this;
		
		m_uiGrid = m_goAreaGrid.GetComponent<UIGrid>();
		m_goScrollArea = m_uiPanelScrollArea.cachedGameObject;
		m_transScrollArea = m_uiPanelScrollArea.cachedTransform;
		
		// The cell width is the scroll step per area that unlockArea uses.
		m_fAreaWidth = m_uiGrid.cellWidth;
	}
	
	void Start()
	{
        // These values are captured in Start so createUpgradeSelection can reset the scroll panel
        // later; m_bStarted tells it whether they exist yet.
        m_v2ClipOffsetDefault       = m_uiPanelScrollArea.clipOffset;
        m_fScrollAreaWidth          = m_uiPanelScrollArea.finalClipRegion.z;
        
        m_bStarted = true;
	}
	
	public void recreateUpgradeSelection()
	{
		if(this.m_arGoUpgrades != null)
		{
			for(int i = 0; i < this.m_arGoUpgrades.Length; ++i)
			{
				Destroy(this.m_arGoUpgrades[i]);
			}
		}
		
		createUpgradeSelection();
		refreshUpgradeSelection();
		refreshUpgradeProgress();
	}
	
	private void createUpgradeSelection()
	{
		this.m_listAreaUpgradeObjects.Clear();
		
		// Example: 2 areas give 4 cards (the minimum), 4 areas give 5 cards and 6 areas give 7,
		// the extra card being the next locked area.
		this.m_iCountAreas = GameState.Instance.m_listIAreas.Count < c_iUpgradesMin ? c_iUpgradesMin : GameState.Instance.m_listIAreas.Count + 1;
		this.m_arGoUpgrades = new GameObject[this.m_iCountAreas];
		
		for(int i = 0; i < this.m_iCountAreas; ++i)
		{
			GameObject goAreaUpgrade = NGUITools.AddChild(this.m_goAreaGrid, this.m_goAreaUpgrade);
			this.m_arGoUpgrades[i] = goAreaUpgrade;
			
			// For example, i = 0 gives "01AreaUpgrade" and i = 9 gives "10AreaUpgrade".
			goAreaUpgrade.name = (i + 1).ToString("00") + "AreaUpgrade";
			
			m_listAreaUpgradeObjects.Add(goAreaUpgrade.GetComponent<AreaUpgradeObject>());
		}
		
		m_uiGrid.Reposition();
		m_uiGrid.repositionNow = true;
		
		// Dragging stays off until activateDragDealayed turns it on again after the unlock
		// animations.
		this.m_goDragCollider.SetActive(false);
		
		if(m_bStarted)
		{
			m_transScrollArea.localPosition = Vector3.zero;
			m_uiPanelScrollArea.clipOffset = m_v2ClipOffsetDefault;
		}
		else
		{
			// Before Start has run, the panel is not reset; the grid is laid out again one frame
			// later instead.
			StartCoroutine(repositionDelayed());
		}
	}
	
	private System.Collections.IEnumerator repositionDelayed()
	{
		yield return null;
		
		m_uiGrid.Reposition();
	}
	
	private void refreshUpgradeSelection()
	{
		for(int i = 0; i < this.m_iCountAreas; ++i)
		{
			AreaUpgradeObject areaUpgradeObject = m_listAreaUpgradeObjects[i];
			
			// Cards beyond the area count keep their AreaUpgrade data untouched and only get a
			// texture and a state.
			if(i < GameState.Instance.m_listIAreas.Count)
			{
				AreaUpgrade areaUpgrade = areaUpgradeObject.m_areaUpgrade;
				
				areaUpgrade.m_iUpgradeID = i;
				areaUpgrade.m_strName    = "Area " + (i + 1);
				areaUpgrade.m_iLevel     = GameState.Instance.m_listIAreas[i];
				
				// Areas beyond the offer's configured entries reuse the last entry; with 3
				// entries, area index 5 uses entry 2.
				int iSaveIndex = i < this.m_areaUpgradeOffer.m_arAreaUpgrades.Length ? i : this.m_areaUpgradeOffer.m_arAreaUpgrades.Length - 1;
				
				areaUpgrade.m_arIPricePearls  = this.m_areaUpgradeOffer.m_arAreaUpgrades[iSaveIndex].m_arIPricePearls;
				areaUpgrade.m_arIPricePremium = this.m_areaUpgradeOffer.m_arAreaUpgrades[iSaveIndex].m_arIPricePremium;
				areaUpgrade.m_arIUpgradeTime  = this.m_areaUpgradeOffer.m_arAreaUpgrades[iSaveIndex].m_arIUpgradeTime;
				
				areaUpgrade.fMultiplier       = m_areaUpgradeOffer.m_fMultiplier;
			}
			
			areaUpgradeObject.refreshAreaTexture();
			
			// Adds at most one timer and one flag per pass while these lists are shorter than the
			// area list, so they catch up over the loop.
			if(GameState.Instance.m_listDUpgradingTotalSeconds.Count < GameState.Instance.m_listIAreas.Count)
			{
				GameState.Instance.m_listDUpgradingTotalSeconds.Add(0);
				GameState.Instance.m_listBIsUpgrading.Add(false);
			}
			
			// m_iCountAreasTemp is the area count recorded at the last progress refresh. Cards
			// below it are known areas, the card at that index is the next locked one, and cards
			// after it stay locked.
			if(i < GameState.Instance.m_iCountAreasTemp)
			{
				// A stored end time still in the future means the upgrade is running; a passed end
				// time with the upgrading flag still set is completed here.
				if(dGetTotalSeconds(System.DateTime.Now) < GameState.Instance.m_listDUpgradingTotalSeconds[i])
				{
					areaUpgradeObject.CurrentUpgradeState = AreaUpgradeObject.UpgradeState.upgrading;
				}
				else if(GameState.Instance.m_listBIsUpgrading[i])
				{
					areaUpgradeObject.finishUpgrading();
				}
				else
				{
					areaUpgradeObject.CurrentUpgradeState = AreaUpgradeObject.UpgradeState.unlocked;
				}
			}
			else if(i == GameState.Instance.m_iCountAreasTemp)
			{
				areaUpgradeObject.CurrentUpgradeState = AreaUpgradeObject.UpgradeState.lockedStart;
			}
			else
			{
				areaUpgradeObject.CurrentUpgradeState = AreaUpgradeObject.UpgradeState.lockedLoop;
			}
		}
	}
	
	public void refreshUpgradeProgress()
	{
		m_iUnlockCounter = 0;
		
		// Every area index at or above the recorded count is new and gets its own delayed unlock.
		// Going from 2 to 4 areas, index 2 unlocks after one fade time and index 3 after two.
		for(int i = 0; i < GameState.Instance.m_listIAreas.Count; ++i)
		{
			if(i >= GameState.Instance.m_iCountAreasTemp)
			{
				m_iUnlockCounter++;
				StartCoroutine(this.unlockArea(i, m_iUnlockCounter));
			}
		}
		
		StartCoroutine(activateDragDealayed());
		
		// Recording the new count before saving means each newly gained area plays its unlock
		// animation only once.
		GameState.Instance.m_iCountAreasTemp = GameState.Instance.m_listIAreas.Count;
		
		GameState.save(false);
	}
	
	private System.Collections.IEnumerator unlockArea(int In_iAreaNumber, int In_iUnlockCounter)
	{
		yield return new WaitForSeconds(this.m_fFadeTime * In_iUnlockCounter);
		
		// Scrolls so that the card before the unlocked one sits at the left edge, clamped between
		// 0 and the leftmost offset that still fills the view. For area 3 with cell width 200,
		// view width 600 and 6 cards, -400 lies within [-600, 0].
		this.m_fSpringDistance = Mathf.Clamp(-this.m_fAreaWidth * (In_iAreaNumber - 1), m_fScrollAreaWidth - m_fAreaWidth * m_iCountAreas, 0);
		m_v3SpringPosition.x = this.m_fSpringDistance;
		
		SpringPanel.Begin(this.m_goScrollArea, this.m_v3SpringPosition, this.m_fSpringSpeed);
		
		this.m_listAreaUpgradeObjects[In_iAreaNumber].unlockUpgrade();
		// Also connects the following card; there is always one, because createUpgradeSelection
		// builds more cards than there are areas.
		this.m_listAreaUpgradeObjects[In_iAreaNumber + 1].connectUpgrade();
	}
	
	private System.Collections.IEnumerator activateDragDealayed()
	{
		// Waits one fade step longer than the last unlock, so dragging returns only after every
		// spring has started.
		yield return new WaitForSeconds(m_fFadeTime * (this.m_iUnlockCounter + 1));
		
		this.m_goDragCollider.SetActive(true);
	}
	
	/// <summary>
	/// Seconds elapsed since m_dateTimeReference; the result is negative for earlier times.
	/// </summary>
	public double dGetTotalSeconds(System.DateTime _dateTime)
	{
		return (_dateTime - m_dateTimeReference).TotalSeconds;
	}
	
	public void buyUpgrade(AreaUpgradeObject _areaUpgradeObject, bool _bWithPremium = false)
	{
		AreaUpgrade areaUpgrade = _areaUpgradeObject.m_areaUpgrade;
		
		// A premium purchase completes at once. A pearl purchase stores an end time of now plus
		// the upgrade time and sets the upgrading flag, so refreshUpgradeSelection can complete it
		// later.
		if(_bWithPremium)
		{
			GameState.Instance.m_iPremium -= areaUpgrade.iGetPricePremium();
			MenuHandler.instance.m_menuMain.refreshPremium();
			
			_areaUpgradeObject.finishUpgrading();
		}
		else
		{
			GameState.Instance.m_iPearls -= areaUpgrade.iGetPricePearls();
			
			GameState.Instance.m_listDUpgradingTotalSeconds[areaUpgrade.m_iUpgradeID] = dGetTotalSeconds(System.DateTime.Now) + areaUpgrade.iGetUpgradeTime();
			
			GameState.Instance.m_listBIsUpgrading[areaUpgrade.m_iUpgradeID] = true;
			
			_areaUpgradeObject.startUpgrading();
		}
		
		areaUpgrade.m_iLevel = GameState.Instance.m_listIAreas[areaUpgrade.m_iUpgradeID];
		MenuHandler.instance.m_menuPopupUpgradeBuy.refreshPopup();

		// Runs the progress step again, which animates any newly added area and saves the state.
		refreshUpgradeProgress();
	}
}

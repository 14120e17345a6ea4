/*
 * Drives the world-map view of one area upgrade. It switches fog, unlocked and upgrading overlays
 * with alpha tweens, fills the price and level labels from its AreaUpgrade, and counts down to an
 * upgrade end time stored in GameState. When that time is reached, finishUpgrading raises the
 * level here and in GameState, saves, cross-fades the area texture and fades the upgrading overlay
 * out. The CurrentUpgradeState setter snaps the overlays into place, while unlockUpgrade,
 * connectUpgrade and startUpgrading write the state field directly and animate.
 */
using UnityEngine;
using System.Collections;

public class AreaUpgradeObject : MonoBehaviour {

	public enum UpgradeState { lockedStart, lockedLoop, unlocked, upgrading }

	private const string c_strFolderAreas = "areas/";
	private const string c_strAreaForest = "worldmap_forest_generic_01";
	private const string c_strAreaForestTemple = "worldmap_forest_unique_temple";



	/// <summary>
	/// Set from outside rather than in the Inspector; refreshUpgrade, refreshAreaTexture and the
	/// countdown all read it, so it must be assigned before any of them runs.
	/// </summary>
	[HideInInspector]public AreaUpgrade m_areaUpgrade;

	public UILabel m_uiLabelAreaName;
	public UILabel m_uiLabelCountUpgrade;
	public UILabel m_uiLabelUpgradeTime;
	public ProgressBar m_pbUpgradeTime;

	public UILabel m_uiLabelFriends;
	public UILabel m_uiLabelPremium;
	public UILabel m_uiLabelPearls;

   public UITexture m_uiTextureArea;
	public UITexture m_uiTextureAreaTemp;
	private GameObject m_goAreaTemp;
	
	public TweenAlpha m_tweenAlphaArea;
	public TweenAlpha m_tweenAlphaAreaTemp;
	private Texture m_texLoadArea;
	
   public GameObject m_goFogStart;
   public GameObject m_goFogLoop;
   public GameObject m_goUnlocked;
   public GameObject m_goUpgrading;

   public TweenAlpha m_tweenAlphaFogStart;
   public TweenAlpha m_tweenAlphaFogLoop;
   public TweenAlpha m_tweenAlphaUnlocked;
	public TweenAlpha m_tweenAlphaUpgrading;

   private UpgradeState m_eCurrentUpgradeState;

   public UpgradeState CurrentUpgradeState {
		get {
			return m_eCurrentUpgradeState;
		}

		set {
			// Snaps to the new state with no fade: each case shows exactly one overlay, and the
			// locked cases switch off their fog tween component. The unlocked and upgrading cases
			// refresh the labels, and upgrading also starts the countdown.
			switch (value) {
				case UpgradeState.lockedStart:
					m_goFogStart.SetActive (true);
					m_goFogLoop.SetActive (false);
					m_goUnlocked.SetActive (false);
               m_goUpgrading.SetActive (false);
					m_tweenAlphaFogStart.enabled = false;
					break;
				case UpgradeState.lockedLoop:
					m_goFogStart.SetActive (false);
					m_goFogLoop.SetActive (true);
					m_goUnlocked.SetActive (false);
               m_goUpgrading.SetActive (false);
					m_tweenAlphaFogLoop.enabled = false;
					break;
				case UpgradeState.unlocked:
					m_goFogStart.SetActive (false);
					m_goFogLoop.SetActive (false);
					m_goUnlocked.SetActive (true);
               m_goUpgrading.SetActive (false);
               refreshUpgrade ();
					break;
				case UpgradeState.upgrading:
					m_goUnlocked.SetActive (false);
					m_goFogStart.SetActive (false);
					m_goFogLoop.SetActive (false);
					m_goUpgrading.SetActive (true);
					refreshUpgrade ();
					StartCoroutine (countDownUpgradeTime ());
					break;
			}

			m_eCurrentUpgradeState = value;
		}
   }

	private void Awake()
	{
		m_goAreaTemp = m_uiTextureAreaTemp.cachedGameObject;
		m_goAreaTemp.SetActive(false);
	}

	private void OnDisable()
	{
		if (m_texLoadArea != null)
		{
			Resources.UnloadAsset(m_texLoadArea);
		}
	}



	public void refreshAreaTexture()
	{
		// Switches only above level 0 and only when the main texture is not already the loaded
		// one; every such level loads the same temple texture and first unloads the previous load.
		if (m_areaUpgrade.m_iLevel > 0 && m_uiTextureArea.mainTexture != m_texLoadArea)
		{
			if (m_texLoadArea != null)
			{
				Resources.UnloadAsset(m_texLoadArea);
			}
			m_texLoadArea = Resources.Load(c_strFolderAreas + c_strAreaForestTemple) as Texture;
			if (m_texLoadArea != null)
			{
				StartCoroutine(switchAreasCoro(m_texLoadArea));
			}
			else
			{
				Debug.LogWarning("Texture is missing: Resources/areas/worldmap_forest_unique_temple");
			}
		}
	}

	private IEnumerator switchAreasCoro(Texture _texArea)
	{
		// Plays both alpha tweens forward with the temporary image shown; after the main tween's
		// duration the temporary image takes the new texture and is hidden, so it already matches
		// for the next switch.
		m_uiTextureArea.mainTexture = _texArea;
		m_tweenAlphaArea.PlayForward();
		m_goAreaTemp.SetActive(true);
		m_tweenAlphaAreaTemp.PlayForward();
		yield return new WaitForSeconds(m_tweenAlphaArea.duration);
		m_uiTextureAreaTemp.mainTexture = _texArea;
		m_goAreaTemp.SetActive(false);
	}

   public void refreshUpgrade() {
      m_uiLabelAreaName.text = m_areaUpgrade.m_strName;
      m_uiLabelPearls.text = m_areaUpgrade.iGetPricePearls().ToString();
      m_uiLabelPremium.text = m_areaUpgrade.iGetPricePremium().ToString();
      // Shows the level the next upgrade reaches, e.g. level 2 shows 3; the text is green when
      // GameState's pearls cover the pearl price and red otherwise.
      m_uiLabelCountUpgrade.text = (m_areaUpgrade.m_iLevel + 1).ToString();
      if (m_areaUpgrade.iGetPricePearls() <= GameState.Instance.m_iPearls)
         m_uiLabelCountUpgrade.color = Color.green;
      else
         m_uiLabelCountUpgrade.color = Color.red;
   }

	public void unlockUpgrade() {
		// Writing the field directly skips the setter's snapping, so the unlocked overlay and the
		// start fog can fade in through their tweens.
		m_eCurrentUpgradeState = UpgradeState.unlocked;
		refreshUpgrade();

      m_goUnlocked.SetActive (true);
	   m_goFogStart.SetActive (true);
      m_tweenAlphaUnlocked.PlayForward ();
	   m_tweenAlphaFogStart.PlayForward ();
	}

	public void connectUpgrade() {
		m_eCurrentUpgradeState = UpgradeState.lockedStart;

	   m_goFogStart.SetActive (true);
	   m_goFogLoop.SetActive (true);
	   m_tweenAlphaFogLoop.PlayForward ();
	   m_tweenAlphaFogStart.PlayReverse ();
	}

   public void startUpgrading() {
		m_eCurrentUpgradeState = UpgradeState.upgrading;

		m_goUnlocked.SetActive(true);
		m_goUpgrading.SetActive(true);
		m_tweenAlphaUnlocked.PlayReverse();
		m_tweenAlphaUpgrading.PlayForward();

		StartCoroutine(countDownUpgradeTime());
	}

	private IEnumerator countDownUpgradeTime() {

		// Progress is 1 minus the remaining time over the full upgrade time at the current level;
		// e.g. an end at 1000 s, now at 970 s and an upgrade time of 120 give 1 - 30/120 = 0.75
		// and a label of 30. If the end time has already passed, the loop is skipped and the
		// upgrade finishes at once.
		double totalSecondsNow = MenuAreaUpgrade.instance.dGetTotalSeconds(System.DateTime.Now);
		double dUpgradingTotalSeconds = GameState.Instance.m_listDUpgradingTotalSeconds[m_areaUpgrade.m_iUpgradeID];
		float  fValue = 1.0f - (float)((dUpgradingTotalSeconds - totalSecondsNow) / m_areaUpgrade.iGetUpgradeTime());

		m_pbUpgradeTime.updateProgress(fValue);
		m_uiLabelUpgradeTime.text = Mathf.CeilToInt((float)(dUpgradingTotalSeconds-totalSecondsNow)).ToString();
		while (totalSecondsNow < dUpgradingTotalSeconds) {
			yield return null;
			m_uiLabelUpgradeTime.text = Mathf.CeilToInt((float)(dUpgradingTotalSeconds-totalSecondsNow)).ToString();
			fValue = 1.0f - (float)((dUpgradingTotalSeconds - totalSecondsNow) / m_areaUpgrade.iGetUpgradeTime());
			m_pbUpgradeTime.updateProgress(fValue);
			totalSecondsNow = MenuAreaUpgrade.instance.dGetTotalSeconds(System.DateTime.Now);
		}

		finishUpgrading();
	}

	public void finishUpgrading() {
		// Stops the countdown and any running area cross-fade before the level changes, because
		// this public method can also be called while the countdown is still running.
		StopAllCoroutines();
		m_eCurrentUpgradeState = UpgradeState.unlocked;
		// The level is raised both here and in GameState's list at m_iUpgradeID, and the save
		// happens before the refresh, so the labels and prices show the new level.
		m_areaUpgrade.m_iLevel++;

		GameState.Instance.m_listIAreas[m_areaUpgrade.m_iUpgradeID]++;
		GameState.Instance.m_listDUpgradingTotalSeconds[m_areaUpgrade.m_iUpgradeID] = 0;
		GameState.Instance.m_listBIsUpgrading[m_areaUpgrade.m_iUpgradeID] = false;
		GameState.save();
		if (MenuHandler.CurrentState == MenuHandler.State.MenuPopupSkipTime)
			MenuHandler.instance.m_menuPopupSkipTime.closePopup();

		refreshAreaTexture();
		refreshUpgrade();

      m_goUnlocked.SetActive (true);
      m_tweenAlphaUnlocked.PlayForward ();
		// The upgrading overlay fades only if it is visible; hideUpgrading deactivates it after
		// the tween duration in either case.
		if (m_goUpgrading.activeInHierarchy)
			m_tweenAlphaUpgrading.PlayReverse ();
		StartCoroutine(hideUpgrading());
	}

	private IEnumerator hideUpgrading() {
		yield return new WaitForSeconds(m_tweenAlphaUpgrading.duration);
		m_goUpgrading.SetActive(false);
	}

	public void onSelectUpgrade() {
		// The buy popup opens only while the area is unlocked.
		if (m_eCurrentUpgradeState == UpgradeState.unlocked)
         MenuHandler.instance.m_menuPopupUpgradeBuy.showPopupUpgrade (MenuHandler.State.MenuPopupUpgradeBuy, MenuBase.MenuTransition.Forward, MenuHandler.instance.m_menuMain, this, "Upgrade this Area?");
   }

	public void onSelectSkipTime() {
		// The skip-time popup opens only while an upgrade is counting down.
		if (m_eCurrentUpgradeState == UpgradeState.upgrading)
         MenuHandler.instance.m_menuPopupSkipTime.showPopupUpgrade (MenuHandler.State.MenuPopupSkipTime, MenuBase.MenuTransition.Forward, MenuHandler.instance.m_menuMain, this, string.Empty);
   }
}

/*
 * Runs the game's tutorial popups from one component that survives scene loads. A caller names a
 * tutorial by string or LocaText key. DisplayTut checks its prerequisites and skip rules, then
 * pauses game time, opens the tutorial popup, marks the tutorial seen, disables the listed buttons
 * and adds a per-tutorial highlight. Update closes the tutorial on a click once the minimum
 * display time has passed. Hide undoes the pause, the buttons and the highlights, and the popup's
 * close callback sets the state back to off and runs the after-tutorial delegate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last Tutorial to wake is the one returned by instance.
	/// </summary>
	static private Tutorial s_instance;

	/// <summary>
	/// on while a tutorial is showing, transition from Hide until the popup finishes closing, off
	/// otherwise; Update reacts only in on.
	/// </summary>
	public enum State
	{
		on,
		off,
		transition,
	};

	public bool m_bTutorialOn = true;
	public bool m_bShowTutorialAnytime;
	/// <summary>
	/// True until the CoroWait timer fires allowCloseTut; while it is true, clicks in Update cannot
	/// close the tutorial.
	/// </summary>
	private bool m_bMinDisplayTime;
	public List<TutorialElement> m_Tutorials = new List<TutorialElement>();
	private State m_eState = State.off;
	private TutorialElement m_teCurrent = null;
	public Transform m_transOverlay;

	private Transform m_transOldParent;
	private CoroWait m_cwDisplayTime;
	/// <summary>
	/// Created once in Awake so every display reuses the same timer callback.
	/// </summary>
	private CoroWait.delegateCall m_dAllowCloseTut;
	/// <summary>
	/// Front camera's enabled state before a tutorial forced it on; displayingTutorialFalse
	/// restores it.
	/// </summary>
	bool m_bCamFrontBeforeTut;

	public static Tutorial instance
	{
		get
		{
			return s_instance;
		}
	}

	public State eState
	{
		get
		{
			return m_eState;
		}
	}

	public TutorialElement teCurrent
	{
		get
		{
			return m_teCurrent;
		}
	}

	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(this.gameObject);

		m_cwDisplayTime = new CoroWait();
		m_dAllowCloseTut = new CoroWait.delegateCall(allowCloseTut);
	}


	void Start()
	{
		// Start runs after every Awake in the scene, so the GameState list is read only after
		// those calls.
		LoadTutorialStatus();
	}

	/// <summary>
	/// Inspector test: clears all seen state, then after 2 seconds shows a random tutorial every
	/// 0.1 seconds without marking it seen, so every tutorial stays eligible.
	/// </summary>
	[ContextMenu("TUTSPAM")]
	public void TUTSPAM()
	{
		ResetTutorial();
		InvokeRepeating("Displaytest", 2, 0.1f);
	}

	[ContextMenu("DisplayTest")]
	public void Displaytest()
	{
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Count-1.
		DisplayTut(m_Tutorials[UnityEngine.Random.Range(0, m_Tutorials.Count)], false);
	}

	/// <summary>
	/// One queued follow-up: the element to show and the mark-as-seen flag to pass to DisplayTut.
	/// </summary>
	[System.Serializable]
	private struct ChainedTutorial
	{
		public TutorialElement m_Tutele;
		public bool m_bMarkAsSeen;
	}

	/// <summary>
	/// Consumed from index 0 by displayingTutorialFalse; while the queue is not empty, Hide does
	/// not close the popup.
	/// </summary>
	private  List<ChainedTutorial> m_ChainedTutorials = new List<ChainedTutorial>();

	/// <summary>
	/// Looks up the element by m_sName and shows it; returns true only if it was displayed,
	/// otherwise the cancel delegate runs.
	/// </summary>
	public bool Display(string _sTutorialName, bool _bMarkAsSeen = true, TutorialElement.delegateAfterTutorial _delegateAfterTutorial = null, Action _actionOnShow = null, TutorialElement.delegateAfterTutorial _delegateTutorialCancel = null)
	{
		return DisplayTut(GetTutorial(_sTutorialName), _bMarkAsSeen, false, _delegateAfterTutorial, _actionOnShow, _delegateTutorialCancel);
	}

	/// <summary>
	/// Same as Display, but the lookup uses the LocaText key stored in m_eTutText.
	/// </summary>
	public bool display(LocaText.Str _eTut, bool _bMarkAsSeen = true, TutorialElement.delegateAfterTutorial _delegateAfterTutorial = null, Action _actionOnShow = null, TutorialElement.delegateAfterTutorial _delegateTutorialCancel = null)
	{
		return DisplayTut(GetTutorial(_eTut), _bMarkAsSeen, false, _delegateAfterTutorial, _actionOnShow, _delegateTutorialCancel);
	}

	/// <summary>
	/// Linear search that returns the first match, so later elements with the same name are never
	/// found; a miss logs an error and returns null.
	/// </summary>
	public TutorialElement GetTutorial(string _sTutorialName)
	{
		for (int i = 0; i < m_Tutorials.Count; ++i)
		{
			if (m_Tutorials[i].m_sName == _sTutorialName)
			{
				return m_Tutorials[i];
			}
		}
		Debug.LogError("NOTFOUND Tut name " + _sTutorialName + " FAILED!");
		return null;
	}

	/// <summary>
	/// Unlike the other overloads, a miss returns null without logging.
	/// </summary>
	public TutorialElement GetTutorial(LocaText.Str _strLoca)
	{
		for (int i = 0; i < m_Tutorials.Count; ++i)
		{
			if (m_Tutorials[i].m_eTutText == _strLoca)
			{
				return m_Tutorials[i];
			}
		}
		return null;
	}

	public TutorialElement GetTutorial(int _iTutorialID)
	{
		for (int i = 0; i < m_Tutorials.Count; ++i)
		{
			if (m_Tutorials[i].m_iID == _iTutorialID)
			{
				return m_Tutorials[i];
			}
		}
		Debug.LogError("NOTFOUND Tut ID " + _iTutorialID + " FAILED!");
		return null;
	}

	/// <summary>
	/// The delegates are stored on the element before any check, so the cancel delegate given here
	/// is the one run when the tutorial is not shown.
	/// </summary>
	private bool DisplayTut(TutorialElement _tutele, bool _bMarkAsSeen, bool _bChained = false, TutorialElement.delegateAfterTutorial _delegateAfterTutorial = null, Action _actionOnShow = null, TutorialElement.delegateAfterTutorial _delegateAfterTutorialCancel = null)
	{
		_tutele.m_delegateAfterTutorial = _delegateAfterTutorial;
		_tutele.m_delegateAfterTutorialCancel = _delegateAfterTutorialCancel;

		// Every dependent tutorial must be seen first. The test then reads as ((tutorials on or
		// not skippable) and not seen) or show-anytime: with m_bTutorialOn false, bCanNotBeSkipped
		// true and m_bSeen false it shows; once m_bSeen is true it shows only if bShowAnytime is
		// set.
		if (bCheckIfDependentTutsAreShown(_tutele) == true)
		{
			//Check if Tutorials are enabled to display it or force dispay it!
			if( ( m_bTutorialOn || _tutele.bCanNotBeSkipped ) && !_tutele.m_bSeen || _tutele.bShowAnytime)
			{
				m_teCurrent = _tutele;

				// The timer counts real time that ignores pause, because game time is paused
				// below; with the default 1.0 seconds, clicks in the first second are ignored.
				if( m_teCurrent.m_fMinDisplayTime > 0.0f)
				{
					m_bMinDisplayTime = true;
					m_cwDisplayTime.start(this, m_dAllowCloseTut, m_teCurrent.m_fMinDisplayTime, MiTime.TimeMode.realDeltaTimeNoPause);
				}
				else
				{
					m_bMinDisplayTime = false;
				}

				m_eState = State.on;
				// The state becomes on even when the menu is mid-transition and no popup is opened
				// here.
				if( MenuHandler.CurrentState != MenuHandler.State.Transition)
				{
				MenuHandler.instance.m_menuPopupTutorial.showTutorialPopup(MenuHandler.State.MenuPopupDailyReward, MenuBase.MenuTransition.Forward, MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState), 
					                                                           m_teCurrent.m_Anchor, LocaText.getText(m_teCurrent.m_eTutText), null, null, _actionOnShow, m_teCurrent);
				}
				// Seen is recorded on the element and added once to the GameState list that
				// LoadTutorialStatus reads back.
				if( _bMarkAsSeen)
				{
					m_teCurrent.m_bSeen = true;
					if( !GameState.Instance.m_listTutorials.Contains(m_teCurrent.m_eTutText))
						GameState.Instance.m_listTutorials.Add(m_teCurrent.m_eTutText);
				}

				// Game time stays paused until Hide.
				MiTime.instance.bPaused = true;

				// Hide re-enables these buttons from m_teCurrent's own array.
				for (int i = 0; i < _tutele.m_arButtonDeactivate.Length; i++)
					_tutele.m_arButtonDeactivate[i].isEnabled = false;

				// Moves m_arTransHighlight under the overlay; highlight(false) in Hide puts them
				// back.
				_tutele.highlight(true, m_transOverlay);

				// The front camera is forced on for the popup, and its old state is kept for
				// displayingTutorialFalse.
				m_bCamFrontBeforeTut = MenuHandler.instance.m_camFront.enabled;
				MenuHandler.instance.m_camFront.enabled = true;

				customShow(_tutele);				

				return true;
			}
		}
		// Reached when prerequisites or skip rules block the display.
		if( _tutele.m_delegateAfterTutorialCancel != null)
		{
			_tutele.m_delegateAfterTutorialCancel();
		}
		return false;
	}

	/// <summary>
	/// Rewrites only the GameState list; the elements' m_bSeen flags change only when
	/// LoadTutorialStatus next runs.
	/// </summary>
	public void setAllTutsToSeen()
	{
		GameState.Instance.m_listTutorials.Clear();
		for(int i = 0; i < m_Tutorials.Count;++i)
		{
			GameState.Instance.m_listTutorials.Add(m_Tutorials[i].m_eTutText);
		}
	}

	/// <summary>
	/// Returns true for an empty dependency list; otherwise returns false at the first dependency
	/// whose element is not yet seen.
	/// </summary>
	public bool bCheckIfDependentTutsAreShown(TutorialElement _tutele)
	{
		if(_tutele.m_lDependentTutorials.Length <= 0)
		{
			return true;
		}
		else
		{
			for(int i = 0; i < _tutele.m_lDependentTutorials.Length;i++)
			{
				if(!GetTutorial(_tutele.m_lDependentTutorials[i]).m_bSeen)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Works on m_teCurrent, so a tutorial must have been displayed first; undoes what DisplayTut
	/// set up.
	/// </summary>
	public void Hide()
	{
		MiTime.instance.bPaused = false;

		// The report is sent only when the ParseCommunicator singleton exists.
		if(MiSingleton<ParseCommunicator>.instance)
		{
			MiSingleton<ParseCommunicator>.instance.tutorial(m_teCurrent.m_eTutText);
		}

		// transition stops Update from calling Hide again while the popup closes.
		m_eState = State.transition;
		for (int i = 0; i < m_teCurrent.m_arButtonDeactivate.Length; i++)
			m_teCurrent.m_arButtonDeactivate[i].isEnabled = true;

		m_teCurrent.highlight(false);
		customHide(m_teCurrent);

		if( m_ChainedTutorials.Count > 0)
		{
		}
		else
		{
			// displayingTutorialFalse runs when the close finishes and still reads m_teCurrent, so
			// m_teCurrent must stay set here.
			MenuHandler.instance.m_menuPopupTutorial.closePopup(displayingTutorialFalse);

			// For elements with m_bShootPlayer, the closing click is passed on to the player and
			// input is allowed again.
			if(m_teCurrent.m_bShootPlayer)
			{
				NoahPlayer.instance.handleInput();
				MiInput.bAllowInput = true;
			}
		}
	}

	/// <summary>
	/// Close callback: the state returns to off and the front camera to its saved state. A queued
	/// chained tutorial is shown next and, if displayed, becomes m_teCurrent before the
	/// after-tutorial delegate is read.
	/// </summary>
	void displayingTutorialFalse()
	{
		m_eState = State.off;
		MenuHandler.instance.m_camFront.enabled = m_bCamFrontBeforeTut;
		if (m_ChainedTutorials.Count > 0)
		{
			DisplayTut(m_ChainedTutorials[0].m_Tutele, m_ChainedTutorials[0].m_bMarkAsSeen, true);
			m_ChainedTutorials.RemoveAt(0);
		}

		if(m_teCurrent.m_delegateAfterTutorial != null)
		{
			m_teCurrent.m_delegateAfterTutorial();
		}

	}
	
	/// <summary>
	/// Only sets flags to true and never clears them; the cost is the number of tutorials times the
	/// number of list entries.
	/// </summary>
	public void LoadTutorialStatus()
	{
		for (int i = 0; i < m_Tutorials.Count; ++i )
		{
			for (int j = 0; j < GameState.Instance.m_listTutorials.Count; ++j )
			{
				if(GameState.Instance.m_listTutorials[j] == m_Tutorials[i].m_eTutText)
				{
					m_Tutorials[i].m_bSeen = true;
				}
			}
		}
	}

	/// <summary>
	/// Clears both the GameState list and every element's flag, so all tutorials become unseen
	/// again.
	/// </summary>
	[ContextMenu("ResetTutorial")]
	public void ResetTutorial()
	{
		Debug.Log("Reset Tutorial");
		GameState.Instance.m_listTutorials.Clear();
		for (int i = 0; i < m_Tutorials.Count; ++i)
		{
			m_Tutorials[i].m_bSeen = false;
		}
	}

	/// <summary>
	/// True if any element is unseen; false for an empty list.
	/// </summary>
	public bool checkIfTutorialsAreAvailable()
	{
		for (int i = 0; i < m_Tutorials.Count; ++i)
		{
			if(!m_Tutorials[i].m_bSeen)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Timer callback that ends the minimum display time.
	/// </summary>
	void allowCloseTut()
	{
		m_bMinDisplayTime = false;
	}

	void Update()
	{
		// Elements with m_bExternalTutFinish ignore clicks; only a direct call to Hide closes
		// them.
		if ( m_eState != State.on || m_teCurrent.m_bExternalTutFinish)
			return;

		if (!m_bMinDisplayTime && Input.GetMouseButtonDown(0))
				Hide();
	}

	/// <summary>
	/// Adds the extra highlight for a tutorial key: a game-camera highlight for tut_shoot,
	/// tut_perfect, tut_enemy and tut_griffingame, the progress bar for tut_superbar, and the menu
	/// highlight on the front camera for tut_barrelpiece_00 and tut_premium_00. All other keys do
	/// nothing. Each case that adds a highlight has a matching reset in customHide.
	/// </summary>
	void customShow( TutorialElement _tutele )
	{
		MenuPopupTutorial menuTutorial = MenuHandler.instance.m_menuPopupTutorial;
		switch (_tutele.m_eTutText)
		{
			case LocaText.Str.tut_shoot:
				CameraGame.instance.m_tutorialHighlight.tutHighlight(CameraGame.instance.m_cam, new GameObject[] 
			    														{NoahPlayer.instance.m_playerVis.m_renderSkin.gameObject, 
			                					     					 NoahPlayer.instance.barrelCurrent.m_barrelVis.m_render.gameObject});
				break;
			case LocaText.Str.tut_perfect:
				CameraGame.instance.m_tutorialHighlight.tutHighlight(CameraGame.instance.m_cam, new GameObject[] 
			     				                                    	            {NoahPlayer.instance.m_playerVis.m_renderSkin.gameObject, 
			                          						                     NoahPlayer.instance.barrelCurrent.m_barrelVis.m_render.gameObject,
			                           						                     NoahPlayer.instance.m_psPerfectVis.gameObject});

				break;
			case LocaText.Str.tut_superbar:
				SpecialBar.instance.m_progressBar.highlight(true);
				break;
			case LocaText.Str.tut_damage:
				break;
			case LocaText.Str.tut_enemy:
				// The current segment must have an EnemyVis among its children.
				CameraGame.instance.m_tutorialHighlight.tutHighlight(CameraGame.instance.m_cam, new GameObject[] 
			      											      {NoahPlayer.instance.m_playerVis.m_renderSkin.gameObject, 
					                           						 NoahPlayer.instance.segCurrent.GetComponentInChildren<EnemyVis>().m_renderer.gameObject});
				break;
			case LocaText.Str.tut_magnet:
				break;

			case LocaText.Str.tut_godmode:
				break;

			case LocaText.Str.tut_griffingame: 
				// Player skin first, then the segment's tutorial objects, joined into one array.
				List<GameObject> gobjList = new List<GameObject>(){NoahPlayer.instance.m_playerVis.m_renderSkin.gameObject};
				GameObject[] arGobj = NoahPlayer.instance.segCurrent.GetComponentInChildren<CmdGriffinGame>().m_arGameobjectRendererTutorial;
				gobjList.AddRange(arGobj);
				CameraGame.instance.m_tutorialHighlight.tutHighlight(CameraGame.instance.m_cam, gobjList.ToArray());
				break;
			case LocaText.Str.tut_shoot_2:
				break;
			case LocaText.Str.tut_experience: 
				break;
			case LocaText.Str.tut_energy_00: 
			break;
			case LocaText.Str.tut_levelup:
				break;
			case LocaText.Str.tut_openchest:
				break;
			case LocaText.Str.tut_barrelpiece_00:
				menuTutorial.m_TutHighlighting.tutHighlight(MenuHandler.instance.m_camFront,
					                                              menuTutorial.m_arTutorial);
				break;
			case LocaText.Str.tut_barrelpiece_01:
				break;
			case LocaText.Str.tut_premium_00: 
				menuTutorial.m_TutHighlighting.tutHighlight(MenuHandler.instance.m_camFront,
				                                              menuTutorial.m_arTutorial);
				break;
			case LocaText.Str.tut_barrel_upgrade: 
				break;
			case LocaText.Str.tut_barrel_new: 
				break;
			case LocaText.Str.tut_energy_01:
				break;
			case LocaText.Str.tut_booster: 
				break;
			case LocaText.Str.tut_barrel_bonus:
				break;
			case LocaText.Str.tut_barrel_refresh:
				break;
			case LocaText.Str.tut_barrel_trade:
				break;
			case LocaText.Str.tut_barrel_trade_nofb:
				break;
			case LocaText.Str.tut_continue:
				break;
			case LocaText.Str.tut_characters:
				break;
			case LocaText.Str.tut_invite:
				break;
			case LocaText.Str.tut_barrel_friend: 
				break;
			case LocaText.Str.ing_Hits:
				break;
			case LocaText.Str.ing_Meters:
				break;
			case LocaText.Str.ing_perfect:
				break;
			case LocaText.Str.COUNT:
				break;

			case LocaText.Str.None:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Mirrors customShow, so each highlight added there is reset here.
	/// </summary>
	void customHide( TutorialElement _tutele )
	{
		switch (_tutele.m_eTutText)
		{
			case LocaText.Str.tut_shoot:
				CameraGame.instance.m_tutorialHighlight.resetTutHighlight();
				break;
			case LocaText.Str.tut_perfect:
				CameraGame.instance.m_tutorialHighlight.resetTutHighlight();
				break;
			case LocaText.Str.tut_superbar:
				SpecialBar.instance.m_progressBar.highlight(false);
				break;
			case LocaText.Str.tut_damage:
				break;
			case LocaText.Str.tut_enemy:
				CameraGame.instance.m_tutorialHighlight.resetTutHighlight();
				break;
			case LocaText.Str.tut_magnet:
				break;

			case LocaText.Str.tut_godmode:
				break;

			case LocaText.Str.tut_griffingame:
				CameraGame.instance.m_tutorialHighlight.resetTutHighlight();
				break;
			case LocaText.Str.tut_shoot_2:
				break;
			case LocaText.Str.tut_experience: 
				break;
			case LocaText.Str.tut_energy_00: 
			break;
			case LocaText.Str.tut_levelup:
				break;
			case LocaText.Str.tut_openchest:
				break;
			case LocaText.Str.tut_barrelpiece_00:
				MenuHandler.instance.m_menuPopupTutorial.m_TutHighlighting.resetTutHighlight();
				break;
			case LocaText.Str.tut_barrelpiece_01:
				break;
			case LocaText.Str.tut_premium_00: 
				MenuHandler.instance.m_menuPopupTutorial.m_TutHighlighting.resetTutHighlight();
				break;
			case LocaText.Str.tut_barrel_upgrade: 
				break;
			case LocaText.Str.tut_barrel_new: 
				break;
			case LocaText.Str.tut_energy_01:
				break;
			case LocaText.Str.tut_booster: 
				break;
			case LocaText.Str.tut_barrel_bonus:
				break;
			case LocaText.Str.tut_barrel_refresh:
				break;
			case LocaText.Str.tut_barrel_trade:
				break;
			case LocaText.Str.tut_barrel_trade_nofb:
				break;
			case LocaText.Str.tut_continue:
				break;
			case LocaText.Str.tut_characters:
				break;
			case LocaText.Str.tut_invite:
				break;
			case LocaText.Str.tut_barrel_friend: 
				break;
			case LocaText.Str.ing_Hits:
				break;
			case LocaText.Str.ing_Meters:
				break;
			case LocaText.Str.ing_perfect:
				break;
			case LocaText.Str.COUNT:
				break;
			case LocaText.Str.None:
				break;

			default:
				break;
		}
	}
}

/*
 * Persistent singleton that loads scenes and drives pause, play, game-over and revive. create
 * loads the start scene additively. Awake then registers the instance, keeps it across loads, adds
 * the GUI scene and, when started from the start scene, spawns the preloader and loads the main
 * scene. Pausing disables input and MiTime, and resuming restores the saved input state.
 * waitContinue and gameOver both pause; the first shows a popup that calls showScore, while the
 * second calls it directly.
 */
using UnityEngine;
using System;

public class GameHandler
	: MonoBehaviour
{
	public const string				c_strStartScene			= "start_scene";
	public const string				c_strGUIScene			= "gui_scene";
	public const string				c_strMainScene			= "main_scene";
	public const string				c_strGraphicScene		= "graphic_scene";
	
	public const string				c_strFirstLevel			= "level_00";
	
	static GameHandler				s_instance 				= null;
	
	static public GameHandler		instance
	{
		get
		{
			return s_instance;
		}
	}
	static bool						s_bPaused				= false;
	public static bool				bPaused
	{
		get
		{
			return s_bPaused;
		}
	}
	
	public SegmentPreLoader			m_segmentPreLoader;

	private int						m_iCurrentBarrelSkin;

	private bool					m_bInputWasAllowed		= false;
	
	private Localization			m_Localization			= null;

	public static void create()
	{
		Application.LoadLevelAdditive(c_strStartScene);
	}
	
	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		
		Application.LoadLevelAdditive(c_strGUIScene);
		if(Application.loadedLevelName == c_strStartScene)
		{
			Instantiate(m_segmentPreLoader);
			// LoadLevel replaces the loaded scenes, and this object survives only because of
			// DontDestroyOnLoad above.
			Application.LoadLevel(c_strMainScene);
		}
		
		restoreOptions();
		FBHandler.init(transform);
	}
	
	void Start()
	{
		
	}

	
	public void restoreOptions()
	{
		AudioListener.volume	= GameState.Instance.m_fVolumeSfx;
	}

    /// <summary>
    /// Changes the scene.
    /// </summary>
    public void changeScene()
    {
        MenuHandler.CurrentState = MenuHandler.State.MenuMain;
        Application.LoadLevel(c_strMainScene);
    }

    /// <summary>
    /// Pauses the game.
    /// </summary>
	public void pauseGame()
	{
		s_bPaused				= true;
		// Remembers the current input setting so that resumeGame restores it instead of always
		// enabling input.
		m_bInputWasAllowed		= MiInput.bAllowInput;
		MiInput.bAllowInput		= false;
		MiTime.instance.bPaused	= true;
	}

    /// <summary>
    /// Resumes the game.
    /// </summary>
	public void resumeGame()
	{
		s_bPaused				= false;
		MiInput.bAllowInput		= m_bInputWasAllowed;
		MiTime.instance.bPaused	= false;
	}

    public void playGame()
    {
		s_bPaused				= false;
		MenuHandler.instance.m_menuInGame.refreshLifes();
		MiTime.instance.resetAll();
		// m_iCurrentBarrelSkin starts at 0, so a saved skin of 0 causes no reload; switching to
		// another skin reloads all barrel skins once and stores the new index.
		if(m_iCurrentBarrelSkin != GameState.Instance.m_iBarrelSkin)
		{
			m_iCurrentBarrelSkin = GameState.Instance.m_iBarrelSkin;
			SegmentPreLoader.instance.changeBarrelSkins(
				Resources.Load(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iBarrelSkin, ShopItemHandler.Category.Barrels).m_strModelPath) as GameObject);
		}
    }
	
	public void waitContinue()
	{
		pauseGame();

		MenuBase menuCur = MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);

		// When no menu matches the current state, no popup appears and the game stays paused.
		if(menuCur != null)
		{
			MenuHandler.instance.m_menuPopupGameOver.showPopup(
				MenuHandler.State.MenuPopupGameOver, 
				MenuBase.MenuTransition.Forward, 
				menuCur,
				string.Empty, 
				showScore, 
				null,
				true,
				null);
		}
	}
	
	public void gameOver()
	{
		pauseGame();
		showScore();
	}

	public void revive()
	{		
		resumeGame();
		NoahPlayer.instance.revive();
	}
	
	void showScore()
	{
		NoahPlayer.instance.m_playerVis.playerSounds.gameOver();
		NoahPlayer.instance.trackingGameOver(false);
		Score.instance.calcFinalScore();
		GameState.save(false);

		MenuBase menuCur = MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);

		if(menuCur != null)
		{
			menuCur.switchMenu(MenuHandler.State.MenuScore, menuCur, menuCur, MenuBase.MenuTransition.Forward);
		}
	}
	
	public void refillLifes()
	{
		GameState.Instance.refillLifes();
		MenuHandler.instance.m_menuInGame.refreshLifes();
	}
	
	public void resetProgress()
	{
        GameState.Instance.m_iHighscore					= 0;
        GameState.Instance.m_iHighscoreTemp				= 0;
		GameState.Instance.refillLifes();
		// The integer overload of Random.Range excludes its maximum, so the seed lies between
		// int.MinValue and int.MaxValue - 1.
		GameState.Instance.m_iRandomSeed				= UnityEngine.Random.Range(int.MinValue, int.MaxValue);
	}
}

// The scene table's level: level_00 as its scene file would hold it (the segments themselves are AssetsLevel's), the
// parts of the GUI scene a run shows (the in-game announcement, the score screen), and the run's part of the state line.
using UnityEngine;

public static partial class Scenes
{
	// a level: the segment preloader (the kept one makes a SegmentLoader, which builds the area from the segments),
	// the player, the game camera, the score, the music with its layers, and the intro camera whose animation (two
	// seconds; a tap skips it, but not in the tutorial) ends in CmdStartGame (it starts the music, puts the player into
	// the start barrel and starts the level)
	private static void buildLevel()
	{
		SegmentPreLoader preLoader = add<SegmentPreLoader>(null, "SegmentPreLoader");
		preLoader.m_segmentLoader = Assets.segmentLoader();
		NoahPlayer player = Assets.player();
		kickstart(player);
		CameraGame cameraGame = add<CameraGame>(null, "CameraGame");
		cameraGame.gameObject.AddComponent<Camera>();
		cameraGame.gameObject.AddComponent<MiCamHandler>();
		Score score = add<Score>(null, "Score");
		score.m_collectableValues = score.gameObject.AddComponent<CollectableValues>();
		score.m_collectableValues.m_arIValue = new int[] { 1 };
		score.gameObject.AddComponent<DisplayScore>().m_gobjPerfectObject = Assets.prefab("PerfectObject", typeof(PerfectObject));
		MiMusic music = add<MiMusic>(null, "Music");
		music.m_MusicTrackMusic = Assets.musicTrack(music.gameObject);
		CmdAnimationPlay intro = add<CmdAnimationPlay>(null, "IntroCamera");
		intro.m_anim = intro.gameObject.AddComponent<Animation>();
		intro.m_bAtStart = true;
		intro.m_animClip = Resources.Load<AnimationClip>("Animations/Intro");
		intro.m_animClip.length = 2f;
		CmdStartGame startGame = add<CmdStartGame>(null, "StartGame");
		startGame.m_animationCamera = intro;
		startGame.m_transCamera = cameraGame.transform;
		startGame.m_triggerGameStart = music;
		intro.m_miCommandAfterAnim = startGame;
		// the music has two layers, the run's and the power mode's (PlayerSounds.powerModeLoop fades between them),
		// started with the level
		CmdStartLayerMusic layers = add<CmdStartLayerMusic>(music.gameObject, "StartLayerMusic");
		layers.m_bAtStart = true;
		layers.m_arAcLayer = new AudioClip[] { Resources.Load<AudioClip>("Music/Run"), Resources.Load<AudioClip>("Music/PowerMode") };
		Filler.fill(preLoader.gameObject, player.gameObject, cameraGame.gameObject, score.gameObject, music.gameObject,
			intro.gameObject, startGame.gameObject);
	}

	// the in-game announcement (the griffin game's distance): scaled in, shown, scaled out
	private static void announcer(Announcer _announcer)
	{
		_announcer.m_tweenIn = _announcer.gameObject.AddComponent<MiTweenScale>();
		_announcer.m_tweenIn.m_v3Start = Vector3.zero;
		_announcer.m_tweenIn.m_v3End = Vector3.one;
		_announcer.m_tweenOut = _announcer.gameObject.AddComponent<MiTweenScale>();
		_announcer.m_tweenOut.m_v3Start = Vector3.one;
		_announcer.m_tweenOut.m_v3End = Vector3.zero;
	}

	// the score screen's boxes fade in as sprites
	private static void menuScore(MenuScore _menuScore)
	{
		_menuScore.m_uiTweenAlphaPearls = sprite<TweenAlpha>(_menuScore.gameObject, "Pearls");
		_menuScore.m_uiTweenAlphaDistance = sprite<TweenAlpha>(_menuScore.gameObject, "Distance");
		_menuScore.m_uiTweenAlphaDog = sprite<TweenAlpha>(_menuScore.gameObject, "Dog");
		_menuScore.m_uiTweenAlphaScoreHighscore = sprite<TweenAlpha>(_menuScore.gameObject, "Score");
		_menuScore.m_uiTweenAlphaSeperator = sprite<TweenAlpha>(_menuScore.gameObject, "Seperator");
		_menuScore.m_uiTweenAlphaHighscoreLine = sprite<TweenAlpha>(_menuScore.gameObject, "HighscoreLine");
	}

	private static T sprite<T>(GameObject _goParent, string _strName) where T : Component
	{
		return add<UISprite>(_goParent, _strName).gameObject.AddComponent<T>();
	}

	// for the state line: where the player is (the barrel it sits in and where that aims), its health, the special
	// bar, the camera, the segments there are (from the first one's start to the last one's end), and what the score
	// screen shows
	public static string runState(NoahPlayer _player)
	{
		string str = " at x " + Mathf.RoundToInt(_player.transform.position.x);
		Barrel bar = _player.barrelCurrent;
		if (bar != null)
		{
			Vector3 v3Aim = bar.m_transTargetPos.position - bar.transform.position;
			str += " in " + bar.GetType().Name + " aiming " + Mathf.RoundToInt(Mathf.Atan2(v3Aim.y, v3Aim.x) * Mathf.Rad2Deg) + "°";
		}
		str += ", health " + _player.m_playerHealth.iHealth;
		if (SpecialBar.instance != null)
			str += ", special " + (SpecialBar.bSepcialMode ? "on" : SpecialBar.instance.fFill.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
		if (CameraGame.instance != null)
			str += ", camera x " + Mathf.RoundToInt(CameraGame.instance.transform.position.x);
		Segment[] arSegments = Object.FindObjectsOfType<Segment>();
		if (arSegments.Length > 0)
		{
			float fFrom = float.MaxValue;
			float fTo = float.MinValue;
			for (int i = 0; i < arSegments.Length; i++)
			{
				fFrom = Mathf.Min(fFrom, arSegments[i].transform.position.x);
				fTo = Mathf.Max(fTo, arSegments[i].m_barEnd.transform.position.x);
			}
			str += ", " + arSegments.Length + " segments x " + Mathf.RoundToInt(fFrom) + "-" + Mathf.RoundToInt(fTo);
		}
		if (MenuHandler.CurrentState == MenuHandler.State.MenuScore)
		{
			MenuScore menuScore = MenuHandler.instance.m_menuScore;
			str += ", score screen: pearls " + menuScore.m_uiPearlCount.text + ", distance " + menuScore.m_uiDistance.text
				+ ", dogs " + menuScore.m_uiLabelDogCount.text + " " + menuScore.m_uiLabelDogScore.text + ", total " + menuScore.m_uiHighscore.text;
		}
		return str;
	}
}

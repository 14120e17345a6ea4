using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameRun;

// a run through the host's scenes, played with the host's commands: fire, fly, land, collect, die, score, saved;
// then the rules it rests on: where a shot ends, the damage and continue branches, the final score
public class RunTests : IDisposable
{
	/// <summary>
	/// the host writes each exception it logs here; every test ends by asserting it stayed empty
	/// </summary>
	private List<string> m_listExceptions = new List<string>();
	/// <summary>
	/// the handler in place before this test, put back by Dispose so one test's collecting never
	/// outlives it
	/// </summary>
	private Action<string> m_logHandlerBefore = EngineHost.LogHandler;

	public void Dispose() { EngineHost.LogHandler = m_logHandlerBefore; }

	// a start up to the title menu; a returning player's save (first run and tutorial done, the device known) is
	// written before when asked, as _save leaves it
	private void start(Action<GameState> _save)
	{
		string strData = newDataFolder("run");
		if (_save != null)
			writeSave(strData, delegate (GameState _gs) { _gs.m_bTutorial = false; _save(_gs); });
		startHost(strData, m_listExceptions);
		// the title menu needs these frames before its start button can be pressed
		run("frames 120");
	}

	// a returning player's play from the main menu (its energy tutorial closed when shown), the level started
	private void play(Action<GameState> _save)
	{
		start(_save);
		run("press MenuStart onSelectStart", "wait 3", "press MenuMain onSelectPlay");
		// whether this popup opens depends on the save, so it is closed only when it is on
		if (Tutorial.instance.eState == Tutorial.State.on)
			closeTutorial();
		run("wait 6");
		Assert.Equal(MenuHandler.State.InGame, MenuHandler.CurrentState);
		Assert.True(MiInput.bAllowInput);
	}

	private static NoahPlayer player { get { return NoahPlayer.instance; } }

	// a tutorial's popup closes on a click after its minimum time
	private static void closeTutorial()
	{
		Assert.Equal(Tutorial.State.on, Tutorial.instance.eState);
		run("wait 1.1", "tap");
	}

	// the frames until _get has something
	private static T until<T>(Func<T> _get, int _iFrames = 400) where T : class
	{
		// the frame is stepped only after a check, so a value that is already there returns
		// without stepping
		for (int i = 0; i < _iFrames; i++, EngineHost.Step(1))
		{
			// on success _get runs twice on the same frame, so any side effect it has must bear a
			// second call (a Max does)
			if (_get() != null)
				return _get();
		}
		throw new Exception("not reached in " + _iFrames + " frames");
	}

	/// <summary>
	/// `as T` stays null while the player flies or sits in a barrel of another type
	/// </summary>
	private static T landIn<T>() where T : Barrel { return until(() => player.barrelCurrent as T); }

	// where the barrel shoots to, in degrees
	private static float aim(Barrel _bar)
	{
		Vector3 v3 = _bar.m_transTargetPos.position - _bar.transform.position;
		// rounded to whole degrees so a turning barrel can be matched exactly; a target 1 right
		// and 1 down gives -45
		return Mathf.Round(Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg);
	}

	// from the level's start: on to the rotating barrel, then shot while it aims down (into the death zone) until
	// _iMisses hits are taken; each one puts the player back into it while health remains
	private static BarrelRot miss(int _iMisses)
	{
		// at the level's start the player sits in the first barrel; after a respawn it is already
		// in the rotating one and needs no tap
		if (!(player.barrelCurrent is BarrelRot))
			run("tap");
		BarrelRot rot = landIn<BarrelRot>();
		for (int i = 0; i < _iMisses; i++)
		{
			int iHealth = player.m_playerHealth.iHealth;
			until(() => aim(rot) == -45f ? rot : null);
			run("tap");
			// a shot into the death zone must cost health within 60 frames
			until(() => player.m_playerHealth.iHealth < iHealth ? player : null, 60);
			// the damage popup only comes on a save that has not yet seen it
			if (Tutorial.instance.eState == Tutorial.State.on && Tutorial.instance.teCurrent.m_eTutText == LocaText.Str.tut_damage)
				closeTutorial();
			// at health 1 this hit is the last: the player is not put back, so there is no barrel
			// to wait for
			if (iHealth > 1)
			{
				// the input comes back with the barrel: a finger already down then counts as held, not as a tap
				Assert.Same(rot, landIn<BarrelRot>());
				run("frames 1");
			}
		}
		// time for the game over's popup or score screen to come up
		run("wait 4");
		return rot;
	}

	// the first play: the tutorial's click shoots the player, the auto barrel fires by itself, pearls on the way are
	// counted, misses into the death zone take the health; without a continue the score (pearls and meters) is
	// shown, saved as highscore with the pearls and the first run's experience
	[Fact]
	public void firstRunFliesCollectsDiesAndSavesTheScore()
	{
		start(null);
		run("press MenuStart onSelectStart", "wait 5");
		Assert.True(GameState.Instance.m_bTutorial);
		// input stays blocked while the popup is open
		Assert.False(MiInput.bAllowInput);
		Assert.Equal(LocaText.Str.tut_shoot, Tutorial.instance.teCurrent.m_eTutText);
		Assert.Equal(0f, player.barrelCurrent.transform.position.x);
		closeTutorial();
		Assert.True(MiInput.bAllowInput);
		// the click that closed the popup shot the player, so no barrel holds it
		Assert.Null(player.barrelCurrent);

		Assert.Equal(10f, landIn<BarrelAuto>().transform.position.x);
		Assert.Equal(20f, landIn<BarrelRot>().transform.position.x);
		run("wait 2");
		Assert.Equal(2, Score.instance.iScore);
		Assert.Equal(2, GameState.Instance.m_iPearls);
		Assert.True(CameraGame.instance.transform.position.x > 10f);

		// five hits take the player's full health of 5
		miss(5);
		Assert.Equal(MenuHandler.State.MenuScore, MenuHandler.CurrentState);
		// pearls plus rounded meters: 2 pearls and 37.6 m give 40
		int iScore = 2 + Mathf.RoundToInt(player.fFinalDis);
		Assert.Equal(iScore, Score.instance.iScore);
		GameState gs = saved();
		Assert.Equal(new object[] { iScore, 2, 1, 100f, false },
			new object[] { gs.m_iHighscore, gs.m_iPearls, gs.m_NoahUser.m_iLevel, gs.m_NoahUser.m_fExperience, gs.m_bFirstRun });
		Assert.Empty(m_listExceptions);
	}

	// a shot ends in the barrel it aims at: the fire-on-release barrel holds the player while the finger is down, the
	// bounce wall sends it on to the next barrel, a tap in the air punches the enemy that attacks; a fall below the
	// screen (the killer track carrying the player off) costs health and respawns it where the barrel was
	[Fact]
	public void shotsEndInTheAimedBarrelAndAFallBelowTheScreenRespawns()
	{
		play(delegate (GameState _gs) { });
		Assert.Equal(0f, player.barrelCurrent.transform.position.x);
		run("tap");
		Assert.Equal(0f, aim(landIn<BarrelRot>()));
		// a frame after landing, so the tap is a new press and not the finger still down
		run("frames 1", "tap");
		BarrelFireOnRelease release = landIn<BarrelFireOnRelease>();
		// ten frames held: the fire-on-release barrel keeps the player until the finger goes up
		run("frames 1", "down", "frames 10");
		Assert.Same(release, player.barrelCurrent);
		run("up", "frames 1");
		Assert.Null(player.barrelCurrent);

		Assert.Equal(40f, landIn<Barrel>().transform.position.x);
		run("frames 1", "tap");
		float fTop = 0f;
		// the highest point of the arc off the bounce wall, recorded on each frame of the flight
		until(delegate { fTop = Mathf.Max(fTop, player.transform.position.y); return player.barrelCurrent; });
		Assert.True(fTop > 4f);
		Assert.Equal(50f, player.transform.position.x);

		Enemy enemy = UnityEngine.Object.FindObjectsOfType<Enemy>()[0];
		run("frames 1", "tap");
		until(() => Tutorial.instance.eState == Tutorial.State.on ? Tutorial.instance : null);
		Assert.Equal(LocaText.Str.tut_enemy, Tutorial.instance.teCurrent.m_eTutText);
		closeTutorial();
		// this tap is in the air, while the enemy attacks
		run("tap");
		Barrel barTrack = landIn<Barrel>();
		Assert.Equal(60f, barTrack.transform.position.x);
		Assert.False(enemy.m_colRange.enabled);
		Assert.Equal(5, player.m_playerHealth.iHealth);

		// health only drops once the track has carried the player below the screen
		until(() => player.m_playerHealth.iHealth < 5 ? player : null);
		Assert.True(player.transform.position.y < -14f);
		Assert.Equal(LocaText.Str.tut_damage, Tutorial.instance.teCurrent.m_eTutText);
		closeTutorial();
		Assert.Equal(new Vector3(60f, 0f, 0f), landIn<BarrelRespawn>().transform.position);
		// a destroyed Unity object compares equal to null with ==, while Assert.Null would still
		// see the reference
		Assert.True(barTrack == null);
		Assert.True(enemy == null);
		Assert.Empty(m_listExceptions);
	}

	// the last hit of a later run offers the continue: with enough premium it costs three and the player goes on
	// from the barrel with the continue's health; a second last hit ends the run without another offer
	[Fact]
	public void continueWithEnoughPremiumRevivesOnce()
	{
		play(delegate (GameState _gs) { });
		miss(5);
		Assert.Equal(LocaText.Str.tut_continue, Tutorial.instance.teCurrent.m_eTutText);
		closeTutorial();
		run("frames 5");
		Assert.Equal(MenuHandler.State.MenuPopupGameOver, MenuHandler.CurrentState);
		run("press MenuPopupGameOver onSelectTradeLifes", "wait 1");
		// 50 premium minus the continue's 3, both in memory and in the save
		Assert.Equal(new int[] { 47, 47 }, new int[] { GameState.Instance.m_iPremium, saved().m_iPremium });
		BarrelRot rot = landIn<BarrelRot>();
		Assert.Equal(player.m_iContinueHealth, player.m_playerHealth.iHealth);
		Assert.Equal(MenuHandler.State.InGame, MenuHandler.CurrentState);
		Assert.Equal(1f, Time.timeScale);
		// a new press for miss, which finds the player already in the rotating barrel and taps no
		// start
		run("frames 1");
		Assert.Same(rot, miss(2));
		Assert.Equal(MenuHandler.State.MenuScore, MenuHandler.CurrentState);
		// premium is unchanged: the second last hit made no offer
		Assert.Equal(47, saved().m_iPremium);
		Assert.Empty(m_listExceptions);
	}

	// with too little premium the continue only says so (the premium app's message): nothing spent, no revive; the
	// offer is still there, and declining it shows the score
	[Fact]
	public void continueWithTooLittlePremiumSaysSoAndNoShowsTheScore()
	{
		// the continue popup is marked seen, so nothing opens between the last hit and the offer
		play(delegate (GameState _gs) { _gs.m_iPremium = 2; _gs.m_listTutorials.Add(LocaText.Str.tut_continue); });
		miss(5);
		Assert.Equal(MenuHandler.State.MenuPopupGameOver, MenuHandler.CurrentState);
		run("press MenuPopupGameOver onSelectTradeLifes", "wait 1");
		Assert.Equal(MenuHandler.State.MenuPopupMessage, MenuHandler.CurrentState);
		// only the start is checked; the message goes on after it
		Assert.StartsWith("You have 2 Premium, but this costs 3.", MenuHandler.instance.m_menuPopupMessage.m_uiLabelMessage.text);
		Assert.Equal(2, GameState.Instance.m_iPremium);
		// health stays at 0: no revive
		Assert.Equal(0, player.m_playerHealth.iHealth);
		run("press MenuPopupMessage onSelectYes", "wait 1");
		Assert.Equal(MenuHandler.State.MenuPopupGameOver, MenuHandler.CurrentState);
		run("press MenuPopupGameOver onSelectNo", "wait 1");
		Assert.Equal(MenuHandler.State.MenuScore, MenuHandler.CurrentState);
		Assert.Equal(2, saved().m_iPremium);
		Assert.Equal(Score.instance.iScore, saved().m_iHighscore);
		Assert.Empty(m_listExceptions);
	}

	// the final score: pearls, meters flown and each freed dog's 500, times 1.5 while the equipped barrel is the
	// daily barrel; the score screen counts from the sum to the bonus total, which is saved as highscore
	[Fact]
	public void finalScoreSumsPearlsMetersDogsAndTheDailyBarrelBonus()
	{
		play(delegate (GameState _gs)
		{
			// both popups marked seen, so none interrupts the run or the score screen
			_gs.m_listTutorials.Add(LocaText.Str.tut_barrel_new);
			_gs.m_listTutorials.Add(LocaText.Str.tut_continue);
			DailyActiveBarrel daily = new DailyActiveBarrel();
			// the daily barrel is the equipped skin, which sets the 1.5 bonus
			daily.m_eItemID = (ShopItem.ItemID)_gs.m_iBarrelSkin;
			_gs.m_lDailyActiveBarrel = new List<DailyActiveBarrel> { daily };
		});
		Assert.True(GameState.Instance.m_bXPBoostDailyBarrel);
		// one freed dog adds 500 before the run ends
		Score.instance.freeDog();
		miss(5);
		// the score screen needs this time to count up to the total
		run("press MenuPopupGameOver onSelectNo", "wait 10");
		Assert.Equal(MenuHandler.State.MenuScore, MenuHandler.CurrentState);

		int iSum = 2 + Mathf.RoundToInt(player.fFinalDis) + 500;
		// the cast truncates: a sum of 537 gives 805, not 806
		int iTotal = (int)(1.5f * iSum);
		Assert.Equal(new int[] { iSum, iTotal, iTotal },
			new int[] { Score.instance.iScoreWithoutDailyBarrelMultiplier, Score.instance.iScore, saved().m_iHighscore });
		MenuScore menuScore = MenuHandler.instance.m_menuScore;
		// de-DE's "n0" groups thousands with a dot: 1805 shows as "1.805"
		Assert.Equal("= " + iTotal.ToString("n0", System.Globalization.CultureInfo.GetCultureInfo("de-DE")), menuScore.m_uiHighscore.text);
		Assert.True(menuScore.m_gobjBarrelBonus.activeSelf);
		Assert.Empty(m_listExceptions);
	}

	// a new announcement while the last one scales out: the scaling out stops, the new one scales in and stays
	[Fact]
	public void aNewAnnouncementStopsTheLastOnesScalingOut()
	{
		start(delegate { });
		Announcer announcer = Announcer.instance;
		// shown for 0.5 s; 1.6 s later it is scaling out
		announcer.displayAnnouncer("200 m", 0.5f);
		run("wait 1.6");
		Assert.Equal(MiTween.State.runIn, announcer.m_tweenOut.eState);
		announcer.displayAnnouncer("400 m", 2f);
		Assert.Equal(MiTween.State.off, announcer.m_tweenOut.eState);
		run("wait 0.3");
		float fScale = announcer.transform.localScale.x;
		run("wait 0.3");
		Assert.True(announcer.transform.localScale.x > fScale);
		run("wait 0.5");
		Assert.Equal(Vector3.one, announcer.transform.localScale);
		Assert.Empty(m_listExceptions);
	}
}

using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// the title menu, the options, the credits and the tutorial through the host's own scenes, pressed as their buttons do
public class MenuTests : System.IDisposable
{
	private List<string> m_listExceptions = new List<string>();
	/// <summary>
	/// xUnit makes a new instance per test, so this is the handler as the test found it. Dispose
	/// puts it back.
	/// </summary>
	private System.Action<string> m_logHandlerBefore = EngineHost.LogHandler;

	public void Dispose()
	{
		EngineHost.LogHandler = m_logHandlerBefore;
	}

	// a start up to the title menu; a returning player's save (a first run done) is in the data folder before
	private void start(bool _bReturning)
	{
		string strData = GameRun.newDataFolder("menus");
		if (_bReturning)
			GameRun.writeSave(strData, delegate { });
		GameRun.startHost(strData, m_listExceptions);
		EngineHost.Step(120);
		Assert.Equal(MenuHandler.State.MenuStart, MenuHandler.CurrentState);
	}

	private static void press(string _strButton)
	{
		// The host's "press" command calls the named menu method as its button would.
		Program.run("press " + _strButton);
	}

	// each press of the language button loads the next language: the texts, the title logo, the flag and the
	// player's name follow; while the menus move it does nothing
	[Fact]
	public void languageButtonCyclesTheLanguageWithLogoFlagAndPlayerName()
	{
		start(false);
		MenuStart menuStart = MenuHandler.instance.m_menuStart;
		// The start language is english, so the first press loads german and the second comes back
		// to english.
		string[] arLanguages = { "german", "english" };
		for (int i = 0; i < arLanguages.Length; i++)
		{
			press("MenuStart onSelectLanguage");
			// The per-language arrays hold english at 0 and german at 1. So i = 0 gives german
			// with iLang 1, and i = 1 gives english with iLang 0.
			int iLang = 1 - i;
			Assert.Equal(arLanguages[i], Localization.instance.currentLanguage);
			Assert.Same(menuStart.m_arTexTitle[iLang], menuStart.m_matTitle.mainTexture);
			Assert.Equal(menuStart.m_arStrLanguageSprites[iLang], menuStart.m_uiSpriteLanguage.spriteName);
			Assert.Equal(iLang == 1 ? "Spieler" : "Player", UserHandler.instance.playerUser.m_strName);
		}

		press("MenuStart onSelectOptions");
		// The options switch is still in its transition when the language is pressed, so the
		// language stays english.
		Assert.Equal(MenuHandler.State.Transition, MenuHandler.CurrentState);
		press("MenuStart onSelectLanguage");
		Assert.Equal("english", Localization.instance.currentLanguage);
		Assert.Empty(m_listExceptions);
	}

	// the options' toggles: sound onto the listener, music onto the music track (which ignores the listener), god /
	// QA / in-app labels; restoring buys nothing; the cheat button saves them with one more of each item
	[Fact]
	public void optionsToggleTheirSettingsAndTheCheatSavesThem()
	{
		start(false);
		press("MenuStart onSelectOptions");
		EngineHost.Step(5);
		Assert.Equal(MenuHandler.State.MenuOptions, MenuHandler.CurrentState);
		MenuOptions options = MenuHandler.instance.m_menuOptions;
		Assert.Equal(Scenes.c_strSpriteYes, options.m_uiSpriteSFX.spriteName);
		AudioSource music = MiMusic.instance.m_MusicTrackMusic.m_audioSource;
		Assert.True(music.isPlaying);

		press("MenuOptions onSelectSFX");
		press("MenuOptions onSelectMusic");
		// One frame lets the new volumes reach the listener and the music track.
		EngineHost.Step(1);
		Assert.Equal(0f, GameState.Instance.m_fVolumeSfx);
		// Sound goes through the listener. The music track ignores the listener's volume, so only
		// its own volume mutes it.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(Scenes.c_strSpriteNo, options.m_uiSpriteSFX.spriteName);
		Assert.Equal(0f, GameState.Instance.m_fVolumeMusic);
		Assert.Equal(0f, music.volume);
		Assert.True(music.ignoreListenerVolume);
		Assert.Equal(Scenes.c_strSpriteNo, options.m_uiSpriteMusic.spriteName);

		press("MenuOptions onSelectGodMode");
		Assert.True(GlobalData.s_bGodMode);
		Assert.Equal("God Mode: True", options.m_uiLabelGodMode.text);
		press("MenuOptions onSelectGodMode");
		Assert.False(GlobalData.s_bGodMode);
		press("MenuOptions onSelectQAMode");
		Assert.Equal("QA Mode: True", options.m_uiLabelQAMode.text);
		press("MenuOptions onSelectIAPMode");
		// IAP starts on, so one press shows False.
		Assert.Equal("IAP: False", options.m_uiLabelIAP.text);

		// This is a copy: the amounts before restore are compared with those after it and with the
		// cheat's save.
		List<int> listAmounts = new List<int>(GameState.Instance.m_listShopItemAmountLists);
		press("MenuOptions onSelectRestore");
		EngineHost.Step(2);
		Assert.Equal(MenuHandler.State.MenuPopupIAPInfo, MenuHandler.CurrentState);
		Assert.Equal(listAmounts, GameState.Instance.m_listShopItemAmountLists);
		press("MenuPopupIAPInfo onSelectOk");
		EngineHost.Step(5);
		Assert.Equal(MenuHandler.State.MenuOptions, MenuHandler.CurrentState);

		press("MenuOptions onSelectCheat");
		GameState gsSaved = GameRun.saved();
		Assert.Equal(0f, gsSaved.m_fVolumeSfx);
		Assert.Equal(0f, gsSaved.m_fVolumeMusic);
		Assert.True(gsSaved.m_bQARun);
		Assert.False(gsSaved.m_bBuyInapp);
		for (int i = 0; i < listAmounts.Count; i++)
			Assert.Equal(listAmounts[i] + 1, gsSaved.m_listShopItemAmountLists[i]);
		// The cheat moves the chest index past the last tutorial chest.
		Assert.Equal(Reward.instance.m_lTutorialChestsPremium.Count, gsSaved.m_iChestTutIndex);
		Assert.All(Tutorial.instance.m_Tutorials, element => Assert.True(element.m_bSeen));
		Assert.Empty(m_listExceptions);
	}

	// reset progress, confirmed: the save starts anew under the next tracking id, with its own tracking file
	[Fact]
	public void resetProgressStartsAFreshSaveUnderTheNextTrackingId()
	{
		start(false);
		press("MenuStart onSelectOptions");
		EngineHost.Step(5);
		int iTrackingID = GameState.Instance.m_iTrackingID;
		// The standard skin's amount is the baseline. Reset brings it back to this after the cheat
		// raised it by one.
		int iStartAmount = GameState.Instance.m_listShopItemAmountLists[GameState.c_iStandardPlayerSkin];
		press("MenuOptions onSelectCheat");
		Assert.Equal(iStartAmount + 1, GameRun.saved().m_listShopItemAmountLists[GameState.c_iStandardPlayerSkin]);

		press("MenuOptions onSelectReset");
		EngineHost.Step(5);
		Assert.Equal(Localization.instance.Get("label_message_reset"), MenuHandler.instance.m_menuPopupMessage.m_uiLabelMessage.text);
		press("MenuPopupMessage onSelectYes");
		EngineHost.Step(5);

		Assert.Equal(iTrackingID + 1, GameState.Instance.m_iTrackingID);
		GameState gsSaved = GameRun.saved();
		Assert.Equal(iTrackingID + 1, gsSaved.m_iTrackingID);
		Assert.Equal(iStartAmount, GameState.Instance.m_listShopItemAmountLists[GameState.c_iStandardPlayerSkin]);
		// Each tracking id has its own file, named after the id.
		Assert.True(File.Exists(SaveLoad.strPathForFile("tracking_noah_" + (iTrackingID + 1))));
		Assert.All(Tutorial.instance.m_Tutorials, element => Assert.False(element.m_bSeen));
		Assert.Empty(m_listExceptions);
	}

	// the credits popup holds a label per line of the shipped credits text; it scrolls up by itself past its last
	// line, then its finish message closes it back to the title menu with the logo grown again; so a second time
	[Fact]
	public void creditsScrollToTheirEndAndCloseBackToTheTitle()
	{
		start(false);
		for (int iOpen = 0; iOpen < 2; iOpen++)
		{
			press("MenuStart onSelectCredits");
			EngineHost.Step(2);
			Assert.Equal(MenuHandler.State.MenuPopupCredits, MenuHandler.CurrentState);
			Transform transScroll = MenuHandler.instance.m_menuPopupCredits.m_transScrollView;
			// built again (as the editor builds them anew), the labels are replaced, not added to
			if (iOpen == 1)
				MenuHandler.instance.m_menuPopupCredits.m_gobjScrollArea.GetComponent<CreditsBuilder>().buildTextMeshes();
			// The labels are read in child order, one per line of the credits text. After the
			// rebuild, the same six lines show that nothing was added.
			List<string> listLines = new List<string>();
			foreach (UILabel label in transScroll.GetComponentsInChildren<UILabel>())
				listLines.Add(label.text);
			Assert.Equal(new string[] { "Noah", "Game", "The team", "Music", "The composer", "Thanks for playing" }, listLines);

			float fStartY = transScroll.localPosition.y;
			// fEndY is the height of the scroll contents. The scroll view has to rise past it
			// before the credits end.
			float fEndY = NGUIMath.CalculateRelativeWidgetBounds(transScroll).size.y;
			float fMaxY = fStartY;
			// The loop runs at most 1800 frames, so credits that never finish fail the assert
			// below instead of running on.
			for (int i = 0; i < 60 * 30 && MenuHandler.CurrentState != MenuHandler.State.MenuStart; i++)
			{
				EngineHost.Step(1);
				fMaxY = Mathf.Max(fMaxY, transScroll.localPosition.y);
			}
			Assert.Equal(MenuHandler.State.MenuStart, MenuHandler.CurrentState);
			Assert.True(fMaxY > fEndY);
			// 60 frames let the logo's grow animation end at scale 1.
			EngineHost.Step(60);
			Assert.Equal(1f, MenuHandler.instance.m_menuStart.m_transLogo.localScale.x);
		}
		Assert.Empty(m_listExceptions);
	}

	// the shop's characters tutorial on a returning player's first visit: its popup shows its text, the game time
	// stands, the shop's characters (and, given to it too, the item bar) are highlighted; a click closes it only after
	// its minimum time, then time runs, each highlight goes back to its own parent and the save knows it as seen: the
	// next visit shows none
	[Fact]
	public void aTutorialShowsOncePausingTimeUntilClickedAfterItsMinimumTime()
	{
		start(true);
		press("MenuStart onSelectStart");
		EngineHost.StepSeconds(3f);
		Assert.Equal(MenuHandler.State.MenuMain, MenuHandler.CurrentState);
		TutorialElement element = Tutorial.instance.GetTutorial(LocaText.Str.tut_characters);
		Transform transItemBar = ItemBar.instance.transform;
		Transform transItemBarParent = transItemBar.parent;
		// The item bar is added as a second highlight. Its parent is kept above to check that it
		// goes back there.
		element.m_arTransHighlight = new Transform[] { element.m_arTransHighlight[0], transItemBar };
		press("MenuMain onSelectCharacters");
		EngineHost.Step(1);

		Tutorial tutorial = Tutorial.instance;
		Assert.Equal(Tutorial.State.on, tutorial.eState);
		Assert.Same(MenuHandler.instance.m_menuPopupTutorial, MenuHandler.instance.getMenuBaseByState(MenuHandler.State.MenuPopupDailyTutorial));
		Assert.Same(element, tutorial.teCurrent);
		Assert.Equal(Localization.instance.Get("tut_characters"), MenuHandler.instance.m_menuPopupTutorial.m_uiLabel[0].text);
		Transform transHighlight = element.m_arTransHighlight[0];
		Transform transParent = MenuHandler.instance.m_menuShop.transform;
		Assert.Same(tutorial.m_transOverlay, transHighlight.parent);
		Assert.Same(tutorial.m_transOverlay, transItemBar.parent);
		// With timeScale 0, Unity's Time.time stands still, so it still equals fTime half a second
		// later.
		float fTime = Time.time;
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(fTime, Time.time);

		// This tap comes half a second after the tutorial showed, before its minimum time, so the
		// tutorial stays on.
		Program.run("tap");
		Assert.Equal(Tutorial.State.on, tutorial.eState);
		// One more second passes the minimum time, and the next tap closes it.
		EngineHost.StepSeconds(1f);
		Program.run("tap");
		EngineHost.Step(5);
		Assert.Equal(Tutorial.State.off, tutorial.eState);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Time.time > fTime);
		// The characters highlight returns to the shop and the item bar to its own parent, not to
		// a shared one.
		Assert.Same(transParent, transHighlight.parent);
		Assert.Same(transItemBarParent, transItemBar.parent);
		Assert.True(element.m_bSeen);
		Assert.Contains(LocaText.Str.tut_characters, GameState.Instance.m_listTutorials);

		press("MenuPopupShop onSelectClose");
		EngineHost.Step(5);
		press("MenuMain onSelectCharacters");
		EngineHost.Step(5);
		Assert.Equal(MenuHandler.State.MenuShop, MenuHandler.CurrentState);
		Assert.Equal(Tutorial.State.off, tutorial.eState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(m_listExceptions);
	}

	// the level-up tutorial opens the level-up popup as its after-action when clicked away; once seen it is skipped
	// and its cancel action opens the popup at once
	[Fact]
	public void aShownTutorialRunsItsAfterActionASkippedOneItsCancelAction()
	{
		start(true);
		press("MenuStart onSelectStart");
		EngineHost.StepSeconds(3f);
		press("MenuMain onLevelUp");
		EngineHost.Step(1);
		Assert.Equal(LocaText.Str.tut_levelup, Tutorial.instance.teCurrent.m_eTutText);
		Assert.False(MenuHandler.instance.m_menuPopupLevelUp.gameObject.activeSelf);
		// 1.2 seconds pass the tutorial's minimum time before the tap.
		EngineHost.StepSeconds(1.2f);
		Program.run("tap");
		EngineHost.Step(5);
		Assert.Equal(MenuHandler.State.MenuPopupLevelUp, MenuHandler.CurrentState);

		press("MenuPopupLevelUp onSelectBack");
		EngineHost.StepSeconds(2f);
		Assert.Equal(MenuHandler.State.MenuMain, MenuHandler.CurrentState);
		press("MenuMain onLevelUp");
		// Now that it is seen, the tutorial stays off and the popup opens through the cancel
		// action without any tap.
		Assert.Equal(Tutorial.State.off, Tutorial.instance.eState);
		EngineHost.Step(5);
		Assert.Equal(MenuHandler.State.MenuPopupLevelUp, MenuHandler.CurrentState);
		Assert.Empty(m_listExceptions);
	}
}

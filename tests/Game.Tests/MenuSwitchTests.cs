using UnityEngine;
using Xunit;

// the menu switch rules of MenuBase / MenuAnimatedNGUI / MenuTweenAlpha / MenuPopup / MenuOverlay, on the menus of the
// host's own gui_scene, run through the frames with their ActiveAnimation and TweenAlpha callbacks
public class MenuSwitchTests
{
	// a fresh start up to the title menu (the first run: hiding the title shows no main menu); the menu state as a new
	// process has it
	private static MenuHandler startAtTitle()
	{
		GameRun.startHost(GameRun.newDataFolder("menus"), null);
		// 120 frames take the fresh start through to the title menu, and the assert checks that it
		// got there.
		EngineHost.Step(120);
		Assert.Equal(MenuHandler.State.MenuStart, MenuHandler.CurrentState);
		return MenuHandler.instance;
	}

	// switchMenu shows the next menu and hides the current one: both animate (the state is Transition until the show
	// animation calls back), then the next is Active and the current one disabled; back returns to the parent the same
	// way, played backwards; without a transition the switch ends at once
	[Fact]
	public void switchMenuAndBackAnimateThroughTransition()
	{
		MenuHandler mh = startAtTitle();
		MenuStart menuStart = mh.m_menuStart;
		MenuStats menuStats = mh.m_menuStats;
		Assert.False(menuStats.gameObject.activeSelf);

		// menuStart is given twice, so the onSelectBack below lands back on it.
		menuStart.switchMenu(MenuHandler.State.MenuStats, menuStart, menuStart, MenuBase.MenuTransition.Forward);
		Assert.Equal(MenuHandler.State.Transition, MenuHandler.CurrentState);
		Assert.True(menuStats.gameObject.activeSelf);
		// Right after the call neither menu is Active. The next one is enabled but waits for its
		// show animation, and the current one stays enabled until its hide has played.
		Assert.Equal(MenuBase.MenuState.Inactive, menuStats.CurrentMenuState);
		Assert.Equal(MenuBase.MenuState.Inactive, menuStart.CurrentMenuState);
		Assert.True(menuStart.gameObject.activeSelf);
		// Two frames let the ActiveAnimation callbacks fire and end the transition.
		EngineHost.Step(2);
		Assert.Equal(MenuHandler.State.MenuStats, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, menuStats.CurrentMenuState);
		Assert.False(menuStart.gameObject.activeSelf);

		menuStats.onSelectBack();
		Assert.Equal(MenuHandler.State.Transition, MenuHandler.CurrentState);
		EngineHost.Step(2);
		Assert.Equal(MenuHandler.State.MenuStart, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, menuStart.CurrentMenuState);
		Assert.Equal(MenuBase.MenuState.Inactive, menuStats.CurrentMenuState);
		Assert.False(menuStats.gameObject.activeSelf);

		// no transition: shown and hidden within the call
		menuStats.showMenu(MenuHandler.State.MenuStats);
		Assert.Equal(MenuHandler.State.MenuStats, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, menuStats.CurrentMenuState);
		menuStats.hideMenu();
		Assert.False(menuStats.gameObject.activeSelf);
	}

	// a popup overlays its parent menu and shows the popup overlay (faded in by its tween); a popup on a popup stacks
	// on the overlay; a background click runs the top popup's action; closing the top popup returns to the one below
	// (its "no" action once it is gone) with the overlay kept; closing the last hides the overlay and returns to the
	// menu; a popup's buttons do nothing while it is overlaid
	[Fact]
	public void popupsStackOnTheOverlayAndCloseBackToTheirParents()
	{
		MenuHandler mh = startAtTitle();
		MenuStart menuStart = mh.m_menuStart;
		MenuPopupFlag popupFlag = mh.m_menuPopupFlag;
		MenuPopup popupChangeFlag = mh.m_menuPopupChangeFlag;
		MenuOverlayPopup overlay = mh.m_menuOverlayPopup;
		int iYes = 0, iNo = 0, iBackground = 0;

		// The actions go in as no, then yes. This popup has only a yes action, counted by iYes.
		popupFlag.showPopup(MenuHandler.State.MenuPopupFlag, MenuBase.MenuTransition.Forward, menuStart, "flag",
			null, delegate { iYes++; });
		Assert.Equal(MenuBase.MenuState.Overlayed, menuStart.CurrentMenuState);
		Assert.Equal(MenuHandler.State.Transition, MenuHandler.CurrentState);
		Assert.True(overlay.gameObject.activeSelf);
		// The overlay is enabled but still Inactive while its TweenAlpha fades in. A little over a
		// second finishes the fade.
		Assert.Equal(MenuOverlay.OverlayState.Inactive, overlay.CurrentOverlayState);
		EngineHost.Step(2);
		Assert.Equal(MenuHandler.State.MenuPopupFlag, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, popupFlag.CurrentMenuState);
		EngineHost.StepSeconds(1.1f);
		Assert.Equal(MenuOverlay.OverlayState.Active, overlay.CurrentOverlayState);

		// The true and the last delegate give this popup a background action, which
		// overlay.onSelectNo runs below.
		popupChangeFlag.showPopup(MenuHandler.State.MenuPopupChangeFlag, MenuBase.MenuTransition.Forward, popupFlag, "change",
			delegate { iNo++; }, null, true, delegate { iBackground++; });
		EngineHost.Step(2);
		Assert.Equal(MenuHandler.State.MenuPopupChangeFlag, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Overlayed, popupFlag.CurrentMenuState);
		// popupFlag is Overlayed now, so its yes does nothing and iYes stays 0.
		popupFlag.onSelectYes();
		Assert.Equal(0, iYes);
		overlay.onSelectNo();
		Assert.Equal(1, iBackground);

		// The no action runs only once the popup has gone: iNo is 0 during the transition and 1
		// after it.
		popupChangeFlag.onSelectNo();
		Assert.Equal(MenuHandler.State.Transition, MenuHandler.CurrentState);
		Assert.Equal(0, iNo);
		EngineHost.Step(2);
		Assert.Equal(1, iNo);
		Assert.False(popupChangeFlag.gameObject.activeSelf);
		Assert.Equal(MenuHandler.State.MenuPopupFlag, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, popupFlag.CurrentMenuState);
		// A popup is still open, so the overlay stays Active.
		Assert.Equal(MenuOverlay.OverlayState.Active, overlay.CurrentOverlayState);

		popupFlag.onSelectYes();
		// Closing the last popup starts the overlay's fade out at once. It stays enabled until the
		// fade ends a second later.
		Assert.Equal(MenuOverlay.OverlayState.Inactive, overlay.CurrentOverlayState);
		EngineHost.Step(2);
		Assert.Equal(1, iYes);
		Assert.Equal(MenuHandler.State.MenuStart, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, menuStart.CurrentMenuState);
		Assert.True(overlay.gameObject.activeSelf);
		EngineHost.StepSeconds(1.1f);
		Assert.False(overlay.gameObject.activeSelf);
		Assert.Equal(1, iNo);
		Assert.Equal(1, iBackground);
	}

	// a menu faded by its TweenAlpha: shown once the alpha has reached 1, hidden (disabled) once it is back at 0
	[Fact]
	public void tweenAlphaMenuSwitchesWhenTheFadeEnds()
	{
		MenuHandler mh = startAtTitle();
		MenuInGame menuInGame = mh.m_menuInGame;

		menuInGame.showMenu(MenuHandler.State.InGame, MenuBase.MenuTransition.Forward);
		Assert.Equal(MenuHandler.State.Transition, MenuHandler.CurrentState);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(MenuHandler.State.Transition, MenuHandler.CurrentState);
		// Halfway through the fade, the alpha lies strictly between 0 and 1 and the state is still
		// Transition.
		Assert.InRange(menuInGame.m_tweenAlpha.alpha, 0.01f, 0.99f);
		EngineHost.StepSeconds(0.6f);
		Assert.Equal(MenuHandler.State.InGame, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, menuInGame.CurrentMenuState);

		menuInGame.hideMenu(MenuBase.MenuTransition.Forward);
		// Hiding drops the menu to Inactive at once. It is disabled only when the alpha is back at
		// 0.
		Assert.Equal(MenuBase.MenuState.Inactive, menuInGame.CurrentMenuState);
		EngineHost.StepSeconds(0.5f);
		Assert.True(menuInGame.gameObject.activeSelf);
		EngineHost.StepSeconds(0.6f);
		Assert.False(menuInGame.gameObject.activeSelf);

		// backwards (back from a menu over it, back to its parent) the same fades
		menuInGame.showMenu(MenuHandler.State.InGame, MenuBase.MenuTransition.Backward);
		EngineHost.StepSeconds(1.1f);
		Assert.Equal(MenuHandler.State.InGame, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, menuInGame.CurrentMenuState);
		menuInGame.hideMenu(MenuBase.MenuTransition.Backward);
		EngineHost.StepSeconds(1.1f);
		Assert.False(menuInGame.gameObject.activeSelf);
	}

	// an overlay active from the start (the top bar) holds no action of its own: a background click on it does
	// nothing; one shown on it runs its action, and hiding that one keeps the bar shown
	[Fact]
	public void overlayActiveOnStartRunsOnlyTheActionsShownOnIt()
	{
		startAtTitle();
		MenuTopBar topBar = Object.FindObjectsOfType<MenuTopBar>()[0];
		Assert.Equal(MenuOverlay.OverlayState.Active, topBar.CurrentOverlayState);
		int iBack = 0;
		// Nothing is shown on the bar yet, so this click runs no action. iBack counts only the
		// click after showOverlay.
		topBar.onSelectNo();
		topBar.showOverlay(delegate { iBack++; }, true);
		topBar.onSelectNo();
		Assert.Equal(1, iBack);
		topBar.hideOverlay();
		// Hiding what was shown on it leaves the bar Active, and the next click runs nothing.
		Assert.Equal(MenuOverlay.OverlayState.Active, topBar.CurrentOverlayState);
		topBar.onSelectNo();
		Assert.Equal(1, iBack);
	}
}

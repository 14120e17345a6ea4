using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : System.IDisposable
{
	private List<string> m_listExceptions = new List<string>();
	/// <summary>
	/// The handler is taken when the test object is built, before the host starts, and Dispose puts
	/// it back for the tests that follow.
	/// </summary>
	private System.Action<string> m_logHandlerBefore = EngineHost.LogHandler;

	public void Dispose()
	{
		EngineHost.LogHandler = m_logHandlerBefore;
	}

	// the start through the host's own scene table: a fresh data folder runs the device benchmark, the save is
	// written with the device group, and the run ends on the title menu with the GUI scene loaded
	[Fact]
	public void freshStartRunsTheBenchmarkSavesAndShowsTheTitleMenu()
	{
		GameRun.startHost(GameRun.newDataFolder("start"), m_listExceptions);
		// No save exists before the first steps; the 120 steps below are what write it.
		Assert.False(File.Exists(SaveLoad.strPathForFile(GameState.getFileName())));
		EngineHost.Step(120);

		Assert.True(DeviceTest.m_bTestFinished);
		Assert.True(File.Exists(SaveLoad.strPathForFile(GameState.getFileName())));
		// The state is closed, so Instance below comes from the written file rather than from the
		// object already in memory.
		GameState.close();
		Assert.Equal(DeviceTest.eDeviceGroup.High, GameState.Instance.m_eDeviceGroup);
		Assert.NotNull(GameHandler.instance);
		Assert.NotNull(MenuHandler.instance);
		Assert.Equal(MenuHandler.State.MenuStart, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, MenuHandler.instance.m_menuStart.CurrentMenuState);
		Assert.Equal(GameHandler.c_strMainScene, Application.loadedLevelName);
		// the start scene's objects became root objects, each with its own children
		Assert.Same(UserHandler.instance.transform, UserHandler.instance.m_xpSettings.transform.parent);
		Assert.Empty(m_listExceptions);
	}
}

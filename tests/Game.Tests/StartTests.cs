using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	// the start job through the host's own scene table: a fresh data folder runs the device benchmark, the save is
	// written with the device group, and the run ends on the title menu with the GUI scene loaded
	[Fact]
	public void freshStartRunsTheBenchmarkSavesAndShowsTheTitleMenu()
	{
		List<string> listExceptions = new List<string>();
		System.Action<string> logHandlerBefore = EngineHost.LogHandler;
		EngineHost.Reset();
		EngineHost.LogHandler = delegate (string _strLine)
		{
			if (_strLine.StartsWith("Exception:"))
				listExceptions.Add(_strLine);
		};
		try
		{
			run(listExceptions);
		}
		finally
		{
			EngineHost.LogHandler = logHandlerBefore;
		}
	}

	private static void run(List<string> listExceptions)
	{
		GameState.close();
		MenuHandler.CurrentState = MenuHandler.State.None;
		string strData = Path.Combine(Path.GetTempPath(), "noah-start-" + Path.GetRandomFileName());

		Program.start(strData);
		Assert.False(File.Exists(SaveLoad.strPathForFile(GameState.getFileName())));
		EngineHost.Step(120);

		Assert.True(DeviceTest.m_bTestFinished);
		Assert.True(File.Exists(SaveLoad.strPathForFile(GameState.getFileName())));
		GameState.close();
		Assert.Equal(DeviceTest.eDeviceGroup.High, GameState.Instance.m_eDeviceGroup);
		Assert.NotNull(GameHandler.instance);
		Assert.NotNull(MenuHandler.instance);
		Assert.Equal(MenuHandler.State.MenuStart, MenuHandler.CurrentState);
		Assert.Equal(MenuBase.MenuState.Active, MenuHandler.instance.m_menuStart.CurrentMenuState);
		Assert.Equal(GameHandler.c_strMainScene, Application.loadedLevelName);
		Assert.Empty(listExceptions);
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// the setup the tests share: a data folder of their own, a save written before the start, the host's start on a new
// engine with the game's statics as a new process has them, the host's typed commands
public static class GameRun
{
	// "noah-<_strTopic>-<random>" in the temp folder
	public static string newDataFolder(string _strTopic)
	{
		// Only the path is built here; the folder is not made.
		return Path.Combine(Path.GetTempPath(), "noah-" + _strTopic + "-" + Path.GetRandomFileName());
	}

	// a new engine on a new data folder, no save read yet
	public static void newEngineAndSave()
	{
		EngineHost.Reset();
		EngineHost.DataPath = newDataFolder("save");
		// Closed after the data path changes, so no state held from an earlier test stays in use.
		GameState.close();
	}

	// a new engine with the scene _build makes, loaded
	public static void loadScene(string _strScene, Action _build)
	{
		EngineHost.Reset();
		EngineHost.RegisterScene(_strScene, _build);
		EngineHost.LoadLevel(_strScene);
	}

	// the save in the data folder, read, changed by _change and written; the game reads it anew
	public static void changeSave(Action<GameState> _change)
	{
		// Closing first makes _change work on what the file holds, not on state still in memory.
		GameState.close();
		_change(GameState.Instance);
		GameState.save();
		GameState.close();
	}

	// a save past the first run (the device group known) in _strData, as _prepare leaves it
	public static void writeSave(string _strData, Action<GameState> _prepare)
	{
		EngineHost.DataPath = _strData;
		changeSave(delegate (GameState _gs)
		{
			// Set before _prepare, which can still override them.
			_gs.m_bFirstRun = false;
			_gs.m_eDeviceGroup = DeviceTest.eDeviceGroup.High;
			_prepare(_gs);
		});
	}

	// the shop's amounts as MenuPopupShop first makes them: the standard skins owned
	public static void firstShopAmounts(GameState _gs)
	{
		// Appends one amount per item ID, so the list must start empty or the amounts shift off
		// their IDs.
		for (int i = 0; i < (int)ShopItem.ItemID.COUNT; i++)
			_gs.m_listShopItemAmountLists.Add(i == GameState.c_iStandardPlayerSkin || i == GameState.c_iStandardBarrelSkin ? 1 : 0);
	}

	// the host's start on _strData, on a new engine with the statics as a new process has them; the lines the game
	// logs as exceptions go into _listExceptions (when given)
	public static void startHost(string _strData, List<string> _listExceptions)
	{
		EngineHost.Reset();
		GameState.close();
		MenuHandler.CurrentState = MenuHandler.State.None;
		MenuHandler.m_bRefreshTutorial = false;
		PlayerLevel.m_eCurrState = PlayerLevel.State.done;
		// Without a list the log handler is not replaced.
		if (_listExceptions != null)
		{
			EngineHost.LogHandler = delegate (string _strLine)
			{
				if (_strLine.StartsWith("Exception:"))
					_listExceptions.Add(_strLine);
			};
		}
		// Last, so the start sees the reset statics.
		Program.start(_strData);
	}

	// the host's commands, as typed
	public static void run(params string[] _arCommands)
	{
		foreach (string str in _arCommands)
			Program.run(str);
	}

	// what the save file holds now
	public static GameState saved()
	{
		// Reads the file, not GameState.Instance, so changes not yet saved do not show.
		return SaveLoad.Load<GameState>(GameState.getFileName());
	}
}

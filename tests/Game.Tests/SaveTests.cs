using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
	// the save's XML round trip into the data folder, as GameState.save / GameState.Instance do it
	[Fact]
	public void gameStateIsWrittenToTheDataFolderAndReadBack()
	{
		// a fresh engine and save, so no earlier test's state is read
		GameRun.newEngineAndSave();
		GameState.Instance.m_iPearls = 1234;
		GameState.Instance.m_iHighscore = 77;
		GameState.save();
		Assert.True(File.Exists(SaveLoad.strPathForFile(GameState.getFileName())));

		// after close, Instance loads again, so the values below come back through the file
		GameState.close();
		Assert.Equal(1234, GameState.Instance.m_iPearls);
		Assert.Equal(77, GameState.Instance.m_iHighscore);
		// a save read back carries the current version
		Assert.Equal(GameState.c_strCurrentSaveGameVersion, GameState.Instance.SaveGameVersion);
	}
}

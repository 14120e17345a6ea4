/*
 * Ends the level through GameHandler when one exists, and otherwise reloads the current scene.
 */
using UnityEngine;

public class CmdLevelEnd : MiCommand {

	public override void trigger (float _fOffset = 0)
	{
		if (GameHandler.instance != null)
		{
			GameHandler.instance.gameOver();
			return;
		}
		Application.LoadLevel (Application.loadedLevel);
	}
}

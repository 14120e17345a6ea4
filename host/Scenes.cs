// The scene table: each scene the code loads, with its root objects and the game's components on them,
// as the scene files would hold them. Scenes are not written as files: each one is built here.
using UnityEngine;

public static class Scenes
{
	public const string c_strFirstScene = "start_scene";

	public static void register()
	{
		EngineHost.RegisterScene(c_strFirstScene, buildStartScene);
	}

	// the first scene: StartGameHandler shows the splash and runs the device benchmark on a first start
	private static void buildStartScene()
	{
		GameObject goStart = new GameObject("StartGameHandler");
		StartGameHandler startGameHandler = goStart.AddComponent<StartGameHandler>();
		startGameHandler.m_texSplash = new Texture2D(640, 1136);
		startGameHandler.m_goStartSceneParent = new GameObject("StartSceneParent");
	}
}

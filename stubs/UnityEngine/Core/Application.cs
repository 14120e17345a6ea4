// Stand-in for Unity 4's Application: scene loading (LoadLevel / LoadLevelAdditive are carried out at the end of the
// frame by building the scene the host registered under that name), the loaded level, the data folder
// (persistentDataPath, set by the host), an English-speaking device that reports a network, OpenURL (logged).
using System;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		private static int s_iTargetFrameRate = -1;

		public static void LoadLevel(string name)
		{
			Engine.queueLevel(name, false);
		}

		public static void LoadLevel(int index)
		{
			Engine.queueLevel(Engine.sceneName(index), false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.queueLevel(name, true);
		}

		public static int loadedLevel
		{
			get { return Engine.s_iLoadedLevel; }
		}

		public static string loadedLevelName
		{
			get { return Engine.s_strLoadedLevelName; }
		}

		public static int targetFrameRate
		{
			get { return s_iTargetFrameRate; }
			set { s_iTargetFrameRate = value; }
		}

		public static string persistentDataPath
		{
			get { return EngineHost.DataPath; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}
}

// The host's handle on the engine stand-in (not Unity API; what the Unity player does): registers scene builders and
// resources, makes assets (prefabs), sets the data folder, loads a level, steps frames of 1/30 s, feeds input and
// GUI clicks, quits, and receives every log line.
using System;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;

		public static Action<string> LogHandler = delegate (string line) { Console.Out.WriteLine(line); };

		private static string s_strDataPath;

		// everything destroyed at once (no messages); time, frames, scenes, resources, input and pending loads cleared
		public static void Reset()
		{
			Engine.reset();
			Time.reset();
			Input.reset();
			Resources.reset();
			Screen.reset();
			ComponentState.reset();
		}

		// Application.persistentDataPath; setting it creates the folder
		public static string DataPath
		{
			get
			{
				if (s_strDataPath == null)
					DataPath = "save";
				return s_strDataPath;
			}
			set
			{
				s_strDataPath = Path.GetFullPath(value);
				Directory.CreateDirectory(s_strDataPath);
			}
		}

		// build index = registration order; the builder's objects are woken (Awake, OnEnable) after it returns
		public static void RegisterScene(string name, Action build)
		{
			Engine.registerScene(name, build);
		}

		public static void RegisterResource(string path, Object asset)
		{
			Resources.s_dictRegistered[path] = asset;
		}

		// objects created inside `make` are assets (prefabs): outside the scene, never woken, kept over level loads
		public static T BuildAsset<T>(Func<T> make) where T : Object
		{
			Engine.s_iAssetDepth++;
			try
			{
				return make();
			}
			finally
			{
				Engine.s_iAssetDepth--;
			}
		}

		// loads the level now: what Application.LoadLevel does at the end of a frame
		public static void LoadLevel(string name)
		{
			Engine.loadLevel(name, false);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Engine.step();
		}

		public static void StepSeconds(float seconds)
		{
			Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
		}

		// OnApplicationQuit to all
		public static void Quit()
		{
			Engine.quit();
		}

		// mouse button 0 and one touch follow it; the change shows on the next frame
		public static void SetMouse(Vector3 screenPosition, bool down)
		{
			Input.setMouse(screenPosition, down);
		}

		// a virtual button of the input manager (Input.GetButton / GetButtonDown by name), like a key
		public static void SetButton(string name, bool down)
		{
			Input.setButton(name, down);
		}

		// clicks the GUI.Button / GUILayout.Button with this text during the next OnGUI
		public static void ClickGui(string label)
		{
			GUI.QueueClick(label);
		}
	}
}

// The start: does the Unity player's part and no more. Sets the data folder and the Facebook stand-in's data file,
// registers the scenes and resources, loads the first scene, then runs the typed commands read from standard input,
// one a line. The engine's log is printed as it comes.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Program
{
	public static int Main(string[] args)
	{
		string strData = "save";
		// i + 1 < args.Length keeps every flag paired with a value: a flag in the last place is
		// ignored, as is any unknown argument. ++i consumes the value.
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--data")
				strData = args[++i];
			else if (args[i] == "--facebook")
				FB.DataFile = Path.GetFullPath(args[++i]);
		}
		start(strData);

		string strLine;
		// End of input (ReadLine returns null) ends the run the same way as "quit".
		while ((strLine = Console.In.ReadLine()) != null) {
			if (!run(strLine.Trim()))
				break;
		}
		EngineHost.Quit();
		return 0;
	}

	// the data folder, the scene table and the first scene
	public static void start(string _strData)
	{
		EngineHost.DataPath = _strData;
		Scenes.register();
		EngineHost.LoadLevel(GameHandler.c_strStartScene);
	}

	// one typed command; false when the run ends
	public static bool run(string _strCommand)
	{
		// At most two parts: the command, and the rest of the line with its spaces kept. An empty
		// line does nothing.
		string[] parts = _strCommand.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return true;
		string strArg = parts.Length > 1 ? parts[1].Trim() : "";
		// Every finger command touches the screen's centre.
		Vector3 v3Finger = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		switch (parts[0]) {
		case "frames":
			int iFrames;
			// Invariant culture, so "0.5" reads the same whatever the machine's locale.
			if (int.TryParse(strArg, NumberStyles.Integer, CultureInfo.InvariantCulture, out iFrames))
				EngineHost.Step(iFrames);
			else
				Console.WriteLine("usage: frames N");
			break;
		case "wait":
			float fSeconds;
			if (float.TryParse(strArg, NumberStyles.Float, CultureInfo.InvariantCulture, out fSeconds))
				EngineHost.StepSeconds(fSeconds);
			else
				Console.WriteLine("usage: wait SECONDS");
			break;
		case "tap":
			finger(v3Finger, true);
			finger(v3Finger, false);
			break;
		case "down":
			finger(v3Finger, true);
			break;
		case "up":
			finger(v3Finger, false);
			break;
		case "press":
			press(strArg);
			break;
		case "gui":
			EngineHost.ClickGui(strArg);
			EngineHost.Step(1);
			break;
		case "load":
			Application.LoadLevelAdditive(strArg);
			EngineHost.Step(1);
			break;
		case "button":
			EngineHost.SetButton(strArg, true);
			EngineHost.Step(1);
			// The button is held for one frame, then released for one, so the game sees both
			// edges.
			EngineHost.SetButton(strArg, false);
			EngineHost.Step(1);
			break;
		case "state":
			Console.WriteLine(state());
			break;
		case "friends":
			Console.WriteLine(friends());
			break;
		case "labels":
			Console.WriteLine(labels(strArg));
			break;
		case "popup":
			popup(strArg);
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + _strCommand);
			break;
		}
		return true;
	}

	// the finger goes down or up; the game sees it on the next frame
	private static void finger(Vector3 _v3Pos, bool _bDown)
	{
		EngineHost.SetMouse(_v3Pos, _bDown);
		EngineHost.Step(1);
	}

	// "TYPE[#N] METHOD": what an NGUI button does (UIButtonMessage): calls the public method on the N-th active object
	// with that component
	private static void press(string _strArg)
	{
		string[] parts = _strArg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length != 2) {
			Console.WriteLine("usage: press TYPE[#N] METHOD");
			return;
		}
		string strType = parts[0];
		int iIndex = 0;
		int iHash = strType.IndexOf('#');
		if (iHash >= 0) {
			if (!int.TryParse(strType.Substring(iHash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out iIndex)) {
				Console.WriteLine("usage: press TYPE[#N] METHOD");
				return;
			}
			strType = strType.Substring(0, iHash);
		}
		// Looked up by full name, namespace included: first in the game's assembly, then in NGUI's
		// (UIButton's).
		Type type = typeof(GameHandler).Assembly.GetType(strType) ?? typeof(UIButton).Assembly.GetType(strType);
		if (type == null) {
			Console.WriteLine("press: no type " + strType);
			return;
		}
		// FindObjectsOfType returns only active objects, so #N counts among them.
		Object[] arObjects = Object.FindObjectsOfType(type);
		if (iIndex >= arObjects.Length) {
			Console.WriteLine("press: no active " + strType + "#" + iIndex);
			return;
		}
		// Only public instance methods taking no arguments.
		MethodInfo mi = type.GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
		if (mi == null) {
			Console.WriteLine("press: " + strType + " has no public method " + parts[1] + "()");
			return;
		}
		try {
			// DoNotWrapExceptions lets the game's own exception reach the log instead of a
			// TargetInvocationException. It is logged, not rethrown, so the run goes on.
			mi.Invoke(arObjects[iIndex], BindingFlags.DoNotWrapExceptions, null, null, null);
		}
		catch (Exception e) {
			Debug.LogException(e);
		}
	}

	// the menu state, the player's state, the score, and the save's currencies, energy, level and skins
	public static string state()
	{
		string str = "menu: " + MenuHandler.CurrentState + Scenes.menusState() + Scenes.toolsState();
		NoahPlayer player = NoahPlayer.instance;
		// m_eState is private and read by name. Renaming it makes GetField return null and this
		// line throw.
		object eState = player != null ? typeof(NoahPlayer).GetField("m_eState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player) : null;
		str += " | player: " + (eState != null ? eState.ToString() + Scenes.runState(player) : "none");
		str += " | score: " + (Score.instance != null ? Score.instance.iScore + " (pearls " + Score.instance.iPearls + ")" : "none");
		// reading the save makes it: only when it is there
		if (!File.Exists(SaveLoad.strPathForFile(GameState.getFileName()))) {
			str += " | save: none";
			return str;
		}
		GameState gs = GameState.Instance;
		str += " | save: pearls " + gs.m_iPearls + ", premium " + gs.m_iPremium + ", energy " + gs.m_iEnergy
			+ ", level " + (gs.m_NoahUser.m_iLevel + 1) + " (xp " + gs.m_NoahUser.m_fExperience + ")"
			+ ", highscore " + gs.m_iHighscore
			+ ", skins " + (ShopItem.ItemID)gs.m_iPlayerSkin + "/" + (ShopItem.ItemID)gs.m_iBarrelSkin + Scenes.shopState(gs) + Scenes.progressState(gs)
			+ ", device " + gs.m_eDeviceGroup + ", first run " + gs.m_bFirstRun;
		return str;
	}
}

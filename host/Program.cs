// The start: does the Unity player's part and no more. Sets the data folder, registers the scenes and resources,
// loads the first scene, then runs the typed commands read from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string strData = "save";
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--data")
				strData = args[++i];
		}
		EngineHost.DataPath = strData;
		Scenes.register();
		EngineHost.LoadLevel(Scenes.c_strFirstScene);

		string strLine;
		while ((strLine = Console.In.ReadLine()) != null) {
			if (!run(strLine.Trim()))
				break;
		}
		EngineHost.Quit();
		return 0;
	}

	// one typed command; false when the run ends
	public static bool run(string _strCommand)
	{
		string[] parts = _strCommand.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return true;
		string strArg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0]) {
		case "frames":
			EngineHost.Step(int.Parse(strArg, CultureInfo.InvariantCulture));
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + _strCommand);
			break;
		}
		return true;
	}
}

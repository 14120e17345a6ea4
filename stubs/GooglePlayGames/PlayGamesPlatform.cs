// Stand-in for Google Play Games Services for Unity: PlayGamesPlatform (InitializeInstance, DebugLogEnabled, Activate).
// There is no Play Games service: the signed-in player is the engine's Social.localUser (a local player), and the
// game's own CloudSaveAndroid keeps its saved games as files in the data folder. Activate only logs.

using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesClientConfiguration s_configuration;

		public static bool DebugLogEnabled { get; set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			s_configuration = configuration;
		}

		/// <summary>
		/// This returns nothing, unlike the real Activate, which returns the platform and makes it
		/// Social.Active.
		/// </summary>
		public static void Activate()
		{
			if (DebugLogEnabled)
			{
				Debug.Log("PlayGamesPlatform: activated (saved games " + (s_configuration != null && s_configuration.IsSavedGamesEnabled ? "on" : "off") + ")");
			}
		}
	}
}

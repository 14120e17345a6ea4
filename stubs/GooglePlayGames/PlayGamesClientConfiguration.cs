// Stand-in for Google Play Games Services for Unity: the client configuration and its Builder
// (`new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build()`).

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		private PlayGamesClientConfiguration(bool savedGamesEnabled)
		{
			IsSavedGamesEnabled = savedGamesEnabled;
		}

		public bool IsSavedGamesEnabled { get; private set; }

		public class Builder
		{
			private bool m_bSavedGames;

			public Builder EnableSavedGames()
			{
				m_bSavedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration(m_bSavedGames);
			}
		}
	}
}

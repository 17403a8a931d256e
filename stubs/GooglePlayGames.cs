// Stand-in for the Google Play Games plug-in (not its code): no sign-in here; what it is asked is logged.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static void Activate()
		{
			Debug.Log("PlayGamesPlatform.Activate");
		}

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration a_config)
		{
			Debug.Log("PlayGamesPlatform.InitializeInstance");
		}

		public void ShowLeaderboardUI(string a_leaderboardId)
		{
			Debug.Log("PlayGamesPlatform.ShowLeaderboardUI " + a_leaderboardId);
		}

		public void SignOut()
		{
			Debug.Log("PlayGamesPlatform.SignOut");
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

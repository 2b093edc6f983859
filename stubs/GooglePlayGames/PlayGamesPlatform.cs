// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): the engine's plain
// local social platform (sign-in succeeds, scores kept in memory) under the plugin's name; its saved games are in
// SavedGame.cs.
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public ISavedGameClient SavedGame { get; } = new SavedGameClient();

        /// <summary>Makes this platform the one Social uses.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut()
        {
            SignOutUser();
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShowLeaderboard(leaderboardId);
        }
    }
}

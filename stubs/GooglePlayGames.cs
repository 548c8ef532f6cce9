// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the configuration
// builder, activation as Social.Active, sign-in that succeeds for a stand-in player, and score,
// achievement and UI calls that are printed.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestIdToken() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        bool signedIn;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// <summary>
        /// The configuration is ignored here.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }
        public string id { get { return signedIn ? "g0001" : "0"; } }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Engine.Print("[playgames] signed in as Player (" + id + ")");
            callback?.Invoke(true);
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId) { }

        /// <summary>
        /// Scores and achievement steps report success even before Authenticate, whereas Play Games
        /// logs an error and answers false for a signed-out player.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Print("[playgames] score " + score + " to " + board);
            callback?.Invoke(true);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            Engine.Print("[playgames] achievement " + achievementId + " +" + steps);
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI() { Engine.Print("[playgames] leaderboards shown"); }
        public void ShowAchievementsUI() { Engine.Print("[playgames] achievements shown"); }
    }
}

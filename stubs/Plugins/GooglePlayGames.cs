// Stand-in for the Google Play Games plug-in (sign-in and leaderboards service): the player signs in
// as a local player and reported scores are kept per leaderboard on this machine.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        /// <summary>
        /// Sign-in succeeds at once here, with no account or network, unlike the real plug-in.
        /// </summary>
        public void Authenticate(Action<bool> callback) { callback(true); }

        /// <summary>
        /// Keeps only the highest score for each board, in memory, and always reports success.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
                bestScores[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            long best;
            Console.WriteLine("[leaderboard " + leaderboardId + "] " + (bestScores.TryGetValue(leaderboardId, out best) ? "local player: " + best : "no scores yet"));
        }
    }
}

// Stand-in for the Play Games sign-in and leaderboard service (not the real plugin): signs in at once and keeps what it is sent in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        // The best score per leaderboard id and the progress per achievement id.
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public readonly List<string> shown = new List<string>();

        public ILocalUser localUser => user;

        // Makes the platform Social.Active.
        public static PlayGamesPlatform Activate()
        {
            if (!(Social.Active is PlayGamesPlatform platform)) Social.Active = platform = new PlayGamesPlatform();
            return platform;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) scores[board] = Math.Max(score, scores.TryGetValue(board, out long best) ? best : long.MinValue);
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            if (user.authenticated) progress[achievementID] = value;
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI(string board)
        {
            shown.Add("leaderboard " + board);
            Debug.Log("Play Games shows leaderboard " + board);
        }

        public void ShowAchievementsUI()
        {
            shown.Add("achievements");
            Debug.Log("Play Games shows the achievements");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

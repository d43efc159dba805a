// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): an in-process sign-in
// and leaderboard service. Signing in always succeeds; each leaderboard keeps its best score; all is logged.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly User user = new User();
        readonly Dictionary<string, long> best = new Dictionary<string, long>(); // leaderboard id -> best score

        PlayGamesPlatform() { }

        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => StandIn.Write("playgames: initialized");
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            StandIn.Write("playgames: activated");
            return Instance;
        }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                StandIn.Write($"playgames: score {score} to {board} refused: not signed in");
                callback?.Invoke(false);
                return;
            }
            // Scores live only in this in-process dictionary, whereas the real plugin sends them
            // to the Play Games servers.
            best[board] = best.TryGetValue(board, out var old) ? Math.Max(old, score) : score;
            StandIn.Write($"playgames: score {score} reported to {board} (best {best[board]})");
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI() => ShowLeaderboardUI(null, null);
        public void ShowLeaderboardUI(string leaderboardId) => ShowLeaderboardUI(leaderboardId, null);
        public void ShowLeaderboardUI(string leaderboardId, Action<UIStatus> callback)
        {
            var id = leaderboardId ?? "default";
            if (!user.authenticated)
            {
                StandIn.Write($"playgames: leaderboard {id} not shown: not signed in");
                callback?.Invoke(UIStatus.NotAuthorized);
                return;
            }
            var score = leaderboardId != null && best.TryGetValue(leaderboardId, out var b) ? "best " + b : "no score";
            // Nothing is drawn here; the real call opens the leaderboard screen.
            StandIn.Write($"playgames: leaderboard {id} shown ({score})");
            callback?.Invoke(UIStatus.Valid);
        }

        internal static void ResetState()
        {
            Instance = new PlayGamesPlatform();
            DebugLogEnabled = false;
        }

        sealed class User : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                // Sign-in here always succeeds at once with no account prompt, unlike the real
                // plugin, whose sign-in can fail or be cancelled.
                authenticated = true;
                StandIn.Write("playgames: signed in");
                callback?.Invoke(true);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        PlayGamesClientConfiguration() { }
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public enum UIStatus { Valid, NotAuthorized }
}

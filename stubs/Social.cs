// Stand-in for the game engine's Social API and the Play Games sign-in service: a local player
// who signs in at once, and scores and achievement progress kept in memory while signed in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly Dictionary<string, double> scores = new Dictionary<string, double>();
        static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static object Active { get; set; }
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback) => callback(Keep(scores, board, score));
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(Keep(Social.progress, achievementID, progress));
        public static void ShowLeaderboardUI() => List("Leaderboard", scores);
        public static void ShowAchievementsUI() => List("Achievement", progress);

        // The best value per id, and only while signed in.
        static bool Keep(Dictionary<string, double> kept, string id, double value)
        {
            if (localUser.authenticated && (!kept.TryGetValue(id, out var best) || value > best))
            {
                kept[id] = value;
            }
            return localUser.authenticated;
        }

        static void List(string kind, Dictionary<string, double> kept)
        {
            foreach (var pair in kept)
            {
                Console.WriteLine(kind + " " + pair.Key + ": " + pair.Value);
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void Activate() => UnityEngine.Social.Active = Instance;

        public void SignOut() => UnityEngine.Social.localUser.authenticated = false;
    }
}

namespace GooglePlayGames.BasicApi
{
    // The game's scripts name this namespace; nothing in it is called.
    public enum SignInStatus
    {
        Success,
        Canceled
    }
}

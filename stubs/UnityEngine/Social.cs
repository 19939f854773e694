// Stand-in for Unity's Social API and the sign-in service behind it (Game Center or Google Play
// Games): a local player signs in at once, and reports are kept per id and printed on request.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool underage { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.progress[achievementID] = progress;
            // Each report succeeds at once here, even before Authenticate has been called, while
            // Unity's social platforms need a signed-in local user first.
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements reported: " + progress.Count);
            foreach (KeyValuePair<string, double> item in progress)
            {
                Console.WriteLine(item.Key + ": " + item.Value + "%");
            }
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards reported: " + scores.Count);
            foreach (KeyValuePair<string, long> item in scores)
            {
                Console.WriteLine(item.Key + ": " + item.Value);
            }
        }

        class LocalUser : ILocalUser
        {
            public string userName
            {
                get { return "Local Player"; }
            }

            public string id
            {
                get { return "local"; }
            }

            public bool underage
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}

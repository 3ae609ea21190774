// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the Local platform signs in one local player
// ("Player", id "local"), keeps the achievements and scores posted and reports them through Engine.Report.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // Unity's default platform, kept in memory.
    public class Local : ISocialPlatform
    {
        public class LocalUser : ILocalUser
        {
            public string userName { get { return "Player"; } }
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Engine.Report("social: signed in " + userName + " (local)");
                callback?.Invoke(true);
            }
        }

        protected LocalUser user = new LocalUser();
        // Posted progress per achievement id (it never goes down) and every score posted (board, score).
        public Dictionary<string, double> achievements = new Dictionary<string, double>();
        List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
                Engine.Report("social: achievement " + achievementID + " " + achievements[achievementID] + "%");
            }
            callback?.Invoke(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                scores.Add(new KeyValuePair<string, long>(board, score));
                Engine.Report("social: score " + board + " " + score);
            }
            callback?.Invoke(user.authenticated);
        }

        public void ShowAchievementsUI()
        {
            Engine.Report("social: achievements UI:" + string.Concat(achievements.Select(a => " " + a.Key + "=" + a.Value + "%")));
        }

        public void ShowLeaderboardUI()
        {
            Engine.Report("social: leaderboard UI:" + string.Concat(scores.Select(s => " " + s.Key + "=" + s.Value)));
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}

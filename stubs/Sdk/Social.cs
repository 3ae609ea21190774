// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the Local platform signs in one local player
// ("Player", id "local"), keeps the achievements and scores posted and reports them through Engine.Report.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }

    public interface IScore
    {
        string leaderboardID { get; }
        long value { get; }
        string userID { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // Unity's default platform, kept in memory.
    public class Local : ISocialPlatform
    {
        public class LocalUser : ILocalUser
        {
            public string userName { get { return "Player"; } }
            public string id { get { return "local"; } }
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Engine.Report("social: signed in " + userName + " (" + id + ")");
                callback?.Invoke(true);
            }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
        }

        class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
            public string userID { get; set; }
        }

        protected LocalUser user = new LocalUser();
        // Posted progress per achievement id (it never goes down) and every score posted.
        public Dictionary<string, double> achievements = new Dictionary<string, double>();
        public List<IScore> scores = new List<IScore>();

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

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievements.Select(a => (IAchievement)new Achievement { id = a.Key, percentCompleted = a.Value }).ToArray());
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                scores.Add(new Score { leaderboardID = board, value = score, userID = user.id });
                Engine.Report("social: score " + board + " " + score);
            }
            callback?.Invoke(user.authenticated);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback(scores.Where(s => s.leaderboardID == leaderboardID).OrderByDescending(s => s.value).ToArray());
        }

        public void ShowAchievementsUI()
        {
            Engine.Report("social: achievements UI:" + string.Concat(achievements.Select(a => " " + a.Key + "=" + a.Value + "%")));
        }

        public void ShowLeaderboardUI()
        {
            Engine.Report("social: leaderboard UI:" + string.Concat(scores.Select(s => " " + s.leaderboardID + "=" + s.value)));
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

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            Active.LoadScores(leaderboardID, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

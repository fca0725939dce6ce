// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), for running the game without the engine.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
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

    /// <summary>
    /// Unity's ISocialPlatform also declares loading scores, users and achievement descriptions,
    /// creating leaderboards and achievements, authenticating and showing the native UIs; only
    /// these four members exist here.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
    }
}

namespace UnityEngine
{
    // Without an activated platform the Play Games stand-in answers, as the game always activates it.
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get => active ?? GooglePlayGames.PlayGamesPlatform.Instance;
            set => active = value;
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }
    }
}

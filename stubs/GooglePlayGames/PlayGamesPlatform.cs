// Stand-in for Google Play Games' platform, configuration and users (GooglePlayGames): one local player signs in; scores and achievements are recorded in memory; the native UIs only log.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        public readonly bool IsRequestingAuthCode;

        private PlayGamesClientConfiguration(bool isRequestingAuthCode)
        {
            IsRequestingAuthCode = isRequestingAuthCode;
        }

        // Scopes only matter to Google's real sign-in, so the stand-in does not keep them.
        public class Builder
        {
            private bool requestAuthCode;

            public Builder AddOauthScope(string scope)
            {
                return this;
            }

            /// <summary>
            /// forceRefresh is dropped here, while the plugin's builder keeps it so that Google is
            /// asked for a fresh code rather than a cached one.
            /// </summary>
            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                requestAuthCode = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(requestAuthCode);
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesUserProfile : IUserProfile
    {
        public string id { get; internal set; }
        public string userName { get; internal set; }
        public string AvatarURL { get; internal set; }
    }

    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        public bool authenticated { get; internal set; }

        /// <summary>
        /// Sign-in here never fails, and the callback runs before Authenticate returns. The plugin
        /// signs in asynchronously and passes false when sign-in fails or is cancelled.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            PlayGamesPlatform.SignIn(this);
            callback?.Invoke(authenticated);
        }
    }

    public class PlayGamesAchievement : IAchievement
    {
        public string id { get; internal set; }
        public double percentCompleted { get; internal set; }
        public bool completed => percentCompleted >= 100;
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        // What the game reported, for tests: achievement id -> percent, (leaderboard id, score) in order, and the UIs asked for.
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
        public static readonly List<string> ShownUi = new List<string>();

        private static PlayGamesPlatform instance;
        private static PlayGamesUserProfile player;

        private readonly PlayGamesClientConfiguration configuration;
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        static PlayGamesPlatform()
        {
            Engine.Resetting += () =>
            {
                instance = null;
                player = null;
                Social.Active = null;
                Achievements.Clear();
                Scores.Clear();
                ShownUi.Clear();
            };
        }

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration));

        public ILocalUser localUser => user;

        // Test hook: the Google account that signs in next (by default one fixed local player).
        public static void SetLocalPlayer(string id, string userName, string avatarUrl)
        {
            player = new PlayGamesUserProfile { id = id, userName = userName, AvatarURL = avatarUrl };
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static void SignIn(PlayGamesLocalUser user)
        {
            var signingIn = player ?? new PlayGamesUserProfile { id = "g10000000000000000001", userName = "Player" };
            user.id = signingIn.id;
            user.userName = signingIn.userName;
            user.AvatarURL = signingIn.AvatarURL;
            user.authenticated = true;
        }

        // Stable per player, so PlayFab's Google login finds the same account again.
        public string GetServerAuthCode()
        {
            return user.authenticated && configuration.IsRequestingAuthCode ? "authcode-" + user.id : null;
        }

        public void SignOut()
        {
            user.authenticated = false;
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGamesPlatform: achievements UI");
            ShownUi.Add("Achievements");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("PlayGamesPlatform: leaderboard UI " + leaderboardId);
            ShownUi.Add("Leaderboard " + leaderboardId);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Achievements[achievementID] = Math.Max(progress, Achievements.TryGetValue(achievementID, out var old) ? old : 0);
            }
            callback?.Invoke(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Scores.Add(new KeyValuePair<string, long>(board, score));
            }
            callback?.Invoke(user.authenticated);
        }

        // The game's achievements are the ones the plugin generated into GPGSIds, each with what was reported for it.
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            var ids = typeof(GPGSIds).GetFields()
                .Where(f => f.Name.StartsWith("achievement_"))
                .Select(f => (string)f.GetRawConstantValue());
            callback?.Invoke(!user.authenticated ? new IAchievement[0] : ids.Select(id => (IAchievement)new PlayGamesAchievement
            {
                id = id,
                percentCompleted = Achievements.TryGetValue(id, out var percent) ? percent : 0
            }).ToArray());
        }
    }
}

// Stand-in for the PlayFab title's server (PlayFab): its accounts, user data, statistics, title data and events, kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabServer
    {
        public const string CustomId = "CustomId";
        public const string Google = "Google";
        public const string GameCenter = "GameCenter";

        public class Account
        {
            public string PlayFabId;
            public DateTime Created;
            public Dictionary<string, string> Links = new Dictionary<string, string>();
            public string DisplayName;
            public string AvatarUrl;
            public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
            public uint DataVersion;
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        public class PlayerEvent
        {
            public string PlayFabId;
            public string EventName;
            public Dictionary<string, object> Body;
            public DateTime Timestamp;
        }

        public class ServerState
        {
            public List<Account> Accounts = new List<Account>();
            public Dictionary<string, string> TitleData = new Dictionary<string, string>();
            public List<PlayerEvent> Events = new List<PlayerEvent>();
        }

        private static ServerState state;

        static PlayFabServer()
        {
            Engine.Resetting += () =>
            {
                state = null;
                SessionPlayFabId = null;
            };
        }

        // The PlayFab id of the account the client is logged in to, null before a login.
        public static string SessionPlayFabId { get; internal set; }

        public static ServerState State => state ?? (state = Load());

        public static Account Session => FindAccount(SessionPlayFabId);

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playfab_server.json");

        public static void SetTitleData(string key, string value)
        {
            if (value == null)
            {
                State.TitleData.Remove(key);
            }
            else
            {
                State.TitleData[key] = value;
            }
            Save();
        }

        public static Account FindAccount(string playFabId)
        {
            return playFabId == null ? null : State.Accounts.FirstOrDefault(a => a.PlayFabId == playFabId);
        }

        internal static Account FindByLink(string kind, string id)
        {
            return State.Accounts.FirstOrDefault(a => a.Links.TryGetValue(kind, out var linked) && linked == id);
        }

        internal static Account CreateAccount(string kind, string id)
        {
            var account = new Account
            {
                PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(),
                Created = DateTime.UtcNow
            };
            account.Links[kind] = id;
            State.Accounts.Add(account);
            return account;
        }

        internal static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, PlayFabSimpleJson.SerializeObject(State));
        }

        private static ServerState Load()
        {
            return File.Exists(FilePath)
                ? PlayFabSimpleJson.DeserializeObject<ServerState>(File.ReadAllText(FilePath))
                : new ServerState();
        }
    }
}

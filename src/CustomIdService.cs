/*
 * Keeps a per-install custom ID in Unity PlayerPrefs, stored under a key that includes the PlayFab
 * title ID. Loading falls back to an older key without the title suffix. Saving writes only the
 * titled key and caches the value in CustomId, and resetting deletes both keys.
 */
using System;
using PlayFab;
using UnityEngine;

namespace Briletec
{
    public class CustomIdService
    {
        private const string PP_CUSTOM_ID = "AuthenticatonCustomId";

        private static string GetLegacyPlayerPrefsKey()
        {
            return PP_CUSTOM_ID;
        }
        private static string GetTitlePlayerPrefsKey()
        {
            // Example: with title ID "ABC" the key becomes PP_CUSTOM_ID + "_ABC", so each title
            // keeps its own ID.
            return PP_CUSTOM_ID + "_" + PlayFabSettings.TitleId;
        }
        public string CustomId { get; private set; }

        public string GenerateCustomId()
        {
            return Guid.NewGuid().ToString();
        }

        public string LoadCustomId()
        {
            // The legacy key is read only as the default for the titled key; with neither key set
            // the result is null.
            return PlayerPrefs.GetString(GetTitlePlayerPrefsKey(), PlayerPrefs.GetString(GetLegacyPlayerPrefsKey(), null));
        }

        public void SaveCustomId(string id)
        {
            PlayerPrefs.SetString(GetTitlePlayerPrefsKey(), id);
            PlayerPrefs.Save();
            // CustomId is set only here and in ResetCustomId, so loading alone leaves it
            // unchanged.
            CustomId = id;
        }

        public void ResetCustomId()
        {
            PlayerPrefs.DeleteKey(GetLegacyPlayerPrefsKey());
            PlayerPrefs.DeleteKey(GetTitlePlayerPrefsKey());
            CustomId = null;
        }
    }
}

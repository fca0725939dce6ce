// Stand-in for GameAnalytics (GameAnalyticsSDK.GameAnalytics): records and logs every call.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        // Record for tests: one line per call, e.g. "NewDesignEvent LevelUp:2" or "NewDesignEvent AppLoadingTime 3.5".
        public static readonly List<string> Calls = new List<string>();

        static GameAnalytics()
        {
            Engine.Resetting += Calls.Clear;
        }

        public static void SetCustomId(string customId)
        {
            Record("SetCustomId " + customId);
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("NewDesignEvent " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record("NewDesignEvent " + eventName + " " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Any currency and item type is recorded here, whereas GameAnalytics rejects ones not
        /// configured beforehand.
        /// </summary>
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("NewResourceEvent " + flowType + " " + currency + " " + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + itemType + " " + itemId);
        }

        /// <summary>
        /// Receipt and signature are dropped here; GameAnalytics sends them for receipt validation.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Record("NewBusinessEventGooglePlay " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }

        private static void Record(string line)
        {
            Calls.Add(line);
            Debug.Log("GameAnalytics: " + line);
        }
    }
}

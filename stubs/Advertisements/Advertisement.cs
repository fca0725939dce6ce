// Stand-in for Unity Ads (UnityEngine.Advertisements): every ad is ready and finishes on the frame after it is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Record for tests: every placement shown, in order.
        public static readonly List<string> ShownPlacements = new List<string>();

        private static AdPlayer player;

        static Advertisement()
        {
            Engine.Resetting += () =>
            {
                ShownPlacements.Clear();
                player = null;
            };
        }

        public static bool isSupported => true;

        /// <summary>
        /// Always true here, whereas Unity Ads is ready only once the placement's ad has loaded.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return true;
        }

        /// <summary>
        /// Never Skipped or Failed here, unlike Unity Ads, which reports how the ad ended.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ads stand-in: showing " + placementId);
            ShownPlacements.Add(placementId);
            if (player == null)
            {
                player = new GameObject("UnityAdsStandIn").AddComponent<AdPlayer>();
            }
            player.Pending.Add(showOptions?.resultCallback);
        }

        private class AdPlayer : MonoBehaviour
        {
            internal readonly List<Action<ShowResult>> Pending = new List<Action<ShowResult>>();

            private void Update()
            {
                var finished = Pending.ToArray();
                Pending.Clear();
                foreach (var callback in finished)
                {
                    callback?.Invoke(ShowResult.Finished);
                }
            }
        }
    }
}

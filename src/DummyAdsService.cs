/*
 * Answers ad requests without showing any ad. A single public flag decides both whether a rewarded
 * video counts as available and whether showing one reports Success or Failed.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Zenject;

namespace Briletec
{
    public class DummyAdsService : IAdService, IInitializable
    {
        public event Action<AdResult, string> OnAdResult;
        /// <summary>
        /// False unless set from outside. ShowRewardedVideo raises its result at once, inside the
        /// call, so listeners run before it returns.
        /// </summary>
        public bool TestAdAvailability;

        public void Initialize()
        {
            Debug.Log("DummyAdsService");
        }

        public bool IsRewardedVideoAvalible(string placementId)
        {
            return TestAdAvailability;
        }

        public void ShowRewardedVideo(string placementId)
        {
            if (TestAdAvailability) {
                OnAdResult?.Invoke(AdResult.Success, placementId);
            } else {
                OnAdResult?.Invoke(AdResult.Failed, placementId);
            }
        }
    }
}

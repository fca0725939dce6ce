/*
 * Shows Unity Ads rewarded videos and reports each outcome through OnAdResult as Success or Failed
 * with the placement id, also sending it to tracking. The placement being shown is held in a field
 * between ShowRewardedVideo and the SDK's result callback, so one show is followed at a time.
 * Availability comes straight from Advertisement.IsReady.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Zenject;

namespace Briletec
{
    public class UnityAdsService : IAdService, IInitializable
    {
        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check when nobody
        /// subscribes.
        /// </summary>
        public event Action<AdResult, string> OnAdResult = (a, b) => {};

        [Inject]
        private ApplicationService applicationService;
        [Inject]
        private TrackingService trackingService;

        /// <summary>
        /// Set just before Advertisement.Show and cleared after the callback. A second show before
        /// the callback replaces it.
        /// </summary>
        private string requestedPlacementId;


        public void Initialize()
        {
            Debug.Log("UnityAdsService isSupported: " + Advertisement.isSupported);
        }

        public bool IsRewardedVideoAvalible(string placementId)
        {
            return Advertisement.IsReady(placementId);
        }

        public void ShowRewardedVideo(string placementId)
        {
            if (!Advertisement.IsReady(placementId)) {
                Debug.Log(string.Format("Ads not ready for placement '{0}'", placementId));
                // Returns without raising OnAdResult, so the caller gets no result for this
                // request.
                return;
            }
            requestedPlacementId = placementId;

            ShowOptions options = new ShowOptions {
                resultCallback = OnRewardVideoResult
            };
            applicationService.NextPauseIsExit = false;
            Advertisement.Show(placementId, options);
        }

        private void OnRewardVideoResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown. " + requestedPlacementId);
                    // Only a finished view counts as Success. Skipped and failed views both report
                    // Failed and are tracked as not completed.
                    OnAdResult(AdResult.Success, requestedPlacementId);
                    trackingService.TrackVideoView(requestedPlacementId, true);
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end." + requestedPlacementId);
                    OnAdResult(AdResult.Failed, requestedPlacementId);
                    trackingService.TrackVideoView(requestedPlacementId, false);
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown. " + requestedPlacementId);
                    OnAdResult(AdResult.Failed, requestedPlacementId);
                    trackingService.TrackVideoView(requestedPlacementId, false);
                    break;
            }
            requestedPlacementId = null;
        }
    }
}

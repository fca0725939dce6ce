/*
 * Builds the list of coroutines that load the app's asset bundles from StreamingAssets, with a
 * tracking event as the last entry. In the editor the bundle service is set to simulated mode and
 * the list comes back empty, so no bundle is read from disk. Each loaded bundle is stored in
 * AssetBundleService.LoadedBundles, and later steps load sound and balancing assets by bundle name
 * through that service.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class RessourcesStep
    {
        [Inject] private AssetBundleService assetBundleService;
        [Inject] private TrackingService trackingService;

        public List<IEnumerator> GetSteps()
        {
            // This must be set before the list is built, because it decides whether any loading
            // steps are added.
            assetBundleService.IsSimulated = Application.isEditor;

            var steps = new List<IEnumerator>();
            if (!assetBundleService.IsSimulated)
            {
                steps.Add(LoadLocalAssetBundleAsync("localisation"));
                steps.Add(LoadLocalAssetBundleAsync("balancingdefinitions"));
                steps.Add(LoadLocalAssetBundleAsync("contentimages"));
                steps.Add(LoadLocalAssetBundleAsync("ui"));
                steps.Add(LoadLocalAssetBundleAsync("sound"));
                // Finished is added last, so its event comes after the bundle loads when the list
                // runs in order, including loads that failed.
                steps.Add(Finished());
            }
            return steps;
        }

        private IEnumerator Finished()
        {
            trackingService.TrackAppLoading(AppLoadingStep.AssetLoadingAssetBundleComplete);
            yield break;
        }

        private IEnumerator LoadLocalAssetBundleAsync(string assetbundleName)
        {
            Debug.Log("load AssetBundle: " + assetbundleName);

            // A name that is already loaded is skipped with a warning instead of being loaded a
            // second time.
            if (assetBundleService.LoadedBundles.ContainsKey(assetbundleName))
            {
                Debug.LogWarning("AssetBundle: " + assetbundleName + " already loaded");
                yield break;
            }

            var path = GetPlatformSpecificStreamingAssetsPath(assetbundleName);
            var bundleLoadRequest = AssetBundle.LoadFromFileAsync(path);
            yield return bundleLoadRequest;

            var bundle = bundleLoadRequest.assetBundle;
            if (bundle == null)
            {
                Debug.LogError("Failed to load AssetBundle: " + assetbundleName);
                // A failed load only logs an error: this coroutine ends and the entries after it
                // in the list still run.
                yield break;
            }

            assetBundleService.LoadedBundles[bundle.name] = bundle;
        }

        private static string GetPlatformSpecificStreamingAssetsPath(string assetbundleName)
        {
            // Example: for "ui" on Android this gives streamingAssetsPath +
            // "/AssetBundles/Android/ui".
            return Application.streamingAssetsPath + "/AssetBundles/" + Application.platform + "/" + assetbundleName;
        }
    }
}

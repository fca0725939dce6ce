using System.Collections.Generic;
using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Holds the asset bundles RessourcesStep loaded, by bundle name.
    /// </summary>
    public class AssetBundleService
    {
        public bool IsSimulated { get; set; } = Application.isEditor;

        public readonly Dictionary<string, AssetBundle> LoadedBundles = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Throws for a bundle that was not loaded.
        /// </summary>
        public T LoadAsset<T>(string assetBundleName, string assetName) where T : Object
        {
            return LoadedBundles[assetBundleName].LoadAsset<T>(assetName);
        }
    }
}

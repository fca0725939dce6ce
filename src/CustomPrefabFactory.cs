using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Loads the prefab from its bundle and instantiates it through the container, so the
    /// [Inject] members of its components are filled.
    /// </summary>
    public class CustomPrefabFactory : IFactory<string, string, GameObject>
    {
        [Inject] private DiContainer diContainer;
        [Inject] private AssetBundleService assetBundleService;

        /// <summary>
        /// Returns null for a prefab that is not in the bundle (GridView leaves a missing theme
        /// out).
        /// </summary>
        public GameObject Create(string assetBundleName, string prefabName)
        {
            GameObject prefab = assetBundleService.LoadAsset<GameObject>(assetBundleName, prefabName);
            if (prefab == null)
            {
                Debug.LogWarning("Prefab not found: " + assetBundleName + "/" + prefabName);
                return null;
            }
            return diContainer.InstantiatePrefab(prefab);
        }
    }
}

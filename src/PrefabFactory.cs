using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Create(assetBundleName, prefabName); made by CustomPrefabFactory.
    /// </summary>
    public class PrefabFactory : PlaceholderFactory<string, string, GameObject>
    {
    }
}

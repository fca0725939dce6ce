/*
 * Replaces itself with a prefab during injection. The prefab is instantiated through the DI
 * container so it gets its own injections, and it copies this object's anchors and anchored
 * position when both have RectTransforms. It is then placed under this object's parent, and this
 * object is destroyed.
 */
using UnityEngine;
using Zenject;


namespace Briletec {
    public class PrefabSpawner : MonoBehaviour
    {
        private DiContainer Container;
        public GameObject GameObjectToSpawn;
        [Inject]
        public void Init(DiContainer container)
        {
            Container = container;
            
            var gameObjectToSpawn = Container.InstantiatePrefab(GameObjectToSpawn);
            var rect = gameObjectToSpawn.GetComponent<RectTransform>();
            var thisRect = GetComponent<RectTransform>();

            if (rect != null && thisRect != null)
            {
                rect.anchoredPosition = thisRect.anchoredPosition;
                rect.anchoredPosition3D = thisRect.anchoredPosition3D;
                rect.anchorMax = thisRect.anchorMax;
                rect.anchorMin = thisRect.anchorMin;
            }

            // Passing false keeps the copied anchor values in the new parent's local space.
            gameObjectToSpawn.transform.SetParent(transform.parent, false);
            GameObject.Destroy(this.gameObject);
        }
    }
}

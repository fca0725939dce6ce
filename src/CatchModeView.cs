/*
 * Shows and hides the catch-mode screen. Showing starts the camera's zoom-in and then sets its
 * field of view, and InitEnvironment adds a theme prefab under the theme layer.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class CatchModeView : MonoBehaviour
    {
        [Inject]
        PrefabFactory prefabFactory;

        public CatchModeCamera CatchModeCamera;
        public FishView Fish;
        public FishingLineScript FishingLine;
        public GameObject ThemeLayer;

        public void Show()
        {
            gameObject.SetActive(true);

            CatchModeCamera.StartZoomIn();
            CatchModeCamera.UpdateFov();
        }

        public void InitEnvironment(EnvironmentCategoryEnum environmentCategory)
        {
            // The prefab name ends with the category's enum name; if the factory returns null, no
            // theme is added.
            var go = prefabFactory.Create("ui", "CatchModeTheme_" + environmentCategory);
            if (go != null)
            {
                go.transform.SetParent (ThemeLayer.transform, false);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}

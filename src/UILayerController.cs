/*
 * Base for controllers that own one kind of view, T, placed as descendants of this object. Awake
 * gathers the existing views, inactive ones included, into viewList and hides them all. LoadUIView
 * instantiates further views under this object and appends them. viewList is the registry that
 * derived controllers search by ViewName.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Briletec
{
    public class UILayerController<T> : UIView where T : UIView
    {
        protected readonly List<T> viewList = new List<T>();

        private void Awake()
        {
            var componentsInChildren = gameObject.GetComponentsInChildren<T>(true);
            foreach (var view in componentsInChildren)
            {
                viewList.Add(view);
            }

            DeactivateAllViews();
        }

        protected T LoadUIView(string assetBundleName, string viewNameToLoad)
        {
            var gameObject = prefabFactory.Create(assetBundleName, viewNameToLoad);

            // Applied to the new object and to every descendant, including inactive ones.
            SetLayer(gameObject, 5);

            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            gameObject.transform.SetParent(this.gameObject.transform, false);

            var view = gameObject.GetComponent<T>();
            viewList.Add(view);

            return view;
        }

        public void SetLayer(GameObject target, int layer, bool includeChildren = true)
        {
            target.layer = layer;

            if (includeChildren)
            {
                foreach (var trans in target.transform.GetComponentsInChildren<Transform>(true))
                {
                    trans.gameObject.layer = layer;
                }
            }
        }

        protected void EnableUiView(UIView viewToOpen)
        {
            viewToOpen.EnableView();
            viewToOpen.EnableChildViews();
        }

        protected void DeactivateAllViewsBut(string[] viewsToKeep)
        {
            foreach (var view in viewList)
            {
                // Only active views are checked, and names must equal ViewName exactly.
                if (view.isActiveAndEnabled)
                {
                    var viewIsOnList = viewsToKeep.Any(viewNameToKeep => viewNameToKeep == view.ViewName);
                    if (!viewIsOnList)
                    {
                        view.gameObject.SetActive(false);
                    }
                }
            }
        }

        protected void DeactivateAllViews()
        {
            foreach (var view in viewList)
            {
                // activeSelf reads the view's own flag, so views are hidden even while an ancestor
                // is inactive.
                if (view.gameObject.activeSelf)
                {
                    view.gameObject.SetActive(false);
                }
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Row of the level's teaser items (fish first, then equipment and HC) in the gameplay top bar.
    /// </summary>
    public class ItemPreviewWidget : UIView
    {
        public GameObject PreviewList;

        public void FillList(GeneratedLevel level)
        {
            // The bar is enabled again for every level, so the previous row is removed first.
            foreach (Transform child in PreviewList.transform)
            {
                Destroy(child.gameObject);
            }

            // Reopening a spot brings the bar back before a new level exists.
            if (level == null)
            {
                return;
            }

            List<ILevelItem> teaserItems = level.GetTeaserItems();
            for (int i = 0; i < teaserItems.Count; i++)
            {
                GameObject item = prefabFactory.Create("ui", "SpotStartItemPreviewElement");
                item.transform.SetParent(PreviewList.transform, false);
                item.GetComponent<SpotStartItemPreviewElementView>().SetProperties(teaserItems[i], i);
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
    /// <summary>
    /// Icon of an item in its rarity frame.
    /// </summary>
    public class ItemIconWidget : UIView
    {
        public Image ItemImage;
        public Image RarityImage;

        /// <summary>
        /// Without details the icon shows as a dark silhouette, as for a fish not caught yet.
        /// </summary>
        public void SetItem(IItem item, bool showDetails)
        {
            ItemImage.sprite = iconFactory.CreateItemIcon(item);
            ItemImage.preserveAspect = true;
            ItemImage.color = showDetails ? Color.white : Color.black;
            RarityImage.sprite = iconFactory.CreateRarityContainer(item.Rarity);
        }
    }
}

/*
 * Row showing a generic icon for one rarity and how many items of it are guaranteed, using a
 * rarity-specific localized key.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class GaranteedContenttListItemView : MonoBehaviour
	{
		[Inject] private IconFactory iconFactory;

		public Image			ItemImage;
		public TextMeshProUGUI	ItemText;

		public void SetProperties(RarityEnum rarity, int count)
		{
			ItemImage.sprite = iconFactory.CreateItemTypeGenericIcon(rarity);
			ItemText.text = L10N.GetTextId ("Common_ItemCount_" + rarity, count);
		}
    }
}

/*
 * Shows one fish icon in a content image list: in its normal colours when the fish is known, and
 * as a black silhouette otherwise, since the image colour multiplies the sprite.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Briletec
{
	public class FishCardContentImageView : MonoBehaviour
	{ 
		public Image ContentImage;

		[Inject]
		private IconFactory iconFactory;


		public void SetProperties(FishVO fishVO, bool isKnown)
		{
			ContentImage.sprite = iconFactory.CreateItemIcon (fishVO);
			ContentImage.color = isKnown ? Color.white : Color.black;
		}

	}
}

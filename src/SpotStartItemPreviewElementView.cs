using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Briletec
{
	/// <summary>
	/// One preview icon in the row of items shown after a cast.
	/// </summary>
	public class SpotStartItemPreviewElementView : UIView
	{
		public Image ItemImage;


		/// <summary>
		/// Each item waits 0.3 s more than the one before, so index 2 starts scaling up after
		/// 0.6 s, with its rarity sound timed to match.
		/// </summary>
		public void SetProperties (ILevelItem levelItem, int index)
		{
			ItemImage.sprite = iconFactory.CreateLevelItemPreviewIcon (levelItem);

			float delay = index * 0.3f;
			ItemImage.transform.localScale = Vector3.zero;
			ItemImage.transform.DOScale (Vector3.one, 0.5f).SetDelay (delay);
			soundService.PlaySfx (SoundId.GetRarityShortSfx (levelItem.Rarity), false, delay);
		}
	}
}

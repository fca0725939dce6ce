/*
 * Card for a fish not yet caught. It shows the icon in its unknown state, and a tap plays the
 * locked sound and shows a red "unknown" overlay text. It keeps no fish reference.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;

namespace Briletec
{
	public class FishCardMissingView : UIView, IPointerClickHandler
	{ 
		public ItemIconWidget ItemIconWidget;

		[Inject]
		private ShowOverlayTextSignal showOverlayTextSignal;


		public void SetProperties(FishVO fishVO)
		{
			ItemIconWidget.SetItem (fishVO, false);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			soundService.PlaySfx (SoundId.UI_Locked);
			showOverlayTextSignal.Fire (new ShowOverlayTextSignal.Parameter (L10N.GetTextId ("Common_Unknown"), Color.red));
		}
	}
}

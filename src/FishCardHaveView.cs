/*
 * Card for a caught fish. It shows the fish icon and collection card progress, refreshes the
 * progress whenever FishUpdatedSignal reports the same fish, and opens the fish info popup when
 * tapped.
 */
using Zenject;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

namespace Briletec
{
	public class FishCardHaveView : UIView, IPointerClickHandler
	{ 
		public ItemIconWidget ItemIconWidget;
		public CollectionCardProgressWidget CollectionCardProgressWidget;

		[Inject]
		private FishUpdatedSignal fishUpdatedSignal;

		private FishVO fishVO;


		public void SetProperties(FishVO fishVO)
		{
			this.fishVO = fishVO;

			// A listener is added on every SetProperties call, and DisableView removes it. A
			// pooled card that is reused therefore listens only while it is enabled.
			fishUpdatedSignal.Listen(OnFishUpdated);

			ItemIconWidget.SetItem (fishVO, true);
			RefreshContent ();
		}

		override protected void DisableView ()
		{
			fishUpdatedSignal.Unlisten(OnFishUpdated);
		}

		private void OnFishUpdated(FishVO updatedFishVO)
		{
			// Fish are matched by definition id, not by object reference, so an updated fish
			// object for the same fish still refreshes this card.
			if (fishVO.Definition.Id == updatedFishVO.Definition.Id) {
				RefreshContent ();
			}
		}

		private void RefreshContent()
		{
			CollectionCardProgressWidget.SetProperties (fishVO.CollectionCard);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			soundService.PlaySfx (SoundId.UI_Generic);
			openPopupSignal.Fire (new OpenPopupSignal.Parameter (PopupNameEnum.FishInfoPopup, new FishInfoPopupProperties (fishVO)));
		}
	}
}

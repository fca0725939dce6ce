/*
 * Shows one consumable equipment item as a card with its icon, name and amount, and opens the
 * consumables info popup for that item when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Zenject;

namespace Briletec
{
	public class ConsumableCardView : UIView, IPointerClickHandler
	{
		public ItemIconWidget ItemIconWidget;

		public TextMeshProUGUI NameText;
		public TextMeshProUGUI AmountText;

		private EquipmentVO equipmentVO;

		/// <summary>
		/// Stores the item so OnPointerClick can pass it to the popup, so this must be called
		/// before the card can be clicked.
		/// </summary>
		public void SetProperties(EquipmentVO equipmentVO)
		{
			this.equipmentVO = equipmentVO;

			this.ItemIconWidget.SetItem(this.equipmentVO, true);

			this.NameText.text = this.stringFactory.GetItemName(equipmentVO, true);
			this.AmountText.text = this.stringFactory.GetEquipmentAmountString(equipmentVO, true);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			this.soundService.PlaySfx(SoundId.UI_Generic);
			this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ConsumablesInfoPopup, new ConsumablesInfoPopupPropoerties(this.equipmentVO)));
		}
	}
}

/*
 * Shows one inventory booster as a clickable card with its rarity background, icon, name and
 * amount, and opens the buy-booster popup for that booster's type when tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Zenject;

namespace Briletec
{
	public class BoosterCardView : UIView, IPointerClickHandler
	{
		public Image ContentBackground;
		public Image ContentImage;

		public TextMeshProUGUI NameText;
		public TextMeshProUGUI AmountText;

		private BoosterVO boosterVO;

		/// <summary>
		/// Must run before any click, because OnPointerClick reads the stored boosterVO. The amount
		/// is number-formatted before it is put into the "Common_Amount" text.
		/// </summary>
		public void SetProperties(BoosterVO boosterVO)
		{
			this.boosterVO = boosterVO;

			this.ContentBackground.sprite = this.iconFactory.CreateRarityContainer(boosterVO.Rarity);
			this.ContentImage.sprite = this.iconFactory.CreateItemIcon(boosterVO);

			this.NameText.text = this.stringFactory.GetItemName(boosterVO, false);
			this.AmountText.text = L10N.GetTextId("Common_Amount", L10N.FormatNumber(boosterVO.Amount));
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			this.soundService.PlaySfx(SoundId.UI_Generic);
			this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.BuyBoosterPopup, new BuyBoosterPopupProperties(this.boosterVO.BoosterType)));
		}
	}
}

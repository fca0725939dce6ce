using TMPro;
using UnityEngine.UI;

namespace Briletec
{
	/// <summary>
	/// Tells which currency is short and leads to the shop.
	/// </summary>
	public class OutOfCurrencyPopupView : PopupView
	{
		public Button CloseButton;
		public Button ShopButton;
		public Image CurrencyImage;
		public TextMeshProUGUI CopyText;

		private OutOfCurrencyPopupProperties popupProperties;

		private void Awake()
		{
			viewName = PopupNameEnum.OutOfCurrencyPopup.ToString();
			CloseButton.onClick.AddListener(Close);
			ShopButton.onClick.AddListener(OnShopButton);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			popupProperties = (OutOfCurrencyPopupProperties)properties;

			CurrencyImage.sprite = iconFactory.CreateCurrencyIcon(popupProperties.CurrencyType);
			CopyText.text = L10N.GetTextId("OutOfCurrencyPopup_Copy", stringFactory.GetCurrencyName(popupProperties.CurrencyType));
		}

		/// <summary>
		/// The shop opens as a popup, so whatever the player was doing stays underneath.
		/// </summary>
		private void OnShopButton()
		{
			Close();

			ShopSource shopSource = popupProperties.CurrencyType == CurrencyType.SC ? ShopSource.OUT_OF_SC : ShopSource.OUT_OF_HC;
			openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ShopPopup, new ShopPopupProperties(true, shopSource)));
		}
	}
}

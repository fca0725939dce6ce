/*
 * Shows an unlocked ship. Opening plays the ship sound and sets the icon from the id in the
 * properties, and the close button closes the popup directly.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Briletec
{
	public class UnlockShipPopupView : PopupView
	{
		public Button CloseButton;
		public Image ShipImage;


		void Awake()
		{
			viewName = PopupNameEnum.UnlockShipPopup.ToString();

			CloseButton.onClick.AddListener (Close);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			soundService.PlaySfx (SoundId.GP_ShipSound);
			// The explicit cast throws InvalidCastException for any other properties type.
			UnlockShipPopupProperties newProperties = (UnlockShipPopupProperties)properties;

			ShipImage.sprite = iconFactory.CreateShipIcon (newProperties.ShipId);
		}

	}
}

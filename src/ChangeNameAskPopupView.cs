/*
 * Asks the player whether to change their name and routes the answer. The caller's callbacks
 * arrive through ChangeNameAskPopupProperties, and each button closes the popup, records the
 * choice with tracking and runs the matching callback.
 */
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class ChangeNameAskPopupProperties : IPopupProperties
	{
		public readonly System.Action YesButtonAction;
		public readonly System.Action NoButtonAction;

		public ChangeNameAskPopupProperties(System.Action yesButtonAction, System.Action noButtonAction)
		{
			YesButtonAction = yesButtonAction;
			NoButtonAction = noButtonAction;
		}
	}

	public class ChangeNameAskPopupView : PopupView
	{
		public Button YesButton;
		public Button NoButton;
		[Inject] private TrackingService trackingService;
		[Inject] private SocialService socialService;

		private ChangeNameAskPopupProperties popupProperties;
		
		private void Awake()
		{
			viewName = PopupNameEnum.ChangeNameAskPopup.ToString();
			CloseOnTapOnBackground = false;

			YesButton.onClick.AddListener(OnYesButton);
			NoButton.onClick.AddListener(OnNoButton);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			popupProperties = (ChangeNameAskPopupProperties) properties;
		}

		/// <summary>
		/// The order is: close this popup, run the caller's yes action, then open ChangeNamePopup.
		/// The name editor therefore opens only after the caller has reacted.
		/// </summary>
		private void OnYesButton()
		{
			Close();

			popupProperties.YesButtonAction.NullSafeInvoke();
			openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ChangeNamePopup));
			
			trackingService.TrackAskNameChange(true);
		}

		private void OnNoButton()
		{
			Close();
			
			trackingService.TrackAskNameChange(false);
			
			popupProperties.NoButtonAction.NullSafeInvoke();
		}
	}
}

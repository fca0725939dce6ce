/*
 * Announces a newly unlocked spot with its island illustration, localised unlock text naming the
 * spot, and a success sound. Closing fires CloseSpotSignal and then centres the view on the spot
 * through CenterSpotSignal.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Briletec
{
	public class UnlockSpotPopupView : PopupView
	{
		public Button CloseButton;
		public Image IslandImage;
		public TextMeshProUGUI UnlockText;


		[Inject]
		private CloseSpotSignal closeSpotSignal;

		[Inject]
		private CenterSpotSignal centerSpotSignal;

		private UnlockSpotPopupProperties popupProperties;


		void Awake()
		{
			viewName = PopupNameEnum.UnlockSpotPopup.ToString();

			CloseButton.onClick.AddListener (OnCloseButton);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			popupProperties = (UnlockSpotPopupProperties)properties;
			soundService.PlaySfx (SoundId.GP_CatchSuccess);
			// The sprite key ends in the spot's environment enum name.
			IslandImage.sprite = iconFactory.CreateGenericIcon ("Illustration_Island_" + popupProperties.SpotVO.Definition.EnvironmentCategory);
			UnlockText.text = L10N.GetTextId ("UnlockSpotPopup_UnlockText", stringFactory.GetSpotName (popupProperties.SpotVO.Definition.Id));
		}
			
		private void OnCloseButton()
		{
			// Order matters here: the popup closes, the spot view is told to close, and only then
			// is the spot centred. The spot id comes from popupProperties, which still holds the
			// value after Close.
			Close ();
			closeSpotSignal.Fire ();
			centerSpotSignal.Fire (new CenterSpotSignal.Parameter (popupProperties.SpotVO.Definition.Id));
		}

	}
}

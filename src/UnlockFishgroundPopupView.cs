/*
 * Announces an unlocked fishground. Opening plays a click sound, and closing fires CloseSpotSignal
 * only when exactly four fishgrounds are unlocked.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Briletec
{
	public class UnlockFishgroundPopupView : PopupView
	{
		public Button CloseButton;

		[Inject]
		private SpotService spotService;

		[Inject]
		private CloseSpotSignal closeSpotSignal;

		void Awake()
		{
			viewName = PopupNameEnum.UnlockFishgroundPopup.ToString();

			CloseButton.onClick.AddListener (OnCloseButton);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			soundService.PlaySfx (SoundId.GP_FishgroundClick);
		}

		private void OnCloseButton()
		{
			Close ();

			Debug.Log ("GetUnlockedFishgrounds  " + spotService.GetUnlockedFishgrounds ().Count);

			// The test is equality, so three or five unlocked fishgrounds close the popup without
			// firing the signal.
			if (spotService.GetUnlockedFishgrounds ().Count == 4) {
				closeSpotSignal.Fire ();
			}
		}

	}
}

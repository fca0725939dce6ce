/*
 * Edits the player's display name through PlayFabService. SetProperties loads the current name and
 * subscribes to UpdateDisplayNameResult, and DisableView unsubscribes, so each SetProperties must
 * be paired with a DisableView or the handler runs more than once. Submitting the field or
 * pressing OK sends a changed name and locks input and clicks until the result arrives. An
 * unchanged name instead closes the popup and cancels the update.
 */
using PlayFab;
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class ChangeNamePopupView : PopupView
	{
		public Button OkButton;
		public TMP_InputField PlayerNameInput;
		[Inject] private PlayFabService playFabService;
		[Inject] private SaveGameModel saveGameModel;
		[Inject] private EnableClickBlockerSignal enableClickBlockerSignal;

		private string initialName;
		
		private void Awake()
		{
			viewName = PopupNameEnum.ChangeNamePopup.ToString();
			CloseOnTapOnBackground = false;

			OkButton.onClick.AddListener(OnOkButton);
			PlayerNameInput.onSubmit.AddListener(OnEndEditPlayerName);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			// initialName is the baseline for deciding whether a submit counts as a change. It is
			// also the value restored after a failed update.
			initialName = playFabService.GetPlayerName(saveGameModel.ActiveSaveGame.DisplayName);
			
			PlayerNameInput.text = initialName;
			playFabService.UpdateDisplayNameResult += OnUpdateDisplayNameResult; 

			EnableInput();
		}

		protected override void DisableView()
		{
			playFabService.UpdateDisplayNameResult -= OnUpdateDisplayNameResult;
		}

		private void OnEndEditPlayerName(string newName)
		{
			if (newName != initialName)
			{
				UpdateDisplayName(newName);
			}
			else
			{
				Close();
				playFabService.CancelUpdateUserTitleDisplayName(newName);
			}
		}

		/// <summary>
		/// Input stays disabled from here until the result handler either closes the popup or an
		/// alert's callback runs EnableInput.
		/// </summary>
		private void UpdateDisplayName(string newName)
		{
			enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(true, 0.5f, true));
			
			DisableInput();
			
			playFabService.UpdateUserTitleDisplayName(newName);
		}

		/// <summary>
		/// Every result first lifts the click blocker raised in UpdateDisplayName. On failure the
		/// field is reset to initialName, and input stays locked until the player dismisses the
		/// alert.
		/// </summary>
		private void OnUpdateDisplayNameResult(PlayFabErrorCode playFabErrorCode, string displayName)
		{
			enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));
			
			switch (playFabErrorCode)
			{
				case PlayFabErrorCode.Success:
					Close();
					break;
				
				case PlayFabErrorCode.NameNotAvailable:
					PlayerNameInput.text = initialName;
					openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertPopup, new AlertPopupProperties(
						L10N.GetTextId("Common_Error"),
						L10N.GetTextId("Error_UsernameNotAvailable"),
						EnableInput)));
					break;

				// For unlisted errors, the enum name of the code is used as the alert message.
				default:
					PlayerNameInput.text = initialName;
					openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertPopup, new AlertPopupProperties(
						L10N.GetTextId("Common_Error"),
						playFabErrorCode.ToString(),
						EnableInput)));
					break;
			}
		}

		private void DisableInput()
		{
			PlayerNameInput.DeactivateInputField();
			PlayerNameInput.interactable = false;
		}

		private void EnableInput()
		{
			PlayerNameInput.interactable = true;
			PlayerNameInput.ActivateInputField();
		}

		/// <summary>
		/// This mirrors OnEndEditPlayerName, except that an unchanged name is cancelled before the
		/// popup closes instead of after.
		/// </summary>
		private void OnOkButton()
		{
			if (PlayerNameInput.text != initialName)
			{
				UpdateDisplayName(PlayerNameInput.text);
			}
			else
			{
				playFabService.CancelUpdateUserTitleDisplayName(PlayerNameInput.text);
				Close();
			}
		}
	}
}

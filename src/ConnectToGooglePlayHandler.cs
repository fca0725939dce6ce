/*
 * Runs Google Play sign-in and then links the Google account to the current PlayFab account.
 * Execute shows a click blocker, subscribes to GooglePlayService.ConnectionStateChanged and starts
 * the connection. Each callback unsubscribes itself, so one Execute handles exactly one connection
 * result and one link result. The link is attempted only when sign-in succeeded, returned a server
 * auth code and PlayFab is logged in. A successful link copies the Google name and avatar to
 * PlayFab. A conflict asks the player either to reset the local account and reload, or to sign out
 * of Google Play.
 */
using UnityEngine;
using Zenject;
using PlayFab;
using GooglePlayGames;

namespace Briletec
{
	public class ConnectToGooglePlayHandler
	{
		[Inject] GooglePlayService googlePlayService;
		[Inject] PlayFabService playFabService;
		[Inject] ApplicationService applicationService;
		[Inject] OpenPopupSignal openPopupSignal;
		[Inject] EnableClickBlockerSignal enableClickBlockerSignal;

		public void Execute()
		{
			// Every later path fires the blocker again with false, so input stays blocked until
			// the connection result arrives, or the link result when a link is attempted.
			enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(true, 0.5f, true));
			// Subscribing before Connect matters because Connect raises
			// ConnectionStateChanged(false) synchronously when Authenticate throws.
			googlePlayService.ConnectionStateChanged += OnConnectionStateChanged;
			googlePlayService.Connect();
		}

		void OnConnectionStateChanged(bool success)
		{
			// Removed first so that later connection changes, such as Disconnect raising false, do
			// not run this flow again.
			googlePlayService.ConnectionStateChanged -= OnConnectionStateChanged;

			// A successful sign-in that returned no server auth code counts as a failure and gets
			// the error popup.
			if (success && googlePlayService.HasServerAuthCode())
			{
				if (playFabService.IsLoggedIn)
				{
					playFabService.LinkResult += OnLinkResult;
					playFabService.LinkGoogleAccount(googlePlayService.ServerAuthCode);					
				}
				else
				{
					// With no PlayFab session the Google sign-in is kept, but no link is tried and
					// no message is shown.
					enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false));
				}
			}
			else
			{
				enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false));
				openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertPopup, 
					new AlertPopupProperties(
						L10N.GetTextId("Common_Error"), 
						L10N.GetTextId("Error_GoogleLoginFailed")
					))
				);
			}
		}

		void OnLinkResult(LoginMethod loginMethod, PlayFabErrorCode playFabErrorCode)
		{
			// One-shot: each Execute registers this handler for exactly one link result.
			playFabService.LinkResult -= OnLinkResult;
			enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false));
			
			// Error codes other than these three only lift the blocker, without any message.
			switch (playFabErrorCode)
			{
				case PlayFabErrorCode.Success:
					UpdateDisplayNameAndAvatar();
					break;
				case PlayFabErrorCode.AccountAlreadyLinked:
					// The popup gets ClearLocalAccountAndRestart and googlePlayService.Disconnect
					// as its two answer callbacks.
					openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertQuestionPopup, new AlertQuestionPopupProperties(
						L10N.GetTextId("Common_Warning"), 
						L10N.GetTextId("Warning_AccountAlreadyLinked_Google"),
						ClearLocalAccountAndRestart,
						googlePlayService.Disconnect
					)));
					break;
				case PlayFabErrorCode.LinkedAccountAlreadyClaimed:
					openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertQuestionPopup, new AlertQuestionPopupProperties(
						L10N.GetTextId("Common_Warning"), 
						L10N.GetTextId("Warning_LinkedAccountAlreadyClaimed_Google"),
						ClearLocalAccountAndRestart,
						googlePlayService.Disconnect
					)));
					break;
			}
		}

		void UpdateDisplayNameAndAvatar()
		{
			// Null when not authenticated, in which case nothing is sent to PlayFab.
			PlayGamesLocalUser localUSer = googlePlayService.GetPlayGamesLocalUser();

			if (localUSer != null)
			{
				playFabService.UpdateDisplayNameAndAvatar(localUSer.userName, localUSer.AvatarURL);
			}
		}

		void ClearLocalAccountAndRestart()
		{
			// Disconnect stores auto-connect as false, so SetAutoConnect(true) has to come after
			// it for the stored flag to be true when the app reloads.
			googlePlayService.Disconnect();
			googlePlayService.SetAutoConnect(true);

			playFabService.ResetLocalAccount();

			applicationService.ReloadApplication();
		}
	}
}

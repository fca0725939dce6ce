/*
 * Logs the player into PlayFab under a five-second timeout. The path depends on whether a custom
 * id is saved and whether Google Play supplied a server auth code. Each callback unsubscribes
 * itself and either chains the next login or link request or ends the step through OnComplete.
 * OnComplete stops the timeout and drops every listener. A Google account that is already claimed
 * by another account leads to a reconnect and a Google login instead of a link.
 */
using System.Collections;
using GooglePlayGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class ConnectToPlayFabGooglePlayStep : AAsyncStep
	{
		[Inject]
		private CustomIdService customIdService;
		[Inject]
		private PlayFabService playFabService;
		[Inject]
		private GooglePlayService googlePlayService;

		private const float TimeoutInSeconds = 5.0f;

		protected override void Execute()
		{
			// If no callback ends the step within TimeoutInSeconds, the timeout ends it through
			// OnComplete.
			StartCustomTimeout(TimeoutInSeconds, "ConnectToPlayFabGooglePlay");
			Debug.Log("AuthLog: ConnectToPlayFabGooglePlayStep");
			string savedCustomId = customIdService.LoadCustomId();
			// With no saved id, an available Google auth code selects a Google login. Without one,
			// a new id is generated and saved before the custom-id login.
			if (string.IsNullOrEmpty(savedCustomId))
			{
				// custom id is not set
				Debug.Log("AuthLog: User has no custom Id");
				if (googlePlayService.HasServerAuthCode())
				{
					Debug.Log("AuthLog: User is connected to Google play");
					// login with google play
					playFabService.LoginResult += OnLoginResultGoogleAccount;
					playFabService.LoginWithGoogleAccount(googlePlayService.ServerAuthCode, true);
				}
				else
				{
					Debug.Log("AuthLog: User not connected to Google play");
					// create a new custom id
					customIdService.SaveCustomId(customIdService.GenerateCustomId());
					playFabService.LoginResult += OnLoginResultCustomIdNoGoogleAccount;
					playFabService.LoginWithCustomId(customIdService.CustomId);
				}
			}
			else
			{
				// custom id exist
				Debug.Log("AuthLog: User has custom Id");
				// The logins below read customIdService.CustomId, so in both branches the id is
				// saved before them.
				customIdService.SaveCustomId(savedCustomId);

				if (googlePlayService.HasServerAuthCode())
				{
					Debug.Log("AuthLog: User is connected to Google play");
					// login with custom id and link to google play
					playFabService.LoginResult += OnLoginResultCustomIdWithGoogleAccount;
					playFabService.LoginWithCustomId(customIdService.CustomId);
				}
				else
				{
					Debug.Log("AuthLog: User not connected to Google play");
					// login with custom id
					playFabService.LoginResult += OnLoginResultCustomIdNoGoogleAccount;
					playFabService.LoginWithCustomId(customIdService.CustomId);
				}
			}
		}

		/// <summary>
		/// Every finishing path and the timeout come here. Removing all listeners stops a late
		/// login or link result from running after the step is complete.
		/// </summary>
		protected override void OnComplete()
		{
			trackingService.TrackAppLoading(AppLoadingStep.PlayerDataPlayFabComplete);
			StopCustomTimeout();
			RemoveAllListener();
			base.OnComplete();
		}

		private void RemoveAllListener()
		{
			playFabService.LoginResult -= OnLoginResultGoogleAccount;
			playFabService.LoginResult -= OnLoginResultCustomIdNoGoogleAccount;
			playFabService.LoginResult -= OnLoginResultCustomIdWithGoogleAccount;
			playFabService.LinkResult -= OnLinkResultCustomId;
			playFabService.LinkResult -= OnLinkResultGoogleAccount;
			googlePlayService.ConnectionStateChanged -= ConnectionStateChangedLogin;
		}

		/// <summary>
		/// Reached from a first-time Google login and from the login after a reconnect. On success
		/// the profile is updated. If the account has no custom id, a new one is generated, saved
		/// and linked. Any error ends the step.
		/// </summary>
		private void OnLoginResultGoogleAccount(LoginMethod loginMethod, PlayFabErrorCode playFabErrorCode, LoginResult loginResult)
		{
			Debug.Log("AuthLog: OnLoginResultGoogleAccountCreate PlayFabErrorCode " + playFabErrorCode);
			playFabService.LoginResult -= OnLoginResultGoogleAccount;
			if (playFabErrorCode == PlayFabErrorCode.Success)
			{
				UpdateDisplayNameAndAvatar();
				// create new custom id and link with google play
				if (playFabService.AccountInfo.CustomIdInfo == null)
				{
					customIdService.SaveCustomId(customIdService.GenerateCustomId());
					playFabService.LinkResult += OnLinkResultCustomId;
					playFabService.LinkCustomId(customIdService.CustomId);
				}
				else
				{
					OnComplete();
				}
			}
			else
			{
				OnComplete();
			}
		}

		/// <summary>
		/// Custom id will be linked with google play account
		/// </summary>
		private void OnLinkResultCustomId(LoginMethod loginMethod, PlayFabErrorCode playFabErrorCode)
		{
			// Completes whatever the error code is, so a failed link still ends the step.
			Debug.Log("AuthLog: OnLinkResultCustomId PlayFabErrorCode " + playFabErrorCode);
			playFabService.LinkResult -= OnLinkResultCustomId;
			OnComplete();
		}

		private void OnLoginResultCustomIdNoGoogleAccount(LoginMethod loginMethod, PlayFabErrorCode playFabErrorCode, LoginResult loginResult)
		{
			Debug.Log("AuthLog: OnLoginResultCustomIdNoGoogleAccount PlayFabErrorCode " + playFabErrorCode);
			playFabService.LoginResult -= OnLoginResultCustomIdNoGoogleAccount;
			OnComplete();
		}

		/// <summary>
		/// The login with the saved id succeeded, so the Google account is linked to it next. A
		/// failed login ends the step without linking.
		/// </summary>
		private void OnLoginResultCustomIdWithGoogleAccount(LoginMethod loginMethod, PlayFabErrorCode playFabErrorCode, LoginResult loginResult)
		{
			Debug.Log("AuthLog: OnLoginResultCustomIdWithGoogleAccount PlayFabErrorCode " + playFabErrorCode);
			playFabService.LoginResult -= OnLoginResultCustomIdWithGoogleAccount;
			if (playFabErrorCode == PlayFabErrorCode.Success)
			{
				// link custom id with google play account
				playFabService.LinkResult += OnLinkResultGoogleAccount;
				playFabService.LinkGoogleAccount(googlePlayService.ServerAuthCode);
			}
			else
			{
				OnComplete();
			}
		}

		private void OnLinkResultGoogleAccount(LoginMethod loginMethod, PlayFabErrorCode playFabErrorCode)
		{
			Debug.Log("AuthLog: OnLinkResultGoogleAccount PlayFabErrorCode " + playFabErrorCode);
			playFabService.LinkResult -= OnLinkResultGoogleAccount;
			switch (playFabErrorCode)
			{
				case PlayFabErrorCode.Success:
					UpdateDisplayNameAndAvatar();
					OnComplete();
					break;
				// The Google account belongs to another PlayFab account. The timeout is stopped
				// and Google is disconnected. After one frame the step reconnects and logs in with
				// that Google account instead of the saved id.
				case PlayFabErrorCode.LinkedAccountAlreadyClaimed:
					Debug.Log("AuthLog: Google accunt is connected with other account: Reconnect with other account");
					StopCustomTimeout();
					googlePlayService.Disconnect();
					coroutineRunner.StartCoroutine(ReconnectNextFrameAndLogin());
					break;
				// Any other link error disconnects Google before completing.
				default:
					googlePlayService.Disconnect();
					OnComplete();
					break;
			}
		}

		/// <summary>
		/// Yields one frame so that Connect is issued in the frame after Disconnect.
		/// </summary>
		private IEnumerator ReconnectNextFrameAndLogin()
		{
			yield return null;
			Debug.Log("AuthLog: ReconnectNextFrameAndLogin");
			googlePlayService.ConnectionStateChanged += ConnectionStateChangedLogin;
			googlePlayService.Connect();
		}

		/// <summary>
		/// A successful reconnect with an auth code logs into the Google-linked account through
		/// OnLoginResultGoogleAccount, which may link a new custom id. Otherwise Google is
		/// disconnected and the step ends.
		/// </summary>
		private void ConnectionStateChangedLogin(bool success)
		{
			Debug.Log("AuthLog: ConnectionStateChangedLogin success: " + success);
			googlePlayService.ConnectionStateChanged -= ConnectionStateChangedLogin;
			if (success && googlePlayService.HasServerAuthCode())
			{
				playFabService.LoginResult += OnLoginResultGoogleAccount;
				playFabService.LoginWithGoogleAccount(googlePlayService.ServerAuthCode, false);
			}
			else
			{
				googlePlayService.Disconnect();
				OnComplete();
			}
		}

		/// <summary>
		/// Does nothing when Google Play returns no local user.
		/// </summary>
		private void UpdateDisplayNameAndAvatar()
		{
			GooglePlayGames.PlayGamesLocalUser playGamesLocalUser = googlePlayService.GetPlayGamesLocalUser();
			if (playGamesLocalUser != null)
			{
				playFabService.UpdateDisplayNameAndAvatar(playGamesLocalUser.userName, playGamesLocalUser.AvatarURL);
			}
		}
	}
}

/*
 * Logs into PlayFab with the current custom id alone and completes the step on the first login
 * result, whatever its error code.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class ConnectToPlayFabStepEditor : AAsyncStep
	{
		[Inject]
		private CustomIdService customIdService;
		[Inject]
		private PlayFabService playFabService;

		protected override void Execute()
		{
			playFabService.LoginWithCustomId(customIdService.CustomId);
			playFabService.LoginResult += OnLoginResult;
		}

		private void OnLoginResult(LoginMethod loginMethod, PlayFabErrorCode playFabErrorCode, LoginResult loginResult)
		{
			playFabService.LoginResult -= OnLoginResult;
			OnComplete();
		}
	}
}

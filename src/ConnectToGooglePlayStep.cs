/*
 * Connects to Google Play at startup only when the games app is installed and auto-connect is on;
 * otherwise it completes at once with availability false. A failed connection also turns
 * auto-connect off.
 */
using Zenject;

namespace Briletec
{
	public class ConnectToGooglePlayStep : AAsyncStep
	{
		[Inject]
		private GooglePlayService googlePlayService;

		protected override void Execute()
		{
			if (googlePlayService.IsGooglePlayGamesAppInstalled())
			{
				if (googlePlayService.AutoConnectOnStartup)
				{
					googlePlayService.ConnectionStateChanged += OnConnectionStateChanged;
					googlePlayService.Connect();
				}
				else
				{
					CompleteStep(false);
				}
			}
			else
			{
				CompleteStep(false);
			}
		}

		private void OnConnectionStateChanged(bool success)
		{
			googlePlayService.ConnectionStateChanged -= OnConnectionStateChanged;
			if (!success)
			{
				googlePlayService.SetAutoConnect(false);
			}
			CompleteStep(success);
		}

		private void CompleteStep(bool googlePlayAvailability)
		{
			// Also reached from the paths that never subscribed.
			googlePlayService.ConnectionStateChanged -= OnConnectionStateChanged;
			trackingService.TrackAppLoading(AppLoadingStep.PlayerDataAuthProviderComplete);
			trackingService.TrackGooglePlayAvailability(googlePlayAvailability);
			OnComplete();
		}
	}
}

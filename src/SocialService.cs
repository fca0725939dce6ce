/*
 * Groups the game's outgoing actions. It shares text, or a texture encoded as PNG, through the
 * StuckPixel Android share plugin. It opens store, social, support and legal pages, composes a
 * support mail and fires the rating popup signal. Each method that hands control to another app
 * first sets applicationService.NextPauseIsExit to false.
 */
using Zenject;

namespace Briletec
{
	public class SocialService
	{
		[Inject] private ApplicationService applicationService;
		[Inject] private TrackingService trackingService;
		[Inject] private OpenPopupSignal openPopupSignal;

		public void GenericShareApp()
		{
			// Shares text only, then logs the share through the tracking service.
			ShareText(L10N.GetTextId("GenricShare_Title"), L10N.GetTextId("GenricShare_Message", GetGameWebsiteUrl()));
			trackingService.TrackShareApp();
		}

		public void ShareText(string title, string message)
		{
			applicationService.NextPauseIsExit = false;
			StuckPixel.SPAndroidShare.ShareText(title, message, false);
		}

		public void ShareTexture2D(UnityEngine.Texture2D screenTexture, string title, string message, string fileName)
		{
			applicationService.NextPauseIsExit = false;
			// The texture is encoded to PNG bytes before the call, and fileName is passed to the
			// plugin along with the bytes.
			var bytes = UnityEngine.ImageConversion.EncodeToPNG(screenTexture);
			StuckPixel.SPAndroidShare.ShareByteArray(bytes, title, message, fileName, false);
		}

		private void OnShareTexture(string s)
		{
		}

		private void OnShareTextureError(string s)
		{
		}

		public void OpenStorePage()
		{
			applicationService.NextPauseIsExit = false;
			UnityEngine.Application.OpenURL(GetStoreUrl());
		}

		public string GetStoreUrl()
		{
			return "https://play.google.com/store/apps/details?id=com.example.game";
		}

		public void OpenStoreRating()
		{
			applicationService.NextPauseIsExit = false;
			// OpenStorePage sets the same flag again, so rating and store page open the same link.
			OpenStorePage();
		}

		public string GetGameWebsiteUrl()
		{
			return "http://game.example";
		}

		public void OpenFacebookPage()
		{
			applicationService.NextPauseIsExit = false;
			UnityEngine.Application.OpenURL("https://www.facebook.com/ExampleGame/");
		}

		public void OpenTwitterPage()
		{
			applicationService.NextPauseIsExit = false;
			UnityEngine.Application.OpenURL("https://twitter.com/ExampleGame");
		}

		public void OpenSupport()
		{
			applicationService.NextPauseIsExit = false;
			UnityEngine.Application.OpenURL("http://studio.example/#contact");
		}

		public void OpenPrivacyStatement()
		{
			applicationService.NextPauseIsExit = false;
			UnityEngine.Application.OpenURL("http://studio.example/dataprivacystatement.htm");
		}

		public void OpenTerms()
		{
			applicationService.NextPauseIsExit = false;
			UnityEngine.Application.OpenURL("http://studio.example/terms-of-service.htm");
		}

		public void OpenSurvey()
		{
			applicationService.NextPauseIsExit = false;
			UnityEngine.Application.OpenURL("https://survey.example/to/form");
		}

		/// <summary>
		/// Like the other outgoing links, this path clears NextPauseIsExit.
		/// </summary>
		public void ContactMailSupport(string customId)
		{
			applicationService.NextPauseIsExit = false;
			// Example: the subject reads "Briletec support: <app version> - <customId> - <OS> -
			// <device model>", and it is appended to the mailto link as is.
			var subject = "Briletec support: " + UnityEngine.Application.version + " - " + customId + " - " + UnityEngine.SystemInfo.operatingSystem + " - " + UnityEngine.SystemInfo.deviceModel;
			string url = "mailto:contact@studio.example?subject=" + subject;

			UnityEngine.Application.OpenURL(url);
		}

		public void ShowRatingPopup()
		{
			// This stays inside the app, so unlike the link methods it leaves NextPauseIsExit
			// alone.
			openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.RatingPopup));
		}
	}
}

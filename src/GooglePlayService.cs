using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Zenject;

namespace Briletec
{
	public class GooglePlayService : IInitializable
	{
		const string PP_GOOGLE_AUTOCONNECT = "PP_GOOGLE_AUTOCONNECT";

		[Inject] ApplicationService applicationService;
		
		[Inject] TrackingService trackingService;

		public event Action<bool> ConnectionStateChanged = delegate {  };
		
		/// <summary>
		/// Is signed in with Google Play Game Services
		/// </summary>
		public bool IsAuthenticated
		{
			get
			{
#if UNITY_EDITOR
				return false;
#else
				return Social.localUser.authenticated;
#endif
			}
		}

		/// <summary>
		/// Value of the stored bool in PlayerPrefs
		/// </summary>
		public bool AutoConnectOnStartup
		{
			get
			{
				return PlayerPrefs.GetInt(PP_GOOGLE_AUTOCONNECT, 1) == 1;
			}
		}

		public void SetAutoConnect(bool value)
		{
			PlayerPrefs.SetInt(PP_GOOGLE_AUTOCONNECT, value ? 1 : 0);
		}

		public string ServerAuthCode { get; private set; }

		public void Initialize()
		{
			Debug.Log("Initialize GooglePlayService");

			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().AddOauthScope("profile") // Only request scopes we use
				.RequestServerAuthCode(false) // The Server auth-code is necessary for the email address. Discussion here: https://github.com/playgameservices/play-games-plugin-for-unity/issues/732
				.Build();

			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();
		}
		
		public bool HasServerAuthCode()
		{
			return string.IsNullOrEmpty(this.ServerAuthCode) == false;
		}

		public PlayGamesLocalUser GetPlayGamesLocalUser()
		{
			if (IsAuthenticated)
			{
				return (PlayGamesLocalUser)Social.localUser;
			}

			return null;
		}

		public void Connect()
		{
			Debug.Log("GooglePlayService Connect");

			applicationService.NextPauseIsExit = false;

			SetAutoConnect(true);

			try
			{
				Social.localUser.Authenticate(AuthenticateCallback);
			}
			catch (Exception exception)
			{
				trackingService.TrackException("GooglePlayServiceConnect", exception);
				this.ConnectionStateChanged.Invoke(false);
			}
		}

		void AuthenticateCallback(bool success)
		{
			Debug.Log("AuthenticateCallback status: " + success);
			
			this.ServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();
			
			this.ConnectionStateChanged.Invoke(IsAuthenticated);
		}

		public void Disconnect()
		{
			this.ServerAuthCode = null;

			SetAutoConnect(false);
			
			PlayGamesPlatform.Instance.SignOut();

			this.ConnectionStateChanged.Invoke(false);
		}

		public bool IsGooglePlayGamesAppInstalled()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject gpgsintent = null;
 
			try
			{
				gpgsintent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.google.android.play.games");
			}
			catch (Exception)
			{
				// exception triggers when package are not found.
			}

			return gpgsintent != null;
		}
	}
}

/*
 * Drives app startup when Zenject initializes it. A player-data sequence and an asset sequence run
 * side by side on the coroutine runner, and each ends in a marker that sets its flag. Whichever
 * marker finishes second starts the game sequence. The last coroutine of that sequence chooses
 * between the map screen and a forced-update overlay, then removes the loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class InitializationSequence : IInitializable
	{
		[Inject]
		private DiContainer diContainer;
		[Inject]
		private CoroutineRunner coroutineRunner;
		[Inject]
		private OpenScreenSignal openScreenSignal;
		[Inject]
		private OpenOverlaySignal openOverlaySignal;
		[Inject]
		private LessonService lessonService;
		[Inject]
		private TrackingService trackingService;
		[Inject]
		private PlayerService playerService;
		[Inject]
		private ApplicationService applicationService;
		[Inject]
		private ApplicationGameLoadedSignal applicationGameLoadedSignal;
		[Inject]
		private TitleDataService titleDataService;

		private bool playerDataLoaded = false;
		private bool assetsLoaded = false;

		public void Initialize()
		{
			trackingService.TrackAppLoading(AppLoadingStep.Start);
			Debug.Log("Startup " + Application.identifier + " " + Application.version + " " + VersionHelper.GetVersionCode(Application.version));
			applicationService.StartSession();
			applicationService.SetFrameRate(30);
			// Unity honours a target frame rate only while vSyncCount is 0.
			QualitySettings.vSyncCount = 0;

			var playerDataSequence = new List<IEnumerator>();
			// Steps are created through the container so their injected fields are set. Google
			// Play connects before PlayFab, which reads its server auth code.
			playerDataSequence.AddRange(diContainer.Instantiate<LoadLocalSaveGameStep>().GetSteps());
			playerDataSequence.AddRange(diContainer.Instantiate<ConnectToGooglePlayStep>().GetSteps());
			playerDataSequence.AddRange(diContainer.Instantiate<ConnectToPlayFabGooglePlayStep>().GetSteps());
			playerDataSequence.AddRange(diContainer.Instantiate<SetCustomIdToLoadingScreen>().GetSteps());
			playerDataSequence.AddRange(diContainer.Instantiate<LoadRemoteSaveGameStep>().GetSteps());
			playerDataSequence.Add(PlayerDataComplete());
			coroutineRunner.StartCoroutine(CoroutineTools.Sequence(playerDataSequence));

			var loadGameAssetSequence = new List<IEnumerator>();
			loadGameAssetSequence.AddRange(diContainer.Instantiate<RessourcesStep>().GetSteps());
			loadGameAssetSequence.AddRange(diContainer.Instantiate<InitSoundStep>().GetSteps());
			loadGameAssetSequence.AddRange(diContainer.Instantiate<InitLocaStep>().GetSteps());
			loadGameAssetSequence.AddRange(diContainer.Instantiate<ParseBalancingStep>().GetSteps());
			loadGameAssetSequence.Add(AssetLoadingComplete());
			coroutineRunner.StartCoroutine(CoroutineTools.Sequence(loadGameAssetSequence));
		}

		private IEnumerator PlayerDataComplete()
		{
			yield return null;
			trackingService.TrackAppLoading(AppLoadingStep.PlayerDataComplete);
			playerDataLoaded = true;
			CheckComplete();
		}

		private IEnumerator AssetLoadingComplete()
		{
			yield return null;
			trackingService.TrackAppLoading(AppLoadingStep.AssetLoadingComplete);
			assetsLoaded = true;
			CheckComplete();
		}

		/// <summary>
		/// Both markers run as coroutines on the main thread, so only the later one sees both flags
		/// true, and InitGame runs once.
		/// </summary>
		private void CheckComplete()
		{
			if (assetsLoaded && playerDataLoaded)
			{
				InitGame();
			}
		}

		private void InitGame()
		{
			trackingService.TrackAppLoading(AppLoadingStep.InitGame);

			var sequence = new List<IEnumerator>();
			sequence.AddRange(diContainer.Instantiate<ResolveAccountConflictsStep>().GetSteps());
			sequence.AddRange(diContainer.Instantiate<InitProductsStep>().GetSteps());
			sequence.AddRange(diContainer.Instantiate<InitGameSystemsStep>().GetSteps());
			sequence.AddRange(diContainer.Instantiate<LoadGooglePlayAchievementsStep>().GetSteps());
			sequence.Add(Finished());
			coroutineRunner.StartCoroutine(CoroutineTools.Sequence(sequence));
		}

		private IEnumerator Finished()
		{
			yield return null;

			if (IsUpdateRequired())
			{
				// An outdated client gets the update overlay instead of the map, and the lesson
				// check and game-loaded signal are skipped.
				openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.UpdateClientOverlay));
				trackingService.TrackOldVersion();
			}
			else
			{
				openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.MapScreen, null));
				lessonService.CheckLessons();
				applicationGameLoadedSignal.Fire();
			}
			RemoveLoadingScreen();

			trackingService.TrackAppLoading(AppLoadingStep.Complete);
			trackingService.TrackAppStart();
			// Loading time is tracked only in the first session on this device.
			if (playerService.DeviceSessionCount == 1)
			{
				trackingService.TrackAppLoadingTime();
			}
			Debug.Log("Startup successful " + Time.timeSinceLevelLoad);
		}

		/// <summary>
		/// An update is required when the version code is below MinVersion or listed in
		/// InvalidVersions; with no app info it is not required. For example, code 120 against
		/// MinVersion 125 returns true.
		/// </summary>
		private bool IsUpdateRequired()
		{
			bool updateRequired = false;
			int versionCode = VersionHelper.GetVersionCode(Application.version);
			if (titleDataService.TitelDataAppInfo != null)
			{
				if (versionCode < titleDataService.TitelDataAppInfo.MinVersion)
				{
					updateRequired = true;
				}
				else if (titleDataService.TitelDataAppInfo.InvalidVersions != null && titleDataService.TitelDataAppInfo.InvalidVersions.Contains(versionCode))
				{
					updateRequired = true;
				}
			}
			return updateRequired;
		}

		/// <summary>
		/// Destroys the parent of the object tagged LoadingScreen, which removes the whole loading
		/// screen hierarchy.
		/// </summary>
		private void RemoveLoadingScreen()
		{
			GameObject loadingScreen = GameObject.FindGameObjectWithTag("LoadingScreen");
			UnityEngine.Object.Destroy(loadingScreen.transform.parent.gameObject);
		}
	}
}

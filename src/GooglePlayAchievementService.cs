/*
 * Reports achievements that are complete locally to Google Play Games and opens its achievements
 * screen. Initialize fills a table from AchievementId to platform ids and listens for local
 * achievement updates. LoadAchievements caches the platform list once signed in. CheckAchievements
 * runs after every load and every local completion, and unlocks each platform achievement that is
 * still open while its local counterpart is complete. ShowAchievementUI opens the screen, or fires
 * ConnectToGooglePlaySignal and reopens itself after a successful connection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using Zenject;
using GooglePlayGames;

namespace Briletec
{
	public class GooglePlayAchievementService : IInitializable
	{
		[Inject] GooglePlayService googlePlayService;
		[Inject] ConnectToGooglePlaySignal connectToGooglePlaySignal;
		[Inject] AchievementService achievementService;
		[Inject] AchievementUpdatedSignal achievementUpdatedSignal;
		[Inject] ApplicationService applicationService;
		[Inject] TrackingService trackingService;

		/// <summary>
		/// Looked up in both directions. The reverse lookup returns the first key whose value
		/// matches, so the values must stay distinct.
		/// </summary>
		readonly Dictionary<AchievementId, string> registedAchievements = new Dictionary<AchievementId, string>();

		/// <summary>
		/// Snapshot from the last successful load. While it is null, CheckAchievements does
		/// nothing.
		/// </summary>
		IAchievement[] achievementData;

		/// <summary>
		/// True only while a screen request is waiting on a connection that ShowAchievementUI
		/// started.
		/// </summary>
		bool showAchievementUIAfterNextConnect;
		
		
		public void Initialize()
		{ 
			// Only the AchievementId values listed here can ever be reported; any others resolve
			// to a null platform id and are skipped.
			registedAchievements[AchievementId.CATCH_BOSSFISH_100] = "CgkIo8yklcoKEAIQBg";
			registedAchievements[AchievementId.CATCH_BOSSFISH_101] = "CgkIo8yklcoKEAIQBw";
			registedAchievements[AchievementId.CATCH_BOSSFISH_102] = "CgkIo8yklcoKEAIQCQ";
			registedAchievements[AchievementId.CATCH_BOSSFISH_103] = "CgkIo8yklcoKEAIQCA";
			registedAchievements[AchievementId.CATCH_BOSSFISH_104] = "CgkIo8yklcoKEAIQCg";
			registedAchievements[AchievementId.CATCH_BOSSFISH_105] = "CgkIo8yklcoKEAIQCw";
			registedAchievements[AchievementId.CATCH_BOSSFISH_106] = "CgkIo8yklcoKEAIQDA";
			registedAchievements[AchievementId.CATCH_BOSSFISH_107] = "CgkIo8yklcoKEAIQDQ";
			registedAchievements[AchievementId.CATCH_BOSSFISH_108] = "CgkIo8yklcoKEAIQDg";
			registedAchievements[AchievementId.CATCH_BOSSFISH_109] = "CgkIo8yklcoKEAIQDw";
			registedAchievements[AchievementId.CATCH_BOSSFISH_110] = "CgkIo8yklcoKEAIQLg";
			registedAchievements[AchievementId.CATCH_BOSSFISH_111] = "CgkIo8yklcoKEAIQLw";
			registedAchievements[AchievementId.CATCH_BOSSFISH_112] = "CgkIo8yklcoKEAIQEQ";
			registedAchievements[AchievementId.CATCH_BOSSFISH_113] = "CgkIo8yklcoKEAIQMA";
			registedAchievements[AchievementId.CATCH_BOSSFISH_114] = "CgkIo8yklcoKEAIQMQ";
			registedAchievements[AchievementId.CATCH_BOSSFISH_115] = "CgkIo8yklcoKEAIQMg";
			registedAchievements[AchievementId.CATCH_FISH_COUNT_1] = "CgkIo8yklcoKEAIQEA";
			registedAchievements[AchievementId.CATCH_FISH_COUNT_2] = "CgkIo8yklcoKEAIQEg";
			registedAchievements[AchievementId.CATCH_FISH_COUNT_3] = "CgkIo8yklcoKEAIQEw";
			registedAchievements[AchievementId.CATCH_FISH_COUNT_4] = "CgkIo8yklcoKEAIQFA";
			registedAchievements[AchievementId.CATCH_FISH_DIFFERENT_1] = "CgkIo8yklcoKEAIQFQ";
			registedAchievements[AchievementId.CATCH_FISH_DIFFERENT_2] = "CgkIo8yklcoKEAIQFg";
			registedAchievements[AchievementId.CATCH_FISH_DIFFERENT_3] = "CgkIo8yklcoKEAIQFw";
			registedAchievements[AchievementId.CATCH_FISH_RARITY_RARE] = "CgkIo8yklcoKEAIQGA";
			registedAchievements[AchievementId.CATCH_FISH_RARITY_EPIC] = "CgkIo8yklcoKEAIQGQ";
			registedAchievements[AchievementId.CATCH_FISH_SIZE_C] = "CgkIo8yklcoKEAIQGg";
			registedAchievements[AchievementId.CATCH_FISH_SIZE_B] = "CgkIo8yklcoKEAIQGw";
			registedAchievements[AchievementId.CATCH_FISH_SIZE_A] = "CgkIo8yklcoKEAIQHA";
			registedAchievements[AchievementId.CATCH_FISH_SIZE_S] = "CgkIo8yklcoKEAIQHQ";
			registedAchievements[AchievementId.GET_SET_FOREST] = "CgkIo8yklcoKEAIQHg";
			registedAchievements[AchievementId.GET_SET_ARCTIC] = "CgkIo8yklcoKEAIQHw";
			registedAchievements[AchievementId.COMPLETE_COLLECTION_TROPICAL] = "CgkIo8yklcoKEAIQIA";
			registedAchievements[AchievementId.COMPLETE_COLLECTION_FOREST] = "CgkIo8yklcoKEAIQIQ";
			registedAchievements[AchievementId.COMPLETE_COLLECTION_ARCTIC] = "CgkIo8yklcoKEAIQIg";
			registedAchievements[AchievementId.PERFECT_RUN_1] = "CgkIo8yklcoKEAIQIw";
			registedAchievements[AchievementId.PERFECT_RUN_2] = "CgkIo8yklcoKEAIQJA";
			registedAchievements[AchievementId.PERFECT_RUN_3] = "CgkIo8yklcoKEAIQJQ";

			achievementUpdatedSignal.Listen(OnAchievementUpdated);
		}

		public void LoadAchievements()
		{
			// When signed out this returns without loading, so achievementData keeps its previous
			// value.
			if (googlePlayService.IsAuthenticated == false)
			{
				return;
			}

			try
			{
				// Results arrive through the callback. Only exceptions thrown during the call
				// itself are caught, and those are tracked and swallowed.
				Social.LoadAchievements(OnAchievementsLoaded);
			}
			catch (Exception exception)
			{
				trackingService.TrackException("GooglePlayLoadAchievemetns", exception);
			}
		}

		void OnAchievementsLoaded(IAchievement[] data)
		{
			this.achievementData = data;
			this.CheckAchievements();
		}

		void OnAchievementUpdated(AchievementVO achievementVO)
		{
			// Only completions trigger a recheck; progress-only updates are ignored.
			if (achievementVO.IsComplete() == false)
			{
				return;
			}
			
			this.CheckAchievements();
		}

		void CheckAchievements()
		{
			if (AreAchievementsLoaded() == false)
			{
				return;
			}
			
			// Walks the platform list rather than the local table, so only achievements the
			// platform returned and marked incomplete are checked.
			foreach (IAchievement iAchievement in achievementData)
			{
				if (iAchievement.completed == false)
				{
					// A platform id missing from the table becomes AchievementId.NONE, and a null
					// result from GetAchievementVO is skipped.
					AchievementVO achievementVO = achievementService.GetAchievementVO(GetAchievementIdByPlatformId(iAchievement.id));

					if (achievementVO!= null)
						if (achievementVO.IsComplete())
							UnlockAchievement(achievementVO.AchievementId);
				}
			}
		}

		void UnlockAchievement(AchievementId achievementId)
		{
			string platformAchievementId = GetPlatformAchievementId(achievementId);

			if (platformAchievementId == null)
			{
				return;
			}
			
			Debug.Log("UnlockAchievement: " + platformAchievementId);
			// A progress value of 100 reports the achievement as fully complete.
			Social.ReportProgress(platformAchievementId, 100, OnReportProgressComplete);
		}

		void OnReportProgressComplete(bool success)
		{
			Debug.Log("Report achievement progress success: " + success);
		}

		bool AreAchievementsLoaded()
		{
			return !(achievementData == null);
		}

		public void ShowAchievementUI(bool autoConnect)
		{
			// Without the Play Games app installed this returns silently, even when autoConnect is
			// true.
			if (googlePlayService.IsGooglePlayGamesAppInstalled() == false)
			{
				return;
			}
			
			if (googlePlayService.IsAuthenticated)
			{
				// The flag is cleared just before the platform screen opens, as Connect also does
				// before sign-in.
				applicationService.NextPauseIsExit = false;
				PlayGamesPlatform.Instance.ShowAchievementsUI();
			}
			else if (autoConnect)
			{
				// The flag is set and the handler subscribed before the signal fires, because the
				// connect flow can report its result synchronously.
				showAchievementUIAfterNextConnect = true;
				googlePlayService.ConnectionStateChanged += OnConnectionStateChanged;
				connectToGooglePlaySignal.Fire();
			}
		}

		void OnConnectionStateChanged(bool success)
		{
			// One-shot: this subscription serves a single connection result.
			googlePlayService.ConnectionStateChanged -= OnConnectionStateChanged;

			if (success && showAchievementUIAfterNextConnect)
			{
				// Passing false means a retry that still finds the user unauthenticated cannot
				// start another connection.
				this.ShowAchievementUI(false);
			}

			// Cleared on every result, so a failed attempt never opens the screen later.
			showAchievementUIAfterNextConnect = false;
		}

		string GetPlatformAchievementId(AchievementId achievementId)
		{
			string platformAchievementId;
			registedAchievements.TryGetValue(achievementId, out platformAchievementId);
			return platformAchievementId;
		}

		/// <summary>
		/// Linear scan of the 37 table entries; AchievementId.NONE is returned when nothing
		/// matches.
		/// </summary>
		AchievementId GetAchievementIdByPlatformId(string platformAchievementId)
		{
			foreach (var item in registedAchievements)
			{
				if (item.Value == platformAchievementId)
				{
					return item.Key;
				}
			}
			return AchievementId.NONE;
		}
	}
}

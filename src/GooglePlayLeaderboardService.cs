/*
 * Sends leaderboard scores to Google Play Games and opens its leaderboard screens. Initialize
 * fills a table from LeaderboardId to platform ids and reports every score change that arrives
 * through LeaderBoardScoreChangedSignal. ShowLeaderboardUI first resubmits the locally known
 * score. It then opens the screen if the user is signed in, or otherwise remembers the leaderboard
 * and fires ConnectToGooglePlaySignal, so a one-shot connection callback can reopen it. Ids
 * missing from the table are never reported or shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using Zenject;
using GooglePlayGames;


namespace Briletec
{
	public class GooglePlayLeaderboardService : IInitializable
	{
		[Inject] GooglePlayService googlePlayService;
		[Inject] ConnectToGooglePlaySignal connectToGooglePlaySignal;
		[Inject] LeaderBoardScoreChangedSignal leaderBoardScoreChangedSignal;
		[Inject] LeaderboardService leaderboardService;
		[Inject] ApplicationService applicationService;

		readonly Dictionary<LeaderboardId, string> registedLeaderboards = new Dictionary<LeaderboardId, string>();

		/// <summary>
		/// Set only while a screen request waits on a connection started by ShowLeaderboardUI.
		/// </summary>
		bool showLeaderboardAfterNextConnect;

		/// <summary>
		/// Holds a single request, so a later call replaces an earlier one.
		/// </summary>
		LeaderboardId pendingLeaderboardToShow;

		public void Initialize()
		{
			// These 17 entries are the only leaderboards that can be submitted to or shown.
			registedLeaderboards[LeaderboardId.GlobalRanking] = "CgkIo8yklcoKEAIQLQ";
			registedLeaderboards[LeaderboardId.Spot_100] = "CgkIo8yklcoKEAIQLA";
			registedLeaderboards[LeaderboardId.Spot_101] = "CgkIo8yklcoKEAIQAg";
			registedLeaderboards[LeaderboardId.Spot_102] = "CgkIo8yklcoKEAIQBA";
			registedLeaderboards[LeaderboardId.Spot_103] = "CgkIo8yklcoKEAIQAw";
			registedLeaderboards[LeaderboardId.Spot_104] = "CgkIo8yklcoKEAIQBQ";
			registedLeaderboards[LeaderboardId.Spot_105] = "CgkIo8yklcoKEAIQJg";
			registedLeaderboards[LeaderboardId.Spot_106] = "CgkIo8yklcoKEAIQJw";
			registedLeaderboards[LeaderboardId.Spot_107] = "CgkIo8yklcoKEAIQKA";
			registedLeaderboards[LeaderboardId.Spot_108] = "CgkIo8yklcoKEAIQKQ";
			registedLeaderboards[LeaderboardId.Spot_109] = "CgkIo8yklcoKEAIQKg";
			registedLeaderboards[LeaderboardId.Spot_110] = "CgkIo8yklcoKEAIQMw";
			registedLeaderboards[LeaderboardId.Spot_111] = "CgkIo8yklcoKEAIQNA";
			registedLeaderboards[LeaderboardId.Spot_112] = "CgkIo8yklcoKEAIQKw";
			registedLeaderboards[LeaderboardId.Spot_113] = "CgkIo8yklcoKEAIQNQ";
			registedLeaderboards[LeaderboardId.Spot_114] = "CgkIo8yklcoKEAIQNg";
			registedLeaderboards[LeaderboardId.Spot_115] = "CgkIo8yklcoKEAIQNw";

			this.leaderBoardScoreChangedSignal.Listen(OnSubmitLeaderBoardScore);
		}

		public bool HasLeaderboard(LeaderboardId leaderboardId)
		{
			// Both the installed Play Games app and a registered platform id are required.
			return googlePlayService.IsGooglePlayGamesAppInstalled() && GetPlatformLeaderbordId(leaderboardId) != null;
		}

		string GetPlatformLeaderbordId(LeaderboardId leaderboardId)
		{
			string platformLeaderboardId;
			// On a miss TryGetValue leaves the output null, and callers treat null as
			// unregistered.
			registedLeaderboards.TryGetValue(leaderboardId, out platformLeaderboardId);
			return platformLeaderboardId;
		}

		void OnSubmitLeaderBoardScore(LeaderBoardScoreChangedSignal.Parameter parameter)
		{
			this.SubmitScore(parameter.LeaderboardId, parameter.Score);
		}

		void SubmitScore(LeaderboardId leaderboardId, long score)
		{
			string platformLeaderboardId = GetPlatformLeaderbordId(leaderboardId);

			if (platformLeaderboardId == null)
			{
				return;
			}

			// Sign-in state is not checked before reporting.
			Social.ReportScore(score, platformLeaderboardId, SubmitScoreCallback);
		}

		void SubmitScoreCallback(bool success)
		{
			
		}

		public void ShowLeaderboardUI(LeaderboardId leaderboardId, bool autoConnect)
		{
			if (HasLeaderboard(leaderboardId) == false)
			{
				return;
			}
			
			string platformLeaderboardId = GetPlatformLeaderbordId(leaderboardId);
			
			// The score is resubmitted before the screen opens. When signed out with autoConnect
			// true, it is submitted now, and again when the post-connection retry runs this
			// method.
			if (leaderboardService.HasCurrentScoreForLeaderboard(leaderboardId))
			{
				this.SubmitScore(leaderboardId, leaderboardService.GetCurrentScoreForLeaderboard(leaderboardId));
			}

			if (googlePlayService.IsAuthenticated)
			{
				applicationService.NextPauseIsExit = false;
				PlayGamesPlatform.Instance.ShowLeaderboardUI(platformLeaderboardId);
			}
			else if (autoConnect)
			{
				// Stored before firing the signal, because the connect flow can report
				// synchronously.
				this.pendingLeaderboardToShow = leaderboardId;
				
				showLeaderboardAfterNextConnect = true;
				googlePlayService.ConnectionStateChanged += OnConnectionStateChanged;
				connectToGooglePlaySignal.Fire();
			}
		}

		void OnConnectionStateChanged(bool success)
		{
			// One-shot: this subscription serves a single connection result.
			googlePlayService.ConnectionStateChanged -= OnConnectionStateChanged;

			if (success && showLeaderboardAfterNextConnect)
			{
				// Passing false stops a still-unauthenticated retry from connecting again.
				this.ShowLeaderboardUI(this.pendingLeaderboardToShow, false);
			}

			// Cleared on every result, so a failed attempt never opens a leaderboard later.
			showLeaderboardAfterNextConnect = false;
		}
	}
}

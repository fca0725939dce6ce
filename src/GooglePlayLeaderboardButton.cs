/*
 * Button tied to one leaderboard: it hides itself when that leaderboard is unavailable and opens
 * it on click.
 */
using Zenject;

namespace Briletec
{
	public class GooglePlayLeaderboardButton : DefaultButton
	{
		[Inject] GooglePlayLeaderboardService googlePlayLeaderboardService;

		LeaderboardId leaderboardId;

		public LeaderboardId LeaderboardId
		{
			get => leaderboardId;
			set
			{
				leaderboardId = value;
				
				// Visibility is recomputed on each set. HasLeaderboard is false when the Play
				// Games app is missing or the id is not registered.
				gameObject.SetActive(googlePlayLeaderboardService.HasLeaderboard(leaderboardId));
			}
		}

		protected override void Awake()
		{
			base.Awake();

			onClick.AddListener(OnClick);
		}

		void OnClick()
		{
			googlePlayLeaderboardService.ShowLeaderboardUI(leaderboardId, true);
		}
	}
}

/*
 * Starts loading Google Play achievements without waiting for the result.
 */
using Zenject;

namespace Briletec
{
	public class LoadGooglePlayAchievementsStep : AStep
	{
		[Inject]
		private GooglePlayAchievementService googlePlayAchievementService;

		protected override void Execute()
		{
			googlePlayAchievementService.LoadAchievements();
		}
	}
}

/*
 * Unlocks a spot by id, tracks the unlock and records it as the spot unlocked this run.
 */
using Zenject;

namespace Briletec
{
	public class UnlockSpotSignal : Signal<UnlockSpotSignal.Parameter, UnlockSpotSignal>
	{
		public class Parameter
		{
			public readonly int SpotId;

			public Parameter(int spotId)
			{
				SpotId = spotId;
			}
		}
	}

	public class UnlockSpotHandler
	{
		[Inject] private SpotService spotService;
		[Inject] private TrackingService trackingService;
		[Inject] private GameplayModel gameplayModel;

		public void Execute(UnlockSpotSignal.Parameter parameter)
		{
			SpotVO spotVO = spotService.GetSpot(parameter.SpotId);
			
			// An unknown id or an already unlocked spot changes nothing, so a repeat is neither
			// tracked nor recorded again.
			if (spotVO != null && !spotVO.IsUnlocked)
			{
				spotVO.UnlockSpot();
				trackingService.TrackUnlockSpot(spotVO.Definition.Id);
				gameplayModel.UnlockedSpotThisRun = spotVO.Definition.Id;
			}
		}
	}
}

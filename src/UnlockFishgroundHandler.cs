/*
 * Unlocks one fishground in a given spot, announces it with a popup and has ShipService recheck
 * ship unlocks. A quest reward fires it with the quest's spot id and fishground id.
 */
using Zenject;

namespace Briletec
{
	public class UnlockFishgroundSignal : Signal<UnlockFishgroundSignal.Parameter, UnlockFishgroundSignal>
	{
		public class Parameter
		{
			public readonly int SpotId;
			public readonly int FishgroundId;

			public Parameter(int spotId, int fishgroundId)
			{
				SpotId = spotId;
				FishgroundId = fishgroundId;
			}
		}
	}

	public class UnlockFishgroundHandler
	{
		[Inject] private SpotService spotService;
		[Inject] private ShipService shipService;
		[Inject] private OpenPopupSignal openPopupSignal;

		public void Execute(UnlockFishgroundSignal.Parameter parameter)
		{
			spotService.GetSpot(parameter.SpotId).UnlockFishground(parameter.FishgroundId);
			openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.UnlockFishgroundPopup, new UnlockFishgroundPopupProperties()));
			shipService.CheckShipUnlocks(true);
		}
	}
}

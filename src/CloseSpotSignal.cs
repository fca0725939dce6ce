/*
 * Leaves the active spot, clears it and its level from the gameplay model, returns to the map
 * screen and centers the map on the spot just left.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class CloseSpotSignal : Signal<CloseSpotSignal>
	{
		public class Handler
		{
			[Inject] private GameplayModel gameplayModel;
			[Inject] private OpenScreenSignal openScreenSignal;
			[Inject] private CenterSpotSignal centerSpotSignal;

			public void Execute()
			{
				// Captured before clearing so the map can still be centered on it; null when no
				// spot was active, which skips the centering.
				SpotVO spotVO = gameplayModel.ActiveSpotVO;
				gameplayModel.ActiveSpotVO = null;
				gameplayModel.Level = null;
				
				openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.MapScreen));

				if (spotVO != null)
				{
					centerSpotSignal.Fire(new CenterSpotSignal.Parameter(spotVO.Definition.Id, -1));
				}
			}
		}
	}
}

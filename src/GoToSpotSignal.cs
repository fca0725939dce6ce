/*
 * Makes a spot the active one and opens the gameplay screen; choosing the spot that is already
 * active changes nothing and opens no screen.
 */
using Zenject;

namespace Briletec
{
	public class GoToSpotSignal : Signal<SpotVO, GoToSpotSignal>
	{
		public class Handler
		{
			[Inject] private GameplayModel gameplayModel;
			[Inject] private OpenScreenSignal openScreenSignal;

			public void Execute(SpotVO spotVO)
			{
				if (spotVO != gameplayModel.ActiveSpotVO)
				{
					gameplayModel.ActiveSpotVO = spotVO;
					openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.GameplayScreen));
				}
			}
		}
	}
}

/*
 * Handles a booster-use request in three steps: it counts the use in the gameplay model, consumes
 * the booster, and tracks the use under the booster type's enum name.
 */
using Zenject;

namespace Briletec
{
    public class UseBoosterHandler
    {
        [Inject] private GameplayModel gameplayModel;
        [Inject] private BoosterService boosterService;
        [Inject] private TrackingService trackingService;

        public void Execute(UseBoosterSignal.Parameter parameter)
        {
            gameplayModel.CountBoosterUse(parameter.BoosterType);
            boosterService.ConsumeBooster(parameter.BoosterType);
            trackingService.TrackUseBooster(parameter.BoosterType.ToString());
        }
    }
}

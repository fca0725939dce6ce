/*
 * Applies a finished catch fight to game state. On success it records the catch and record size in
 * FishService, gives SC and XP scaled by the fish's boosts, counts the catch in its spot, and, if
 * the spot's boss fish was caught, rerolls the boss spawn interval and unlocks the next spot. It
 * then counts the result for the player, tracks it, and resets catch mode unless this is a retry.
 * The result signal fires last, so its listeners see updated state.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class CatchFishHandler
    {
        [Inject] private FishService fishService;
        [Inject] private SpotService spotService;
        [Inject] private GameplayModel gameplayModel;
        [Inject] private UnlockSpotSignal unlockSpotSignal;

        [Inject] private CatchFishResultSignal resultSignal;

        [Inject] private PlayerService playerService;
        [Inject] private TrackingService trackingService;

        public void Execute(CatchFishSignal.Parameter parameter)
        {
            FishLevelItem fishLevelItem = parameter.FishLevelItem;

            fishLevelItem.WasCatchSuccessfull = parameter.Success;

            // A booster counts as used in this fight when gameplayModel reports it as no longer
            // usable. Both flags are only used for tracking.
            bool wasSuperPull = !gameplayModel.IsBoosterUsable(BoosterType.SUPERPULL);
            bool wasSlowMo = !gameplayModel.IsBoosterUsable(BoosterType.SLOWMO);

            if (parameter.RetryCatch)
            {
                gameplayModel.StartStaminaFactor = BalancingValues.RetryStartStaminaFactor;
            }


            if (parameter.Success)
            {
                SpotVO spotVO = spotService.GetSpot(fishLevelItem.SpotId);

                // Compared before CountCatch and with a strict less-than, so a catch equal to the
                // old record does not count as a record.
                fishLevelItem.IsRecord = fishService.GetFish(fishLevelItem.FishVO.Definition.Id).RecordSize <
                                         fishLevelItem.Size;
                fishService.CountCatch(fishLevelItem.FishVO.Definition.Id, fishLevelItem.Size,
                    fishLevelItem.FishSizeCategory);

                // Rounded down. For example, a base of 10 with a boost of 1.25 gives 12.5, which
                // becomes 12.
                int scGain = Mathf.FloorToInt(fishLevelItem.FishVO.GetScValue(fishLevelItem.FishSizeCategory) *
                                              fishLevelItem.ScBoost);
                gameplayModel.GainSCInSpot(spotVO, scGain);

                int xpGain = Mathf.FloorToInt(fishLevelItem.FishVO.GetXpGain(fishLevelItem.FishSizeCategory) *
                                              fishLevelItem.XpBoost);
                gameplayModel.XpCounter += xpGain;

                spotVO.CountCatch(fishLevelItem.FishVO.Definition.Id, fishLevelItem.FishVO.Definition.Rarity,
                    fishLevelItem.FishSizeCategory);

                if (spotVO.Definition.BossFishId == fishLevelItem.FishVO.Definition.Id)
                {
                    // Unity's integer Random.Range excludes the maximum. For example, min 3 and
                    // max 6 give 3, 4 or 5.
                    spotVO.TriesLeftBeforeBossFishSpawn = Random.Range(spotVO.Definition.BossFishIntervalMin,
                        spotVO.Definition.BossFishIntervalMax);

                    SpotVO nextSpot = spotService.GetNextSpot(spotVO.Definition.Id);
                    // Null means there is no following spot, so nothing is unlocked.
                    if (nextSpot != null)
                    {
                        unlockSpotSignal.Fire(new UnlockSpotSignal.Parameter(nextSpot.Definition.Id));
                    }
                }
            }

            playerService.CountCatchResult(parameter.Success);

            trackingService.TrackCatchFish(parameter.Success, fishLevelItem.FishVO.Definition.Id,
                fishLevelItem.SpotId, (int) fishLevelItem.FishSizeCategory, gameplayModel.FightDifficulty, wasSlowMo,
                wasSuperPull);

            // On a retry, catch mode is kept so the same fight can start again.
            if (!parameter.RetryCatch)
            {
                gameplayModel.ResetCatchMode();
            }

            resultSignal.Fire(new CatchFishResultSignal.CatchFishResultVO(fishLevelItem, parameter.Success,
                parameter.RetryCatch));
        }
    }
}

/*
 * Holds per-run gameplay state and routes collected level items to the matching services. That
 * state covers turns, currency and XP counters, booster use counts and catch fight data.
 * CollectLevelItem dispatches by item type to currency, equipment or turn changes. It then fires
 * LevelItemCollectedSignal for every item, including types it does nothing with.
 * ResetGameplayModel and ResetCatchMode each clear a different subset of fields, so callers reset
 * each area separately.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class GameplayModel
    {
        [Inject] private PlayerService playerService;
        [Inject] private CurrencyService currencyService;
        [Inject] private EquipmentService equipmentService;
        [Inject] private TimedQuestObserverService timedQuestObserverService;
        [Inject] private LeaderboardService leaderboardService;
        [Inject] private LevelItemCollectedSignal levelItemCollectedSignal;

        public int TurnCounter;
        /// <summary>
        /// Observable so listeners see each change; ChangeTurnsLeft keeps the value from going
        /// below zero.
        /// </summary>
        public ObservableProperty<int> TurnsLeft = new ObservableProperty<int>(0);

        public SpotVO ActiveSpotVO;
        public GeneratedLevel Level;
        /// <summary>
        /// Maps each booster type to its number of uses; a missing key counts as zero uses.
        /// </summary>
        private readonly Dictionary<BoosterType, int> boosterCounter = new Dictionary<BoosterType, int>();

        public void CountBoosterUse(BoosterType boosterType)
        {
            DictionaryHelper.CountToDictionary(boosterCounter, boosterType, 1);
        }

        /// <summary>
        /// A booster is usable only while its count is zero. For example, after one
        /// CountBoosterUse(SLOWMO) this returns false until that count is reset.
        /// </summary>
        public bool IsBoosterUsable(BoosterType boosterType)
        {
            return GetBoosterUseCount(boosterType) == 0;
        }

        private int GetBoosterUseCount(BoosterType boosterType)
        {
            return boosterCounter.ContainsKey(boosterType) ? boosterCounter[boosterType] : 0;
        }

        public int ScCounter;
        public int XpCounter;
        public int BonusEquipmentId;
        public int BonusEquipmentCount;
        public int UnlockedSpotThisRun;

        public void ResetGameplayModel()
        {
            boosterCounter.Clear();

            XpCounter = 0;
            ScCounter = 0;
            TurnCounter = 0;

            UnlockedSpotThisRun = 0;
        }

        /// <summary>
        /// Only SLOWMO and SUPERPULL are zeroed, so the counts of all other boosters survive this
        /// reset.
        /// </summary>
        public void ResetFightBoosterCounter()
        {
            ResetBoosterCount(BoosterType.SLOWMO);
            ResetBoosterCount(BoosterType.SUPERPULL);
        }

        /// <summary>
        /// Keys that were never counted stay absent, which GetBoosterUseCount already treats as
        /// zero.
        /// </summary>
        private void ResetBoosterCount(BoosterType boosterType)
        {
            if (boosterCounter.ContainsKey(boosterType))
            {
                boosterCounter[boosterType] = 0;
            }
        }

        public void ChangeTurnsLeft(int turns)
        {
            // Clamps at zero: with 3 turns left, ChangeTurnsLeft(-5) gives Max(0, -2) = 0.
            TurnsLeft.Value = Mathf.Max(0, TurnsLeft.Value + turns);
        }

        // Catch Mode
        [CanBeNull] public CatchFight CatchFight;

        public FishVO CatchFightFishVO;
        public int CatchCounter;
        public int LostCounter;
        public float StartStaminaFactor;
        public float FightDifficulty;

        public void ResetCatchMode()
        {
            StartStaminaFactor = 1;
            CatchCounter = 0;
            LostCounter = 0;
            ResetFightBoosterCounter();
        }

        public bool CanRetryThisCatch()
        {
            // Allows a retry while fewer than two catches are counted: a CatchCounter of 0 or 1
            // returns true, and 2 or more returns false.
            return CatchCounter < 2;
        }

        // Collect Functions
        public void GainSCInSpot(SpotVO spotVO, int amount)
        {
            // The amount is credited to the wallet and also added to the run total, the spot's own
            // tally and the timed quests, so all four stay in step.
            currencyService.AddCurrency(CurrencyType.SC, amount);

            ScCounter += amount;
            spotVO.CountSC(amount);
            timedQuestObserverService.OnCollectSc(amount);
        }

        public void GainHCInLevel(int amount)
        {
            currencyService.AddCurrency(CurrencyType.HC, amount);
        }

        public void GainXPInSpot(int amount, SpotVO spotVO)
        {
            spotVO.CountXp(amount);
            playerService.AddXp(amount);
            timedQuestObserverService.OnCollectXP(amount);
            // The submitted score is spotVO.XpCounter, read after CountXp has run, rather than the
            // single amount just gained.
            leaderboardService.SubmitLeaderboardScore(SpotLeaderboard.GetSpotLeaderboardId(spotVO.Definition.Id), spotVO.XpCounter);
        }

        public void CollectLevelItem(ILevelItem levelItem)
        {
            switch (levelItem.Type)
            {
                case LevelItemType.Item_SC:
                    // SC is always booked to ActiveSpotVO, so that field must be set before SC
                    // items are collected.
                    GainSCInSpot(ActiveSpotVO, levelItem.Amount);
                    break;
                case LevelItemType.Item_HC:
                    GainHCInLevel(levelItem.Amount);
                    break;
                case LevelItemType.Item_Fish:
                    // Handled via service
                    break;
                case LevelItemType.Item_Artifact:
                    var artifactItem = levelItem as ArtifactLevelItem;
                    Debug.Log("found Item_Artifact " + artifactItem.Amount);
                    break;
                case LevelItemType.Item_Energy:
                    currencyService.AddCurrency(CurrencyType.ENERGY, levelItem.Amount);
                    break;
                // Refills energy completely and ignores the item's Amount.
                case LevelItemType.Item_EnergyRefill:
                    currencyService.FillCurrency(CurrencyType.ENERGY);
                    break;
                case LevelItemType.Item_Equipment:
                    var equipmentItem = levelItem as EquipmentItem;
                    equipmentService.CollectCard(equipmentItem.EquipmentVO.Definition.Id, equipmentItem.Amount);
                    break;
                case LevelItemType.Item_TurnsPlus:
                    ChangeTurnsLeft(levelItem.Amount);
                    break;
                // Both turn items go through ChangeTurnsLeft, so a minus item cannot push the
                // turns below zero.
                case LevelItemType.Item_TurnsMinus:
                    ChangeTurnsLeft(-levelItem.Amount);
                    break;
                default:
                    break;
            }

            // Fired after the switch for every item type, including fish and types the switch does
            // not handle.
            levelItemCollectedSignal.Fire(levelItem);
        }
    }
}

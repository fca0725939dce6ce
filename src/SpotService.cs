/*
 * Builds spot and fishground state from definitions, answers spot queries in the order given by
 * BalancingValues.SpotOrder, advances fishgrounds when their timers finish, and saves.
 * InitDefinitions must run first, because Spots stays null until its last step; saved data is then
 * applied with FillFromSpotDictionary, and InitialFishgroundCheck handles restored fishgrounds
 * whose timers are gone. Every spot or fishground update saves both halves of the spot data and
 * fires update signals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Briletec.Definition;
using ModestTree;
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    public class SpotService
    {
        [Inject]
        private TimerService timerService;

        [Inject]
        private TimerFinishedSignal timerFinishedSignal;

        [Inject]
        private QuestService questService;

        [Inject]
        private SpotUpdatedSignal spotUpdatedSignal;

        [Inject]
        private FishgroundUpdatedSignal fishgroundUpdatedSignal;

        [Inject]
        private LessonService lessonService;
        [Inject]
        private SavegameDataObserver savegameDataObserver;

        /// <summary>
        /// This stays null until InitDefinitions finishes; it is keyed by definition id.
        /// </summary>
        public Dictionary<int, SpotVO> Spots;

        /// <summary>
        /// Summed per spot inside InitDefinitions.
        /// </summary>
        public int TotalDifferentFishToCatch { get; private set; }

        public int TotalDifferentFishCaught
        {
            get { return Spots.Values.Sum(spotVO => spotVO.DifferentFishCaught); }
        }

        public int TotalFishGroundCount { get; private set; }

        public int UnlockedFishgrounds
        {
            get { return Spots.Values.Sum(spotVO => spotVO.GetUnlockedFishgrounds().Count); }
        }

        public void InitDefinitions(SpotDefinitionList spotDefinitionList)
        {
            var spots = new Dictionary<int, SpotVO>();
            foreach (var spotDefinition in spotDefinitionList.SpotDefinition)
            {
                var spot = new SpotVO(spotDefinition);

                if (spotDefinition.Fishgrounds != null)
                {
                    for (var i = 0; i < spotDefinition.Fishgrounds.IdList.Count; i++)
                    {
                        // The fishground id is its index in IdList, so spot 101's third fishground
                        // gets timer id "fishground_101_2".
                        var fishgroundVO = new FishgroundVO(i, spotDefinition.Id);

                        // An IdList entry of 1 makes the fishground FREE; any other value leaves
                        // the state at its default.
                        if (spotDefinition.Fishgrounds.IdList[i] == 1)
                        {
                            fishgroundVO.FishgroundState = FishgroundStateEnum.FREE;
                        }

                        // The handler is attached after the FREE assignment above, so building the
                        // fishground triggers no save.
                        fishgroundVO.ValuesUpdated += OnFishgroundUpdated;

                        spot.FishgroundList.Add(fishgroundVO);
                    }
                }

                spot.ValuesUpdated += OnSpotUpdated;
                spots.Add(spotDefinition.Id, spot);

                TotalDifferentFishToCatch += spot.DifferentFishInSpot;
                TotalFishGroundCount += spot.FishgroundList.Count;
            }

            // The first spot in SpotOrder is always unlocked; the dictionary indexer throws if
            // that id has no definition.
            var firstSpot = spots[BalancingValues.SpotOrder[0]];
            firstSpot.UnlockSpot();

            timerFinishedSignal.Listen(OnTimerFinished);

            // Spots is assigned last, so any update raised before this line finds Spots null, and
            // PersistModel returns without saving.
            Spots = spots;
        }

        private void OnSpotUpdated(SpotVO spotVO)
        {
            PersistModel();

            spotUpdatedSignal.Fire(spotVO);
        }

        private void OnFishgroundUpdated(FishgroundVO fishgroundVO)
        {
            PersistModel();

            fishgroundUpdatedSignal.Fire(fishgroundVO);
            // The parent spot is announced as well, so listeners on spots also see fishground
            // changes.
            spotUpdatedSignal.Fire(GetSpot(fishgroundVO.ParentSpotId));
        }

        private void OnTimerFinished(TimerVO timerVO)
        {
            CheckFishgroundTimer(timerVO);
        }

        public SpotVO GetSpot(int id)
        {
            SpotVO spotVO;
            // An unknown id leaves spotVO null.
            Spots.TryGetValue(id, out spotVO);

            return spotVO;
        }

        public SpotVO GetCurrentSpot()
        {
            // The loop walks backwards and returns the furthest unlocked spot in the order; the
            // first spot is the fallback.
            for (var i = BalancingValues.SpotOrder.Length - 1; i >= 0; i--)
            {
                var spotId = BalancingValues.SpotOrder[i];
                var spot = Spots[spotId];

                if (spot.IsUnlocked)
                {
                    return spot;
                }
            }

            return Spots[BalancingValues.SpotOrder[0]];
        }

        public SpotVO GetNextSpot(int id)
        {
            SpotVO nextSpot = null;
            // The last spot in the order has no successor, and an unknown id returns null. With
            // order {100,101,102}, 101 gives 102, and 102 gives null.
            for (var i = 0; i < BalancingValues.SpotOrder.Length - 1; i++)
            {
                var spotId = BalancingValues.SpotOrder[i];
                if (spotId == id)
                {
                    nextSpot = GetSpot(BalancingValues.SpotOrder[i + 1]);
                }
            }

            return nextSpot;
        }

        /// <summary>
        /// Get next spot which is locked.
        /// </summary>
        public SpotVO GetNextLockedSpot()
        {
            SpotVO nextLocked = null;
            for (var i = 0; i < BalancingValues.SpotOrder.Length - 1; i++)
            {
                var spotId = BalancingValues.SpotOrder[i];

                if (!Spots[spotId].IsUnlocked)
                {
                    nextLocked = Spots[spotId];
                    break;
                }
            }
            return nextLocked;
        }

        public SpotVO GetLastUnlockedSpotForFishId(int fishId)
        {
            for (var i = BalancingValues.SpotOrder.Length - 1; i >= 0; i--)
            {
                var spotId = BalancingValues.SpotOrder[i];
                var spot = Spots[spotId];

                // The search goes backwards, so the latest unlocked spot that contains the fish
                // wins.
                if (spot.IsUnlocked && spot.Definition.FishInSpot.IdList.Contains(fishId))
                {
                    return spot;
                }
            }

            return null;
        }

        public List<SpotVO> GetUnlockedSpots(int plusNextLockedSpots = 0)
        {
            var unlockedSpots = new List<SpotVO>();
            var counter = 0;
            // The first plusNextLockedSpots locked spots in order are included too: with A
            // unlocked and B and C locked, a value of 1 returns A and B.
            foreach (var spotId in BalancingValues.SpotOrder)
            {
                var spot = Spots[spotId];
                if (spot.IsUnlocked)
                {
                    unlockedSpots.Add(spot);
                }
                else if (counter < plusNextLockedSpots)
                {
                    unlockedSpots.Add(spot);
                    counter++;
                }
            }

            return unlockedSpots;
        }

        public bool IsBossFish(int fishId)
        {
            return Spots.Values.Any(spotVO => spotVO.Definition.BossFishId == fishId);
        }

        public List<int> GetAllUnlockedFishIds()
        {
            var result = new List<int>();
            // A fish found in several unlocked spots appears once per spot.
            GetUnlockedSpots().ForEach(spotVO => result.AddRange(spotVO.Definition.FishInSpot.IdList));
            return result;
        }

        public bool IsEnvironmentUnlocked(EnvironmentCategoryEnum environmentCategory)
        {
            var unlockedSpots = GetUnlockedSpots();
            return unlockedSpots.Count(i => i.Definition.EnvironmentCategory == environmentCategory) > 0;
        }

        public List<bool> GetUnlockedEnvironments(int plusLockedAmonnt = 0)
        {
            // The list has one entry per environment name, index 0 is always true, and each listed
            // spot marks its category's index.
            var result = new List<bool> {true}; // OVERVIEW always true
            for (var i = 1; i < Enum.GetNames(typeof(EnvironmentCategoryEnum)).Length; i++)
                result.Add(false);

            var unlockedSpots = GetUnlockedSpots(plusLockedAmonnt);
            foreach (var spotVO in unlockedSpots)
                result[(int) spotVO.Definition.EnvironmentCategory] = true;

            return result;
        }

        public List<FishgroundVO> GetUnlockedFishgrounds()
        {
            var result = new List<FishgroundVO>();
            // This guard allows calls before InitDefinitions.
            if (Spots != null)
            {
                Spots.Values.ForEach(spotVO => { result.AddRange(spotVO.GetUnlockedFishgrounds()); });
            }
            return result;
        }

        public List<FishgroundVO> GetFreeFishgrounds()
        {
            var result = new List<FishgroundVO>();
            if (Spots != null)
            {
                Spots.Values.ForEach(spotVO => { result.AddRange(spotVO.GetFreeFishgrounds()); });
            }
            return result;
        }

        private void CheckFishgroundTimer(TimerVO timerVO)
        {
            var fishgroundList = GetUnlockedFishgrounds();
            foreach (var fishgroundVO in fishgroundList)
            {
                if (fishgroundVO.TimerId == timerVO.TimerId)
                {
                    // FISHING moves to COLLECT_REWARD and RECOVERING moves to FREE; other states
                    // are left alone. Each assignment triggers a save and signals through
                    // OnFishgroundUpdated.
                    switch (fishgroundVO.FishgroundState)
                    {
                        case FishgroundStateEnum.FISHING:
                            fishgroundVO.FishgroundState = FishgroundStateEnum.COLLECT_REWARD;
                            break;

                        case FishgroundStateEnum.RECOVERING:
                            fishgroundVO.FishgroundState = FishgroundStateEnum.FREE;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// A non-FREE fishground whose timer no longer exists is advanced as if its timer had just
        /// finished.
        /// </summary>
        public void InitialFishgroundCheck()
        {
            var fishgroundList = GetUnlockedFishgrounds();
            foreach (var fishgroundVO in fishgroundList)
            {
                if (fishgroundVO.FishgroundState != FishgroundStateEnum.FREE)
                {
                    CheckInitialFishground(fishgroundVO);
                }
            }
        }
        private void CheckInitialFishground(FishgroundVO fishgroundVO)
        {
            if (timerService.GetTimer(fishgroundVO.TimerId) == null)
            {
                switch (fishgroundVO.FishgroundState)
                {
                    case FishgroundStateEnum.FISHING:
                        fishgroundVO.FishgroundState = FishgroundStateEnum.COLLECT_REWARD;
                        break;

                    case FishgroundStateEnum.RECOVERING:
                        fishgroundVO.FishgroundState = FishgroundStateEnum.FREE;
                        break;
                }
            }
        }

        public int GetSkipHcCostFishground(float totalMinutes)
        {
            // During a SHIP lesson, skipping costs nothing.
            if (lessonService.IsLessonActive() && lessonService.ActiveLesson.LessonType == LessonType.SHIP)
            {
                return 0;
            }
            else
            {
                // Example: if the per-minute cost were 2, then 7.3 minutes gives RoundToInt(14.6)
                // = 15.
                return Mathf.RoundToInt(BalancingValues.SHIP_SKIP_HC_COST_PER_MINUTE * totalMinutes);
            }
        }

        public bool CanBossFishSpawn(SpotVO spotVO)
        {
            float completionRate = questService.GetCompleteionRateForSpot(spotVO);
            // QuestProgressForBossFish is a percentage, e.g. 50 requires a completion rate of at
            // least 0.5.
            return completionRate >= spotVO.Definition.QuestProgressForBossFish / 100f;
        }

        void PersistModel()
        {
            // Updates raised during setup, before Spots is assigned, are not saved.
            if (Spots == null)
                return;

            // Both halves are rewritten on every change.
            savegameDataObserver.PersistModel(GetFirstPO());
            savegameDataObserver.PersistModel(GetSecondPO());
        }

        public void FillFromSpotDictionary(Dictionary<int, SpotPO> spotDictionary)
        {
            foreach (var spotPo in spotDictionary)
            {
                // The indexer throws when a saved id has no spot definition.
                var spotVO = Spots[spotPo.Key];
                spotVO.FillFromPO(spotPo.Value);
            }
        }

        public SpotServicePO GetFirstPO()
        {
            var spotServicePO = new SpotServicePO();
            foreach (var spotVO in Spots.Values)
            {
                // Spots with ids below 110 go into the first PO; locked spots are not saved, so on
                // load they keep their definition state.
                if (spotVO.Definition.Id < 110 && spotVO.IsUnlocked)
                {
                    spotServicePO.Spots.Add(spotVO.Definition.Id, spotVO.GetPO());
                }
            }

            return spotServicePO;
        }

        public SpotServiceSecondPO GetSecondPO()
        {
            var spotServicePO = new SpotServiceSecondPO();
            foreach (var spotVO in Spots.Values)
            {
                // Ids of 110 or more go into the second PO, complementing GetFirstPO.
                if (spotVO.Definition.Id >= 110 && spotVO.IsUnlocked)
                {
                    spotServicePO.Spots.Add(spotVO.Definition.Id, spotVO.GetPO());
                }
            }

            return spotServicePO;
        }
    }
}

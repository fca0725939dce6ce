/*
 * Builds the scripted second-spot level. Only FakeItems is filled, with a fixed ten-entry sequence
 * of shared empty slots, two soft-currency piles, and two fish with fixed ids in size category D.
 * Neither fish is always-win.
 */
using System.Collections.Generic;
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class SecondSpotLessonLevelGenerator : AbstractTutorialLevelGenerator, ILevelGenerator
    {
        public SecondSpotLessonLevelGenerator()
        {
        }

        public GeneratedLevel GenerateLevel(SpotVO spotVO, Vector2 startPosition, EquipmentSetVO equipmentSetVO, bool spawnBossFishPossible, bool spawnBossFish, CastResult castResult)
        {
            Debug.Log("SecondSpotLessonLevelGenerator GenerateLevel");
            GeneratedLevel result = new GeneratedLevel(BalancingValues.COLUMNS, BalancingValues.ROWS)
            {
                StartPosition = startPosition
            };

            EmptyLevelItem emptyLevelItem = new EmptyLevelItem();

            // The two fish differ only in id and customFFF: 0.1 for the first and 9999 for the
            // second.
            result.FakeItems = new List<ILevelItem>()
            {
                emptyLevelItem,
                BuildSoftCurrencyLevelItem(7),
                emptyLevelItem,
                BuildFishLevelItem(1098, spotVO.Definition.Id, FishSizeCategoryEnum.D, customFFF: 0.1f),
                emptyLevelItem,
                BuildSoftCurrencyLevelItem(4),
                emptyLevelItem,
                BuildFishLevelItem(1099, spotVO.Definition.Id, FishSizeCategoryEnum.D, customFFF: 9999f),
                emptyLevelItem,
                emptyLevelItem,
            };

            return result;
        }
    }
}

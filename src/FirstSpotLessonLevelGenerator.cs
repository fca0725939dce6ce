/*
 * Builds the scripted first-spot level. No items are placed on the grid; only FakeItems is filled,
 * with a fixed ten-entry sequence of empty slots, two fish with fixed ids, and two soft-currency
 * piles. Both fish use size category D, customFFF 0.1 and isAlwaysWin.
 */
using System.Collections.Generic;
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class FirstSpotLessonLevelGenerator : AbstractTutorialLevelGenerator, ILevelGenerator
    {
        public FirstSpotLessonLevelGenerator()
    	{
    	}

        public GeneratedLevel GenerateLevel(SpotVO spotVO, Vector2 startPosition, EquipmentSetVO equipmentSetVO, bool spawnBossFishPossible, bool spawnBossFish, CastResult castResult)
        {
            Debug.Log("FirstSpotLessonLevelGenerator GenerateLevel");
    		GeneratedLevel result = new GeneratedLevel(BalancingValues.COLUMNS, BalancingValues.ROWS)
            {
                StartPosition = startPosition
            };

            // One EmptyLevelItem instance is shared by every empty slot in the list.
            EmptyLevelItem emptyLevelItem = new EmptyLevelItem();

            // The list order is fixed, so the fish and currency entries always sit at the same
            // positions in the sequence.
            result.FakeItems = new List<ILevelItem>()
            {
                emptyLevelItem,
                emptyLevelItem,
                BuildFishLevelItem(1098, spotVO.Definition.Id, FishSizeCategoryEnum.D, customFFF: 0.1f, isAlwaysWin: true),
                emptyLevelItem,
                BuildSoftCurrencyLevelItem(5),
                emptyLevelItem,
                BuildFishLevelItem(1005, spotVO.Definition.Id, FishSizeCategoryEnum.D, customFFF: 0.1f, isAlwaysWin: true),
                emptyLevelItem,
                BuildSoftCurrencyLevelItem(3),
                emptyLevelItem,
            };

            return result;
        }
    }
}

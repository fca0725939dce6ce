/*
 * Builds the scripted third-spot level. Only FakeItems is filled, with a fixed eleven-entry
 * sequence of shared empty slots, one hard-currency and one soft-currency pile, and two fish with
 * fixed ids in size category D.
 */
using System.Collections.Generic;
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class ThirdSpotLessonLevelGenerator : AbstractTutorialLevelGenerator, ILevelGenerator
    {
        public ThirdSpotLessonLevelGenerator()
        {
        }

        public GeneratedLevel GenerateLevel(SpotVO spotVO, Vector2 startPosition, EquipmentSetVO equipmentSetVO, bool spawnBossFishPossible, bool spawnBossFish, CastResult castResult)
        {
            Debug.Log("TutorialThirdLevelGenerator GenerateLevel");
            GeneratedLevel result = new GeneratedLevel(BalancingValues.COLUMNS, BalancingValues.ROWS)
            {
                StartPosition = startPosition
            };
     
            EmptyLevelItem emptyLevelItem = new EmptyLevelItem();

            // Only fish 1099 sets customFFF (10); fish 1098 keeps the default 0, and neither is
            // always-win.
            result.FakeItems = new List<ILevelItem>()
            {
                emptyLevelItem,
                BuildHardCurrencyLevelItem(1),
                emptyLevelItem,
                emptyLevelItem,
                BuildSoftCurrencyLevelItem(4),
                emptyLevelItem,
                BuildFishLevelItem(1099, spotVO.Definition.Id, FishSizeCategoryEnum.D, customFFF: 10),
                emptyLevelItem,
                emptyLevelItem,
                BuildFishLevelItem(1098, spotVO.Definition.Id, FishSizeCategoryEnum.D),
                emptyLevelItem,
            };

            return result;
        }
    }
}

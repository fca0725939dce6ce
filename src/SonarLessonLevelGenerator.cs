/*
 * Builds the level for the sonar lesson: two rare fish of category D from the current spot,
 * hard-currency piles of 1 and 2, and one each of two pieces of equipment with fixed ids. These
 * six items are scattered over randomly shuffled free cells. Tease items come from the cast
 * result.
 */
using System;
using System.Collections.Generic;
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class SonarLessonLevelGenerator : AbstractTutorialLevelGenerator, ILevelGenerator
    {
        /// <summary>
        /// Resolves the fixed equipment ids in BuildEquipmentLevelItem.
        /// </summary>
        [Inject] private EquipmentService equipmentService;

        public SonarLessonLevelGenerator()
        {
        }

        public GeneratedLevel GenerateLevel(SpotVO spotVO, Vector2 startPosition, EquipmentSetVO equipmentSetVO, bool spawnBossFishPossible, bool spawnBossFish, CastResult castResult)
        {
            Debug.Log("SonarLessonLevelGenerator GenerateLevel");
            GeneratedLevel result = new GeneratedLevel(BalancingValues.COLUMNS, BalancingValues.ROWS)
            {
                StartPosition = startPosition,
                TeaseStartItems = BalancingValues.GetCastTeaseItems(castResult)
            };

            System.Random rand = new System.Random();
            List<ILevelItem> possibleItems = new List<ILevelItem>()
            {
                BuildFishLevelItem(fishService.GetRandomFishIdFromSpot(spotVO, RarityEnum.RARE), spotVO.Definition.Id, fishSizeCategoryEnum: FishSizeCategoryEnum.D),
                BuildFishLevelItem(fishService.GetRandomFishIdFromSpot(spotVO, RarityEnum.RARE), spotVO.Definition.Id, fishSizeCategoryEnum: FishSizeCategoryEnum.D),
                BuildHardCurrencyLevelItem(1),
                BuildHardCurrencyLevelItem(2),
                BuildEquipmentLevelItem(3001, 1),
                BuildEquipmentLevelItem(3101, 1),
            };

            // A start-position item is placed temporarily so the start cell is excluded from the
            // free cells, then removed from Items again.
            StartPosLevelItem startPosLevelItem = new StartPosLevelItem();
            result.AddLevelItem(startPosition, startPosLevelItem);
            List<Vector2> freePositions = result.GetFreePositions();
            result.Items.Remove(startPosLevelItem);

            freePositions.Shuffle(rand);
            // Needs at least six free cells, since freePositions is indexed directly.
            for (int i = 0; i < possibleItems.Count; i++)
            {
                Vector2 pos = freePositions[i];
                result.AddLevelItem(pos, possibleItems[i]);
                // Non-fish items become null entries in FishLevelItems through the as-cast.
                result.FishLevelItems.Add(possibleItems[i] as FishLevelItem);
            }

            return result;
        }

        /// <summary>
        /// Wraps the equipment looked up by id with the given amount.
        /// </summary>
        private EquipmentItem BuildEquipmentLevelItem(int id, int amount)
        {
            EquipmentItem result = new EquipmentItem()
            {
                EquipmentVO = equipmentService.GetEquipment(id),
                Amount = amount
            };

            return result;
        }
    }
}

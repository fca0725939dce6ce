/*
 * Builds the level for the dynamite lesson: two rare fish and one epic fish from the current spot,
 * all in size category D, plus four soft-currency piles. These seven items are scattered over
 * randomly shuffled free cells. Tease items come from the cast result.
 */
using System;
using System.Collections.Generic;
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class DynamiteLessonLevelGenerator : AbstractTutorialLevelGenerator, ILevelGenerator
    {
        public DynamiteLessonLevelGenerator()
        {
        }

        public GeneratedLevel GenerateLevel(SpotVO spotVO, Vector2 startPosition, EquipmentSetVO equipmentSetVO, bool spawnBossFishPossible, bool spawnBossFish, CastResult castResult)
        {
            Debug.Log("DynamiteLessonLevelGenerator GenerateLevel");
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
                BuildFishLevelItem(fishService.GetRandomFishIdFromSpot(spotVO, RarityEnum.EPIC), spotVO.Definition.Id, fishSizeCategoryEnum: FishSizeCategoryEnum.D),
                BuildSoftCurrencyLevelItem(5),
                BuildSoftCurrencyLevelItem(7),
                BuildSoftCurrencyLevelItem(3),
                BuildSoftCurrencyLevelItem(4),
            };

            // A start-position item is placed temporarily so GetFreePositions leaves out the start
            // cell. It is then removed from Items again, so only the list of free cells keeps the
            // effect.
            StartPosLevelItem startPosLevelItem = new StartPosLevelItem();
            result.AddLevelItem(startPosition, startPosLevelItem);
            List<Vector2> freePositions = result.GetFreePositions();
            result.Items.Remove(startPosLevelItem);
         
            freePositions.Shuffle(rand);
            // Indexes freePositions directly, so the grid needs at least as many free cells as
            // there are items (seven here).
            for (int i = 0; i < possibleItems.Count; i++)
            {
                Vector2 pos = freePositions[i];
                result.AddLevelItem(pos, possibleItems[i]);
                // For currency items the as-cast yields null, so FishLevelItems gets an entry for
                // every placed item, null for each non-fish one.
                result.FishLevelItems.Add(possibleItems[i] as FishLevelItem);
            }

            return result;
        }
    }
}

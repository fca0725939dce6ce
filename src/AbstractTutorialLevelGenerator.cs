/*
 * Helpers that tutorial level generators call to build their items. Currency items carry a fixed
 * amount. Fish items look the fish up by id through the injected fishService and get a size drawn
 * from the band of the fish's size range that belongs to the given size category. fishService must
 * be injected before BuildFishLevelItem is called.
 */
using System;
using System.Collections.Generic;
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public abstract class AbstractTutorialLevelGenerator
    {
        /// <summary>
        /// Resolves fish ids for BuildFishLevelItem; subclasses also use it to pick random fish ids
        /// from a spot.
        /// </summary>
        [Inject] protected FishService fishService;

        protected CurrencyItem BuildSoftCurrencyLevelItem(int amount)
        {
            CurrencyItem result = new CurrencyItem(LevelItemType.Item_SC)
            {
                Amount = Mathf.FloorToInt(amount)
            };

            return result;
        }

        protected CurrencyItem BuildHardCurrencyLevelItem(int amount)
        {
            CurrencyItem result = new CurrencyItem(LevelItemType.Item_HC)
            {
                Amount = Mathf.FloorToInt(amount)
            };

            return result;
        }

        protected FishLevelItem BuildFishLevelItem(int fishId, int spotId, FishSizeCategoryEnum fishSizeCategoryEnum, float customFFF = 0f, bool isAlwaysWin = false)
        {
            FishVO fishVO = fishService.GetFish(fishId);

            // A new System.Random is created for each call, so each fish item gets its own
            // weighted draw.
            var size = GetActualFishSize(new System.Random(), fishVO, fishSizeCategoryEnum);

            FishLevelItem result = new FishLevelItem()
            {
                SpotId = spotId,
                FishVO = fishVO,
                FishSizeCategory = fishSizeCategoryEnum,
                Size = size,
                CustomFFF = customFFF,
                IsAlwaysWin = isAlwaysWin
            };

            return result;
        }

        /// <summary>
        /// Splits MinSize..MaxSize into one equal band per enum name and picks the band by the
        /// category's integer value. It then splits that band into four sub-bands and picks one
        /// using the 50/30/15/5 weights. Example with four enum names, MinSize 10 and MaxSize 50:
        /// each band is 10 wide, so category value 2 starts at 30. Each sub-band is 2.5 wide, so
        /// weight index 1 gives 32.5 plus up to 2.5.
        /// </summary>
        private float GetActualFishSize(System.Random rand, FishVO fishVO, FishSizeCategoryEnum sizeCategory)
        {
            int categoriesCount = Enum.GetNames(typeof(FishSizeCategoryEnum)).Length;
            float sizeCategoryRange = fishVO.Definition.MaxSize - fishVO.Definition.MinSize;
            float sizeCategoryRangeEach = sizeCategoryRange / categoriesCount;

            float selectedSizeConstraintMin = fishVO.Definition.MinSize + (int)sizeCategory * sizeCategoryRangeEach;

            // Define Weights
            List<int> weights = new List<int>() { 50, 30, 15, 5 };

            // The returned index selects the sub-band; the weights favour the lowest sub-bands.
            int weightIndex = RandomHelper.WeightedRandom(rand, weights);

            float weightedConstraintRangeEach = sizeCategoryRangeEach / weights.Count;
            // The offset inside the sub-band comes from UnityEngine.Random, not from the passed
            // rand.
            float resultNotRounded = selectedSizeConstraintMin + weightIndex * weightedConstraintRangeEach + UnityEngine.Random.Range(0, weightedConstraintRangeEach);

            // Rounds to two decimals, e.g. 33.4567 becomes 33.46.
            return Mathf.Round(resultNotRounded * 100f) / 100f;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Briletec.Definition;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Opens gacha boxes: rolls the items of a box from its definition and grants them, and sums
    /// up what a box guarantees. It only holds definitions and saves nothing.
    /// </summary>
    public class GachaBoxService
    {
        /// <summary>
        /// BoxItem.SpawnChance is given in 1/1000.
        /// </summary>
        private const int SPAWN_CHANCE_ALWAYS = 1000;

        [Inject] private ProductService productService;
        [Inject] private FishService fishService;
        [Inject] private EquipmentService equipmentService;
        [Inject] private SpotService spotService;

        private readonly Dictionary<int, GachaBoxDefinition> gachaBoxDefinitions = new Dictionary<int, GachaBoxDefinition>();
        private readonly System.Random random = new System.Random();

        public void InitDefinitions(GachaBoxDefinitionList gachaBoxDefinitionList)
        {
            foreach (var gachaBoxDefinition in gachaBoxDefinitionList.GachaBoxDefinition)
            {
                gachaBoxDefinitions[gachaBoxDefinition.Id] = gachaBoxDefinition;
            }
        }

        /// <summary>
        /// Each box item spawns with its chance; the spawned items are granted at once. Returns
        /// null for an unknown box id.
        /// </summary>
        public GachaBoxVO RollGachaBox(int gachaBoxId)
        {
            GachaBoxDefinition gachaBoxDefinition;
            if (!gachaBoxDefinitions.TryGetValue(gachaBoxId, out gachaBoxDefinition))
            {
                return null;
            }

            var gachaBoxVO = new GachaBoxVO(gachaBoxDefinition);
            foreach (var boxItem in gachaBoxDefinition.BoxItem)
            {
                if (random.Next(SPAWN_CHANCE_ALWAYS) < boxItem.SpawnChance)
                {
                    var productItem = new ProductItem(boxItem.ItemType, RollItemId(boxItem, gachaBoxDefinition.LimitEnvironmentType), RollAmount(boxItem), boxItem.Refill);
                    gachaBoxVO.Items.Add(productItem);
                    productService.GrantProductItem(productItem, false);
                }
            }
            return gachaBoxVO;
        }

        /// <summary>
        /// Cards are every item but currency and boxes. Only items that always spawn are
        /// guaranteed, each with its minimum amount at its lowest possible rarity.
        /// </summary>
        public GachaBoxSummaryVO GetGachaBoxSummary(int gachaBoxId)
        {
            var summary = new GachaBoxSummaryVO();
            foreach (var boxItem in gachaBoxDefinitions[gachaBoxId].BoxItem)
            {
                if (boxItem.ItemType == ItemTypeEnum.CURRENCY || boxItem.ItemType == ItemTypeEnum.GACHA_BOX)
                {
                    continue;
                }

                summary.MaxCards += boxItem.AmountMax;
                if (boxItem.SpawnChance >= SPAWN_CHANCE_ALWAYS)
                {
                    summary.MinCards += boxItem.AmountMin;
                    summary.MinRarity[(int)GetMinRarity(boxItem)] += boxItem.AmountMin;
                }
            }
            return summary;
        }

        /// <summary>
        /// With a distribution the amount is one of its evenly spaced steps from AmountMin to
        /// AmountMax; without one it is rolled between the two.
        /// </summary>
        private int RollAmount(BoxItem boxItem)
        {
            if (boxItem.AmountDistribution == null)
            {
                return random.Next(boxItem.AmountMin, boxItem.AmountMax + 1);
            }

            var weights = boxItem.AmountDistribution.IdList;
            int step = RandomHelper.WeightedRandom(random, weights);
            return weights.Count == 1 ? boxItem.AmountMin : boxItem.AmountMin + step * (boxItem.AmountMax - boxItem.AmountMin) / (weights.Count - 1);
        }

        /// <summary>
        /// The fixed ItemId is used unless a distribution picks the item: boosters by type, sets
        /// by environment, fish by rarity and environment, equipment by rarity, type and
        /// environment among the droppable ones.
        /// </summary>
        private int RollItemId(BoxItem boxItem, bool limitEnvironmentType)
        {
            switch (boxItem.ItemType)
            {
                case ItemTypeEnum.BOOSTER:
                    return boxItem.BoosterTypeDistribution == null ? boxItem.ItemId : RandomHelper.WeightedRandom(random, boxItem.BoosterTypeDistribution.IdList);

                case ItemTypeEnum.EQUIPMENT_SET:
                    return boxItem.EnvironmentTypeDistribution == null ? boxItem.ItemId : RandomHelper.WeightedRandom(random, boxItem.EnvironmentTypeDistribution.IdList);

                case ItemTypeEnum.FISH:
                    if (boxItem.RarityDistribution == null)
                    {
                        return boxItem.ItemId;
                    }
                    var rarity = (RarityEnum)RandomHelper.WeightedRandom(random, boxItem.RarityDistribution.IdList);
                    var environment = RollEnvironment(boxItem, limitEnvironmentType);
                    return fishService.GetFishList(environment).FindAll(f => f.Rarity == rarity).GetRandomElement(random).ItemId;

                case ItemTypeEnum.EQUIPMENT:
                    if (boxItem.RarityDistribution == null && boxItem.EquipmentTypeDistribution == null)
                    {
                        return boxItem.ItemId;
                    }
                    IEnumerable<EquipmentVO> equipmentList = equipmentService.EquipmentCollection.Values.Where(e => e.Definition.CanDrop);
                    if (boxItem.RarityDistribution != null)
                    {
                        var equipmentRarity = (RarityEnum)RandomHelper.WeightedRandom(random, boxItem.RarityDistribution.IdList);
                        equipmentList = equipmentList.Where(e => e.Rarity == equipmentRarity);
                    }
                    if (boxItem.EquipmentTypeDistribution != null)
                    {
                        var equipmentType = (EquipmentTypeEnum)RandomHelper.WeightedRandom(random, boxItem.EquipmentTypeDistribution.IdList);
                        equipmentList = equipmentList.Where(e => e.Definition.EquipmentType == equipmentType);
                    }
                    var equipmentEnvironment = RollEnvironment(boxItem, limitEnvironmentType);
                    if (equipmentEnvironment != EnvironmentCategoryEnum.ALL)
                    {
                        equipmentList = equipmentList.Where(e => e.Definition.EnvironmentCategory == equipmentEnvironment || e.Definition.EnvironmentCategory == EnvironmentCategoryEnum.ALL);
                    }
                    return equipmentList.ToList().GetRandomElement(random).ItemId;

                default:
                    return boxItem.ItemId;
            }
        }

        /// <summary>
        /// ALL means any environment; a limited box uses the environment of the current spot.
        /// </summary>
        private EnvironmentCategoryEnum RollEnvironment(BoxItem boxItem, bool limitEnvironmentType)
        {
            if (boxItem.EnvironmentTypeDistribution != null)
            {
                return (EnvironmentCategoryEnum)RandomHelper.WeightedRandom(random, boxItem.EnvironmentTypeDistribution.IdList);
            }
            return limitEnvironmentType ? spotService.GetCurrentSpot().Definition.EnvironmentCategory : EnvironmentCategoryEnum.ALL;
        }

        private RarityEnum GetMinRarity(BoxItem boxItem)
        {
            if (boxItem.RarityDistribution != null)
            {
                return (RarityEnum)boxItem.RarityDistribution.IdList.FindIndex(weight => weight > 0);
            }
            if (boxItem.ItemType == ItemTypeEnum.FISH)
            {
                return fishService.GetFish(boxItem.ItemId).Rarity;
            }
            if (boxItem.ItemType == ItemTypeEnum.EQUIPMENT && boxItem.EquipmentTypeDistribution == null)
            {
                return equipmentService.GetEquipment(boxItem.ItemId).Rarity;
            }
            return RarityEnum.COMMON;
        }
    }
}

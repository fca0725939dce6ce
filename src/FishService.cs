using System.Collections.Generic;
using System.Linq;
using Briletec.Definition;
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Holds one FishVO per fish definition: collection cards, catch counters and records. Every
    /// change is saved and announced with FishUpdatedSignal.
    /// </summary>
    public class FishService : PersistentModel<FishServicePO>
    {
        [Inject] private FishUpdatedSignal fishUpdatedSignal;

        private readonly Dictionary<int, FishVO> fishCollection = new Dictionary<int, FishVO>();

        /// <summary>
        /// The card upgrade costs of a fish are the row whose Id is the fish's rarity.
        /// </summary>
        public void InitDefinitions(FishDefinitionList fishDefinitionList, FishCardUpgradeDefinition.FishCardUpgradeDefinitionList fishCardUpgradeDefinitionList, FishUpgradeDefinitionList fishUpgradeDefinitionList)
        {
            foreach (var fishDefinition in fishDefinitionList.FishDefinition)
            {
                var cardUpgradeDefinition = fishCardUpgradeDefinitionList.FishCardUpgradeDefinition.Find(d => d.Id == (int)fishDefinition.Rarity);
                var collectionCard = new CollectionCardVO(fishDefinition.Id, cardUpgradeDefinition);
                fishCollection.Add(fishDefinition.Id, new FishVO(fishDefinition, collectionCard, fishUpgradeDefinitionList.FishUpgradeDefinition));
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public FishVO GetFish(int fishId)
        {
            FishVO fishVO;
            fishCollection.TryGetValue(fishId, out fishVO);
            return fishVO;
        }

        /// <summary>
        /// ALL gives the fish of every environment.
        /// </summary>
        public List<FishVO> GetFishList(EnvironmentCategoryEnum environmentCategory)
        {
            return fishCollection.Values.Where(f => environmentCategory == EnvironmentCategoryEnum.ALL || f.Definition.EnvironmentCategory == environmentCategory).ToList();
        }

        public List<FishVO> GetFishList(List<int> fishIds)
        {
            return fishIds.Select(GetFish).ToList();
        }

        public int GetRandomFishIdFromSpot(SpotVO spotVO, RarityEnum rarity)
        {
            var fishOfRarity = GetFishList(spotVO.Definition.FishInSpot.IdList).FindAll(f => f.Rarity == rarity);
            return RandomHelper.GetRandomListItem(fishOfRarity).Definition.Id;
        }

        /// <summary>
        /// Total of all catches.
        /// </summary>
        public int FishCaught()
        {
            return fishCollection.Values.Sum(f => f.CatchCounter);
        }

        /// <summary>
        /// Number of different fish whose card is unlocked.
        /// </summary>
        public int FishDiscovered()
        {
            return fishCollection.Values.Count(f => f.CollectionCard.IsUnlocked);
        }

        /// <summary>
        /// A catch counts, may set a new record and brings one card of the fish.
        /// </summary>
        public void CountCatch(int fishId, float size, FishSizeCategoryEnum fishSizeCategory)
        {
            var fishVO = GetFish(fishId);
            fishVO.CatchCounter++;
            if (size > fishVO.RecordSize)
            {
                fishVO.RecordSize = size;
                fishVO.RecordSizeCategory = fishSizeCategory;
            }
            fishVO.CollectionCard.CollectedCards += 1;
            FishChanged(fishVO);
        }

        public void CollectCard(int fishId, int amount)
        {
            var fishVO = GetFish(fishId);
            fishVO.CollectionCard.CollectedCards += amount;
            FishChanged(fishVO);
        }

        public void RemoveCard(int fishId, int amount)
        {
            var fishVO = GetFish(fishId);
            fishVO.CollectionCard.CollectedCards -= amount;
            FishChanged(fishVO);
        }

        /// <summary>
        /// The cards for the next level are used up; the SC price is paid by the caller.
        /// </summary>
        public void UpgradeCard(int fishId)
        {
            var collectionCard = GetFish(fishId).CollectionCard;
            collectionCard.CollectedCards -= collectionCard.CardCostForNextLevel;
            collectionCard.Level.CurrentLevel++;
            FishChanged(GetFish(fishId));
        }

        private void FishChanged(FishVO fishVO)
        {
            PersistModel();
            fishUpdatedSignal.Fire(fishVO);
        }

        /// <summary>
        /// Only fish with an unlocked card are saved; the others keep their defaults.
        /// </summary>
        public override FishServicePO GetPO()
        {
            var po = new FishServicePO();
            foreach (var fishVO in fishCollection.Values.Where(f => f.CollectionCard.IsUnlocked))
            {
                po.FishList.Add(new FishPO
                {
                    Id = fishVO.Definition.Id,
                    Cards = fishVO.CollectionCard.CollectedCards,
                    Level = fishVO.CollectionCard.Level.CurrentLevel,
                    CatchCounter = fishVO.CatchCounter,
                    RecordSize = fishVO.RecordSize,
                    RecordSizeCategory = (int)fishVO.RecordSizeCategory
                });
            }
            return po;
        }

        /// <summary>
        /// Saved fish missing from the definitions are skipped. The level is set before the cards,
        /// since setting cards on a level 0 card raises it to 1.
        /// </summary>
        public override void FillFromPO(FishServicePO po)
        {
            foreach (var fishPO in po.FishList)
            {
                var fishVO = GetFish(fishPO.Id);
                if (fishVO == null)
                {
                    continue;
                }
                fishVO.CollectionCard.Level.CurrentLevel = fishPO.Level;
                fishVO.CollectionCard.CollectedCards = fishPO.Cards;
                fishVO.CatchCounter = fishPO.CatchCounter;
                fishVO.RecordSize = fishPO.RecordSize;
                fishVO.RecordSizeCategory = (FishSizeCategoryEnum)fishPO.RecordSizeCategory;
            }
        }
    }
}

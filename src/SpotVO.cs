using System.Collections.Generic;
using System.Linq;
using Briletec.Definition;
using Briletec.Persistence;

namespace Briletec
{
    /// <summary>
    /// Runtime state of one fishing spot: catch, play, ship and quest counters, boss fish state,
    /// unlock and box state, and its fishgrounds (added by SpotService). Every counted change
    /// notifies the service, which saves it.
    /// </summary>
    public class SpotVO : ObservableVO<SpotVO>
    {
        public readonly SpotDefinition Definition;
        public readonly List<FishgroundVO> FishgroundList = new List<FishgroundVO>();

        public bool IsUnlocked { get; private set; }
        public bool UnlockBoxCollected { get; private set; }
        /// <summary>
        /// Set by the level and catch handlers; it is saved with the next counted change.
        /// </summary>
        public int TriesLeftBeforeBossFishSpawn;

        public int ScCollected { get; private set; }
        public int ShipSentCount { get; private set; }
        public int ShipCollectCount { get; private set; }
        public int ShipFishCount { get; private set; }
        public int ShipEquipmentCount { get; private set; }
        public int PlayCounter { get; private set; }
        public int XpCounter { get; private set; }

        private Dictionary<int, int> caughtFish = new Dictionary<int, int>();
        private Dictionary<RarityEnum, int> caughtFishRarity = new Dictionary<RarityEnum, int>();
        private Dictionary<FishSizeCategoryEnum, int> caughtFishSize = new Dictionary<FishSizeCategoryEnum, int>();
        private Dictionary<int, FishSizeCategoryEnum> caughtFishIdSize = new Dictionary<int, FishSizeCategoryEnum>();

        public SpotVO(SpotDefinition definition)
        {
            Definition = definition;
        }

        public int DifferentFishInSpot
        {
            get { return Definition.FishInSpot.IdList.Distinct().Count(); }
        }

        public int DifferentFishCaught
        {
            get { return Definition.FishInSpot.IdList.Distinct().Count(fishId => FishCaughtCount(fishId) > 0); }
        }

        public bool AllFishInSpotCaught
        {
            get { return DifferentFishCaught >= DifferentFishInSpot; }
        }

        public void UnlockSpot()
        {
            IsUnlocked = true;
            ValuesChanged();
        }

        public void CollectBox()
        {
            UnlockBoxCollected = true;
            ValuesChanged();
        }

        public void CountPlay()
        {
            PlayCounter++;
            ValuesChanged();
        }

        public void CountSC(int amount)
        {
            ScCollected += amount;
            ValuesChanged();
        }

        public void CountXp(int amount)
        {
            XpCounter += amount;
            ValuesChanged();
        }

        public void CountShipSend()
        {
            ShipSentCount++;
            ValuesChanged();
        }

        public void CountFishFromShip(ShipRewardVO shipRewardVO)
        {
            ShipCollectCount++;
            ShipFishCount += shipRewardVO.FishCount;
            ShipEquipmentCount += shipRewardVO.EquipmentCount;
            ValuesChanged();
        }

        /// <summary>
        /// Counts one catch per fish id, rarity and size, and keeps the best size per fish id.
        /// </summary>
        public void CountCatch(int fishId, RarityEnum rarity, FishSizeCategoryEnum fishSizeCategory)
        {
            caughtFish.CountToDictionary(fishId, 1);
            caughtFishRarity.CountToDictionary(rarity, 1);
            caughtFishSize.CountToDictionary(fishSizeCategory, 1);
            if (!caughtFishIdSize.ContainsKey(fishId) || caughtFishIdSize[fishId] < fishSizeCategory)
            {
                caughtFishIdSize[fishId] = fishSizeCategory;
            }
            ValuesChanged();
        }

        public int FishCaughtCount()
        {
            return caughtFish.Values.Sum();
        }

        public int FishCaughtCount(int fishId)
        {
            int count;
            caughtFish.TryGetValue(fishId, out count);
            return count;
        }

        /// <summary>
        /// Rarity and size counts take the condition as a minimum, as the timed quests do: a
        /// condition of RARE also counts EPIC catches.
        /// </summary>
        public int FishCaughtCount(RarityEnum rarity)
        {
            return caughtFishRarity.Where(pair => pair.Key >= rarity).Sum(pair => pair.Value);
        }

        public int FishCaughtCount(FishSizeCategoryEnum fishSizeCategory)
        {
            return caughtFishSize.Where(pair => pair.Key >= fishSizeCategory).Sum(pair => pair.Value);
        }

        /// <summary>
        /// Best size category caught of this fish; below D when it was never caught, so no size
        /// condition is met by an uncaught fish.
        /// </summary>
        public FishSizeCategoryEnum FishSizeRecord(int fishId)
        {
            FishSizeCategoryEnum record;
            return caughtFishIdSize.TryGetValue(fishId, out record) ? record : (FishSizeCategoryEnum)(-1);
        }

        public List<int> GetCaughtFishIds()
        {
            return caughtFish.Where(pair => pair.Value > 0).Select(pair => pair.Key).ToList();
        }

        public bool IsBossFishCaught()
        {
            return FishCaughtCount(Definition.BossFishId) > 0;
        }

        /// <summary>
        /// The boss fish of the spot is the one that may turn impossible against weak gear.
        /// </summary>
        public bool IsImpossibleFish(int fishId)
        {
            return fishId == Definition.BossFishId;
        }

        public FishgroundVO GetFishground(int fishgroundId)
        {
            return FishgroundList.Find(f => f.Id == fishgroundId);
        }

        public List<FishgroundVO> GetUnlockedFishgrounds()
        {
            return FishgroundList.FindAll(f => f.FishgroundState != FishgroundStateEnum.LOCKED);
        }

        public List<FishgroundVO> GetFreeFishgrounds()
        {
            return FishgroundList.FindAll(f => f.FishgroundState == FishgroundStateEnum.FREE);
        }

        /// <summary>
        /// Only a locked fishground becomes FREE; its state change notifies SpotService.
        /// </summary>
        public void UnlockFishground(int fishgroundId)
        {
            var fishgroundVO = GetFishground(fishgroundId);
            if (fishgroundVO.FishgroundState == FishgroundStateEnum.LOCKED)
            {
                fishgroundVO.FishgroundState = FishgroundStateEnum.FREE;
            }
        }

        /// <summary>
        /// Restores the saved state without notifying; fishgrounds are matched by list index.
        /// </summary>
        public void FillFromPO(SpotPO po)
        {
            caughtFish = po.CaughtFish;
            caughtFishRarity = po.CaughtFishRarity;
            caughtFishSize = po.CaughtFishSize;
            caughtFishIdSize = po.CaughtFishIdSize;
            UnlockBoxCollected = po.UnlockBoxCollected;
            IsUnlocked = po.IsUnlocked;
            TriesLeftBeforeBossFishSpawn = po.TriesLeftBeforeBossFishSpawn;
            ScCollected = po.ScCollected;
            ShipSentCount = po.ShipSentCount;
            ShipCollectCount = po.ShipCollectCount;
            ShipFishCount = po.ShipFishCount;
            ShipEquipmentCount = po.ShipEquipmentCount;
            PlayCounter = po.PlayCounter;
            XpCounter = po.XpCounter;

            for (var i = 0; i < po.Fishgrounds.Count; i++)
            {
                FishgroundList[i].FillFromPO(po.Fishgrounds[i]);
            }
        }

        public SpotPO GetPO()
        {
            return new SpotPO
            {
                CaughtFish = new Dictionary<int, int>(caughtFish),
                CaughtFishRarity = new Dictionary<RarityEnum, int>(caughtFishRarity),
                CaughtFishSize = new Dictionary<FishSizeCategoryEnum, int>(caughtFishSize),
                CaughtFishIdSize = new Dictionary<int, FishSizeCategoryEnum>(caughtFishIdSize),
                UnlockBoxCollected = UnlockBoxCollected,
                IsUnlocked = IsUnlocked,
                TriesLeftBeforeBossFishSpawn = TriesLeftBeforeBossFishSpawn,
                ScCollected = ScCollected,
                ShipSentCount = ShipSentCount,
                ShipCollectCount = ShipCollectCount,
                ShipFishCount = ShipFishCount,
                ShipEquipmentCount = ShipEquipmentCount,
                PlayCounter = PlayCounter,
                XpCounter = XpCounter,
                Fishgrounds = FishgroundList.Select(f => f.GetPO()).ToList()
            };
        }
    }
}

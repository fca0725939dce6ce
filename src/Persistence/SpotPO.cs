/*
 * Serializable save data for spots, split over two containers keyed by spot id. SpotService puts
 * unlocked spots with ids below 110 into SpotServicePO and unlocked spots with ids of 110 or more
 * into SpotServiceSecondPO, so locked spots are never written. Each SpotPO carries catch
 * statistics, unlock flags, counters and its fishgrounds' saved states.
 */
using System;
using System.Collections.Generic;

namespace Briletec.Persistence
{
    [Serializable]
    public class SpotServicePO : PersistentObject
    {
        public Dictionary<int, SpotPO> Spots = new Dictionary<int, SpotPO>();
    }

    [Serializable]
    public class SpotServiceSecondPO : PersistentObject
    {
        public Dictionary<int, SpotPO> Spots = new Dictionary<int, SpotPO>();
    }

    [Serializable]
    public class SpotPO
    {
        public Dictionary<int, int> CaughtFish;
        public Dictionary<RarityEnum, int> CaughtFishRarity;

        public Dictionary<FishSizeCategoryEnum, int> CaughtFishSize;
        public Dictionary<int, FishSizeCategoryEnum> CaughtFishIdSize;

        public bool UnlockBoxCollected;
        public bool IsUnlocked;
        public int TriesLeftBeforeBossFishSpawn;

        public int ScCollected;

        public int ShipSentCount;
        public int ShipCollectCount;
        public int ShipFishCount;
        public int ShipEquipmentCount;

        public int PlayCounter;
        public int XpCounter;

        /// <summary>
        /// This list starts empty, unlike the dictionaries above, which stay null until something
        /// assigns them.
        /// </summary>
        public List<FishgroundPO> Fishgrounds = new List<FishgroundPO>();
    }

    [Serializable]
    public class FishgroundPO
    {
        /// <summary>
        /// Holds FishgroundStateEnum as int; a LOCKED value is ignored when loading.
        /// </summary>
        public int FishgroundState;
        public int ShipId;
        public int CollectTimeInSeconds;
    }
}

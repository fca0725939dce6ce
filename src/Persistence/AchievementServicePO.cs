/*
 * Serializable save data for achievement progress. Each entry stores an id, a status and a counter
 * as ints, which AchievementService casts back to its enums when loading.
 */
using System;
using System.Collections.Generic;


namespace Briletec.Persistence
{
    [Serializable]
    public class AchievementServicePO : PersistentObject
    {
        public List<AchievementPO> AchievementLists = new List<AchievementPO>();
    }

    [Serializable]
    public class AchievementPO
    {
        public int Id;
        public int Status;
        public int Counter;
    }
}

using System;
using System.Collections.Generic;

namespace Briletec.Persistence
{
    /// <summary>
    /// Saved timed quest lists. WatchedUntilTimestamp holds a DateTime.ToBinary value.
    /// </summary>
    [Serializable]
    public class TimedQuestServicePO : PersistentObject
    {
        public long WatchedUntilTimestamp;
        public List<TimedQuestListPO> TimedQuestLists = new List<TimedQuestListPO>();
    }

    /// <summary>
    /// Category and Status hold TimedQuestCategoryEnum and QuestStatusEnum values as ints.
    /// </summary>
    [Serializable]
    public class TimedQuestListPO
    {
        public int Category;
        public int Status;
        public ProductItemPO Reward;
        public List<TimedQuestItemPO> QuestList = new List<TimedQuestItemPO>();
    }

    /// <summary>
    /// Type and Status hold TimedQuestTypeEnum and QuestStatusEnum values as ints.
    /// </summary>
    [Serializable]
    public class TimedQuestItemPO
    {
        public int Type;
        public int Status;
        public int CounterTarget;
        public int Counter;
        public int CounterId;
        public ProductItemPO Reward;
    }
}

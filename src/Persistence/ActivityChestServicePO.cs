/*
 * Serializable save data holding the activity chest counter and the number of timed chest
 * collections.
 */
using System;


namespace Briletec.Persistence
{
    [Serializable]
    public class ActivityChestServicePO : PersistentObject
    {
        public int ActivityChestCounter;
        public int TimedChestCollectCounter;
    }
}

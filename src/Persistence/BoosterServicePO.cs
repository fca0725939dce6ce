/*
 * Serializable save data for boosters: one entry per booster that has an amount or is unlocked,
 * storing its type as an int, its amount and its unlock flag.
 */
using System;
using System.Collections.Generic;

namespace Briletec.Persistence
{
    
    [Serializable]
    public class BoosterServicePO : PersistentObject
    {
        public List<BoosterPO> BoosterList = new List<BoosterPO>();
    }

    [Serializable]
    public class BoosterPO
    {
        public int BoosterType;
        public int Amount;
        public bool IsUnocked;
    }
}

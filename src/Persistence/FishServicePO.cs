using System;
using System.Collections.Generic;

namespace Briletec.Persistence
{
    /// <summary>
    /// Saved fish collection. It is public data, since other players' profiles read it.
    /// </summary>
    [Serializable]
    public class FishServicePO : PersistentObject
    {
        public List<FishPO> FishList = new List<FishPO>();

        public FishServicePO()
        {
            IsPublic = true;
        }
    }

    /// <summary>
    /// One fish: its collected cards and card level, catch count and record. RecordSizeCategory
    /// holds the FishSizeCategoryEnum value as an int.
    /// </summary>
    [Serializable]
    public class FishPO
    {
        public int Id;
        public int Cards;
        public int Level;
        public int CatchCounter;
        public float RecordSize;
        public int RecordSizeCategory;
    }
}

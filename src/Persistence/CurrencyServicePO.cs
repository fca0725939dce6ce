/*
 * Serializable save form of the currency service: one record per currency, keyed by the currency
 * type's integer value, with timestamps stored as binary longs.
 */
using System.Collections.Generic;

namespace Briletec.Persistence
{
    [System.Serializable]
    public class CurrencyServicePO : PersistentObject
    {
        public Dictionary<int, CurrencyPO> Currency = new Dictionary<int, CurrencyPO>();
    }
        
    [System.Serializable]
    public class CurrencyPO
    {
        public int Amount;
        public long TimestampLastRefill;
        public long TimeStampWhenEnergyIsFull;
    }
}

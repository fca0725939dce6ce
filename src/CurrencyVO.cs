/*
 * Holds one currency's amount, cap, refill interval and two timestamps, and answers how long until
 * the next unit and until full. A refill rate of 0 marks a currency that never regenerates. The
 * currency service keeps the timestamps, and they are saved as DateTime binary longs. The currency
 * also presents itself as a common item whose id is the currency type's integer value.
 */
using System;
using Briletec.Persistence;

namespace Briletec
{
    public class CurrencyVO : IItem
    {
        public CurrencyType CurrencyType;
        public int Amount;
        /// <summary>
        /// Defaults to int.MaxValue, so non-regenerating currencies are effectively never full.
        /// </summary>
        public int MaxAmount;
        public int RefillRateInSeconds;
        /// <summary>
        /// MinValue stands for no refill in progress.
        /// </summary>
        public DateTime TimestampLastRefill = DateTime.MinValue;
        public DateTime TimeStampWhenEnergyIsFull = DateTime.MinValue;

        public CurrencyVO(CurrencyType currencyType, int amount, int maxAmount = int.MaxValue, int refillRateInSeconds = 0)
        {
            CurrencyType = currencyType;
            Amount = amount;
            MaxAmount = maxAmount;
            RefillRateInSeconds = refillRateInSeconds;
        }

        public bool IsRegeneratingCurrency()
        {
            return RefillRateInSeconds > 0;
        }

        public bool IsFull()
        {
            return Amount >= MaxAmount;
        }

        public TimeSpan GetTimeSpanUntilNextRefill()
        {
            TimeSpan timeSpanUntilNextRefill;
            
            if (IsFull())
            {
                timeSpanUntilNextRefill = TimeSpan.FromSeconds(0);
            }
            else
            {
                TimeSpan timeDiff = DateTime.Now.Subtract(TimestampLastRefill);
                // With rate 300 and 120 seconds since the last refill, 180 seconds remain. The
                // result goes negative when a refill is due but the service has not yet applied
                // it.
                timeSpanUntilNextRefill = TimeSpan.FromSeconds(RefillRateInSeconds - timeDiff.TotalSeconds);
            }
            
            return timeSpanUntilNextRefill;
        }
        
        public TimeSpan GetTimeSpanUntilCompleteRefill()
        {
            TimeSpan timeSpanUntilNextFullTick;
            
            if (IsFull())
            {
                timeSpanUntilNextFullTick = TimeSpan.FromSeconds(0);
            }
            else
            {
                // Reads the projected full time rather than computing from amount and rate, so it
                // is only as accurate as the service keeps that stamp.
                timeSpanUntilNextFullTick = TimeStampWhenEnergyIsFull.Subtract(DateTime.Now);
            }
            
            return timeSpanUntilNextFullTick;
        }

        public ItemTypeEnum ItemType
        {
            get { return ItemTypeEnum.CURRENCY; }
        }

        public int ItemId
        {
            get { return (int) CurrencyType; }
        }

        public RarityEnum Rarity
        {
            get { return RarityEnum.COMMON; }
        }

        public CurrencyPO GetPO()
        {
            var currencyPO = new CurrencyPO
            {
                Amount = Amount,
                TimestampLastRefill = TimestampLastRefill.ToBinary(),
                TimeStampWhenEnergyIsFull = TimeStampWhenEnergyIsFull.ToBinary(),
            };
            return currencyPO;
        }

        public void FillFromPO(CurrencyPO po)
        {
            Amount = po.Amount;
            TimestampLastRefill = DateTime.FromBinary(po.TimestampLastRefill);
            TimeStampWhenEnergyIsFull = DateTime.FromBinary(po.TimeStampWhenEnergyIsFull);
        }
    }
}

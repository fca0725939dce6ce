/*
 * Keeps the amounts of three currencies, with energy refilling one unit per refill interval up to
 * a cap, and saves them through the persistence base class. InitDefinitions must run before any
 * other call, because every other method reads the dictionary it fills, and the energy rate
 * depends on the player's account creation time. Tick checks each regenerating currency on every
 * frame. Each change persists the whole model and fires a currency-updated signal with the changed
 * type. Removal moves the projected full-refill time forward, and the refill check clears both
 * timestamps once the cap is reached.
 */
using System;
using System.Collections.Generic;
using Briletec.Persistence;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class CurrencyService : PersistentModel<CurrencyServicePO>, ITickable
    {
        [Inject] private CurrencyUpdatedSignal currencyUpdatedSignal;
        [Inject] private PlayerService playerService;

        /// <summary>
        /// Keyed by currency type. GetCurrency returns null for an absent key, while CanAfford,
        /// InternalSetCurrency and InternalAddCurrency index directly and throw for one.
        /// </summary>
        private readonly Dictionary<CurrencyType, CurrencyVO> currencyDict = new Dictionary<CurrencyType, CurrencyVO>();

        public void InitDefinitions()
        {
            currencyDict[CurrencyType.HC] = new CurrencyVO(CurrencyType.HC, 0);
            currencyDict[CurrencyType.SC] = new CurrencyVO(CurrencyType.SC, 0);
            // Only energy gets a cap and a refill rate; HC and SC keep int.MaxValue and rate 0, so
            // they never regenerate.
            currencyDict[CurrencyType.ENERGY] = new CurrencyVO(
                CurrencyType.ENERGY, 
                0, 
                BalancingValues.MAX_ENERGY,
                BalancingValues.GetEnergyRefillRate(playerService.AccountCreationTime)
            );
        }

        public void Tick()
        {
            foreach (CurrencyVO currency in currencyDict.Values)
            {
                if (currency.IsRegeneratingCurrency()) CheckCurrencyRefill(currency);
            }
        }

        public void CheckCurrencyRefill(CurrencyVO currencyVO)
        {
            // Full currencies skip the check, since their timestamps were cleared when they became
            // full.
            if (currencyVO.IsFull()) return;

            TimeSpan timeDiff = DateTime.Now.Subtract(currencyVO.TimestampLastRefill);
            // Counts whole intervals elapsed since the last refill; with a 300-second rate and 750
            // seconds elapsed this gives 2.
            int refillAmount = (int)(timeDiff.TotalSeconds / currencyVO.RefillRateInSeconds);

            if (refillAmount > 0)
            {
                int remainingCapacity = currencyVO.MaxAmount - currencyVO.Amount;
                // Capacity is positive here because full currencies returned early, so the clamp
                // never goes below 1.
                refillAmount = Mathf.Min(refillAmount, remainingCapacity);

                currencyVO.Amount += refillAmount;
                // Advances the stamp by the intervals consumed rather than setting it to now, so
                // in the example the leftover 150 seconds still count toward the next unit.
                currencyVO.TimestampLastRefill = currencyVO.TimestampLastRefill.AddSeconds(currencyVO.RefillRateInSeconds*refillAmount);

                if (currencyVO.IsFull())
                {
                    // Reset to MinValue so the next drop below the cap restarts the clock in
                    // InternalSetCurrency or InternalRemoveCurrency.
                    currencyVO.TimestampLastRefill = DateTime.MinValue;
                    currencyVO.TimeStampWhenEnergyIsFull = DateTime.MinValue;
                }
                
                // Fires only when at least one unit was granted, so idle ticks neither persist nor
                // signal.
                CurrencyUpdated(currencyVO.CurrencyType);
            }
        }

        private void CurrencyUpdated(CurrencyType type)
        {
            // Persistence is requested before listeners are notified.
            PersistModel();
            currencyUpdatedSignal.Fire(new CurrencyUpdatedSignal.Parameter(type));
        }

        public CurrencyVO GetCurrency(CurrencyType type)
        {
            CurrencyVO currencyVO;
            currencyDict.TryGetValue(type, out currencyVO);
            return currencyVO;
        }

        /// <summary>
        /// Not clamped to MaxAmount. Refill timestamps change only when a full regenerating
        /// currency drops below its cap.
        /// </summary>
        public void SetCurrency(CurrencyType currencyType, int amount)
        {
            InternalSetCurrency(currencyType, amount);
            CurrencyUpdated(currencyType);
        }

        public void SetCurrency(Dictionary<CurrencyType, int> currencyList)
        {
            // Each entry persists and signals separately, so a dictionary of three types saves
            // three times.
            if (currencyList == null) return;

            foreach (var currencyDefinition in currencyList)
            {
                CurrencyType currencyType = currencyDefinition.Key;
                InternalSetCurrency(currencyType, currencyDefinition.Value);
                CurrencyUpdated(currencyType);
            }
        }

        public void FillCurrency(CurrencyType currencyType)
        {
            CurrencyVO currencyVO = GetCurrency(currencyType);
            if (currencyVO != null)
            {
                // Sets the amount only and leaves refill timestamps as they are; for HC and SC
                // this sets the amount to int.MaxValue.
                currencyVO.Amount = currencyVO.MaxAmount;
                CurrencyUpdated(currencyVO.CurrencyType);
            }
        }

        public void FillCurrency(List<CurrencyType> currencyList)
        {
            if (currencyList == null) return;
            currencyList.ForEach(FillCurrency);
        }

        public void DepleteCurrency(CurrencyType currencyType)
        {
            CurrencyVO currencyVO = GetCurrency(currencyType);
            if (currencyVO != null)
            {
                // Removing the whole amount lets InternalRemoveCurrency extend the full-refill
                // time by the units taken.
                InternalRemoveCurrency(currencyVO.CurrencyType, currencyVO.Amount);
                CurrencyUpdated(currencyVO.CurrencyType);
            }
        }

        public void AddCurrency(CurrencyType currencyType, int amount)
        {
            InternalAddCurrency(currencyType, amount);
            CurrencyUpdated(currencyType);
        }

        public void AddCurrency(Dictionary<CurrencyType, int> currencyList)
        {
            if (currencyList == null) return;

            foreach (var currencyDefinition in currencyList)
            {
                CurrencyType currencyType = currencyDefinition.Key;
                InternalAddCurrency(currencyType, currencyDefinition.Value);
                CurrencyUpdated(currencyType);
            }
        }

        public void RemoveCurrency(CurrencyType currencyType, int amount)
        {
            InternalRemoveCurrency(currencyType, amount);
            CurrencyUpdated(currencyType);
        }

        public void RemoveCurrency(Dictionary<CurrencyType, int> currencyList)
        {
            if (currencyList == null) return;

            foreach (var currencyDefinition in currencyList)
            {
                CurrencyType currencyType = currencyDefinition.Key;
                InternalRemoveCurrency(currencyType, currencyDefinition.Value);
                CurrencyUpdated(currencyType);
            }
        }

        public bool CanAfford(Dictionary<CurrencyType, int> currencyList)
        {
            // A null cost counts as affordable, and an empty dictionary also returns true.
            if (currencyList == null) return true;

            bool canAfford = true;
            foreach (var currencyDefinition in currencyList)
            {
                CurrencyType currencyType = currencyDefinition.Key;
                if (!CanAfford(currencyType, currencyDefinition.Value))
                {
                    canAfford = false;
                    // Stops at the first currency that falls short.
                    break;
                }
            }
            return canAfford;
        }

        public bool CanAfford(CurrencyType currencyType, int amount)
        {
            // Throws KeyNotFoundException for a type not added in InitDefinitions.
            return currencyDict[currencyType].Amount >= amount;
        }

        private void InternalSetCurrency(CurrencyType currencyType, int amount)
        {
            CurrencyVO currency = currencyDict[currencyType];
            // Only the move from full to below the cap restarts timing; a set while already below
            // the cap keeps the existing timestamps.
            if (currency.IsRegeneratingCurrency() && currency.IsFull() && amount < currency.MaxAmount)
            {
                // Leaving full starts the refill clock now.
                currency.TimestampLastRefill = DateTime.Now;
                // With rate 300 and a new amount of 3 out of a max of 5, the full time is now plus
                // 600 seconds.
                currency.TimeStampWhenEnergyIsFull = DateTime.Now.AddSeconds(currency.RefillRateInSeconds * (currency.MaxAmount - amount));
            }
            currency.Amount = amount;
        }

        private void InternalRemoveCurrency(CurrencyType currencyType, int amount)
        {
            // Negative amounts become 0, so removal never adds.
            amount = Mathf.Max(0, amount);
            CurrencyVO currency = GetCurrency(currencyType);
            if (currency != null)
            {
                // Never removes more than is held, so removing 10 from 4 takes 4 and leaves 0.
                int removedAmount = Math.Min(currency.Amount, amount);
                

                if (currency.IsRegeneratingCurrency())
                {
                    if (currency.IsFull())
                    {
                        // From full, the full time is measured from now; removing 2 at rate 300
                        // gives now plus 600 seconds.
                        currency.TimeStampWhenEnergyIsFull = DateTime.Now.AddSeconds(currency.RefillRateInSeconds * removedAmount);
                        currency.TimestampLastRefill = DateTime.Now;
                    }
                    else
                    {
                        // Below the cap, the existing full time is pushed back by the removed
                        // units.
                        currency.TimeStampWhenEnergyIsFull = currency.TimeStampWhenEnergyIsFull.AddSeconds(currency.RefillRateInSeconds * removedAmount);
                    }
                }
                currency.Amount -= removedAmount;
            }
        }

        private void InternalAddCurrency(CurrencyType currencyType, int amount)
        {
            // Negative amounts add nothing, and no cap is applied, so a regenerating currency can
            // go above MaxAmount.
            currencyDict[currencyType].Amount += Math.Max(0, amount);
        }

        public override CurrencyServicePO GetPO()
        {
            CurrencyServicePO po = new CurrencyServicePO();

            foreach (var currency in currencyDict)
            {
                // Persisted under the enum's integer value.
                po.Currency[(int) currency.Key] = currency.Value.GetPO();
            }

            return po;
        }

        /// <summary>
        /// Also needs InitDefinitions first; energy starts at its cap, so its timestamps stay at
        /// MinValue.
        /// </summary>
        public override void FillWithDefaults()
        {
            currencyDict[CurrencyType.HC].Amount = BalancingValues.START_HC;
            currencyDict[CurrencyType.SC].Amount = BalancingValues.START_SC;
            currencyDict[CurrencyType.ENERGY].Amount = BalancingValues.MAX_ENERGY;
        }

        public override void FillFromPO(CurrencyServicePO po)
        {
            foreach (var kvPair in po.Currency)
            {
                // Keys from stored data with no matching currency are skipped; caps and rates come
                // from InitDefinitions, not from the stored object.
                var currencyVO = GetCurrency((CurrencyType) kvPair.Key);
                if (currencyVO != null)
                {
                    currencyVO.FillFromPO(kvPair.Value);
                }
            }
        }
    }
}

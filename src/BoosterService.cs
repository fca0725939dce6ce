/*
 * Keeps one BoosterVO per booster type. GetBooster creates missing entries lazily with amount
 * zero, so lookups never return null and reading a count also adds an entry. Every change persists
 * the model and fires BoosterUpdatedSignal with the changed booster.
 */
using System.Collections.Generic;
using Briletec.Persistence;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class BoosterService : PersistentModel<BoosterServicePO>
    {
        [Inject] private BoosterUpdatedSignal boosterUpdatedSignal;

        public readonly Dictionary<BoosterType, BoosterVO> BoosterInventory = new Dictionary<BoosterType, BoosterVO>();

        public void InitDefinitions()
        {
            // Initialized via persistence or is added upon first fill
        }

        public BoosterVO GetBooster(BoosterType boosterType)
        {
            // Lazy creation means read-only calls such as GetBoosterCount also grow the inventory.
            BoosterInventory.TryGetValue(boosterType, out BoosterVO booster);
            if (booster == null)
            {
                booster = new BoosterVO(boosterType, 0);
                BoosterInventory.Add(boosterType, booster);
            }

            return booster;
        }

        public int GetBoosterCount(BoosterType boosterType)
        {
            return GetBooster(boosterType).Amount;
        }

        public void AddBooster(BoosterType boosterType, int amount)
        {
            var booster = GetBooster(boosterType);
            booster.Amount += amount;

            PersistModel();
            boosterUpdatedSignal.Fire(booster);
        }

        public void UnlockBooster(BoosterType boosterType)
        {
            var booster = GetBooster(boosterType);
            if (!booster.IsUnocked)
            {
                booster.IsUnocked = true;
                PersistModel();
                boosterUpdatedSignal.Fire(booster);
            }
        }

        public void ConsumeBooster(BoosterType boosterType)
        {
            var booster = GetBooster(boosterType);
            // Consuming only happens while the amount is positive, so this method never takes it
            // below zero.
            if (booster.Amount > 0)
            {
                // This is the same object as booster, which was fetched through GetBooster above.
                BoosterInventory[boosterType].Amount--;

                PersistModel();
                boosterUpdatedSignal.Fire(booster);
            }
        }

        public override BoosterServicePO GetPO()
        {
            var boosterServicePO = new BoosterServicePO();
            foreach (var booster in BoosterInventory.Values)
            {
                // Boosters that are empty and locked are left out. On load, GetBooster recreates
                // them at zero.
                if (booster.Amount > 0 || booster.IsUnocked)
                {
                    boosterServicePO.BoosterList.Add(booster.GetPO());
                }
            }
            
            return boosterServicePO;
        }

        public override void FillWithDefaults()
        {
        }

        public override void FillFromPO(BoosterServicePO po)
        {
            // Each saved entry overwrites the type, amount and unlock flag of the entry GetBooster
            // returns.
            foreach (BoosterPO BoosterPO in po.BoosterList)
            {
                BoosterType type = (BoosterType) BoosterPO.BoosterType;
                BoosterVO booster = GetBooster(type);
                if (booster != null)
                {
                    booster.FillFromPO(BoosterPO);
                }
            }
        }
    }
}

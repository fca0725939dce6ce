/*
 * Holds one ship's level and answers cost, requirement and yield questions by indexing its upgrade
 * definition list with that level. Level 0 marks a locked ship, and upgrades are reported through
 * ValuesChanged.
 */
using System.Collections.Generic;
using Briletec.Definition;
using Briletec.Persistence;

namespace Briletec
{
    public class ShipVO : ObservableVO<ShipVO>
    {
        public List<ShipUpgradeDefinition> ShipUpgradeDefinition;
        public int Id;
        public LevelVO Level;
        public int FishgroundsNeededForUnlock;

        public ShipVO()
        {
        }

        public void UpgradeShip()
        {
            // Only the max-level check is made here; CanBeUpgraded also requires the ship to be
            // unlocked.
            if (Level.IsMaxLevel) return;

            Level.CurrentLevel++;
            ValuesChanged();
        }

        public bool IsLocked()
        {
            return Level.CurrentLevel < 1;
        }

        public ShipUpgradeDefinition GetUpgradeDefinitionLevel(int level)
        {
            return ShipUpgradeDefinition[level];
        }

        public int MinPlayerLevel
        {
            // The requirement and cost come from the next level's entry, so a ship at level 2
            // reads entry 3. At max level both report 0.
            get { return Level.IsMaxLevel ? 0 : GetUpgradeDefinitionLevel(Level.NextLevel).MinPlayerLevel; }
        }

        public int ScCostForUpgrade
        {
            get { return Level.IsMaxLevel ? 0 : GetUpgradeDefinitionLevel(Level.NextLevel).ScCost; }
        }

        public int FishPerHour
        {
            // Yields read the current level's entry, so a locked ship reads entry 0.
            get { return GetUpgradeDefinitionLevel(Level.CurrentLevel).FishPerHour; }
        }

        public int EquipmentPerHour
        {
            get { return GetUpgradeDefinitionLevel(Level.CurrentLevel).EquipmentPerHour; }
        }

        public ProductPrice GetPriceForUpgrade()
        {
            var productPrice = new ProductPrice
            {
                Currency = new Dictionary<CurrencyType, int> {{CurrencyType.SC, ScCostForUpgrade}}
            };
            return productPrice;
        }

        public bool CanBeUpgraded
        {
            get { return !IsLocked() && !Level.IsMaxLevel; }
        }

        public void FillFromPO(ShipPO po)
        {
            // Sets the level without calling ValuesChanged, so loading raises no update.
            Level.CurrentLevel = po.Level;
        }

        public ShipPO GetPO()
        {
            return new ShipPO
            {
                Id = Id,
                Level = Level.CurrentLevel
            };
        }
    }
}

/*
 * Holds one booster type's amount and unlock flag. It exposes them as an IItem with a fixed
 * BOOSTER item type and COMMON rarity, and copies the three fields to and from BoosterPO for
 * saving.
 */
using Briletec.Persistence;

namespace Briletec
{
    public class BoosterVO : IItem
    {
        public BoosterType BoosterType;

        public int Amount;
        public bool IsUnocked;

        public BoosterVO(BoosterType boosterType, int amount)
        {
            this.BoosterType = boosterType;
            this.Amount = amount;
        }

        public ItemTypeEnum ItemType => ItemTypeEnum.BOOSTER;

        /// <summary>
        /// The item id is the BoosterType enum value, and FillFromPO casts it back the same way.
        /// </summary>
        public int ItemId => (int) BoosterType;
        
        public RarityEnum Rarity => RarityEnum.COMMON;

        public BoosterPO GetPO()
        {
            var boosterPO = new BoosterPO()
            {
                BoosterType = (int) this.BoosterType,
                Amount = this.Amount,
                IsUnocked = IsUnocked
            };

            return boosterPO;
        }

        public void FillFromPO(BoosterPO po)
        {
            this.BoosterType = (BoosterType) po.BoosterType;
            this.Amount = po.Amount;
            this.IsUnocked = po.IsUnocked;
        }
    }
}

/*
 * Tally of what one ship brought back: the ship id, fish and equipment counts, and a count for
 * each item.
 */
using System.Collections.Generic;

namespace Briletec
{
    public class ShipRewardVO
    {
        public int ShipId = 0;
        public int FishCount = 0;
        public int EquipmentCount = 0;
        public Dictionary<IItem, int> Items = new Dictionary<IItem, int>();

        public ShipRewardVO()
        {
        }

        public void AddItem(IItem item)
        {
            // Passes each item with an amount of 1 to CountToDictionary.
            Items.CountToDictionary(item, 1);
        }
    }
}

/*
 * Holds one generated level: its grid size, its placed items, the start cell and the tuning values
 * for teasing and hint reveals. The items are kept both as a list and as a 2D position map, and
 * AddLevelItem keeps the two in step. GetFreePositions reads the map to find empty cells. When
 * FakeItems is set, the fish and teaser queries read it instead of Items.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Briletec
{
    public class GeneratedLevel
    {
        public readonly int Columns;
        public readonly int Rows;

        public readonly List<ILevelItem> Items = new List<ILevelItem>();

        /// <summary>
        /// Indexed by cell coordinates, so empty cells read as null.
        /// </summary>
        private readonly Map2d<ILevelItem> map;

        /// <summary>
        /// When this is non-null, FishLevelItems and GetTeaserItems read it instead of Items, and
        /// GridView spawns from it by turn index.
        /// </summary>
        public List<ILevelItem> FakeItems;
        
        public Vector2 StartPosition;

        public int StartTeaseTime = 1;
        public int MaxTurnsWithoutFishReveal = 3;
        public int MaxTurnsWithouthReveal = 4;

        public int TeaseStartItems;

        public float RevealIncommingFishChance;
        public float RevealFleeingFishChance;

        public GeneratedLevel(int columns, int rows)
        {
            Columns = columns;
            Rows = rows;
            map = new Map2d<ILevelItem>(new Vector2(Columns, Rows));
        }

        public List<FishLevelItem> FishLevelItems => FakeItems != null ? FakeItems.OfType<FishLevelItem>().ToList() : Items.OfType<FishLevelItem>().ToList();

        /// <summary>
        /// Writes the position onto the item, then stores the item in both the map and Items. A
        /// second item at the same position replaces the first in the map, but both stay in Items.
        /// </summary>
        public void AddLevelItem(Vector2 pos, ILevelItem item)
        {
            item.Pos = pos;

            map[pos.x, pos.y] = item;
            Items.Add(item);
        }

        /// <summary>
        /// Sorts fish by their definition's Rarity in ascending order, then appends equipment and
        /// then HC items. Items of any other type are left out.
        /// </summary>
        public List<ILevelItem> GetTeaserItems()
        {
            List<ILevelItem> items = FakeItems ?? Items;
            List<ILevelItem> fishItems = items.FindAll(i => i.Type == LevelItemType.Item_Fish).OrderBy(o => ((FishLevelItem) o).FishVO.Definition.Rarity).ToList();
            List<ILevelItem> hcItems = items.FindAll(i => i.Type == LevelItemType.Item_HC);
            List<ILevelItem> equipmentItems = items.FindAll(i => i.Type == LevelItemType.Item_Equipment);

            fishItems.AddRange(equipmentItems);
            fishItems.AddRange(hcItems);
            
            return fishItems;
        }

        /// <summary>
        /// Scans the map row by row. For a 2x2 map with only (0,0) filled, it returns (1,0), (0,1)
        /// and (1,1) in that order.
        /// </summary>
        public List<Vector2> GetFreePositions()
        {
            var freePositions = new List<Vector2>();
            for (int y = 0; y < map.Size.y; y++)
            {
                for (int x = 0; x < map.Size.x; x++)
                {
                    ILevelItem item = map[x, y];
                    if (item == null)
                    {
                        freePositions.Add(new Vector2(x, y));
                    }
                }
            }

            return freePositions;
        }
    }
}

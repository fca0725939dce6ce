/*
 * MonoBehaviour whose children are the item views of a level grid: it creates them from prefabs,
 * finds them by cell position, and drives them through turns and reveals. Every query scans the
 * child ItemComponents afresh, so no separate index has to be kept in step. Hidden means not yet
 * revealed and collectable, and the random helpers pick from that set. Revealing an item also
 * fires LevelItemRevealedSignal with its level item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class GridItems : MonoBehaviour
    {
        [Inject] private PrefabFactory prefabFactory;
        [Inject] private LevelItemRevealedSignal levelItemRevealedSignal;

        public void SpawnItems(GeneratedLevel level)
        {
            foreach (var levelItem in level.Items)
            {
                SpawnItem(levelItem);
            }
        }

        public ItemComponent SpawnItem(ILevelItem levelItem)
        {
            // The prefab name is the item type's enum name, so each item type that is spawned
            // needs a prefab with that name.
            var itemGO = prefabFactory.Create("ui", levelItem.Type.ToString());
            // Passing false keeps the prefab's local transform values instead of preserving its
            // world position.
            itemGO.transform.SetParent(transform, false);

            var item = itemGO.GetComponentInChildren<ItemComponent>();
            item.LevelItem = levelItem;
            item.VisualPos = levelItem.Pos;

            item.Spawn();

            return item;
        }

        public ItemComponent GetItemOnPosition(Vector2 pos)
        {
            // Passing true makes the search include inactive children as well.
            var items = GetComponentsInChildren<ItemComponent>(true);
            // Returns the first match, or null when no item sits at pos.
            return items.FirstOrDefault(item => item.CellPos.Equals(pos));
        }

        public T GetItemOnPosition<T>(Vector2 pos) where T : ItemComponent
        {
            var items = GetComponentsInChildren<T>(true);
            return items.FirstOrDefault(item => item.CellPos.Equals(pos));
        }

        public void Reset()
        {
            GameObjectHelper.RemoveAllChildren(gameObject);
        }

        /// <summary>
        /// Returns null and fires nothing when no item sits at pos.
        /// </summary>
        public ItemComponent RevealItemOnPosition(Vector2 pos, bool isRegularReveal, bool silent)
        {
            var item = GetItemOnPosition(pos);
            if (item != null)
            {
                item.Reveal(isRegularReveal, silent);
                levelItemRevealedSignal.Fire(item.LevelItem);
            }

            return item;
        }

        // When the player didn't find the last item this method is used to reveal the last item 
        public void OutOfTurns()
        {
            // Unlike TurnEnded, this search leaves out inactive children, so only active items
            // react.
            var itemcomponents = GetComponentsInChildren<ItemComponent>();
            foreach (ItemComponent item in itemcomponents)
            {
                item.OnOutOfTurns();
            }
        }

        public void TurnEnded()
        {
            var itemcomponents = GetComponentsInChildren<ItemComponent>(true);
            foreach (ItemComponent item in itemcomponents)
            {
                item.TurnEnded();
            }
        }

        public void RemoveItem(ItemComponent item)
        {
            // Deactivating first hides the item at once, because Destroy only takes effect at the
            // end of the frame, and keeps it out of active-only child searches in the meantime.
            item.gameObject.SetActive(false);
            Destroy(item.gameObject);
        }

        public void RemoveItem(FishLevelItem fishLevelItem)
        {
            // Searches only active fish, matches by reference to the same FishLevelItem, and
            // removes only the first match.
            var fishes = GetComponentsInChildren<ItemComponentFish>();

            foreach (var fish in fishes)
            {
                if (fish.LevelItem == fishLevelItem)
                {
                    RemoveItem(fish);
                    break;
                }
            }
        }

        public List<T> GetRevealedItems<T>() where T : ItemComponent
        {
            // Only active children are collected here and in the hidden-item queries below.
            var items = new List<T>(GetComponentsInChildren<T>());
            return items.FindAll(f => f.LevelItem.IsRevealed);
        }

        public List<T> GetHiddenItems<T>() where T : ItemComponent
        {
            var items = new List<T>(GetComponentsInChildren<T>());
            return items.FindAll(i => !i.LevelItem.IsRevealed && i.LevelItem.IsCollectable);
        }

        public List<T> GetHiddenPositiveItems<T>() where T : ItemComponent
        {
            var items = new List<T>(GetComponentsInChildren<T>());
            return items.FindAll(i => !i.LevelItem.IsRevealed && i.LevelItem.IsCollectable &&
                                      i.LevelItem.IsPositiveItem);
        }

        public T GetRandomItem<T>()
        {
            var items = GetComponentsInChildren<T>();
            // Returns default(T) when no child has a T. The integer Random.Range excludes its
            // maximum, so any index from 0 to Length - 1 can be picked.
            return items.Length > 0 ? items[Random.Range(0, items.Length)] : default(T);
        }

        public T GetRandomHiddenItem<T>() where T : ItemComponent
        {
            var items = GetHiddenItems<T>();
            return items.Count > 0 ? items[Random.Range(0, items.Count)] : null;
        }

        public List<T> GetRandomHiddenItems<T>(int amout) where T : ItemComponent
        {
            var items = GetHiddenItems<T>();
            // Shuffling and then taking a prefix yields distinct items. Asking for more than exist
            // returns them all, so amout 5 with 3 hidden items returns 3.
            RandomExtensions.Shuffle(items, new System.Random());
            return items.GetRange(0, Mathf.Min(amout, items.Count));
        }

        public void TeaseRandomItem<T>(int turnAmount) where T : ItemComponent
        {
            // Does nothing when no hidden item of type T exists.
            var randomitem = GetRandomHiddenItem<T>();
            if (randomitem != null)
            {
                randomitem.TeaseItem(turnAmount);
            }
        }

        public void TeaseRandomInterestingItem(int turnAmount)
        {
            var items = new List<ItemComponent>(GetComponentsInChildren<ItemComponent>());
            // Unlike GetHiddenPositiveItems, this also excludes fish, so a fish is never teased
            // here.
            items = items.FindAll(i => !i.LevelItem.IsRevealed && i.LevelItem.IsCollectable
                                                               && i.LevelItem.IsPositiveItem &&
                                                               i.LevelItem.Type != LevelItemType.Item_Fish);
            if (items.Count > 0)
            {
                items[Random.Range(0, items.Count)].TeaseItem(turnAmount);
            }
        }
    }
}

/*
 * Fills the StatList container with one pooled item view per positive stat. One SetProperties
 * overload takes a single equipment and can append the gain of its next card level; the other
 * takes any IEquipmentStats, such as a set's summed stats. Both first give the current children
 * back to the pool, so each call replaces the list instead of adding to it, and both create items
 * through AddItem.
 */
using System;
using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Lists every equipment stat with a value above zero, one pooled item per stat; for a part it
    /// can add what the next upgrade would change.
    /// </summary>
    public class EquipmentStatListWidget : UIView
    {
        public enum ChangeDisplay
        {
            WithChanges
        }

        public GameObject StatList;

        public void SetProperties(EquipmentVO equipmentVO, ChangeDisplay changeDisplay, string itemPrefabName, bool fullText)
        {
            // Without returning the old items first, a second call would show every stat twice.
            objectPool.ReturnAllPooledClildren(StatList);

            LevelVO level = equipmentVO.CollectionCard.Level;
            // Changes are only worked out for upgradeable parts below max level; for any other
            // equipment the stat value does not depend on the card level.
            bool showChanges = changeDisplay == ChangeDisplay.WithChanges && equipmentVO.Definition.IsUpgradeable && !level.IsMaxLevel;

            foreach (EquipmentStatEnum statEnum in Enum.GetValues(typeof(EquipmentStatEnum)))
            {
                float statValue = equipmentVO.GetEquipmentStatValue(statEnum);
                // A stat at zero now gets no line, even if the next level would raise it.
                if (statValue <= 0) continue;

                ConsumableStatListItemView itemView = AddItem(statEnum, statValue, itemPrefabName, fullText);
                if (showChanges)
                {
                    // Example: a stat of 10 now and 12 at the next level gives a change of 2,
                    // which is appended as short text; a change of zero or less adds nothing.
                    float change = equipmentVO.GetEquipmentStatValue(statEnum, level.NextLevel) - statValue;
                    if (change > 0)
                    {
                        itemView.StatText.text += " " + stringFactory.GetEquipmentStatChangeShortText(statEnum, change);
                    }
                }
            }
        }

        public void SetProperties(IEquipmentStats equipmentStats, string itemPrefabName, bool fullText)
        {
            objectPool.ReturnAllPooledClildren(StatList);

            foreach (EquipmentStatEnum statEnum in Enum.GetValues(typeof(EquipmentStatEnum)))
            {
                float statValue = equipmentStats.GetEquipmentStatValue(statEnum);
                if (statValue > 0)
                {
                    AddItem(statEnum, statValue, itemPrefabName, fullText);
                }
            }
        }

        private ConsumableStatListItemView AddItem(EquipmentStatEnum statEnum, float statValue, string itemPrefabName, bool fullText)
        {
            GameObject item = objectPool.GetPooledObject("ui", itemPrefabName);
            // Passing false keeps the item's local layout values instead of its world position.
            item.transform.SetParent(StatList.transform, false);

            ConsumableStatListItemView itemView = item.GetComponent<ConsumableStatListItemView>();
            itemView.SetProperties(statEnum, statValue, fullText);
            return itemView;
        }
    }
}

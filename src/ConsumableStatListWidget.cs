/*
 * Rebuilds the stat rows for one piece of equipment: it returns the old rows to the pool, then
 * adds a pooled row for each stat with a positive value.
 */
using System;

using UnityEngine;

namespace Briletec
{
	public class ConsumableStatListWidget : UIView
	{
		public GameObject StatList;

		public void SetProperties(EquipmentVO equipmentVO, bool fullText, string itemPrefabName)
		{
			ClearList();
			// Walks every EquipmentStatEnum value; stats of zero or less get no row.
			foreach (EquipmentStatEnum statEnum in Enum.GetValues(typeof(EquipmentStatEnum)))
			{
				var statValue = equipmentVO.GetEquipmentStatValue(statEnum);
				if (statValue > 0)
				{
					InitItemPrefab(statEnum, equipmentVO.GetEquipmentStatValue(statEnum), fullText, itemPrefabName);
				}
			}
		}

		private void ClearList()
		{
			objectPool.ReturnAllPooledClildren(StatList);
		}

		private void InitItemPrefab(EquipmentStatEnum statEnum, float statValue, bool fullText, string itemPrefabName)
		{
			var item = objectPool.GetPooledObject("ui", itemPrefabName);
			// Passing false keeps the pooled row's local layout values when it moves under the
			// list.
			item.transform.SetParent(StatList.transform, false);

			var consumableStatListItemView = item.GetComponent<ConsumableStatListItemView>();
			consumableStatListItemView.SetProperties(statEnum, statValue, fullText);
		}
	}
}

/*
 * Fills one stat row with the stat's icon and either its long or short text, as chosen by
 * fullText.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
	public class ConsumableStatListItemView : UIView
	{
		public Image StatIcon;
		public TextMeshProUGUI StatText;

		public void SetProperties(EquipmentStatEnum statEnum, float value, bool fullText)
		{
			StatIcon.sprite = iconFactory.CreateEquipmentStatIcon(statEnum);
			StatText.text = fullText ? stringFactory.GetEquipmentStatLongText(statEnum, value) : stringFactory.GetEquipmentStatShortText(statEnum, value);
		}
	}
}

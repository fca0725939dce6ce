/*
 * One help row that sets the icon and the description text for a single equipment stat from the
 * two factories.
 */
namespace Briletec
{
    using TMPro;
    using UnityEngine.UI;

    public class EquipmentHelpListItemView : UIView
    {
        public Image StatIcon;
        public TextMeshProUGUI StatText;

        public void SetProperties(EquipmentStatEnum statEnum)
        {
            StatIcon.sprite = iconFactory.CreateEquipmentStatIcon(statEnum);
            StatText.text = stringFactory.GetEquipmentStatDescription(statEnum);
        }
    }
}

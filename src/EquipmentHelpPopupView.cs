/*
 * Lists every equipment stat with its icon and description as a help popup.
 */
namespace Briletec
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class EquipmentHelpPopupView : PopupView
    {
        public GameObject StatList;
        public Button CloseButton;
        private void Awake()
        {
            viewName = PopupNameEnum.EquipmentHelpPopup.ToString();
            CloseButton.onClick.AddListener(this.Close);

            // Built in Awake, which Unity calls once per component, so the view holds one pooled
            // row per EquipmentStatEnum value, sorted by value, for its whole life.
            foreach (EquipmentStatEnum e in Enum.GetValues(typeof(EquipmentStatEnum)))
            {
                GameObject listItem = this.objectPool.GetPooledObject("ui", "EquipmentHelpListItem");
                listItem.transform.SetParent(StatList.transform, false);
                EquipmentHelpListItemView view = listItem.GetComponent<EquipmentHelpListItemView>();
                view.SetProperties(e);
            }
        }
    }
}

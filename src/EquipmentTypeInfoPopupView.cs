/*
 * Shows the combined stats and the parts of one equipment type within one environment's equipment
 * set. RefreshView reads both from the equipment service. It runs once in SetProperties and again
 * whenever the equipment update signal reports a part of the same type and environment. The
 * listener is added in SetProperties and removed in DisableView, and a second button opens the
 * shop.
 */
namespace Briletec
{
    using TMPro;
    using UnityEngine.UI;
    using Zenject;

    public class EquipmentTypeInfoPopupView : PopupView
    {
        public TextMeshProUGUI NameText;

        public Button CloseButton;
        public Button GetMorePartsButton;

        public EquipmentTypeItemView EquipmentTypeItemView;
        public EquipmentStatListWidget StatListWidget;

        [Inject]
        private EquipmentService equipmentService;
        [Inject]
        private EquipmentUpdatedSignal equipmentUpdatedSignal;

        private EquipmentTypeInfoPopupProperties popupProperties;

        private void Awake()
        {
            viewName = PopupNameEnum.EquipmentTypeInfoPopup.ToString();
            CloseButton.onClick.AddListener(this.Close);
            GetMorePartsButton.onClick.AddListener(this.OnGetMorePartsButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            this.popupProperties = (EquipmentTypeInfoPopupProperties)properties;

            NameText.text = stringFactory.GetEquipmentTypeName(this.popupProperties.EquipmentTypeEnum);

            this.RefreshView();

            equipmentUpdatedSignal.Listen(this.OnEquipmentUpdated);
        }

        protected override void DisableView()
        {
            equipmentUpdatedSignal.Unlisten(this.OnEquipmentUpdated);
        }

        private void RefreshView()
        {
            // The set is looked up again on each refresh rather than kept in a field.
            EquipmentSetVO equipmentSetVO = equipmentService.GetEquipmentSetForEnvironment(this.popupProperties.EnvironmentCategory);

            IEquipmentStats equipmentStats = equipmentSetVO.GetEquipmentTypeStats(this.popupProperties.EquipmentTypeEnum);
            StatListWidget.SetProperties(equipmentStats, "EquipmentTypeInfoPopupStatItem", false);

            var list = equipmentSetVO.GetEquipmentPartsForTypeStats(this.popupProperties.EquipmentTypeEnum);
            this.EquipmentTypeItemView.SetProperties(this.popupProperties.EquipmentTypeEnum, this.popupProperties.EnvironmentCategory, list);
        }

        private void OnEquipmentUpdated(EquipmentVO equipmentVO)
        {
            // Both the environment and the equipment type must match, so an update to another type
            // in the same environment does not redraw.
            if (this.popupProperties.EnvironmentCategory == equipmentVO.Definition.EnvironmentCategory && this.popupProperties.EquipmentTypeEnum == equipmentVO.Definition.EquipmentType)
            {
                this.RefreshView();
            }
        }

        private void OnGetMorePartsButton()
        {
            // Opens the shop popup with the MORE_EQUIPMENT_PARTS source; this popup itself is not
            // closed.
            openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ShopPopup, new ShopPopupProperties(true, ShopSource.MORE_EQUIPMENT_PARTS)));
        }
    }
}

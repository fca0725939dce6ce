using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Shows the consumable (bait) chosen in an equipment set and steps through the ones the
    /// player has; the chosen one is what the next run uses up.
    /// </summary>
    public class ConsumableSelectionWidget : UIView
    {
        public ItemIconWidget ItemIconWidget;
        public TextMeshProUGUI NameText;
        public TextMeshProUGUI AmountText;
        public Button ChangeButton;

        [Inject] private EquipmentService equipmentService;

        private EquipmentSetVO equipmentSetVO;
        private EquipmentTypeEnum equipmentType;

        private void Awake()
        {
            ChangeButton.onClick.AddListener(OnChangeButton);
        }

        public void SetProperties(EquipmentSetVO equipmentSetVO, EquipmentTypeEnum equipmentType)
        {
            this.equipmentSetVO = equipmentSetVO;
            this.equipmentType = equipmentType;

            equipmentService.CheckBait(equipmentSetVO);
            RefreshView();
        }

        private void RefreshView()
        {
            EquipmentVO consumableVO = equipmentSetVO.GetConsumableVO(equipmentType);
            ItemIconWidget.SetItem(consumableVO, true);
            NameText.text = stringFactory.GetItemName(consumableVO, true);
            AmountText.text = stringFactory.GetEquipmentAmountString(consumableVO, true);
        }

        /// <summary>
        /// Takes the next consumable of the type that is unlimited or still owned.
        /// </summary>
        private void OnChangeButton()
        {
            List<EquipmentVO> choices = equipmentService.GetEquipmentList(equipmentType).FindAll(e => e.Definition.IsUnlimited || e.Amount > 0);
            int index = choices.IndexOf(equipmentSetVO.GetConsumableVO(equipmentType));
            equipmentService.ChooseConsumable(equipmentSetVO, choices[(index + 1) % choices.Count]);

            soundService.PlaySfx(SoundId.UI_Generic);
            RefreshView();
        }
    }
}

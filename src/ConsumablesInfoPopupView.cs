/*
 * Fills a read-only info popup for one consumable from the EquipmentVO in its properties: name,
 * icon, rarity stars, amount, description and a stat list. Nothing is refreshed after
 * SetProperties, and the close button is its only action.
 */
namespace Briletec
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class ConsumablesInfoPopupView : PopupView
    {
        public TextMeshProUGUI NameText;
        public Image RarityStarsImage;
        public Image ItemImage;
        public TextMeshProUGUI AmountText;
        public TextMeshProUGUI DescriptionText;
        public ConsumableStatListWidget ConsumableStatListWidget;

        public Button CloseButton;

        /// <summary>
        /// Set only by the cast in SetProperties; properties of any other type make that cast
        /// throw.
        /// </summary>
        private ConsumablesInfoPopupPropoerties popupProperties;

        private void Awake()
        {
            viewName = PopupNameEnum.ConsumablesInfoPopup.ToString();
            CloseButton.onClick.AddListener(this.Close);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            this.popupProperties = (ConsumablesInfoPopupPropoerties)properties;
            EquipmentVO equipmentVO = this.popupProperties.EquipmentVO;

            NameText.text = stringFactory.GetItemName(equipmentVO, true);
            ItemImage.sprite = iconFactory.CreateItemIcon(equipmentVO);
            // The star sprite depends on the rarity alone and uses the round star set.
            RarityStarsImage.sprite = iconFactory.CreateRarityStarsRound(equipmentVO.Rarity);
            AmountText.text = stringFactory.GetEquipmentAmountString(equipmentVO, true);
            DescriptionText.text = stringFactory.GetEquipmentDescription(equipmentVO);

            this.ConsumableStatListWidget.SetProperties(equipmentVO, true, "ConsumablesInfoPopupStatListItem");
        }
    }
}

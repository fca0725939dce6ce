/*
 * Shows the reward from a returning ship: plays the ship sound, sets the ship sprite and the fish
 * and equipment header counts, then fills two lists with pooled rows, one per rewarded item.
 * SetProperties drives the fill, and DisableView hands the rows back to the pool, so each opening
 * starts from empty lists. The reward's Items dictionary maps each item to its amount and feeds
 * both lists.
 */
namespace Briletec
{
    using System.Collections.Generic;
    using System.Linq;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class CollectShipRewardPopupView : PopupView
    {
        public GameObject RewardList;
        public GameObject FishRewardList;
        public GameObject EquipmentRewardList;
        public TextMeshProUGUI HeaderFishText;
        public TextMeshProUGUI HeaderEquipmentText;
        public Image ShipImage;
        public Button OkButton;

        /// <summary>
        /// Cast from the IPopupProperties passed to SetProperties; FillList reads the reward from
        /// it, so it must be set before any fill.
        /// </summary>
        private CollectShipRewardPopupProperties popupProperties;

        private void Awake()
        {
            viewName = PopupNameEnum.CollectShipRewardPopup.ToString();
            OkButton.onClick.AddListener(this.OnOkButton);
        }

        protected override void DisableView()
        {
            this.ClearLists();
        }

        public override void SetProperties(IPopupProperties properties)
        {
            this.popupProperties = (CollectShipRewardPopupProperties)properties;
            soundService.PlaySfx(SoundId.GP_ShipSound);
            ShipImage.sprite = iconFactory.CreateShipIcon(this.popupProperties.ShipRewardVO.ShipId);
            HeaderFishText.text = L10N.GetTextId("CollectShipRewardPopup_HeaderFishText", this.popupProperties.ShipRewardVO.FishCount);
            HeaderEquipmentText.text = L10N.GetTextId("CollectShipRewardPopup_HeaderEquipmentText", this.popupProperties.ShipRewardVO.EquipmentCount);
            this.FillList();
        }

        /// <summary>
        /// Fish and equipment are filtered separately from the same Items keys; items of any other
        /// type appear in neither list.
        /// </summary>
        private void FillList()
        {
            // Clearing first keeps rows from an earlier fill from piling up when SetProperties
            // runs again on the same view.
            this.ClearLists();

            // Puts the list content back at its start position for each new reward.
            RewardList.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            List<IItem> fishItems = popupProperties.ShipRewardVO.Items.Keys.Select(v => v).Where(v => v.ItemType == ItemTypeEnum.FISH).ToList();
            // Highest rarity first: fish of rarity 1, 3 and 2 come out as 3, 2, 1. Ties keep key
            // order, because OrderByDescending is stable.
            fishItems = fishItems.OrderByDescending(i => i.Rarity).ToList();

            foreach (IItem i in fishItems)
            {
                GameObject listItem = objectPool.GetPooledObject("ui", "ShipRewardListItem");
                // Passing false keeps the row's local layout instead of its world position under
                // the new parent.
                listItem.transform.SetParent(FishRewardList.transform, false);
                ShipRewardListItemView shipRewardListItemView = listItem.GetComponent<ShipRewardListItemView>();
                // The amount shown is the dictionary value for this item key.
                shipRewardListItemView.SetProperties(i, this.popupProperties.ShipRewardVO.Items[i]);
            }

            List<IItem> equipmentItems = popupProperties.ShipRewardVO.Items.Keys.Select(v => v).Where(v => v.ItemType == ItemTypeEnum.EQUIPMENT).ToList();
            equipmentItems = equipmentItems.OrderByDescending(i => i.Rarity).ToList();

            foreach (IItem i in equipmentItems)
            {
                GameObject listItem = objectPool.GetPooledObject("ui", "ShipRewardListItem");
                listItem.transform.SetParent(EquipmentRewardList.transform, false);
                ShipRewardListItemView shipRewardListItemView = listItem.GetComponent<ShipRewardListItemView>();
                shipRewardListItemView.SetProperties(i, this.popupProperties.ShipRewardVO.Items[i]);
            }
        }

        private void ClearLists()
        {
            objectPool.ReturnAllPooledClildren(FishRewardList);
            objectPool.ReturnAllPooledClildren(EquipmentRewardList);
        }

        private void OnOkButton()
        {
            Close();
        }
    }
}

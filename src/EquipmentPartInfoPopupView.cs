/*
 * Shows one equipment part with its stats, card progress and upgrade cost, and lets the player
 * upgrade it. The upgrade button only fires a signal. The view listens for the result signal from
 * SetProperties until DisableView. On success it plays the upgrade effect, animates the spent
 * cards away and redraws everything once that animation ends. The currency overlay is opened each
 * time properties are set.
 */
namespace Briletec
{
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    public class EquipmentPartInfoPopupView : PopupView
    {
        public CollectionCardProgressWidget CollectionCardProgressWidget;
        public TextMeshProUGUI NameText;
        public Image RarityStarsImage;
        public Image ItemImage;
        public ParticleSystem FxUpgradeEffect;
        public Button CloseButton;
        public CostLabelButton UpgradeCostLabelButton;
        public EquipmentStatListWidget EquipmentStatListWidget;

        [Inject]
        private UpgradeEquipmentCardSignal upgradeEquipmentCardSignal;
        [Inject]
        private UpgradeEquipmentCardResultSignal upgradeEquipmentCardResultSignal;

        private EquipmentPartInfoPopupProperties popupProperties;
        /// <summary>
        /// Holds the scale-up and scale-down tween of the item image.
        /// </summary>
        private Sequence sequence;

        private void Awake()
        {
            viewName = PopupNameEnum.EquipmentPartInfoPopup.ToString();
            CloseButton.onClick.AddListener(this.Close);
            UpgradeCostLabelButton.onClick.AddListener(this.OnUpgradeButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.CurrencyOverlay));
            this.popupProperties = (EquipmentPartInfoPopupProperties)properties;

            EquipmentVO equipmentVO = this.popupProperties.EquipmentVO;
            NameText.text = stringFactory.GetItemName(equipmentVO, false);
            ItemImage.sprite = iconFactory.CreateItemIcon(equipmentVO);
            RarityStarsImage.sprite = iconFactory.CreateRarityStarsRound(equipmentVO.Rarity);

            upgradeEquipmentCardResultSignal.Listen(this.OnUpgradeEquipmentCardResult);

            this.RefreshInfo();
        }

        protected override void DisableView()
        {
            upgradeEquipmentCardResultSignal.Unlisten(this.OnUpgradeEquipmentCardResult);
        }

        private void OnUpgradeEquipmentCardResult(UpgradeEquipmentCardResultSignal.Parameter parameter)
        {
            // Failed results leave the view unchanged.
            if (parameter.Success)
            {
                // The button is refreshed at once, so the cost and enabled state match the new
                // level before the card animation ends.
                this.RefreshUpgradeButton();

                EquipmentVO equipmentVO = this.popupProperties.EquipmentVO;

                this.EquipmentStatListWidget.SetProperties(equipmentVO, EquipmentStatListWidget.ChangeDisplay.WithChanges, "EquipmentPartInfoPopupStatItem", true);

                // FX
                this.FxUpgradeEffect.Play();
                // Resetting the scale makes every pulse start from normal size: 1 to 1.3 over 0.3
                // seconds, then back to 1 over 0.5 seconds.
                ItemImage.rectTransform.localScale = Vector3.one;
                this.sequence = DOTween.Sequence();
                this.sequence.Append(ItemImage.rectTransform.DOScale(1.3f, 0.3f).SetEase(Ease.InCubic));
                this.sequence.Append(ItemImage.rectTransform.DOScale(1f, 0.5f).SetEase(Ease.OutCubic));
                this.sequence.Play();

                this.CollectionCardProgressWidget.RemoveCards(this.popupProperties.EquipmentVO.CollectionCard, 0.7f);
                // Fires when the 0.7 second card removal above ends and redraws the progress
                // widget from the card's new state. True makes the delay ignore Unity's time
                // scale.
                DOVirtual.DelayedCall(0.7f, this.RefreshInfo, true);
            }
        }

        private void RefreshInfo()
        {
            this.EquipmentStatListWidget.SetProperties(this.popupProperties.EquipmentVO, EquipmentStatListWidget.ChangeDisplay.WithChanges, "EquipmentPartInfoPopupStatItem", true);
            this.CollectionCardProgressWidget.SetProperties(this.popupProperties.EquipmentVO.CollectionCard, 0);

            this.RefreshUpgradeButton();
        }

        private void RefreshUpgradeButton()
        {
            // The cost label is always set first, and at max level the disabled text is set on top
            // of it. Interactability follows CanBeUpgraded whatever the level.
            UpgradeCostLabelButton.SetCost(this.popupProperties.EquipmentVO.CollectionCard.ScCostForNextLevel, CurrencyType.SC, L10N.GetTextId("Common_Upgrade"), null);
            if (this.popupProperties.EquipmentVO.CollectionCard.Level.IsMaxLevel)
            {
                UpgradeCostLabelButton.SetDisabledText(L10N.GetTextId("Common_MaxLevel"));
            }

            UpgradeCostLabelButton.SetInteractable(this.popupProperties.EquipmentVO.CollectionCard.CanBeUpgraded);
        }

        private void OnUpgradeButton()
        {
            this.upgradeEquipmentCardSignal.Fire(this.popupProperties.EquipmentVO.CollectionCard);
        }
    }
}

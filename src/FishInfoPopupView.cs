/*
 * Shows one fish's collection card and its stats at the current level, plus the next level's stats
 * unless the card is at max level, with a button that researches the card for soft currency.
 * SetProperties subscribes to upgrade results, opens the currency overlay and fills the fields
 * that don't depend on level. RefreshInfo fills every field that does. The upgrade button fires
 * the upgrade signal. A successful result plays effects, counts the numbers from the previous
 * level's values up to the current ones over 0.7 seconds, and then calls RefreshInfo again.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
namespace Briletec
{
    public class FishInfoPopupView : PopupView
    {
        public CollectionCardProgressWidget CollectionCardProgressWidget;
        
        public TextMeshProUGUI NameText;
        public Image RarityStarsImage;
        public Image ItemImage;
        public TextMeshProUGUI RarityText;
        
        public Image RecordSizeImage;
        public TextMeshProUGUI RecordValueText;

        public TextMeshProUGUI ScValue;
        public TextMeshProUGUI XpValue;

        public Image MaxSizeImage;

        public CanvasGroup NewValuesContainer;
        public TextMeshProUGUI NewScValue;
        public TextMeshProUGUI NewXpValue;
        public Image NewMaxSizeImage;
        
        public ParticleSystem FxUpgradeEffect;

        public Button CloseButton;
        public CostLabelButton UpgradeCostLabelButton;

        [Inject]
        UpgradeFishCardSignal upgradeFishCardSignal;
        [Inject]
        UpgradeFishCardResultSignal upgradeFishCardResultSignal;

        FishInfoPopupProperties popupProperties;
        /// <summary>
        /// These counters animate the two value labels; RefreshInfo stops them before it writes the
        /// final numbers.
        /// </summary>
        CountText scValueCountText;
        CountText xpValueCountText;
        Sequence sequence;
        
        private void Awake()
        {
            this.viewName = PopupNameEnum.FishInfoPopup.ToString();
            
            this.CloseButton.onClick.AddListener(this.Close);
            this.UpgradeCostLabelButton.onClick.AddListener(this.OnUpgradeButton);
            
            // The counters are built in Awake so they exist before SetProperties or any upgrade
            // result uses them.
            this.scValueCountText = new CountText(this.ScValue);
            this.xpValueCountText = new CountText(this.XpValue);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            // This Listen pairs with the Unlisten in DisableView, so upgrade results reach this
            // popup only between the two calls.
            this.upgradeFishCardResultSignal.Listen(this.OnUpgradeFishCardResult);

            this.openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.CurrencyOverlay)); 

            this.popupProperties = (FishInfoPopupProperties)properties;
            
            FishVO fishVO = this.popupProperties.FishVO;

            this.NameText.text = base.stringFactory.GetItemName(fishVO);
            this.ItemImage.sprite = base.iconFactory.CreateItemIcon(fishVO);
            this.RarityStarsImage.sprite = base.iconFactory.CreateRarityStarsRound(fishVO.Rarity);
            this.RarityText.text = base.stringFactory.GetRarityName(fishVO.Rarity);

            RefreshInfo();
        }

        protected override void DisableView()
        {
            this.upgradeFishCardResultSignal.Unlisten(this.OnUpgradeFishCardResult);
        }

        void OnUpgradeFishCardResult(UpgradeFishCardResultSignal.Parameter parameter)
        {
            // A failed upgrade result changes nothing on screen.
            if (parameter.Success)
            {
                RefreshUpgradeButton();

                this.FxUpgradeEffect.Play();

                //
                // Animation
                //
                
                this.ItemImage.rectTransform.localScale = Vector3.one;
                
                // The scale is reset to one just above, so a repeated upgrade starts from normal
                // size. The image then pulses to 1.2 over 0.3 seconds and back to 1 over 0.5
                // seconds.
                this.sequence = DOTween.Sequence()
                    .Append(this.ItemImage.rectTransform.DOScale(1.2f, 0.3f).SetEase(Ease.InCubic))
                    .Append(this.ItemImage.rectTransform.DOScale(1f, 0.5f).SetEase(Ease.OutCubic));
                
                this.sequence.Play();
                
                FishVO fishVO = this.popupProperties.FishVO;
                // CurrentLevel is taken as the level after the upgrade, and the count starts at
                // CurrentLevel - 1. For example, a card now at level 4 counts from its level-3
                // average to its level-4 average over 0.7 seconds.
                this.scValueCountText.AnimateCountFloat(fishVO.GetAvarageScValue(fishVO.CollectionCard.Level.CurrentLevel - 1), fishVO.GetAvarageScValue(fishVO.CollectionCard.Level.CurrentLevel), 0.7f);
                this.xpValueCountText.AnimateCountFloat(fishVO.GetAvarageXpGain(fishVO.CollectionCard.Level.CurrentLevel - 1), fishVO.GetAvarageXpGain(fishVO.CollectionCard.Level.CurrentLevel), 0.7f);

                this.MaxSizeImage.sprite = base.iconFactory.CreateFishSizeCategoryIcon(fishVO.GetMaxSizeCategory(fishVO.CollectionCard.Level.CurrentLevel));
                
                // The next-level values are dimmed to half while the animation runs; RefreshInfo
                // sets the alpha back to 1.
                this.NewValuesContainer.alpha = 0.5f; 
                
                // The card removal runs over the same 0.7 seconds as the number counts.
                this.CollectionCardProgressWidget.RemoveCards(fishVO.CollectionCard, 0.7f);

                // After the 0.7-second animations, RefreshInfo stops the counters and writes the
                // final and next-level values.
                DOVirtual.DelayedCall(0.7f, RefreshInfo);
            }
        }

        void RefreshInfo()
        {
            // The counters are stopped first so a running count can't overwrite the texts written
            // below.
            this.scValueCountText.Stop();
            this.xpValueCountText.Stop();

            FishVO fishVO = this.popupProperties.FishVO;
            
            this.CollectionCardProgressWidget.SetProperties(fishVO.CollectionCard);
            
            RefreshUpgradeButton();

            this.RecordSizeImage.sprite = base.iconFactory.CreateFishSizeCategoryIcon(fishVO.RecordSizeCategory);
            this.RecordValueText.text = base.stringFactory.GetFishSizeString(fishVO.RecordSize);

            this.ScValue.text = L10N.FormatNumber(fishVO.GetAvarageScValue(fishVO.CollectionCard.Level.CurrentLevel));
            this.XpValue.text = L10N.FormatNumber(fishVO.GetAvarageXpGain(fishVO.CollectionCard.Level.CurrentLevel));

            this.MaxSizeImage.sprite = base.iconFactory.CreateFishSizeCategoryIcon(fishVO.GetMaxSizeCategory(fishVO.CollectionCard.Level.CurrentLevel));

            this.NewValuesContainer.alpha = 1f; 
            // The next-level container is hidden at max level, but its texts are still filled from
            // NextLevel.
            this.NewValuesContainer.gameObject.SetActive(!fishVO.CollectionCard.Level.IsMaxLevel);
            this.NewScValue.text = L10N.FormatNumber(fishVO.GetAvarageScValue(fishVO.CollectionCard.Level.NextLevel));
            this.NewXpValue.text = L10N.FormatNumber(fishVO.GetAvarageXpGain(fishVO.CollectionCard.Level.NextLevel));
            this.NewMaxSizeImage.sprite = base.iconFactory.CreateFishSizeCategoryIcon(fishVO.GetMaxSizeCategory(fishVO.CollectionCard.Level.NextLevel));
        }

        void RefreshUpgradeButton()
        {
            // The cost is set on every call, and a disabled text is added at max level. Whether
            // the button can be pressed depends only on CanBeUpgraded.
            this.UpgradeCostLabelButton.SetCost(this.popupProperties.FishVO.CollectionCard.ScCostForNextLevel, CurrencyType.SC, L10N.GetTextId("Common_Research"));
            
            if (this.popupProperties.FishVO.CollectionCard.Level.IsMaxLevel)
            {
                this.UpgradeCostLabelButton.SetDisabledText(L10N.GetTextId("Common_MaxLevel"));
            }

            this.UpgradeCostLabelButton.SetInteractable(this.popupProperties.FishVO.CollectionCard.CanBeUpgraded);
        }

        void OnUpgradeButton()
        {
            // RefreshInfo runs before the upgrade fires, which stops any running count and shows
            // the card state the upgrade starts from.
            this.RefreshInfo();
            this.upgradeFishCardSignal.Fire(this.popupProperties.FishVO.CollectionCard);    
        }
    }
}

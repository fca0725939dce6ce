/*
 * Shows the result of a finished run and grants its rewards. SetProperties counts the catches,
 * picks the title, fills pooled rows, shows the XP and soft currency totals, sets up the bonus
 * item and the video offer, and schedules the bonus layer. The OK button, or a granted
 * double-reward product after a short shake, leads to GrantLevelRewards. That method pays out the
 * rewards, tracks the run, closes the popup, and then opens the unlock popup or restarts or closes
 * the spot. The doubleReward flag is shared between these steps and doubles the payout.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
namespace Briletec
{
    public class LevelSummaryPopupView : PopupView
    {
        public TextMeshProUGUI TitleText;
        public GameObject ResultList;

        public GameObject BonusLayer;
        
        public TextMeshProUGUI BonusItemCountText;
        public ItemIconWidget BonusItemIconWidget;
        
        public TextMeshProUGUI NoBonusText;

        public TextMeshProUGUI AmountXP;
        public TextMeshProUGUI AmountSC;
        
        public Button BonusItemInfoButton;
        public Button OkButton;
        public Button OkButtonCenter;
        public Button DoubleRewardButton;

        [Inject]
        EquipmentService equipmentService;
        [Inject]
        InitSpotSignal initSpotSignal;
        [Inject]
        GameplayModel gameplayModel;
        [Inject]
        CloseSpotSignal closeSpotSignal;
        [Inject]
        ProductService productService;
        [Inject]
        BuyProductSignal buyProductSignal;
        [Inject]
        ProductGrantedSignal productGrantedSignal;
        [Inject]
        PlayerService playerService;
        [Inject]
        TimedQuestObserverService timedQuestObserverService;
        [Inject]
        AchievementObserverService achievementObserverService;
        [Inject]
        TrackingService trackingService;
        [Inject]
        CheckShowRatingPopupSignal checkShowRatingPopupSignal;
        [Inject]
        TimedQuestService timedQuestService;
        [Inject]
        SpotService spotService;
        
        /// <summary>
        /// Looked up again in every SetProperties call; granted products are matched against its
        /// product id.
        /// </summary>
        ProductDefinition productDoubleReward;  

        LevelSummaryPopupProperties popupProperties;
        /// <summary>
        /// Reset in SetProperties and set to true only by a successful double-reward grant.
        /// </summary>
        bool doubleReward;
        bool wasPerfectRun;
        int caughtFish;
        float successRate; 

        private void Awake()
        {
            this.viewName = PopupNameEnum.LevelSummaryPopup.ToString();
            this.CloseOnTapOnBackground = false;

            this.OkButton.onClick.AddListener(OnOkButton);
            this.OkButtonCenter.onClick.AddListener(OnOkButton);
            this.DoubleRewardButton.onClick.AddListener(OnDoubleRewardButton);
            this.BonusItemInfoButton.onClick.AddListener(OnBonusItemInfoButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            this.popupProperties = (LevelSummaryPopupProperties)properties;

            this.productDoubleReward = this.productService.GetProductDefinitionById(ProductIds.LOCAL_PACKACGE_VIDEO_DOUBLE_LEVEL_REWARD);
            // This Listen pairs with the Unlisten in DisableView.
            this.productGrantedSignal.Listen(OnProductGranted);

            this.doubleReward = false;

            //
            // Info
            //
            
            var levelItems = this.gameplayModel.Level.FishLevelItems.OrderByDescending(f => f.WasCatchSuccessfull).ThenBy(f => f.FishVO.Rarity).ToList();
            // The list just above puts caught fish first and orders each group by rarity, so the
            // row order also sets the animation stagger.
            var allFish = levelItems.Count;
            this.caughtFish = levelItems.Count(f => f.WasCatchSuccessfull);
            // For example, 3 of 4 caught gives 0.75; this rate is tracked and also decides the
            // rating check.
            this.successRate = caughtFish / (float)allFish;
            // For example, 4 of 4 caught counts as perfect, which notifies the quest and
            // achievement observers and unlocks the bonus item.
            this.wasPerfectRun = this.caughtFish == allFish;
            
            if (wasPerfectRun)
            {
                timedQuestObserverService.OnPerfectRun();
                achievementObserverService.OnPerfectRun();
                this.TitleText.text = L10N.GetTextId("LevelSummaryPopup_Title_Perfect");
            }
            else
            {
                // A run with no catches gets the "nothing" title; any other imperfect run gets
                // "well done".
                this.TitleText.text = L10N.GetTextId(this.caughtFish == 0 ? "LevelSummaryPopup_Title_Nothing" : "LevelSummaryPopup_Title_WellDone");
            }

            // Rows from an earlier showing go back to the pool first, so rows don't pile up when
            // the popup is reused.
            objectPool.ReturnAllPooledClildren(this.ResultList);

            for (int levelIndex = 0; levelIndex < levelItems.Count; levelIndex++)
            {
                FishLevelItem fishLevelItem = levelItems[levelIndex];
                
                GameObject itemGameObject = this.objectPool.GetPooledObject("ui", "LevelSummaryItem");
                // Passing false keeps the row's local layout under the list instead of its world
                // position.
                itemGameObject.transform.SetParent(this.ResultList.transform, false);

                LevelSummaryItemView itemView = itemGameObject.GetComponent<LevelSummaryItemView>();

                // The daily-challenge fish ids are fetched again for each row.
                bool isCotd = this.timedQuestService.GetDailyChallangeFishIds().Contains(fishLevelItem.FishVO.Definition.Id);

                // The row's position in the sorted list becomes the stagger index.
                itemView.SetProperties(fishLevelItem, fishLevelItem.WasCatchSuccessfull, isCotd, levelIndex);
            }

            this.AmountXP.text = L10N.FormatNumber(this.gameplayModel.XpCounter);
            this.AmountSC.text = L10N.FormatNumber(this.gameplayModel.ScCounter);

            // Both the bonus layer and the no-bonus text start hidden; ShowBonusLayer later
            // reveals one of them.
            this.BonusLayer.SetActive(false);
            this.NoBonusText.gameObject.SetActive(false);
            this.BonusItemIconWidget.SetItem(this.equipmentService.GetEquipment(gameplayModel.BonusEquipmentId), true);
            this.BonusItemCountText.text = L10N.GetTextId("Common_Amount", gameplayModel.BonusEquipmentCount);
            // The colours are reset to white because a double-reward grant turns them green.
            this.BonusItemCountText.color = Color.white;

            this.AmountXP.color = Color.white;
            this.AmountSC.color = Color.white;

            UpdateVideoButton();

            // The delay grows with the catches; for example, 3 caught gives 3 * 0.2 + 0.5 = 1.1
            // seconds before ShowBonusLayer runs.
            DOTween.Sequence().AppendInterval(caughtFish * 0.2f + 0.5f).OnComplete(ShowBonusLayer);
        }

        protected override void DisableView()
        {
            this.productGrantedSignal.Unlisten(OnProductGranted);
        }

        void ShowBonusLayer()
        {
            // Tutorial players see neither the bonus layer nor the no-bonus text.
            if (!playerService.IsTutorialPlayer())
            {
                BonusLayer.SetActive(wasPerfectRun);
                NoBonusText.gameObject.SetActive(!wasPerfectRun);
            }
        }

        void UpdateVideoButton()
        {
            // The video offer needs the product to be available and at least one fish caught.
            bool showVideoOffer = this.productService.IsProductAvailable(productDoubleReward) && caughtFish > 0;

            if (this.playerService.IsTutorialPlayer())
            {
                showVideoOffer = false;
            }
            
            // With the offer, the side OK button sits beside the video button; without it, only
            // the centred OK button shows.
            this.DoubleRewardButton.gameObject.SetActive(showVideoOffer);
            this.OkButton.gameObject.SetActive(showVideoOffer);
            this.OkButtonCenter.gameObject.SetActive(!showVideoOffer);
        }

        void OnProductGranted(ProductGrantedSignal.Parameter parameter)
        {
            // Any other grant, or a failed one, only refreshes the buttons, for example hiding the
            // offer once the product is no longer available.
            if (parameter.Success && parameter.ProductDefinition.ProductId == productDoubleReward.ProductId)
            {
                // Both OK buttons are hidden, so the rewards come through the delayed
                // GrantLevelRewards call below.
                this.OkButton.gameObject.SetActive(false);
                this.OkButtonCenter.gameObject.SetActive(false);
                
                this.doubleReward = true;
                
                // The shown bonus count and soft currency are doubled, but the XP is not, and
                // GrantLevelRewards doesn't multiply XP either.
                this.BonusItemCountText.text = L10N.GetTextId("Common_Amount", gameplayModel.BonusEquipmentCount * 2);
                this.AmountSC.text = L10N.FormatNumber(gameplayModel.ScCounter * 2);
                this.BonusItemCountText.color = Color.green;
                this.AmountSC.color = Color.green;
                this.BonusItemCountText.transform.DOShakeRotation(1.2f, new Vector3(0, 0, 30), 10, 45, true);
                this.AmountSC.transform.DOShakeRotation(1.2f, new Vector3(0, 0, 30), 10, 45, true);
                
                // The grant runs after 1.2 seconds, when the shake ends.
                DOTween.Sequence().PrependInterval(1.2f).OnComplete(this.GrantLevelRewards);
            }
            else
            {
                UpdateVideoButton();
            }
        }

        void OnDoubleRewardButton()
        {
            // The button is hidden at once, so the product can't be requested again while the
            // purchase is pending.
            this.DoubleRewardButton.gameObject.SetActive(false);
            this.buyProductSignal.Fire(this.productDoubleReward);
        }

        void OnOkButton()
        {
            GrantLevelRewards();
        }

        void GrantLevelRewards()
        {
            SpotVO activeSpotVO = this.gameplayModel.ActiveSpotVO;

            int multiplier = doubleReward ? 2 : 1;

            //bonus item only when perfect
            if (this.wasPerfectRun && !this.playerService.IsTutorialPlayer())
            {
                // The perfect-run bonus is multiplied; for example, a bonus count of 2 with double
                // reward adds 4. The bonus id and count are then cleared.
                int bonusItemCount = this.gameplayModel.BonusEquipmentCount * multiplier;

                this.equipmentService.ChangeEquipmentAmount(this.gameplayModel.BonusEquipmentId, bonusItemCount);
                this.gameplayModel.BonusEquipmentId = 0;
                this.gameplayModel.BonusEquipmentCount = 0;
            }

            int xpReward = this.gameplayModel.XpCounter; 
            // The XP is read here and the counter is cleared, but the XP is granted only at the
            // end, after the next spot step.
            this.gameplayModel.XpCounter = 0;
            
            //gain SC
            if (this.doubleReward)
            {
                // Only a doubled reward gains ScCounter here, once. The tracking below reports
                // ScCounter times the multiplier; for example, 100 is reported as 200.
                this.gameplayModel.GainSCInSpot(activeSpotVO, this.gameplayModel.ScCounter);
            }

            this.trackingService.TrackRunEnd(activeSpotVO.Definition.Id, this.successRate, xpReward, this.gameplayModel.ScCounter * multiplier, doubleReward);

            //close
            Close();
            
            //show unlocks
            if (gameplayModel.UnlockedSpotThisRun > 0)
            {
                // A spot unlocked during the run takes priority: the unlock popup opens, the spot
                // is neither restarted nor closed here, and the rating check is skipped.
                SpotVO spotVO = this.spotService.GetSpot(gameplayModel.UnlockedSpotThisRun);
                this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.UnlockSpotPopup, new UnlockSpotPopupProperties(spotVO)));
            }
            else
            {
                //start new run
                if (this.popupProperties.RestartLevel)
                {
                    // RestartLevel chooses between starting a new run in the spot and closing the
                    // spot.
                    initSpotSignal.Fire();
                }
                else
                {
                    closeSpotSignal.Fire();
                }

                //show rating popup
                if (this.successRate > 0.5f)
                {
                    // The rate must be above one half; for example, 2 of 4 gives 0.5, which
                    // doesn't trigger the rating check.
                    this.checkShowRatingPopupSignal.Fire();
                }
            }
            
            //grant xp after new level is opened
            this.gameplayModel.GainXPInSpot(xpReward, activeSpotVO);
        }

        void OnBonusItemInfoButton()
        {
            this.soundService.PlaySfx(SoundId.UI_Generic);
            // Opens the consumables info for the current bonus item.
            this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ConsumablesInfoPopup, new ConsumablesInfoPopupPropoerties(this.equipmentService.GetEquipment(gameplayModel.BonusEquipmentId))));
        }
    }
}

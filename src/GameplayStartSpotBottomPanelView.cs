/*
 * Bottom panel shown before play starts at a spot, with a start button, the spot quest button and
 * a bait selection widget. Awake wires the start button to the cast mini game signal. EnableView
 * rebinds the widget and the quest button to the active spot.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class GameplayStartSpotBottomPanelView : PanelView
    {
        public Button StartButton;
        public SpotQuestButton SpotQuestButton;
        public ConsumableSelectionWidget ConsumableSelectionWidget;

        [Inject] GameplayModel gameplayModel;
        [Inject] PlayerService playerService;
        [Inject] EquipmentService equipmentService;
        [Inject] StartCastMiniGameSignal startCastMiniGameSignal;
        [Inject] StartCatchModeSignal startCatchModeSignal;
        [Inject] FishService fishService;

        private void Awake()
        {
            viewName = PanelNameEnum.GameplayStartSpotBottomPanel.ToString();

            StartButton.onClick.AddListener(startCastMiniGameSignal.Fire);
        }

        /// <summary>
        /// Builds a fixed fish for the active spot with IsAlwaysWin set and fires catch mode
        /// directly, without going through the cast mini game.
        /// </summary>
        private void DebugCatchMode()
        {
            Debug.Log("Catch");
            FishLevelItem fish = new FishLevelItem
            {
                FishVO = fishService.GetFish(1002),
                FishSizeCategory = FishSizeCategoryEnum.C,
                Size = 333,
                SpotId = gameplayModel.ActiveSpotVO.Definition.Id,
                IsAlwaysWin = true
            };

            startCatchModeSignal.Fire(fish);
        }

        public override void EnableView()
        {
            // The bait choices come from the equipment set for the active spot's environment
            // category.
            EquipmentSetVO equipmentSetVO = equipmentService.GetEquipmentSetForEnvironment(gameplayModel.ActiveSpotVO.Definition.EnvironmentCategory);
            this.ConsumableSelectionWidget.SetProperties(equipmentSetVO, EquipmentTypeEnum.BAIT);
            // The widget is still filled when hidden; it only becomes visible from the bait level
            // on.
            this.ConsumableSelectionWidget.gameObject.SetActive(playerService.IsAtLeastLevel(LevelRestrictions.MinLevelBaitUse));
            
            int spotId = gameplayModel.ActiveSpotVO.Definition.Id;

            // Spot ids up to 104 show the hint arrow: for example, 103 shows it and 105 does not.
            this.SpotQuestButton.ShowHintArrow = spotId <= 104;
            this.SpotQuestButton.SpotId = spotId;
        }
    }
}

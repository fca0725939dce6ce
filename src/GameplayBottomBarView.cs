/*
 * Bottom bar during play at a spot, showing the spot quest button and the dynamite and sonar
 * boosters. EnableView rebinds them to the active spot and the current boosters each time the bar
 * is shown, and the back button opens the pause spot popup.
 */
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class GameplayBottomBarView : PanelView
    {
        public Button BackButton;
        public SpotQuestButton SpotQuestButton;
        public BoosterElementView DynamiteBoosterView;
        public BoosterElementView SonarBoosterView;

        [Inject] GameplayModel gameplayModel;
        [Inject] BoosterService boosterService;

        private void Awake()
        {
            viewName = PanelNameEnum.GameplayBottomBar.ToString();

            BackButton.onClick.AddListener(OnBackButton);
        }

        public override void EnableView()
        {
            this.SpotQuestButton.SpotId = gameplayModel.ActiveSpotVO.Definition.Id;
            this.DynamiteBoosterView.SetProperties(boosterService.GetBooster(BoosterType.DYNAMITE));
            this.SonarBoosterView.SetProperties(boosterService.GetBooster(BoosterType.SONAR));
        }

        private void OnBackButton()
        {
            openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.PauseSpotPopup));
        }
    }
}

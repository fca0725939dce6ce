/*
 * Main top bar showing the player's level, XP and XP progress, with buttons into settings and the
 * profile popup. While enabled, player updates redraw the info. The avatar, achievements and
 * ranking all open the same profile popup and differ only in the start screen they pass in.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class TopBarView : PanelView, IPointerClickHandler
    {
        public OwnAvatarImage OwnAvatarImage;
        public TextMeshProUGUI PlayerLevelText;
        public TextMeshProUGUI PlayerXpText;
        public Slider XpProgressBar;
        public Button SettingsButton;
        public Button AchievementsButton;
        public Button RankingButton;

        [Inject] PlayerService playerService;
        [Inject] PlayerUpdatedSignal playerUpdatedSignal;

        private void Awake()
        {
            viewName = PanelNameEnum.TopBar.ToString();
            SettingsButton.onClick.AddListener(OnSettingsButton);
            AchievementsButton.onClick.AddListener(OnAchievementsButton);
            RankingButton.onClick.AddListener(OnRankingButton);
        }

        public override void EnableView()
        {
            playerUpdatedSignal.Listen(UpdatePlayerInfo);
            UpdatePlayerInfo();
        }

        protected override void DisableView()
        {
            playerUpdatedSignal.Unlisten(UpdatePlayerInfo);
        }

        private void UpdatePlayerInfo()
        {
            PlayerLevelText.text = L10N.FormatNumber(playerService.PlayerLevel);
            PlayerXpText.text = L10N.FormatNumber(playerService.Xp);
            // The bar spans only the current level: with 100 XP needed for this level, 250 for the
            // next and 175 current, it fills halfway.
            XpProgressBar.minValue = playerService.XpForThisLevel;
            XpProgressBar.maxValue = playerService.XpForNextLevel;
            XpProgressBar.value = playerService.Xp;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only clicks whose press landed on the avatar object itself open the profile; presses
            // elsewhere in the bar are ignored.
            if (eventData.rawPointerPress == OwnAvatarImage.gameObject)
            {
                soundService.PlaySfx(SoundId.UI_Generic);
                openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.PopupScreen, new PopupScreenProperties(PopupNameEnum.PlayerProfilePopup, new PlayerProfilePopupProperties(PlayerProfilePopupProperties.StartScreenEnum.Profile))));
            }
        }

        /// <summary>
        /// Settings opens as a popup through openPopupSignal, while the profile entries open the
        /// popup screen through openScreenSignal.
        /// </summary>
        private void OnSettingsButton()
        {
            openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.SettingsPopup));
        }
        
        private void OnAchievementsButton()
        {
            openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.PopupScreen, new PopupScreenProperties(PopupNameEnum.PlayerProfilePopup, new PlayerProfilePopupProperties(PlayerProfilePopupProperties.StartScreenEnum.Achivements))));
        }
        private void OnRankingButton()
        {
            openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.PopupScreen, new PopupScreenProperties(PopupNameEnum.PlayerProfilePopup, new PlayerProfilePopupProperties(PlayerProfilePopupProperties.StartScreenEnum.Ranking))));
        }
    }
}

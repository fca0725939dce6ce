/*
 * The buttons are wired once in Awake. Three icons mirror state held elsewhere: music and sfx mute
 * come from soundService, and the notification switch comes from localNotificationService.
 * RefreshView rewrites all three. It runs when the view is enabled, after each sound toggle and
 * whenever the notification service raises its status event. That event is subscribed in
 * EnableView and unsubscribed in DisableView, so each enable must be paired with a disable, or the
 * handler would be added twice. The other buttons open further popups on top of this one or call
 * social service pages.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Sound and notification switches, links to the other option popups and the social pages.
    /// The Google Play button in the prefab works on its own.
    /// </summary>
    public class SettingsPopupView : PopupView
    {
        public Button CloseButton;
        public Button MusicButton;
        /// <summary>
        /// An active icon means the sound is muted, and NotificationsOffIcon means notifications
        /// are off.
        /// </summary>
        public GameObject MusicMutedIcon;
        public Button SfxButton;
        public GameObject SfxMutedIcon;
        public Button NotificationsButton;
        public GameObject NotificationsOffIcon;
        public Button LanguageButton;
        public Button CreditsButton;
        public Button FeedbackButton;
        public Button FacebookButton;
        public Button TwitterButton;
        public Button SupportButton;
        public Button PrivacyButton;
        public Button TermsButton;

        [Inject] private ILocalNotificationService localNotificationService;
        [Inject] private SocialService socialService;

        private void Awake()
        {
            viewName = PopupNameEnum.SettingsPopup.ToString();

            CloseButton.onClick.AddListener(Close);
            MusicButton.onClick.AddListener(OnMusicButton);
            SfxButton.onClick.AddListener(OnSfxButton);
            NotificationsButton.onClick.AddListener(OnNotificationsButton);
            // These open another popup through the signal without closing the settings popup.
            LanguageButton.onClick.AddListener(() => OpenPopup(PopupNameEnum.ChangeLanguagePopup));
            CreditsButton.onClick.AddListener(() => OpenPopup(PopupNameEnum.CreditsPopup));
            FeedbackButton.onClick.AddListener(() => OpenPopup(PopupNameEnum.FeedbackPopup));
            // socialService is read here, so it must already be injected when Awake runs.
            FacebookButton.onClick.AddListener(socialService.OpenFacebookPage);
            TwitterButton.onClick.AddListener(socialService.OpenTwitterPage);
            SupportButton.onClick.AddListener(socialService.OpenSupport);
            PrivacyButton.onClick.AddListener(socialService.OpenPrivacyStatement);
            TermsButton.onClick.AddListener(socialService.OpenTerms);
        }

        public override void EnableView()
        {
            localNotificationService.NotificationEnableStatusChanged += OnNotificationEnableStatusChanged;
            // The subscription comes first, so a status change after this refresh still updates
            // the icon.
            RefreshView();
        }

        protected override void DisableView()
        {
            localNotificationService.NotificationEnableStatusChanged -= OnNotificationEnableStatusChanged;
        }

        private void RefreshView()
        {
            // soundService is not declared in this class; it comes from PopupView.
            MusicMutedIcon.SetActive(soundService.IsMusicMute);
            SfxMutedIcon.SetActive(soundService.IsSfxMute);
            // Negated because the icon shows the off state. When NotificationsEnabled is true, the
            // icon is hidden.
            NotificationsOffIcon.SetActive(!localNotificationService.NotificationsEnabled);
        }

        private void OnNotificationEnableStatusChanged(bool enabled)
        {
            // The passed value is ignored; RefreshView rereads the service.
            RefreshView();
        }

        private void OnMusicButton()
        {
            soundService.ToggleMuteMusic();
            RefreshView();
        }

        private void OnSfxButton()
        {
            soundService.ToggleMuteSfx();
            RefreshView();
        }

        private void OnNotificationsButton()
        {
            // No refresh here. The icon changes only when the service raises
            // NotificationEnableStatusChanged.
            localNotificationService.ToggleLocalNotifications();
        }

        private void OpenPopup(PopupNameEnum popupName)
        {
            openPopupSignal.Fire(new OpenPopupSignal.Parameter(popupName));
        }
    }
}

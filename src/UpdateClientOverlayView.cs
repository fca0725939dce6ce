/*
 * Overlay asking the player to update the client, with a store button, a support button and a
 * version line. Awake wires both buttons and writes the version text once, so the text is not
 * refreshed later.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class UpdateClientOverlayView : OverlayView
    {
        public Button GoToStoreButton;
        public Button SupportButton;
        public TextMeshProUGUI VersionText;
        [Inject] SocialService socialService;
        [Inject] CustomIdService customIdService;

        private void Awake()
        {
            viewName = OverlayNameEnum.UpdateClientOverlay.ToString();

            this.GoToStoreButton.onClick.AddListener(GoToStore);
            this.SupportButton.onClick.AddListener(ContactMailSupport);

            RefreshText();
        }

        private void RefreshText()
        {
            // The text is "v", the application version, a space, then the custom id, which is the
            // same id ContactMailSupport passes on.
            this.VersionText.text = "v" + Application.version + " " + customIdService.CustomId;
        }

        public void GoToStore()
        {
            socialService.OpenStorePage();
        }

        public void ContactMailSupport()
        {
            socialService.ContactMailSupport(customIdService.CustomId);
        }
    }
}

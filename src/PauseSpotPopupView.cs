using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Opened by the gameplay back button: continue the run, or give it up like the level end
    /// popup does.
    /// </summary>
    public class PauseSpotPopupView : PopupView
    {
        public Button ContinueButton;
        public Button GiveUpButton;

        [Inject] private GiveUpSpotSignal giveUpSpotSignal;

        private void Awake()
        {
            viewName = PopupNameEnum.PauseSpotPopup.ToString();

            ContinueButton.onClick.AddListener(Close);
            GiveUpButton.onClick.AddListener(OnGiveUpButton);
        }

        private void OnGiveUpButton()
        {
            Close();

            giveUpSpotSignal.Fire(new GiveUpSpotSignal.Parameter(true));
        }
    }
}

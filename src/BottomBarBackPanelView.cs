/*
 * Bottom bar panel with only a back button, which fires the shared back signal directly on click.
 */
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class BottomBarBackPanelView : PanelView
    {
        public Button BackButton;

        [Inject] private BackButtonSignal backButtonSignal;

        private void Awake()
        {
            viewName = PanelNameEnum.BottomBarBackPanel.ToString();

            this.BackButton.onClick.AddListener(backButtonSignal.Fire);
        }
    }
}

/*
 * A static credits popup: Awake registers its name and wires the close button, and SetProperties
 * ignores whatever properties it is given.
 */
namespace Briletec
{
    using TMPro;
    using UnityEngine.UI;

    public class CreditsPopupView : PopupView
    {
        public Button CloseButton;

        private void Awake()
        {
            viewName = PopupNameEnum.CreditsPopup.ToString();
            CloseButton.onClick.AddListener(this.Close);
        }

        public override void SetProperties(IPopupProperties properties)
        {
        }
    }
}

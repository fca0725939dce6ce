/*
 * Shows a yes/no question whose texts and callbacks come from AlertQuestionPopupProperties. The
 * yes button only invokes the yes action and does not call Close itself. The no and close buttons
 * both go through Close, which runs the base close and then the no action. Any other path that
 * calls Close also triggers the no action.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class AlertQuestionPopupProperties : IPopupProperties
    {
        public readonly string		Title;						
		public readonly string		Copy;	
		public readonly Action		YesButtonAction;	
		public readonly Action		NoButtonAction;	
		public readonly string		YesButtonText;
		public readonly string		NoButtonText;						

		public AlertQuestionPopupProperties(string title, string copy, Action yesButtonAction = null, Action noButtonAction = null, string yesButtonText = null, string noButtonText = null) {
			Title	= title;
			Copy 	= copy;
			YesButtonAction = yesButtonAction;
			NoButtonAction = noButtonAction;
			YesButtonText = yesButtonText;
			NoButtonText = noButtonText;
		}
    }

    public class AlertQuestionPopupView : PopupView
    {
		public Button YesButton;
		public Button NoButton;
		public Button CloseButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI CopyText;
        public TextMeshProUGUI YesButtonText;
        public TextMeshProUGUI NoButtonText;

        private AlertQuestionPopupProperties popupProperties;
        
        private void Awake()
        {
            viewName = PopupNameEnum.AlertQuestionPopup.ToString();
            YesButton.onClick.AddListener(OnYesButton);
			NoButton.onClick.AddListener(OnNoButton);
			// The close button counts as a no answer, so dismissing the popup this way still
			// reports a choice.
			CloseButton.onClick.AddListener(OnNoButton);
        }

		private void OnYesButton()
		{
			popupProperties.YesButtonAction.NullSafeInvoke();
		}

		private void OnNoButton()
		{
			Close();
		}

        public override void SetProperties(IPopupProperties properties)
        {
            popupProperties = (AlertQuestionPopupProperties)properties;
            TitleText.text = popupProperties.Title;
            CopyText.text = popupProperties.Copy;
			// Missing labels fall back to the shared localized yes and no texts.
			YesButtonText.text = popupProperties.YesButtonText ?? L10N.GetTextId("Common_Yes");
			NoButtonText.text = popupProperties.NoButtonText ?? L10N.GetTextId("Common_No");
        }

		public override void Close()
		{
			base.Close();

			// This runs on every call to Close, not only from the no button.
			popupProperties.NoButtonAction.NullSafeInvoke();
		}
    }
}

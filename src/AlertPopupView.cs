/*
 * Shows a one-button alert. SetProperties fills the title, body and button label from
 * AlertPopupProperties. Both the close and OK buttons route to Close, which runs the base close
 * and then the optional OK action, so the caller's callback fires whichever button dismisses the
 * alert.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class AlertPopupProperties : IPopupProperties
    {
        public readonly string		Title;						
		public readonly string		Copy;	
		public readonly Action		OkButtonAction;	
		public readonly string		OkButtonText;						

		public AlertPopupProperties(string title, string copy, Action okButtonAction = null, string okButtonText = null) {
			Title	= title;
			Copy 	= copy;
			OkButtonAction = okButtonAction;
			OkButtonText = okButtonText;
		}
    }

    public class AlertPopupView : PopupView
    {
        public Button CloseButton;
        public Button OkButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI CopyText;
        public TextMeshProUGUI OkButtonText;

        private AlertPopupProperties popupProperties;
        
        private void Awake()
        {
            viewName = PopupNameEnum.AlertPopup.ToString();
            CloseButton.onClick.AddListener(Close);
			OkButton.onClick.AddListener(Close);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            popupProperties = (AlertPopupProperties)properties;
            TitleText.text = popupProperties.Title;
            CopyText.text = popupProperties.Copy;
			// Callers that pass no label get the shared localized OK text.
			OkButtonText.text = popupProperties.OkButtonText ?? L10N.GetTextId("Common_Ok");
        }

		public override void Close()
		{
			base.Close();

			// Runs after base.Close. SetProperties must have run first, or popupProperties is null
			// here.
			popupProperties.OkButtonAction.NullSafeInvoke();
		}
    }
}

/*
 * Lists each language in L10N.AvailableLanguages as a pooled LanguageListItem under LanguageList,
 * built once in Awake. SetProperties only reports the screen opening to tracking, so the items are
 * not rebuilt each time the popup opens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Briletec
{
	public class ChangeLanguagePopupView : PopupView 
	{	
		public Button CloseButton;
		public GameObject LanguageList;
		[Inject] private TrackingService trackingService;

		private void Awake()
		{
			viewName = PopupNameEnum.ChangeLanguagePopup.ToString();
			
			CloseButton.onClick.AddListener(Close);
			
			foreach (var language in L10N.AvailableLanguages)
			{
				GameObject go = objectPool.GetPooledObject("ui", "LanguageListItem");
				go.transform.SetParent(LanguageList.transform, false);
				LanguageListItemView languageListItem = go.GetComponent<LanguageListItemView>();
				languageListItem.SetProperties(language);
			}
		}

		public override void SetProperties(IPopupProperties properties)
		{
			trackingService.TrackOpenScreen(viewName);
		}
	}
}

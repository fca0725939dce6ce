/*
 * One row of the language list. SetProperties stores the language code, shows its name, and picks
 * a green button sprite for the current language and a blue one for the others. Tapping another
 * language asks for confirmation and, on yes, changes the language and restarts the application.
 * Tapping the current language does nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
	public class LanguageListItemView : UIView
	{
		public Image ButtonImage;
		public Button SelectButton;
		public TextMeshProUGUI LanguageText;
		
		private string language;
		
		private void Awake()
		{
			SelectButton.onClick.AddListener(OnSelectLanguage);
		}

		private void OnSelectLanguage()
		{
			if (language != L10N.CurrentLanguage)
			{
				openPopupSignal.Fire(new OpenPopupSignal.Parameter(
					PopupNameEnum.AlertQuestionPopup, 
					new AlertQuestionPopupProperties(
						L10N.GetTextId("Common_Attention"),
						L10N.GetTextId("ChangeLanguagePopup_ChangeLanguage", L10N.GetLanguageName(language)),
						ChangeLangauge)));
			}
		}

		private void ChangeLangauge()
		{
			applicationService.ChangeLanguageAndRestart(language);
		}

		public void SetProperties(string language)
		{
			this.language = language;
			LanguageText.text = L10N.GetLanguageName(language);
			ButtonImage.sprite = iconFactory.CreateGenericIcon(language == L10N.CurrentLanguage ? "Button_Square_Green" : "Button_Square_Blue");
		}
	}
}

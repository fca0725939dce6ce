/*
 * Loads the localisation XML from the asset bundle, picks a language and hands its texts to L10N.
 * The choice falls from the saved preference to the device language to English, and each is
 * accepted only if the XML has a set for it. The chosen name is saved for the next start.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Briletec.Definition;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class InitLocaStep : AStep
	{
		private const string SavedLanguageKey = "SavedLanguage";

		[Inject]
		private AssetBundleService assetBundleService;
		[Inject]
		private TrackingService trackingService;

		protected override void Execute()
		{
			LocalizationDefinition localizations = ParseXml<LocalizationDefinition>("Loca");

			// Available Languages
			L10N.AvailableLanguages = new List<string>();
			foreach (LocalizationSet localizationSet in localizations.LocalizationSet)
			{
				L10N.AvailableLanguages.Add(localizationSet.Language);
			}

			// Get SelectedLanguage
			string selectedLanguage = null;

			// use custom language if it is valid
			string savedLanguage = PlayerPrefs.GetString(SavedLanguageKey, null);
			if (savedLanguage != null)
			{
				Debug.Log("savedLanguage " + savedLanguage);
				// For example, a saved French that is missing from the XML is ignored, and the
				// device language is tried next.
				if (L10N.AvailableLanguages.Contains(savedLanguage))
				{
					selectedLanguage = savedLanguage;
				}
			}

			// use systemLanguage as selectedLanguage
			if (selectedLanguage == null)
			{
				// SystemLanguage enum names such as English or German are compared, so the
				// Language values of the sets must use the same spelling.
				string systemLanguage = Application.systemLanguage.ToString();
				if (L10N.AvailableLanguages.Contains(systemLanguage))
				{
					selectedLanguage = systemLanguage;
				}
			}

			// else use default language
			if (selectedLanguage == null)
			{
				selectedLanguage = defaultLanguage;
			}

			// Get Translations
			LocalizationSet set = localizations.LocalizationSet.Find((LocalizationSet l) => l.Language == selectedLanguage);
			Dictionary<string, string> locaDictionary = new Dictionary<string, string>();
			// Only when no set matches, English included, is an empty dictionary installed under
			// Unknown and the saved preference removed.
			if (set != null)
			{
				foreach (TextId item in set.TextIds.TextId)
				{
					// A key that is repeated in the XML keeps its last value.
					locaDictionary[item.Key] = item.Value;
				}

				L10N.SetLanguage(set.Language, locaDictionary);

				PlayerPrefs.SetString(SavedLanguageKey, selectedLanguage);
			}
			else
			{
				//display keys
				L10N.SetLanguage(SystemLanguage.Unknown.ToString(), locaDictionary);
				PlayerPrefs.DeleteKey(SavedLanguageKey);
			}

			trackingService.TrackAppLoading(AppLoadingStep.AssetLoadingLocaComplete);
		}

		private T ParseXml<T>(string fileName)
		{
			TextAsset textAsset = assetBundleService.LoadAsset<TextAsset>("localisation", fileName);
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			return (T)serializer.Deserialize(new StringReader(textAsset.text));
		}

		private static string defaultLanguage = SystemLanguage.English.ToString();
	}
}

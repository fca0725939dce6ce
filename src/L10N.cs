/*
 * Holds the active language as static state: SetLanguage stores a language name and its
 * key-to-text table and derives a CultureInfo from the name. GetTextId and HasTextId read that
 * table, and FormatNumber uses the culture, so SetLanguage has to run before any of them. The
 * remaining methods build language display names and countdown strings without touching that
 * state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
    public class L10N
    {
        public const string PP_LANGUAGE = "SavedLanguage";
        private static string currentLanguage;
        private static CultureInfo currentCultureInfo;
        private static Dictionary<string, string> textIdDictionary;

        public L10N()
        {
        }

        public static string CurrentLanguage
        {
            get { return currentLanguage; } 
        }

        public static CultureInfo CurrentCultureInfo
        {
            get { return currentCultureInfo; } 
        }
        
        public static List<string> AvailableLanguages { get; set; }

        /// <summary>
        /// languageCode must be a SystemLanguage member name such as "German", because
        /// RefreshCulture parses it with Enum.Parse, which throws on other names.
        /// </summary>
        public static void SetLanguage(string languageCode, Dictionary<string, string> textIds)
        {
            currentLanguage = languageCode;
            textIdDictionary = textIds;
            RefreshCulture();
        }

        private static void RefreshCulture()
        {
            SystemLanguage language =
                (SystemLanguage) Enum.Parse(typeof(SystemLanguage), currentLanguage);

            // Only five languages map to their own culture; any other member, Portuguese included,
            // falls back to en-US number formatting.
            switch (language)
            {
                case SystemLanguage.English:
                    currentCultureInfo = new CultureInfo("en-US");
                    break;
                    
                case SystemLanguage.German:
                    currentCultureInfo = new CultureInfo("de-DE");
                    break;

                case SystemLanguage.Italian:
                    currentCultureInfo = new CultureInfo("it-IT");
                    break;

                    
                case SystemLanguage.Spanish:
                    currentCultureInfo = new CultureInfo("es-ES");
                    break;

                case SystemLanguage.French:
                    currentCultureInfo = new CultureInfo("fr-FR");
                    break;

                default:
                    currentCultureInfo = new CultureInfo("en-US");
                    break;
            }
        }

        private static CultureInfo GetCultureDefualt(SystemLanguage language)
        {
            return CultureInfo.GetCultures(CultureTypes.AllCultures).Where(x => x.EnglishName == language.GetType().GetEnumName(language)).FirstOrDefault();
        }

        public static bool HasTextId(string textId)
        {
            return textIdDictionary.ContainsKey(textId);
        }
        
        public static string GetTextId( string textId, params object[] args )
        {
            string retVal;
            // A missing key and an empty text both leave the key itself as the format string, so
            // untranslated ids show up as their key.
            textIdDictionary.TryGetValue(textId, out retVal);
            if(string.IsNullOrEmpty(retVal))
            {
                retVal = textId;
            }

            try
            {
                // A null args array returns the text unformatted. Called with no arguments, args
                // is an empty array and string.Format still runs: a text containing {0} then
                // throws FormatException and the catch returns the bare key instead.
                return args == null ? retVal : string.Format(retVal, args);
            }
            catch (Exception e)
            {
                return textId;
            }
        }

        public static string FormatNumber(int value)
        {
            // n0 groups thousands with the culture's separator and shows no decimals: 1234 gives
            // "1,234" in en-US and "1.234" in de-DE.
            return string.Format(CurrentCultureInfo, "{0:n0}", value);
        }

        public static string FormatNumber(float value)
        {
            // n1 always shows one decimal place: 2.5 gives "2.5" in en-US and "2,5" in de-DE.
            return string.Format(CurrentCultureInfo, "{0:n1}", value);
        }

        public static string FormatNumber(float value, bool shortenIfPossible)
        {
            if (!shortenIfPossible)
            {
                return FormatNumber(value);
            }
            
            // A value with no fractional part drops the decimal: 3.0 gives "3", while 3.5 still
            // goes through the one-decimal format as "3.5".
            return value - (int) value == 0 ? string.Format(CurrentCultureInfo, "{0:n0}", value) : FormatNumber(value);
        }
        
        /// <summary>
        /// Maps an English language name to its own spelling for display; unknown names give "???".
        /// </summary>
        public static string GetLanguageName(string language)
        {
            switch (language)
            {
                case "English":
                    return "English";
                case "German":
                    return "Deutsch";
                case "French":
                    return "Français";
                case "Italian":
                    return "Italiano";
                case "Spanish":
                    return "Español";
                case "Portuguese":
                    return "Português";

                default:
                    return "???";
            }
        }
        
        public static string GetTimeLeftStringFull(TimeSpan timeSpan)
        {
            string timeLeft;
      
            // Days switch to four fields, hours to three, otherwise minutes and seconds only: 1
            // day 2 h 3 min 4 s gives "01:02:03:04", and 75 seconds gives "01:15".
            if (timeSpan.Days > 0)
            {
                timeLeft = String.Format("{0:00}:{1:00}:{2:00}:{3:00}", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else if (timeSpan.Hours > 0)
            {
                timeLeft = String.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else
            {
                timeLeft = String.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            }

            return timeLeft;
        }
        
        public static string GetTimeLeftStringCompact(TimeSpan timeSpan)
        {
            string timeLeft;
        
            if (timeSpan.Days > 0)
            {
            // Two fields from the largest non-zero unit, with the smaller one zero-padded: 1 day 5
            // h gives "1d:05h", and 90 seconds gives "1m:30s".
            timeLeft = String.Format("{0:0}d:{1:00}h", timeSpan.Days, timeSpan.Hours);
            }
            else if (timeSpan.Hours > 0)
            {
            timeLeft = String.Format("{0:0}h:{1:00}m", timeSpan.Hours, timeSpan.Minutes);
            }
            else
            {
            timeLeft = String.Format("{0:0}m:{1:00}s", timeSpan.Minutes, timeSpan.Seconds);
            }

            return timeLeft;
        }
    }
}

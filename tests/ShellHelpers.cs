using System;
using System.IO;
using Briletec;
using Newtonsoft.Json.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// What the startup, account and navigation tests share: a returning player's data folder,
    /// a click, the open view of a type and the local save file.
    /// </summary>
    internal static class ShellHelpers
    {
        public const string SaveFileName = "Briletec_mainstate_YOUR_TITLE_ID.sav";

        /// <summary>
        /// A new data folder holding a save in which every lesson is done, so no lesson holds the
        /// map or stops the savers; extra is merged into the save's JSON.
        /// </summary>
        public static string ReturningPlayerData(string extra = null)
        {
            var save = JObject.Parse("{\"LessonServicePO\":{\"CompletedLessons\":[1,2,3,4,5,6,7,8,9,10,11]}}");
            if (extra != null)
            {
                save.Merge(JObject.Parse(extra));
            }
            var path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(path, SaveFileName), save.ToString());
            return path;
        }

        public static void StartReturningPlayer(string extra = null)
        {
            GameRunner.StartToMap(ReturningPlayerData(extra));
        }

        public static void Click(Button button)
        {
            button.OnPointerClick(new PointerEventData(null));
            GameRunner.RunFrames(3);
        }

        /// <summary>
        /// The active view of that type, or null.
        /// </summary>
        public static T Open<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public static JObject SaveFile()
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(GameRunner.DataPath, SaveFileName)));
        }
    }
}

using System;
using System.IO;
using System.Linq;
using Briletec;
using Briletec.Persistence;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the host does, in a fresh persistentDataPath, and runs its frames; gives
    /// the tests the running container's services and the game's log.
    /// </summary>
    public static class GameRunner
    {
        /// <summary>
        /// The save file of the title the game plays (PlayFabSettings.TitleId), as the game names it.
        /// </summary>
        public const string SaveFileName = "Briletec_" + TitleSaveName + ".sav";

        private const string TitleSaveName = "mainstate_YOUR_TITLE_ID";

        private static StringWriter log;

        /// <summary>
        /// The persistentDataPath of the running game (save file, PlayerPrefs, PlayFab stand-in).
        /// </summary>
        public static string DataPath { get; private set; }

        /// <summary>
        /// Everything the game logged since the last Start.
        /// </summary>
        public static string Log => log.ToString();

        public static DiContainer Container => UnityEngine.Object.FindObjectOfType<SceneContext>().Container;

        public static T Resolve<T>() => Container.Resolve<T>();

        /// <summary>
        /// A new game in a new, empty data folder; dataPath restarts it on the data a former run
        /// left there.
        /// </summary>
        public static void Start(string dataPath = null)
        {
            DataPath = dataPath ?? NewDataPath();
            log = new StringWriter();
            Console.SetOut(log);
            Engine.Reset(DataPath);
            Host.Program.BuildScene();
        }

        /// <summary>
        /// Starts the game and runs it until startup has finished with the map open.
        /// </summary>
        public static void StartToMap(string dataPath = null)
        {
            Start(dataPath);
            RunUntil(IsMapOpen, 3000, "the map after startup");
        }

        /// <summary>
        /// Starts the game on a local save in which every lesson is done, filled further by the
        /// test, and runs it to the map; onDevice runs once the game is built, before its first frame.
        /// </summary>
        public static void StartWithSave(Action<BriletecSaveGame> fill = null, Action onDevice = null, bool titleName = false)
        {
            Start(SaveData(fill, titleName));
            onDevice?.Invoke();
            RunUntil(IsMapOpen, 3000, "the map after startup");
        }

        /// <summary>
        /// A new data folder holding a local save in which every lesson is done, so no lesson holds
        /// the map or stops the savers, filled further by the test; the save has the name of the
        /// saves from before they were kept per title (SavegameConstants.GetLegacySavegameName),
        /// or with titleName the title's own (SaveFileName).
        /// </summary>
        public static string SaveData(Action<BriletecSaveGame> fill = null, bool titleName = false)
        {
            var dataPath = NewDataPath();
            Engine.Reset(dataPath);
            var save = new BriletecSaveGame(null);
            CompleteLessons(save);
            fill?.Invoke(save);
            new SaveFileService().SaveGame(save, titleName ? TitleSaveName : SavegameConstants.GetLegacySavegameName());
            return dataPath;
        }

        /// <summary>
        /// A new game started to the map and restarted on its save, changed to every lesson done,
        /// the given XP and what more changes.
        /// </summary>
        public static void StartAfterTutorial(int xp, Action<BriletecSaveGame> more = null)
        {
            StartToMap();
            RestartOnSave(save =>
            {
                CompleteLessons(save);
                save.PlayerServicePO = save.PlayerServicePO ?? new PlayerServicePO();
                save.PlayerServicePO.Xp = xp;
                more?.Invoke(save);
            });
        }

        public static bool IsMapOpen()
        {
            var screen = Resolve<Briletec.UIModel>().ActiveScreen;
            return screen != null && screen.ViewName == "MapScreen" && screen.isActiveAndEnabled
                && GameObject.FindWithTag("LoadingScreen") == null && Log.Contains("Startup successful");
        }

        /// <summary>
        /// Runs frames until the condition holds; fails naming what it waited for, with the log's end.
        /// </summary>
        public static void RunUntil(Func<bool> condition, int maxFrames, string waitingFor)
        {
            for (var frame = 0; !condition(); frame++)
            {
                if (frame == maxFrames)
                {
                    var text = Log;
                    Assert.Fail("No " + waitingFor + " after " + maxFrames + " frames. Log:\n" + text.Substring(Math.Max(0, text.Length - 4000)));
                }
                Engine.Frame();
            }
        }

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>
        /// Runs frames for the given unscaled game time (the game sets its own frame rate).
        /// </summary>
        public static void RunSeconds(float seconds)
        {
            var end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end)
            {
                Engine.Frame();
            }
        }

        /// <summary>
        /// Restarts on the running game's own save, changed first to a later state as the game
        /// would have saved it (finished lessons, a higher level ...).
        /// </summary>
        public static void RestartOnSave(Action<Briletec.BriletecSaveGame> change)
        {
            var save = Resolve<Briletec.SaveGameModel>().ActiveSaveGame;
            change(save);
            Resolve<Briletec.SaveFileService>().SaveGame(save, Briletec.SavegameConstants.GetTitleSavegameName());
            StartToMap(DataPath);
        }

        /// <summary>
        /// The running game's save file of the title.
        /// </summary>
        public static JObject SaveFile()
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(DataPath, SaveFileName)));
        }

        /// <summary>
        /// Marks every lesson (LessonType 1 to 11) completed in the save.
        /// </summary>
        private static void CompleteLessons(BriletecSaveGame save)
        {
            save.LessonServicePO = new LessonServicePO { CompletedLessons = Enumerable.Range(1, 11).ToList() };
        }

        private static string NewDataPath()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"))).FullName;
        }
    }
}

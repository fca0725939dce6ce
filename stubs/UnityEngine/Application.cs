// Stand-in for Unity's Application, Screen, SystemInfo and QualitySettings (UnityEngine), for running the game without the engine.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public enum SystemLanguage { English, French, German, Italian, Spanish, Unknown }

    public static class Application
    {
        static string persistentPath;

        public static string version => "1.0.0";
        public static string identifier => "com.briletec.game";
        public static string companyName => "Briletec";
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                var path = persistentPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName, identifier);
                Directory.CreateDirectory(path);
                return path;
            }
            internal set => persistentPath = value;
        }

        /// <summary>
        /// Only sets Engine.QuitRequested, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;

        /// <summary>
        /// Only logs the link, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, unlike Unity, which reports the current screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in device";
        public static string operatingSystem => "Android OS (stand-in)";
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}

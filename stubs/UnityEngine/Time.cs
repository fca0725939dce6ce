// Stand-in for Unity's Time (UnityEngine), for running the game without the engine.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// A fixed step from the target frame rate (60 if unset), while Unity measures each frame.
        /// </summary>
        public static float unscaledDeltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float time => (float)now;
        public static float unscaledTime => (float)unscaledNow;
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static float timeSinceLevelLoad => (float)now;
        public static int frameCount { get; internal set; }

        internal static void Advance()
        {
            now += deltaTime;
            unscaledNow += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}

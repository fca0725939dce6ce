// Stand-in for Unity's Android bridge (UnityEngine), for running the game without the engine: a plain device with no other app installed unless a test installs one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // The fields and calls of the stand-in device that give an object, with that object's class.
        private static readonly Dictionary<string, string> objects = new Dictionary<string, string>
        {
            { "currentActivity", "com.unity3d.player.UnityPlayerActivity" },
            { "getPackageManager", "android.content.pm.PackageManager" }
        };

        // Test hook: the packages installed on the device (none after Engine.Reset); each has a launch intent.
        public static readonly HashSet<string> InstalledPackages = new HashSet<string>();

        static AndroidJavaObject()
        {
            Engine.Resetting += InstalledPackages.Clear;
        }

        public AndroidJavaObject(string className, params object[] args)
        {
        }

        // Any other call gives the default: null for an object (e.g. no launch intent: the package is not installed).
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getLaunchIntentForPackage" && InstalledPackages.Contains((string)args[0]))
            {
                return (T)(object)new AndroidJavaObject("android.content.Intent");
            }
            return Answer<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName);
        }

        private static T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && objects.TryGetValue(member, out var className))
            {
                return (T)(object)new AndroidJavaObject(className);
            }

            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

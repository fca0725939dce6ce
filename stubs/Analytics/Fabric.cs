// Stand-in for Fabric and Crashlytics (Fabric.Runtime.Fabric, Fabric.Crashlytics.Crashlytics): records and logs every call.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Runtime
{
    public static class Fabric
    {
        // Record for tests: "Initialize" once per call.
        public static readonly List<string> Calls = new List<string>();

        static Fabric()
        {
            Engine.Resetting += Calls.Clear;
        }

        public static void Initialize()
        {
            Calls.Add("Initialize");
            Debug.Log("Fabric: Initialize");
        }
    }
}

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        // Record for tests: one line per call, e.g. "SetUserIdentifier ABC" or "RecordCustomException CustomException Timeout".
        public static readonly List<string> Calls = new List<string>();

        static Crashlytics()
        {
            Engine.Resetting += Calls.Clear;
        }

        public static void SetUserIdentifier(string identifier)
        {
            Record("SetUserIdentifier " + identifier);
        }

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Record("RecordCustomException " + name + " " + reason);
        }

        private static void Record(string line)
        {
            Calls.Add(line);
            Debug.Log("Crashlytics: " + line);
        }
    }
}

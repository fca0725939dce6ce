// Stand-in for the Android share plugin (StuckPixel.SPAndroidShare): records what was shared.
using System.Collections.Generic;
using UnityEngine;

namespace StuckPixel
{
    public static class SPAndroidShare
    {
        // Record for tests: each share; FileName and Bytes are null for text.
        public static readonly List<(string Title, string Message, string FileName, byte[] Bytes)> Shared = new List<(string Title, string Message, string FileName, byte[] Bytes)>();

        static SPAndroidShare()
        {
            Engine.Resetting += Shared.Clear;
        }

        public static void ShareText(string title, string message, bool useChooser)
        {
            Shared.Add((title, message, null, null));
            Debug.Log("Share stand-in: text '" + title + "'");
        }

        public static void ShareByteArray(byte[] bytes, string title, string message, string fileName, bool useChooser)
        {
            Shared.Add((title, message, fileName, bytes));
            Debug.Log("Share stand-in: " + fileName + " (" + bytes?.Length + " bytes) '" + title + "'");
        }
    }
}

// Stand-in for Unity's Input and KeyCode (UnityEngine), for running the game without the engine: keys are pressed by tests or the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static int pressedFrame = -1;

        static Input()
        {
            Engine.Resetting += pressed.Clear;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Time.frameCount == pressedFrame && pressed.Contains(key);
        }

        // Presses key for the next frame (Engine.Frame) only; the Android back key is KeyCode.Escape.
        public static void SimulateKeyDown(KeyCode key)
        {
            // Engine.Frame counts the frame up first, so the next frame is frameCount + 1.
            if (pressedFrame != Time.frameCount + 1)
            {
                pressed.Clear();
                pressedFrame = Time.frameCount + 1;
            }

            pressed.Add(key);
        }
    }
}

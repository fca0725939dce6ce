// Stand-in for Lean Touch (Lean.Touch), for running the game without the engine: fingers come from the Simulate calls of tests or the host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 StartScreenPosition;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;
        public bool Tap;

        // No UI hit test runs here: a simulated finger is never over the GUI.
        public bool IsOverGui;

        public Vector2 SwipeScreenDelta => ScreenPosition - StartScreenPosition;

        public Ray GetRay(Camera camera = null)
        {
            if (camera == null)
            {
                camera = Camera.main;
            }

            return camera.ScreenPointToRay(ScreenPosition);
        }
    }

    public class LeanTouch : MonoBehaviour
    {
        public static Action<LeanFinger> OnFingerDown;
        public static Action<LeanFinger> OnFingerUp;
        public static Action<LeanFinger> OnFingerTap;
        public static Action<LeanFinger> OnFingerSwipe;

        public static readonly List<LeanFinger> Fingers = new List<LeanFinger>();

        // Where each dragged finger moves in the next frame.
        private static readonly Dictionary<LeanFinger, Vector2> Moves = new Dictionary<LeanFinger, Vector2>();

        static LeanTouch()
        {
            Engine.Resetting += () =>
            {
                Fingers.Clear();
                Moves.Clear();
                OnFingerDown = OnFingerUp = OnFingerTap = OnFingerSwipe = null;
            };
        }

        // The touching fingers (none began over the GUI, so ignoreGuiFingers leaves them all); none unless exactly requiredFingerCount touch.
        public static List<LeanFinger> GetFingers(bool ignoreGuiFingers, int requiredFingerCount = 0)
        {
            var fingers = new List<LeanFinger>(Fingers);
            if (requiredFingerCount > 0 && fingers.Count != requiredFingerCount)
            {
                fingers.Clear();
            }

            return fingers;
        }

        // A finger touches screenPosition and lifts at once: down, up, then tap.
        public static void SimulateTap(Vector2 screenPosition)
        {
            var finger = Touch(screenPosition);
            finger.Tap = true;
            Lift(finger, OnFingerTap);
        }

        // A finger touches from, moves to to over the next frame, and lifts in the frame after: down, then up.
        public static void SimulateDrag(Vector2 from, Vector2 to)
        {
            Moves[Touch(from)] = to;
        }

        // Each frame a finger's last position is the one it had, and it moves or, with no move left, lifts.
        protected virtual void Update()
        {
            foreach (var finger in Fingers.ToArray())
            {
                finger.LastScreenPosition = finger.ScreenPosition;
                if (Moves.Remove(finger, out var to))
                {
                    finger.ScreenPosition = to;
                }
                else
                {
                    Lift(finger, null);
                }
            }
        }

        private static LeanFinger Touch(Vector2 screenPosition)
        {
            var finger = new LeanFinger { StartScreenPosition = screenPosition, LastScreenPosition = screenPosition, ScreenPosition = screenPosition };
            Fingers.Add(finger);
            OnFingerDown?.Invoke(finger);
            return finger;
        }

        private static void Lift(LeanFinger finger, Action<LeanFinger> gesture)
        {
            Fingers.Remove(finger);
            OnFingerUp?.Invoke(finger);
            gesture?.Invoke(finger);
        }
    }

    public static class LeanGesture
    {
        // The mean world movement of the fingers since their last positions, at distance in front of camera.
        public static Vector3 GetWorldDelta(List<LeanFinger> fingers, float distance, Camera camera = null)
        {
            if (camera == null)
            {
                camera = Camera.main;
            }

            var delta = Vector3.zero;
            foreach (var finger in fingers)
            {
                delta += camera.ScreenToWorldPoint(new Vector3(finger.ScreenPosition.x, finger.ScreenPosition.y, distance))
                    - camera.ScreenToWorldPoint(new Vector3(finger.LastScreenPosition.x, finger.LastScreenPosition.y, distance));
            }

            return fingers.Count > 0 ? delta / fingers.Count : delta;
        }
    }
}

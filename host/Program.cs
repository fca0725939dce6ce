/*
 * Plays the Unity player's part for the one scene. Main hooks Ctrl-C, has BuildScene create and
 * inject the scene's objects, then calls Engine.Frame in a loop paced by a Stopwatch until Engine
 * reports a quit request, and finally sends the quit notice. BuildScene keeps its roots inactive
 * until the SceneContext has run, and Add hangs each child under a parent, so children wake only
 * when their root is activated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Briletec;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Host
{
    /// <summary>
    /// Does the Unity player's part for the game's one scene: builds the scene's objects, runs its
    /// SceneContext, then runs frames in real time until the game quits (Ctrl-C quits it too).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.CancelKeyPress += (sender, e) =>
            {
                // Cancelling the event keeps the process alive, so the quit goes through
                // Application.Quit and the loop can end normally and send its quit notice.
                e.Cancel = true;
                Application.Quit();
            };
            BuildScene();
            var clock = Stopwatch.StartNew();
            var nextFrame = 0.0;
            while (!Engine.QuitRequested)
            {
                Engine.Frame();
                // Frame deadlines are summed rather than measured from now, so sleep overshoot
                // does not add up: with a delta of 1/60 s, the deadline after three frames is 0.05
                // s, and at 0.045 s elapsed the loop sleeps 0.005 s. A late frame gives a negative
                // wait, so frames run without sleeping until the clock catches up.
                nextFrame += Time.unscaledDeltaTime;
                var wait = nextFrame - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            Engine.SendApplicationQuit();
        }

        /// <summary>
        /// The roots are built inactive and activated after the SceneContext has injected them, so
        /// every Awake runs after injection, as in Unity.
        /// </summary>
        public static void BuildScene()
        {
            var go = new GameObject("SceneContext");
            var ctx = go.AddComponent<SceneContext>();
            ctx.Installers = new MonoInstaller[] { go.AddComponent<MainInstaller>() };

            var roots = new List<GameObject>();
            // Every root starts inactive and is listed, so all of them can be activated together
            // after injection.
            GameObject Root(string name, string tag = "Untagged")
            {
                var root = new GameObject(name) { tag = tag };
                root.SetActive(false);
                roots.Add(root);
                return root;
            }

            // The main camera is the map's or the grid's, from their prefabs; taps ray through it.
            Root("UI Camera", "UiCamera").AddComponent<Camera>();
            var input = Root("Input");
            input.AddComponent<LeanTouch>();
            input.AddComponent<TouchHandler>();

            var canvas = Root("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            Add<ScreensController>(canvas, "Screens");
            var panels = Add<PanelController>(canvas, "Panels");
            panels.CanvasGroup = panels.gameObject.AddComponent<CanvasGroup>();
            Add<PopupController>(canvas, "Popups");
            Add<OverlayController>(canvas, "Overlays");
            var clickBlocker = Add<ClickBlockerView>(canvas, "ClickBlockerView");
            // Background and LoadingCircle are created under the ClickBlocker object, not under
            // the view, so they follow its active state.
            clickBlocker.ClickBlocker = Add<RectTransform>(clickBlocker.gameObject, "ClickBlocker").gameObject;
            clickBlocker.Background = Add<Image>(clickBlocker.ClickBlocker, "Background");
            clickBlocker.LoadingCircle = Add<LoadingBlockerRotateCircle>(clickBlocker.ClickBlocker, "LoadingCircle").gameObject;
            var fader = Add<FaderView>(canvas, "FaderView");
            fader.FadeImage = Add<Image>(fader.gameObject, "FadeImage");
            var overlayText = Add<OverlayTextView>(canvas, "OverlayTextView");
            overlayText.Container = Add<RectTransform>(overlayText.gameObject, "Container").gameObject;
            overlayText.TextField = Add<TextMeshProUGUI>(overlayText.Container, "TextField");
            var vignette = Add<VignetteView>(canvas, "VignetteView");
            vignette.VignetteImage = Add<Image>(vignette.gameObject, "VignetteImage");
            var particleOverlay = Add<ParticleOverlayView>(canvas, "ParticleOverlayView");
            particleOverlay.RawImage = Add<RawImage>(particleOverlay.gameObject, "RawImage");

            var loadingScreenRoot = Root("LoadingScreenCanvas");
            loadingScreenRoot.AddComponent<ShowLoadingScreen>();
            var loadingScreen = Add<LoadingScreen>(loadingScreenRoot, "LoadingScreen");
            // The tag is set afterwards because Add creates children with the default tag.
            loadingScreen.gameObject.tag = "LoadingScreen";
            loadingScreen.VersionText = Add<TextMeshProUGUI>(loadingScreen.gameObject, "VersionText");

            ctx.Run();
            roots.ForEach(root => root.SetActive(true));
        }

        private static T Add<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name);
            // Passing false keeps the child's local position, rotation and scale instead of
            // adjusting them to hold its world pose; the child is active itself but stays inactive
            // in the hierarchy while its root is.
            child.transform.SetParent(parent.transform, false);
            return child.AddComponent<T>();
        }
    }
}

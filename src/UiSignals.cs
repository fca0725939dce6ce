/*
 * Declares the UI's Zenject signal types and their payload classes. Most payloads are immutable
 * and set once through their constructor; the click blocker and vignette payloads keep public
 * mutable fields.
 */
using System.Collections.Generic;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Handled by ScreensController, which loads a screen named after ScreenNameEnum.
    /// </summary>
    public class OpenScreenSignal : Signal<OpenScreenSignal.Parameter, OpenScreenSignal>
    {
        public class Parameter
        {
            public readonly ScreenNameEnum ScreenNameEnum;
            public readonly IScreenProperties ScreenProperties;

            /// <summary>
            /// ScreenProperties defaults to null and reaches ScreenView.SetProperties unchanged.
            /// </summary>
            public Parameter(ScreenNameEnum screenNameEnum, IScreenProperties screenProperties = null)
            {
                ScreenNameEnum = screenNameEnum;
                ScreenProperties = screenProperties;
            }
        }
    }

    /// <summary>
    /// Handled by PopupController, which finds or loads the popup named after PopupNameEnum.
    /// </summary>
    public class OpenPopupSignal : Signal<OpenPopupSignal.Parameter, OpenPopupSignal>
    {
        public class Parameter
        {
            public readonly PopupNameEnum PopupNameEnum;
            public readonly IPopupProperties PopupProperties;

            /// <summary>
            /// Null properties are passed to PopupView.SetProperties as they are.
            /// </summary>
            public Parameter(PopupNameEnum popupNameEnum, IPopupProperties popupProperties = null)
            {
                PopupNameEnum = popupNameEnum;
                PopupProperties = popupProperties;
            }
        }
    }

    /// <summary>
    /// Fired by ScreensController on every screen enable; PopupController then closes each active
    /// popup.
    /// </summary>
    public class CloseAllPopupsSignal : Signal<CloseAllPopupsSignal>
    {
        
    }

    /// <summary>
    /// Fired after each open request, including a request for a popup that is already open.
    /// </summary>
    public class PopupWasOpenedSignal : Signal<PopupWasOpenedSignal.Parameter, PopupWasOpenedSignal>
    {
        public class Parameter
        {
            public readonly PopupNameEnum PopupNameEnum;
            /// <summary>
            /// Copied from the popup's IsFullscreenPopup field.
            /// </summary>
            public readonly bool IsFullscreenPopup;

            public Parameter(PopupNameEnum popupNameEnum, bool isFullscreenPopup)
            {
                PopupNameEnum = popupNameEnum;
                IsFullscreenPopup = isFullscreenPopup;
            }
        }
    }

    /// <summary>
    /// Fired by PopupView one frame after Close. ViewName is a string, so PopupController can match
    /// it directly against viewList.
    /// </summary>
    public class PopupWasClosedSignal : Signal<PopupWasClosedSignal.Parameter, PopupWasClosedSignal>
    {
        public class Parameter
        {
            public readonly string ViewName;
            public readonly bool IsFullscreenPopup;

            public Parameter(string viewName, bool isFullscreenPopup)
            {
                ViewName = viewName;
                IsFullscreenPopup = isFullscreenPopup;
            }
        }
    }

    /// <summary>
    /// Fired by UIModel on every assignment of ActiveFullscreenPopups.
    /// </summary>
    public class FullscreenPopupCountChangedSignal : Signal<FullscreenPopupCountChangedSignal.Parameter, FullscreenPopupCountChangedSignal>
    {
        public class Parameter
        {
            public readonly int Count;

            public Parameter(int count)
            {
                Count = count;
            }
        }
    }

    /// <summary>
    /// The payload is a view name; every listening PopupView compares it with its own ViewName, and
    /// only the match closes.
    /// </summary>
    public class TapOnPopupBackgroundSignal : Signal<string, TapOnPopupBackgroundSignal>
    {
    }

    public class SetPanelControllerVisibleSignal : Signal<SetPanelControllerVisibleSignal.Parameter, SetPanelControllerVisibleSignal>
    {
        public class Parameter
        {
            public readonly bool Visible;

            public Parameter(bool visible)
            {
                Visible = visible;
            }
        }
    }

    /// <summary>
    /// Carries a single panel, unlike OpenPanelsSignal, which carries a list.
    /// </summary>
    public class OpenPanelSignal : Signal<OpenPanelSignal.Parameter, OpenPanelSignal>
    {
        public class Parameter
        {
            public readonly PanelNameEnum PanelNameEnum;

            public Parameter(PanelNameEnum panelNameEnum)
            {
                PanelNameEnum = panelNameEnum;
            }
        }
    }

    /// <summary>
    /// The payload is a view's ActivePanels list, taken from a fullscreen popup or from the active
    /// screen.
    /// </summary>
    public class OpenPanelsSignal : Signal<List<PanelNameEnum>, OpenPanelsSignal>
    {
    }

    public class CloseAllPanelSignal : Signal<CloseAllPanelSignal>
    {
    }

    public class OpenOverlaySignal : Signal<OpenOverlaySignal.Parameter, OpenOverlaySignal>
    {
        public class Parameter
        {
            public readonly OverlayNameEnum OverlayNameEnum;

            public Parameter(OverlayNameEnum overlayNameEnum)
            {
                OverlayNameEnum = overlayNameEnum;
            }
        }
    }

    public class CloseOverlaySignal : Signal<CloseOverlaySignal.Parameter, CloseOverlaySignal>
    {
        public class Parameter
        {
            public readonly OverlayNameEnum OverlayNameEnum;

            public Parameter(OverlayNameEnum overlayNameEnum)
            {
                OverlayNameEnum = overlayNameEnum;
            }
        }
    }

    /// <summary>
    /// Fired by PopupView each time it closes.
    /// </summary>
    public class CloseAllOverlaysSignal : Signal<CloseAllOverlaysSignal>
    {
    }

    public class FullscreenFadeSignal : Signal<FullscreenFadeSignal.Parameter, FullscreenFadeSignal>
    {
        public class Parameter
        {
            public readonly FaderView.FadeDirection FadeDirection;
            public readonly float Speed;

            public Parameter(FaderView.FadeDirection fadeDirection, float speed)
            {
                FadeDirection = fadeDirection;
                Speed = speed;
            }
        }
    }

    public class ShowOverlayTextSignal : Signal<ShowOverlayTextSignal.Parameter, ShowOverlayTextSignal>
    {
        public class Parameter
        {
            public readonly string Text;
            public readonly UnityEngine.Color Color;

            public Parameter(string text, UnityEngine.Color color)
            {
                Text = text;
                Color = color;
            }
        }
    }

    /// <summary>
    /// Fired by PopupController with Enabled false before a popup is shown.
    /// </summary>
    public class EnableClickBlockerSignal : Signal<EnableClickBlockerSignal.ClickBlockerProperties, EnableClickBlockerSignal>
    {
        /// <summary>
        /// The public fields stay mutable after construction; alpha defaults to 0 and the loading
        /// circle to off.
        /// </summary>
        public class ClickBlockerProperties
        {
            public bool Enabled;
            public float Alpha;
            public bool ShowLoadingCircle;

            public ClickBlockerProperties(bool enabled, float alpha = 0f, bool showLoadingCircle = false)
            {
                Enabled = enabled;
                Alpha = alpha;
                ShowLoadingCircle = showLoadingCircle;
            }
        }

        /// <summary>
        /// These are shared static instances, so changing their fields changes every later use.
        /// </summary>
        public static ClickBlockerProperties ShowLoadingCircleProperties = new ClickBlockerProperties(true, 0.5f, true);
        public static ClickBlockerProperties HideClickBlockerProperties = new ClickBlockerProperties(false);
    }

    public class ShowVignetteSignal : Signal<ShowVignetteSignal.VignetteProperties, ShowVignetteSignal>
    {
        /// <summary>
        /// Has no constructor; fields are set with an object initializer and otherwise default to
        /// false, zero and a zero color.
        /// </summary>
        public class VignetteProperties
        {
            public bool Enabled;
            public UnityEngine.Color Color;
            public float Alpha;
            public float TweenTime;
        }
    }

    public class ShowOverlayParticleSignal : Signal<ShowOverlayParticleSignal.Parameter, ShowOverlayParticleSignal>
    {
        public class Parameter
        {
            public readonly string Name;
            public readonly UnityEngine.Vector2 Pos;
            public readonly UnityEngine.Vector3 Scale;
            public readonly UnityEngine.RectTransform RectTransform;

            /// <summary>
            /// Sets Pos and leaves RectTransform null.
            /// </summary>
            public Parameter(string name, UnityEngine.Vector3 scale, UnityEngine.Vector2 pos)
            {
                Name = name;
                Scale = scale;
                Pos = pos;
            }
            
            /// <summary>
            /// Sets RectTransform and leaves Pos at the zero vector.
            /// </summary>
            public Parameter(string name, UnityEngine.Vector3 scale, UnityEngine.RectTransform rectTransform)
            {
                Name = name;
                Scale = scale;
                RectTransform = rectTransform;
            }
        }
    }
    
    /// <summary>
    /// Fired by UIModel with the new header on every assignment.
    /// </summary>
    public class FullscreenDialogHeaderSignalChanged : Signal<string, FullscreenDialogHeaderSignalChanged>
    {
    }

    public class BackButtonSignal : Signal<BackButtonSignal>
    {
    }
}

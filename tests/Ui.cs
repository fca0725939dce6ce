using Briletec;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tests
{
    /// <summary>
    /// What the player does on the views and what the tests read there: a click, the open view
    /// of a type, a list's items, a popup opened as the game opens it and a currency's amount.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Clicks the button or view, then runs the given number of frames.
        /// </summary>
        public static void Click(IPointerClickHandler view, int frames = 3)
        {
            view.OnPointerClick(new PointerEventData(null));
            GameRunner.RunFrames(frames);
        }

        /// <summary>
        /// The active view of that type, or null.
        /// </summary>
        public static T Open<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        public static T[] Items<T>(GameObject list) where T : Component
        {
            return list.GetComponentsInChildren<T>();
        }

        public static void OpenPopup(PopupNameEnum popup, IPopupProperties properties)
        {
            GameRunner.Resolve<OpenPopupSignal>().Fire(new OpenPopupSignal.Parameter(popup, properties));
            GameRunner.RunFrames(2);
        }

        public static int Currency(CurrencyType type) => GameRunner.Resolve<CurrencyService>().GetCurrency(type).Amount;
    }
}

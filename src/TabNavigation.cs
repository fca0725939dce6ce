/*
 * Keeps one tab of TabButtonList selected and reports each selection through TabButtonPressed.
 * Init must run first: it wires every button's click to OnTabButton and instantly selects the
 * first tab. A selection updates all buttons, telling TabButton instances whether they are
 * selected, and plays a sound unless it is instant. Swipes step to a neighbouring tab once
 * EnableSwipe is called on an instance initialised with swipe on.
 */
using Lean.Touch;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class TabNavigation : MonoBehaviour
    {
        [Inject] private SoundService soundService;

        public List<Button> TabButtonList = new List<Button>();
        /// <summary>
        /// Starts with an empty handler, so the event can be invoked without a null check.
        /// </summary>
        public event Action<Button> TabButtonPressed = a => {};
        
        private Button activeButton;
        private bool isSwipeEnabled;

        public void Init(bool enableSwipe)
        {
            isSwipeEnabled = enableSwipe;
            
            // With no tabs, nothing is wired or selected, so activeButton stays null and swipes do
            // nothing.
            if (TabButtonList.Count == 0)
            {
                return;
            }
            
            for (var i = 0; i < TabButtonList.Count; i++)
            {
                // The button is declared inside the loop body, so each lambda captures its own
                // button; capturing i instead would hand every listener the final index.
                var button = TabButtonList[i];
                button.onClick.AddListener(() =>
                {
                    OnTabButton(button);
                });
            }

            SelectTabButton(TabButtonList[0]);
        }

        public void EnableSwipe()
        {
            if (isSwipeEnabled)
            {
                LeanTouch.OnFingerSwipe += OnSwipe;
            }
        }

        public void DisableSwipe()
        {
            if (isSwipeEnabled && LeanTouch.OnFingerSwipe != null)
            {
                LeanTouch.OnFingerSwipe -= OnSwipe;
            }
        }

        private void OnSwipe(LeanFinger finger)
        {
            var delta = finger.SwipeScreenDelta;
            // Only horizontal swipes count. A delta of (-100, 20) gives -100 < -20, a leftward
            // swipe that moves to the next tab. A delta of (50, 50) matches neither test.
            if (delta.x < -Mathf.Abs(delta.y))
            {
                MoveRight();
            }

            if (delta.x > Mathf.Abs(delta.y))
            {
                MoveLeft();
            }
        }

        /// <summary>
        /// An instant selection plays no sound but still fires TabButtonPressed.
        /// </summary>
        public void SelectTabButton(Button button)
        {
            OnTabButton(button, true, true);
        }

        public void OnTabButton(Button pressedButton, bool fireEvent = true, bool instant = false)
        {
            if (pressedButton == null)
            {
                return;
            }
            
            foreach (var button in TabButtonList)
            {
                var tabButton = button as TabButton;
                if (tabButton == null)
                {
                    button.interactable = button != pressedButton; // so the pressed button cant be clicked again
                }
                else
                {
                    tabButton.SetTabSelected(button == pressedButton, instant);
                }
            }

            if (!instant)
            {
                soundService.PlaySfx(SoundId.UI_Generic);
            }

            activeButton = pressedButton;
            if (fireEvent)
            {
                TabButtonPressed(pressedButton);
            }
        }

        private void MoveLeft()
        {
            // The loop starts at 1, so the first tab has no left neighbour; an activeButton that
            // is not in the list changes nothing.
            for (var i = 1; i < TabButtonList.Count; i++)
            {
                var button = TabButtonList[i];
                if (button == activeButton)
                {
                    OnTabButton(TabButtonList[i - 1], true, false);
                    break;
                }
            }
        }

        private void MoveRight()
        {
            for (var i = 0; i < TabButtonList.Count - 1; i++)
            {
                var button = TabButtonList[i];
                if (button == activeButton)
                {
                    OnTabButton(TabButtonList[i + 1], true, false);
                    break;
                }
            }
        }
    } 
}

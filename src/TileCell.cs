/*
 * Grid tile with covered, clickable and opened looks shown by two skin sprites, plus obstacle and
 * blocked flags that feed IsCellInteractable. A tap fires ClickTileSignal with CellPos only while
 * the tile is clickable. Init, called on injection, resets the flags and builds a paused looping
 * pulse on the clickable skin, which ShowHighlight starts and stops.
 */
using UnityEngine;
using Zenject;
using DG.Tweening;

namespace Briletec
{
    public class TileCell : BasicCell
    {
        [SerializeField]
        private bool hasObstacle;

        [SerializeField]
        private bool isOpened;

        [SerializeField]
        private bool isClickable;

        public SpriteRenderer SkinCovered;
        public SpriteRenderer SkinClickable;

        [SerializeField]
        private bool isBlocked;

        [Inject]
        private ClickTileSignal clickTileSignal;

        private Sequence sequence;
        private Color startColorClickable;
        private Color fadeColorClickable;

        [Inject]
        public void Init()
        {
            // The setters toggle skin objects only, so the clickable colour captured next is
            // unaffected.
            Reset();
            startColorClickable = SkinClickable.color;
            fadeColorClickable.a = 80f/255f;
            fadeColorClickable = SkinClickable.color;
            fadeColorClickable.a = 120f/255f;
            // The pulse runs from the starting colour to the same colour at alpha 120/255 and
            // back, one second each way, looping without end.
            sequence = DOTween.Sequence();
            sequence.Append(SkinClickable.DOColor(fadeColorClickable, 1));
            sequence.Append(SkinClickable.DOColor(startColorClickable, 1));
            sequence.SetLoops(-1);
            sequence.Pause();
        }

        public void Reset()
        {
            HasObstacle = false;
            IsClickable = false;
            IsBlocked = false;
            IsOpened = false;
        }

        public override void OnTouchTap()
        {
            if (isClickable)
            {
                clickTileSignal.Fire(new ClickTileSignal.Parameter(CellPos));
            }
        }

        public bool HasObstacle
        {
            get { return hasObstacle; }
            set 
            { 
                hasObstacle = value; 
            }
        }

        public bool IsOpened
        {
            get { return isOpened; }
            set 
            { 
                isOpened = value; 
                
                // Any write hides both skins, whatever the value; the covered skin returns only
                // through the IsClickable setter.
                SkinClickable.gameObject.SetActive(false);
                SkinCovered.gameObject.SetActive(false);
            }
        }

        public bool IsClickable
        {
            get { return isClickable; }
            set 
            { 
                isClickable = value; 
                SkinClickable.gameObject.SetActive(isClickable);
                // The covered skin shows only when the tile is neither clickable nor opened. In
                // Reset, IsClickable = false may show it, but the later IsOpened = false hides
                // both skins.
                SkinCovered.gameObject.SetActive(!isClickable && !isOpened);
            }
        }

        public void ShowHighlight( bool show )
        {
            if ( show && isClickable )
            {
                // The playing check keeps repeated show calls from restarting the pulse; Restart
                // rewinds it to the start colour.
                if ( ! sequence.IsPlaying() )
                {
                    SkinClickable.color = startColorClickable;
                    sequence.Restart();
                    sequence.Play();
                }
            }
            else
            {
                // Hiding, or showing a tile that is not clickable, pauses the pulse and snaps back
                // to the starting colour.
                sequence.Pause();
                SkinClickable.color = startColorClickable;
            }
        }

        public bool IsBlocked
        {
            get { return isBlocked; }
            set { isBlocked = value; }
        }

        public bool IsCellInteractable()
        {
            // A covered tile with no obstacle that is not blocked is interactable; opening it
            // makes this false.
            return !IsOpened && !IsBlocked && !HasObstacle;
        }

    }
}

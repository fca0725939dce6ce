/*
 * Wraps a TextMeshPro label that shows a number. Each property writes the localized, formatted
 * value to the label whenever it changes, and the Animate methods tween that property with DOTween
 * so each step updates the text. Int and float animations share one tween slot, so starting either
 * kills whichever tween is running, and Stop kills it without resetting the shown value.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;


namespace Briletec {
    public class CountText {
        public TextMeshProUGUI ProgressText;

        private Tweener countTween;

        int countInt;
        float countFloat;

        public CountText(TextMeshProUGUI progressText) {
            this.ProgressText = progressText;
        }

        public int CountInt {
            get {
                return countInt;
            }
            set {
                // An unchanged value skips the text write, and when ProgressText is missing the
                // value is still stored.
                if ( countInt != value ) {
                    countInt = value;
                    if ( ProgressText ) {
                        ProgressText.text = L10N.FormatNumber(countInt);
                    }
                }
            }
        }

        public void AnimateCountInt( int startValue, int endValue, float time ) {
            if ( countTween != null ) {
                DG.Tweening.TweenExtensions.Kill(countTween);
            }
            // Set before the tween is created because DOTween.To takes its start value from the
            // getter.
            CountInt = startValue;
            countTween = DG.Tweening.DOTween.To(()=> CountInt,x=> CountInt = x, endValue, time);
        }
        
        public float CountFloat {
            get {
                return countFloat;
            }
            set {
                if ( countFloat != value ) {
                    countFloat = value;
                    if ( ProgressText ) {
                        ProgressText.text = L10N.FormatNumber(countFloat);
                    }
                }
            }
        }

        public void AnimateCountFloat( float startValue, float endValue, float time ) {
            if ( countTween != null ) {
                countTween.Kill();
            }
            CountFloat = startValue;
            countTween = DG.Tweening.DOTween.To(()=> CountFloat,x=> CountFloat = x, endValue, time);
        }
        
        public void Stop() {
            if ( countTween != null ) {
                countTween.Kill();
            }
        }
    }
}

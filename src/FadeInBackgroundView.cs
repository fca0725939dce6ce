/*
 * Fades a black backdrop in each time it is enabled. Awake assigns a sprite from the injected
 * IconFactory, and OnEnable resets alpha to 0 and then tweens it to TargetAlpha over FadeTime
 * seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Zenject;


namespace Briletec {
    [RequireComponent(typeof(Image))]
    public class FadeInBackgroundView : MonoBehaviour {
        public float TargetAlpha = 0.5f;
        public float FadeTime = 0.3f;

        Image backgroundImage;
        [Inject] IconFactory iconFactory;
        void Awake() {
            backgroundImage = GetComponent<Image>();
            backgroundImage.sprite = iconFactory.CreateGenericIcon("EmptyImage");
        }

        private void OnEnable() {
            backgroundImage.color = Color.black.SetAlpha(0);
            backgroundImage.DOColor(Color.black.SetAlpha(TargetAlpha), FadeTime);
        }
    }
}

/*
 * Dimmed backdrop for a popup. Awake gives the image a sprite from IconFactory and records the
 * name of the enclosing PopupView. OnEnable fades black from alpha 0 to TargetAlpha over 0.2
 * seconds, and a click fires TapOnPopupBackgroundSignal with that popup name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Zenject;


namespace Briletec {
    [RequireComponent(typeof(Image))]
    public class PopupBackgroundView : MonoBehaviour, IPointerClickHandler {
        public float TargetAlpha = 0.5f;

        [Inject] TapOnPopupBackgroundSignal tapOnPopupBackgroundSignal;
        [Inject] IconFactory iconFactory;

        Image backgroundImage;
        string parentPopup;

        void Awake() {
            backgroundImage = GetComponent<Image>();
            backgroundImage.sprite = iconFactory.CreateGenericIcon("EmptyImage");
            // Requires a PopupView on this object or one of its ancestors.
            parentPopup = GetComponentInParent<PopupView>().ViewName;
        }

        private void OnEnable() {
            backgroundImage.color = Color.black.SetAlpha(0);
            backgroundImage.DOColor(Color.black.SetAlpha(TargetAlpha), 0.2f);
        }

        public void OnPointerClick( PointerEventData eventData ) {
            tapOnPopupBackgroundSignal.Fire(parentPopup);
        }
    }
}

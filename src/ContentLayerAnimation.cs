/*
 * On every enable, shrinks the object to 0.8 scale and tweens it back to 1 over 0.2 seconds.
 */
using UnityEngine;
using DG.Tweening;


namespace Briletec {
    public class ContentLayerAnimation : MonoBehaviour {
        private void OnEnable() {
            gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            gameObject.transform.DOScale(Vector3.one, 0.2f);
        }
    }
}

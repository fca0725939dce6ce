/*
 * Keeps a UI element positioned over a world-space Transform. Setting TransformToFollow caches the
 * main camera and the root canvas's RectTransform, and each LateUpdate converts the target's world
 * position to anchored canvas coordinates. The camera and canvas are captured only on assignment,
 * so the setter needs the object to already sit under a Canvas.
 */
using UnityEngine;


namespace Briletec {
    [ExecuteInEditMode]
    public class FollowObjectInWorldUI : MonoBehaviour {
        RectTransform rectTransform;
        RectTransform rootCanvasRectTransform;
        Transform transformToFollow;
        Camera currentCamera;

        public Transform TransformToFollow {
            get {
                return transformToFollow;
            }
            set {
                this.transformToFollow = value;
                if ( this.transformToFollow != null ) {
                    this.currentCamera = Camera.main;
                    this.rootCanvasRectTransform = GetComponentInParent<Canvas>().rootCanvas.transform as RectTransform;
                }
            }
        }

        void Awake() {
            this.rectTransform = GetComponent<RectTransform>();
        }

        void LateUpdate() {
            if ( transformToFollow != null ) {
                rectTransform.anchoredPosition = WorldToCanvasPosition(this.rootCanvasRectTransform, this.transformToFollow.transform.position, this.currentCamera);
            }
        }

        /// <summary>
        /// The viewport point (0 to 1) is scaled by canvas size and then shifted by the pivot.
        /// Example: on a 1080x1920 canvas with pivot 0.5, viewport (0.75, 0.5) gives (810-540,
        /// 960-960) = (270, 0).
        /// </summary>
        private static Vector2 WorldToCanvasPosition( RectTransform canvas, Vector3 position, Camera mainCamera ) {
            Vector2 v = mainCamera.WorldToViewportPoint(position);

            v.x *= canvas.sizeDelta.x;
            v.y *= canvas.sizeDelta.y;

            v.x -= canvas.sizeDelta.x * canvas.pivot.x;
            v.y -= canvas.sizeDelta.y * canvas.pivot.y;

            return v;
        }
    }
}

/*
 * Routes Lean Touch finger events to 3D objects. While enabled, it subscribes to finger down, up
 * and tap and raycasts from the finger through Camera against LayerMask. It then calls the
 * matching method on the ITouchableObject found on the hit collider or its parents. Fingers over
 * GUI are skipped when IgnoreGuiFingers is set.
 */
using UnityEngine;
using Zenject;
using Lean.Touch;


namespace Briletec {
    public class TouchHandler : MonoBehaviour
    {
        public Camera Camera        = null;
        public bool IgnoreGuiFingers = true;
        /// <summary>
        /// ~4 clears only bit 2, so Unity's built-in Ignore Raycast layer is excluded and all other
        /// layers can be hit.
        /// </summary>
        public LayerMask LayerMask   = ~4;
        
        protected void OnEnable()
        {
            LeanTouch.OnFingerDown += OnFingerDown;
            LeanTouch.OnFingerUp += OnFingerUp;
            LeanTouch.OnFingerTap += OnFingerTap;
        }

        protected void OnDisable()
        {
            if (LeanTouch.OnFingerDown != null)
                LeanTouch.OnFingerDown -= OnFingerDown;
            if ( LeanTouch.OnFingerUp != null )
                LeanTouch.OnFingerUp -= OnFingerUp;
            if ( LeanTouch.OnFingerTap != null )
                LeanTouch.OnFingerTap -= OnFingerTap;
        }

        private void OnFingerDown( LeanFinger finger ) {
            if ( IgnoreGuiFingers == true && finger.IsOverGui == true ) return;
            var touchableObj = GetTouchableObjectWithRaycast(finger);
            if ( touchableObj != null) {
                touchableObj.OnTouchDown();
            }
        }

        private void OnFingerUp( LeanFinger finger ) {
            if ( IgnoreGuiFingers == true && finger.IsOverGui == true ) return;
            
            var touchableObj = GetTouchableObjectWithRaycast(finger);
            if ( touchableObj != null) {
                touchableObj.OnTouchUp();
            }
        }

        private void OnFingerTap( LeanFinger finger ) {
            if ( IgnoreGuiFingers == true && finger.IsOverGui == true ) return;
            
            if ( finger.Tap == true ) {
                var touchableObj = GetTouchableObjectWithRaycast(finger);
                if ( touchableObj != null) {
                    touchableObj.OnTouchTap();
                }
            }
        }

        private ITouchableObject GetTouchableObjectWithRaycast( LeanFinger finger ) {
            Component hit = null;
            var ray = finger.GetRay(Camera);
            RaycastHit hitInfo;
            // Only the nearest hit within the mask counts, so a closer non-touchable collider
            // blocks a touchable one behind it.
            if ( Physics.Raycast(ray, out hitInfo, Mathf.Infinity, LayerMask) ) {
                hit = hitInfo.collider;
            }

            if ( hit == null ) {
                return null;
            }
            // Searches the hit collider's object and then its ancestors, so a collider on a child
            // can trigger a touchable component on its parent.
            return hit.GetComponentInParent<ITouchableObject>();
        }
    }
}

/*
 * Base grid cell holding a logical cell position and a visual position, with empty touch handlers
 * that subclasses may override. Setting VisualPos moves the transform.
 */
using Zenject;
using UnityEngine;

namespace Briletec
{
    public class BasicCell : MonoBehaviour, ITouchableObject
    {
        private Vector2 cellPos;
        private Vector2 visualPos;

        public virtual Vector2 CellPos
        {
            get
            {
                return cellPos;
            }
            set
            {
                cellPos = value;
            }
        }

        public Vector2 VisualPos
        {
            get
            {
                return visualPos;
            }
            set
            {
                visualPos = value;
                // Grid y maps to negative world z: VisualPos (3, 2) places the object at (3, 0,
                // -2).
                gameObject.transform.position = new Vector3(visualPos.x, 0, -visualPos.y);
            }
        }

        #region ITouchableObject implementation

        public virtual void OnTouchTap()
        {
        }

        public void OnTouchDown()
        {
        }

        public void OnTouchUp()
        {
        }

        #endregion

    }
}

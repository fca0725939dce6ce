// Stand-in for Unity's uGUI components (UnityEngine.UI), for running the game without the engine.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        public bool preserveAspect { get; set; }

        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// Empty here, while Unity's Selectable changes its selection state on pointer down and up.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // As in Unity: a click on an inactive, disabled or non-interactable button does nothing.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is not read, so any pointer button clicks, while Unity's Button answers
            // only the left button.
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        // A field, so a prefab names the fill object "fillRect" (with its Image) and the engine wires it.
        public RectTransform fillRect;

        private float min;
        private float max = 1f;
        private float current;

        public float minValue
        {
            get { return min; }
            set { min = value; this.value = current; }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        // Kept within [minValue, maxValue], as Unity's slider does.
        public float value
        {
            get { return current; }
            // Unlike Unity's slider, this moves no fill and raises no value-changed event.
            set { current = value < min ? min : value > max ? max : value; }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        // The outermost canvas among this one and its parents.
        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var parent = transform.parent; parent != null; parent = parent.parent)
                {
                    var canvas = parent.GetComponent<Canvas>();
                    if (canvas != null)
                    {
                        root = canvas;
                    }
                }

                return root;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

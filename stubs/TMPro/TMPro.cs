// Stand-in for TextMesh Pro (TMPro), for running the game without the engine: text components that keep their text.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    // The player's Enter is a test's call to onSubmit.Invoke(text).
    public class TMP_InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text { get; set; } = "";

        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();

        // Focus shows no keyboard here, so these have nothing to do.
        public void ActivateInputField()
        {
        }

        public void DeactivateInputField()
        {
        }
    }
}

/*
 * Shows a localized string in a TextMeshProUGUI label, resolving the serialized text id and
 * optional format parameters through L10N.GetTextId whenever either changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class LocalizedText : MonoBehaviour
    {
        [SerializeField]
        private string textId;
        private object[] textParameter;
        private TextMeshProUGUI textComponent;

        public LocalizedText()
        {
        }

        public string TextId
        {
            get { return textId; }
            set
            {
                textId = value;
                UpdateLabel();
            }
        }

        public object[] TextParameter
        {
            get { return textParameter; }
            set
            {
                textParameter = value;
                UpdateLabel();
            }
        }

        // Use this for initialization
        private void Start()
        {
            textComponent = GetComponent<TextMeshProUGUI>();
            UpdateLabel();
        }

        /// <summary>
        /// Before Start has cached the text component this returns early, so values set earlier are
        /// kept and rendered once Start calls it.
        /// </summary>
        public void UpdateLabel()
        {
            if (textComponent == null)
            {
                return;
            }
            
            // A null parameter array shows the text unformatted.
            textComponent.text = L10N.GetTextId(textId, textParameter);
        }
    }
}

/*
 * The TextMeshPro counterpart of LocalizedText for text placed in the 3D scene: it keeps a text id
 * and optional format parameters and writes the string resolved by L10N.GetTextId into the
 * required TextMeshPro component.
 */
using TMPro;
using UnityEngine;

namespace Briletec
{
        [RequireComponent(typeof(TextMeshPro))]
        public class LocalizedText3D : MonoBehaviour
        {
                [SerializeField]
                private string textId;
                private object[] textParameter;
                private TextMeshPro textComponent;

                public LocalizedText3D()
                {
                }

                public string TextId
                {
                        get { return textId; }
                        set
                        {
                                // Each setter re-renders at once, so assigning the id and then the
                                // parameters performs two lookups, the first with the old
                                // parameters.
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
                        // The component is cached here, not in Awake, so UpdateLabel does nothing
                        // until Start has run.
                        textComponent = GetComponent<TextMeshPro>();
                        UpdateLabel();
                }

                public void UpdateLabel()
                {
                        if (textComponent == null)
                        {
                                return;
                        }

                        textComponent.text = L10N.GetTextId(textId, textParameter);
                }
        }
}

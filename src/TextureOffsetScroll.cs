using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Scrolls the main texture of this object's renderer by Speed units per second.
    /// </summary>
    public class TextureOffsetScroll : MonoBehaviour
    {
        // Scrolling speed
        public Vector2 Speed = new Vector2(0.0f, 0.0f);
 
        // State variables
        Renderer rend;
        Material mat;
 
 
        // Grab renderer and initial values
        void Awake () {
            rend = GetComponent<Renderer>();
            // Renderer.material gives this renderer its own material instance, so the scroll does
            // not spread to other objects that share the material.
            mat = rend.material;
        }
 
        // Apply scrolling
        void LateUpdate () {
            // Scaled by frame time so the scroll speed does not depend on the frame rate.
            Vector2 offset = Time.deltaTime * Speed;
            mat.mainTextureOffset += offset;
        }
    }
}

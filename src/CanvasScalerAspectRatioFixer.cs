/*
 * Keeps a CanvasScaler's reference resolution matched to screens taller than the design aspect.
 * Awake stores the authored resolution and its height-to-width ratio once, then RefreshRatio makes
 * only the height larger when the screen is taller, and otherwise restores the original.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletec {
    public class CanvasScalerAspectRatioFixer : MonoBehaviour {
        private CanvasScaler canvasScaler;
        private Vector2 originalReferenceResolution;
        private float referenceratio;

        void Awake() {
            this.canvasScaler = GetComponent<CanvasScaler>();
            this.originalReferenceResolution = canvasScaler.referenceResolution;

            this.referenceratio = originalReferenceResolution.y / originalReferenceResolution.x;

            this.RefreshRatio();
        }

        void RefreshRatio() {
            float currentRatio = (float)Screen.height / (float)Screen.width;
            // Example: a 1080x1920 reference (ratio 1.78) on a 1080x2340 screen (ratio 2.17)
            // becomes 1080x2340.
            if ( currentRatio > this.referenceratio ) {
                Vector2 newRes = new Vector2 {
                    x = this.originalReferenceResolution.x,
                    y = this.originalReferenceResolution.x * currentRatio
                };
                this.canvasScaler.referenceResolution = newRes;
            }
            else {
                this.canvasScaler.referenceResolution = this.originalReferenceResolution;
            }
        }
    }
}

/*
 * Redraws a two-point line between two transforms every frame, in the editor too, and moves a
 * ripple marker to where the line meets the water collider. SetLineLength tints the line from
 * green to red. The result methods hide the ripple, and they also hide the whole line unless the
 * catch succeeded.
 */
using UnityEngine;

namespace Briletec
{
    [ExecuteInEditMode]
    public class FishingLineScript : MonoBehaviour
    {
        public LineRenderer LineRenderer;
        public Transform StartPoint;
        public Transform EndPoint;
        public Transform LineRipple;

        public Collider WaterPlaneCollider;

        private void Update()
        {
            LineRenderer.SetPositions(new Vector3[] {StartPoint.position, EndPoint.position});

            // Calc line ripple on water plane
            Ray ray = new Ray(EndPoint.position, StartPoint.position - EndPoint.position);
            RaycastHit hit;

            // The ray runs from the end point toward the start, for at most 100 units; on a miss,
            // the ripple stays where it last was.
            if (WaterPlaneCollider.Raycast(ray, out hit, 100.0F))
            {
                LineRipple.position = hit.point;
            }
        }

        public void SetLineLength(float lengthFactor)
        {
            LineRenderer.material.color = Color.Lerp(Color.green, Color.red, lengthFactor);
        }

        public void ResetLine()
        {
            LineRipple.gameObject.SetActive(true);
            SetLineLength(0.7f);
            gameObject.SetActive(true);
        }

        public void ResultLineTensionToHigh()
        {
            LineRipple.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        public void ResultFishGotAway()
        {
            LineRipple.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }


        public void ResultSuccess()
        {
            LineRipple.gameObject.SetActive(false);
        }
    }
}

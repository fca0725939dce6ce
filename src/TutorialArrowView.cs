/*
 * Keeps a tutorial arrow on a target UI element. Each LateUpdate copies the target's position,
 * computed against the parent canvas, into the arrow's anchored position, while rotation and
 * offset are set from outside.
 */
using UnityEngine;

namespace Briletec
{
	public class TutorialArrowView : MonoBehaviour
	{
		public RectTransform ArrowRectTransform;
		public RectTransform ArrowContainerRectTransform;
		public RectTransform ArrowImageRectTransform;

		RectTransform _canvasRectTransform;
		/// <summary>
		/// Looked up once from the nearest parent Canvas on first use, then cached.
		/// </summary>
		private RectTransform canvasRectTransform => _canvasRectTransform ?? (_canvasRectTransform = GetComponentInParent<Canvas>().GetComponent<RectTransform>());

		private RectTransform rectTransformToFollow;
		public RectTransform RectTransformToFollow
		{
			get { return rectTransformToFollow; }
			set{ rectTransformToFollow = value;}
		}

		public void SetRotation(int xAngle, int yAngle, int zAngle)
		{
			ArrowContainerRectTransform.rotation = Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void SetOffset(int offset)
		{
			// The offset moves the image along the container's local x axis, so an offset of 50
			// places it at (-50, 0) inside the rotated container.
			ArrowImageRectTransform.anchoredPosition = new Vector2(-offset,0);
		}

		private void LateUpdate()
		{
			if (rectTransformToFollow != null)
			{
				ArrowRectTransform.anchoredPosition = RectTransformHelper.GetTargetPosition(rectTransformToFollow, canvasRectTransform);
			}
		}
	}
}

/*
 * Places a tutorial spotlight over a target UI element each LateUpdate, copying the target's
 * position relative to the canvas, its size and a settable scale. It also fades every child image
 * to a chosen black alpha.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
	public class TutorialSpotlightView : MonoBehaviour
	{
		public GameObject HoleCircle;
		public Image HoleCircleImage;
		public List<Image> AllImages;
		public RectTransform TutorialSpotlightTransform;

		RectTransform _canvasRectTransform;
		private RectTransform canvasRectTransform => _canvasRectTransform ?? (_canvasRectTransform = GetComponentInParent<Canvas>().GetComponent<RectTransform>());

		private RectTransform rectTransformToFollow;
		public RectTransform RectTransformToFollow
		{
			get { return rectTransformToFollow; }
			set { rectTransformToFollow = value;}
		}

		private float recTransformScale = 1f;

		private void Awake()
		{
			// Replaces any list set in the inspector with the Image components found on this
			// object and its active children at Awake.
			AllImages = GetComponentsInChildren<Image>().ToList();
		}

		public void SetRecTransformScale(float scale)
		{
			recTransformScale = scale;
		}

		public void SetAlpha(float alpha)
		{
			foreach (var image in AllImages)
			{
				// Each call restarts from fully transparent black, then tweens to black at the
				// given alpha over one second.
				image.color = ColorHelper.SetAlpha(Color.black, 0f);
				image.DOColor(ColorHelper.SetAlpha(Color.black, alpha), 1f);
			}
		}

		private void LateUpdate()
		{
			if (rectTransformToFollow != null)
			{
				TutorialSpotlightTransform.anchoredPosition = RectTransformHelper.GetTargetPosition(rectTransformToFollow, canvasRectTransform);
				TutorialSpotlightTransform.localScale = Vector3.one * recTransformScale;
				TutorialSpotlightTransform.sizeDelta = rectTransformToFollow.sizeDelta;
			}
		}
	}
}

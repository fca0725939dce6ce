/*
 * Shows a short floating text on ShowOverlayTextSignal: the container is reset to y 300 and given
 * the text and color, then eased up to y 400 over 1.2 seconds and hidden.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class OverlayTextView : MonoBehaviour
	{
		[Inject] private ShowOverlayTextSignal showOverlayTextSignal;

		public GameObject Container;
		public TextMeshProUGUI TextField;

		private RectTransform rectTransform;
		private Sequence sequence;

		private void Awake()
		{
			Container.gameObject.SetActive(false);
			// This is null if the container's transform is not a RectTransform.
			rectTransform = Container.transform as RectTransform;
			showOverlayTextSignal.Listen(OnShowOverlayText);
		}

		private void OnDestroy()
		{
			showOverlayTextSignal.Unlisten(OnShowOverlayText);
		}

		private void OnShowOverlayText(ShowOverlayTextSignal.Parameter parameter)
		{
			if (sequence != null)
			{
				// Killing the old sequence keeps its completion callback from hiding the new text
				// partway through its rise.
				sequence.Kill();
			}
			Container.gameObject.SetActive(true);
			rectTransform.anchoredPosition = new Vector3(0, 300);
			TextField.text = parameter.Text;
			TextField.color = parameter.Color;
			sequence = DOTween.Sequence();

			sequence.Insert(0, rectTransform.DOAnchorPosY(400, 1.2f).SetEase(Ease.OutCubic).OnComplete(() => Container.gameObject.SetActive(false)));
		}
	}
}

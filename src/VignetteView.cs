/*
 * Drives a vignette image from ShowVignetteSignal, which shows or hides it and sets its color and
 * alpha. The alpha is set either at once or through a DOTween tween on VignetteAlpha, whose setter
 * writes the image color.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class VignetteView : MonoBehaviour
	{
		[Inject] private ShowVignetteSignal showVignetteSignal;

		public Image VignetteImage;

		private Tween fadeTween;
		private Color vignetteColor;
		private float targetAplha;
		private float vignetteAlpha;

		private float VignetteAlpha
		{
			get{ return vignetteAlpha; }
			set
			{
				vignetteAlpha = value;
				VignetteImage.color = ColorHelper.SetAlpha(vignetteColor, vignetteAlpha);
			}
		}

		/// <summary>
		/// Runs as part of Zenject injection, after the signal field has been filled.
		/// </summary>
		[Inject]
		private void Init()
		{
			showVignetteSignal.Listen(ShowVignette);
		}

		private void OnDestroy()
		{
			showVignetteSignal.Unlisten(ShowVignette);
		}

		public void ShowVignette(ShowVignetteSignal.VignetteProperties vignetteProperties)
		{
			if (VignetteImage == null)
			{
				return;
			}
			VignetteImage.gameObject.SetActive(vignetteProperties.Enabled);
			if (vignetteProperties.Enabled)
			{
				vignetteColor = vignetteProperties.Color;
				// A TweenTime of 0 sets the alpha at once. Otherwise a tween starts only if the
				// requested alpha differs from the last target; it kills any running tween and
				// starts from the alpha reached so far.
				if (vignetteProperties.TweenTime == 0)
				{
					targetAplha = vignetteProperties.Alpha;
					VignetteAlpha = targetAplha;
				}
				else if (targetAplha != vignetteProperties.Alpha)
				{
					if (fadeTween != null)
					{
						fadeTween.Kill();
					}
					targetAplha = vignetteProperties.Alpha;
					fadeTween = DOTween.To(() => VignetteAlpha, x => VignetteAlpha = x, targetAplha, vignetteProperties.TweenTime);
				}
			}
		}
	}
}

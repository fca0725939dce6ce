/*
 * Fades a full-screen image in or out when FullscreenFadeSignal fires. Each signal starts one
 * coroutine that steps the image alpha every frame, and a fade out hides the image once it
 * finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class FaderView : MonoBehaviour
	{
		[Inject] private FullscreenFadeSignal fullscreenFadeSignal;

		public Image FadeImage;

		public enum FadeDirection
		{
			In,
			Out
		}

		private void Awake()
		{
			fullscreenFadeSignal.Listen(OnFullscreenFade);
			FadeImage.gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			fullscreenFadeSignal.Unlisten(OnFullscreenFade);
		}
 
		private void OnFullscreenFade(FullscreenFadeSignal.Parameter parameter)
		{
            FadeImage.gameObject.SetActive(true);
			StartCoroutine(Fade(parameter.FadeDirection, parameter.Speed));
		}

		/// <summary>
		/// Speed is the fade length in seconds: alpha moves by deltaTime/speed each frame, so a
		/// speed of 0.5 changes it by 2 per second and a full fade takes about half a second.
		/// </summary>
		IEnumerator Fade(FadeDirection fadeDirection, float speed)
		{
			float alpha = fadeDirection == FadeDirection.Out ? 1 : 0;
			float fadeEndValue = fadeDirection == FadeDirection.Out ? 0 : 1;

			if (fadeDirection == FadeDirection.Out)
			{
				// The loop ends once alpha drops below 0, so the last alpha written to the image
				// is the final non-negative value.
				while (alpha >= fadeEndValue)
				{
					SetColorImage(ref alpha, fadeDirection, speed);
					yield return null;
				}
				FadeImage.gameObject.SetActive(false);
			}
			else
			{
			    FadeImage.gameObject.SetActive(true);
                while (alpha <= fadeEndValue)
				{
					SetColorImage(ref alpha, fadeDirection, speed);
					yield return null;
				}
			}
		}

		private void SetColorImage(ref float alpha, FadeDirection fadeDirection, float speed)
		{
			FadeImage.color = new Color(FadeImage.color.r, FadeImage.color.g, FadeImage.color.b, alpha);
			alpha += Time.deltaTime * (1.0f / speed) * (fadeDirection == FadeDirection.Out ? -1 : 1);
		}
	}
}

/*
 * Shows or hides a full-screen click blocker whenever EnableClickBlockerSignal fires, and sets its
 * background alpha and loading circle from the signal's properties. It subscribes and starts
 * hidden in Awake, then unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class ClickBlockerView : MonoBehaviour
	{
		[Inject] private EnableClickBlockerSignal enableClickBlockerSignal;

		public GameObject ClickBlocker;
		public Image Background;
		public GameObject LoadingCircle;

		private void Awake()
		{
			enableClickBlockerSignal.Listen(OnEnableClickBlocker);
			ClickBlocker.SetActive(false);
		}

		private void OnEnableClickBlocker(EnableClickBlockerSignal.ClickBlockerProperties clickBlockerProperties)
		{
			ClickBlocker.SetActive(clickBlockerProperties.Enabled);
			// Only the alpha changes here; the background keeps the RGB color it has in the scene.
			Background.color = ColorHelper.SetAlpha(Background.color, clickBlockerProperties.Alpha);
			LoadingCircle.SetActive(clickBlockerProperties.ShowLoadingCircle);
		}
		
		private void OnDestroy()
		{
			enableClickBlockerSignal.Unlisten(OnEnableClickBlocker);
		}
	}
}

/*
 * A popup view that closes itself when a background tap names it. Closing deactivates it one frame
 * later, then fires close-all-overlays and a popup-closed notice, which PopupController uses to
 * recount popups and restore panels.
 */
using System.Collections.Generic;
using Zenject;

namespace Briletec
{
	public class PopupView : UIView
	{
		[Inject] private TapOnPopupBackgroundSignal tapOnPopupBackgroundSignal;
		[Inject] private PopupWasClosedSignal popupWasClosedSignal;

		public bool IsFullscreenPopup;
		public List<PanelNameEnum> ActivePanels;
		/// <summary>
		/// Subclasses set this to false to ignore background taps.
		/// </summary>
		protected bool CloseOnTapOnBackground = true;

		[Inject]
		private void Init()
		{
			tapOnPopupBackgroundSignal.Listen(OnTapOnBackground);
		}

		protected virtual void OnTapOnBackground(string targetViewName)
		{
			if (!CloseOnTapOnBackground)
			{
				return;
			}

			if (ViewName == targetViewName)
			{
				soundService.PlaySfx(SoundId.UI_Generic);
				Close();
			}
		}

		/// <summary>
		/// Does nothing here; subclasses override it to apply open properties.
		/// </summary>
		public virtual void SetProperties(IPopupProperties properties)
		{
		}

		public virtual void Close()
		{
			InvokeNextFrame(InternalClose);
		}

		private void InternalClose()
		{
			gameObject.SetActive(false);
			closeAllOverlaysSignal.Fire();
			popupWasClosedSignal.Fire(new PopupWasClosedSignal.Parameter(ViewName, IsFullscreenPopup));
		}
	}
}

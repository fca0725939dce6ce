/*
 * Shared UI state set by the controllers: the active screen, the popup counts and a dialog header.
 * The fullscreen popup count and the header notify listeners through signals on every assignment.
 */
using Zenject;

namespace Briletec
{
    public class UIModel
    {
        [Inject] private FullscreenDialogHeaderSignalChanged fullscreenDialogHeaderSignalChanged;
        [Inject] private FullscreenPopupCountChangedSignal fullscreenPopupCountChangedSignal;

        public ScreenNameEnum CurrentHomeScreen;
        /// <summary>
        /// Read by PopupController to restore panels once no fullscreen popup remains.
        /// </summary>
        public ScreenView ActiveScreen;

        /// <summary>
        /// A plain field with no change signal.
        /// </summary>
        public int ActivePopups;

        private int activeFullscreenPopups;

        public bool AreNoPopupsOpen()
        {
            // This is true when the count is zero, that is when no popup is open.
            return ActivePopups == 0;
        }

        public int ActiveFullscreenPopups
        {
            get => activeFullscreenPopups;
            set
            {
                // Fires even when the value is unchanged, which happens on every UpdatePopupCount
                // call.
                activeFullscreenPopups = value;
                fullscreenPopupCountChangedSignal.Fire(new FullscreenPopupCountChangedSignal.Parameter(activeFullscreenPopups));
            }
        }

        private string fullscreenDialogHeader;

        public string FullscreenDialogHeader
        {
            get => fullscreenDialogHeader;
            set
            {
                fullscreenDialogHeader = value;
                fullscreenDialogHeaderSignalChanged.Fire(fullscreenDialogHeader);
            }
        }
    }
}

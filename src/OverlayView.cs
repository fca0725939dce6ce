namespace Briletec {
    // *** Can show multiple views simultenious ***
    // Handling of OverlayView is done in the OverlayController class
    public class OverlayView : UIView {
        /// <summary>
        /// When true, CloseAllOverlays skips this view.
        /// </summary>
        public bool CloseExplicit = false;
    }
}

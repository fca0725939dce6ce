/*
 * A screen view with its own panel list, which starts empty, and a disable hook that forwards to
 * its descendant views.
 */
using System.Collections.Generic;

namespace Briletec
{
    public class ScreenView : UIView
    {
        private readonly List<PanelNameEnum> activePanels = new List<PanelNameEnum>();

        public List<PanelNameEnum> ActivePanels => activePanels;

        public virtual void SetProperties(IScreenProperties properties)
        {
        }

        protected override void DisableView()
        {
            DisableChildViews();
        }
    }
}

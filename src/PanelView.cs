namespace Briletec {
    // *** Can show just one at a time ***
    public class PanelView : UIView {
    }
}

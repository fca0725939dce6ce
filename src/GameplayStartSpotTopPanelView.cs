/*
 * Top panel for the spot start whose Awake only sets its view name.
 */
namespace Briletec
{
    public class GameplayStartSpotTopPanelView : PanelView
    {
        public void Awake()
        {
            viewName = PanelNameEnum.GameplayStartSpotTopPanel.ToString();
        }
    }
}

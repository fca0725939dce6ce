/*
 * Panel that holds the timed chest item; Awake sets the panel's view name.
 */
namespace Briletec
{
    public class TimedChestPanelView : PanelView
    {
        public TimedChestItemView TimedChestItemView;

        private void Awake()
        {
            viewName = PanelNameEnum.TimedChestPanel.ToString();
        }
    }
}

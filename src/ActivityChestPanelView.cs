/*
 * Panel that holds the activity chest item; Awake sets the panel's view name from the enum.
 */
namespace Briletec
{
    public class ActivityChestPanelView : PanelView
    {
        public ActivityChestItemView ActivityChestItemView;
        
        private void Awake()
        {
            viewName = PanelNameEnum.ActivityChestPanel.ToString();
        }
    }
}

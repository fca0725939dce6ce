/*
 * One row of the ship reward lists, showing the item icon, the item name and the amount formatted
 * by L10N, as filled by CollectShipRewardPopupView.
 */
namespace Briletec
{
    using TMPro;

    public class ShipRewardListItemView : UIView
    {
        public ItemIconWidget ItemIconWidget;
        public TextMeshProUGUI NameText;
        public TextMeshProUGUI AmountText;

        public void SetProperties(IItem itemVO, int amount)
        {
            this.ItemIconWidget.SetItem(itemVO, true);
            NameText.text = this.stringFactory.GetItemName(itemVO, false);
            AmountText.text = L10N.FormatNumber(amount);
        }
    }
}

/*
 * Reward slot button with an icon, an optional amount and a status. SetReward fills the icon and
 * amount from a sprite, an item or a product item. SetStatus makes the button clickable only while
 * a reward is pending and shows the complete icon in place of everything once the reward is done.
 */
using TMPro;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Zenject;

namespace Briletec
{
    public class RewardButton : DefaultButton
    {
	    public UnityEngine.UI.Image ButtonImage;
	    public UnityEngine.UI.Image RewardIcon;
	    public UnityEngine.UI.Image CompleteIcon;

	    public GameObject AmountTextContainer;
	    public TextMeshProUGUI AmountText;

		[Inject]
		private IconFactory iconFactory;

		[Inject]
		private ShowOverlayTextSignal showOverlayTextSignal;

	    public enum Status
	    {
		    Open, RewardPending, Complete
	    }

		private Status currentStatus;

	    protected override void Awake()
	    {
		    base.Awake();
		    ButtonSoundId = null;
		    AmountTextContainer.SetActive(false);
	    }

	    public void SetReward(Sprite sprite, int amount = 0)
	    {
			// An amount of zero or less shows no amount text.
			SetAmountText(amount > 0 ? amount.ToString() : null);
		    RewardIcon.sprite = sprite;
			RewardIcon.preserveAspect = true;
	    }

	    public void SetReward(IItem item)
	    {
		    SetAmountText(null);
		    RewardIcon.sprite = iconFactory.CreateItemIcon(item);
		    RewardIcon.preserveAspect = true;
		}

	    public void SetReward(ProductItem productItem)
	    {
		    // Gacha boxes show no amount; other products show theirs through the Common_Amount
		    // text.
		    SetAmountText(productItem.ItemType != ItemTypeEnum.GACHA_BOX ? L10N.GetTextId("Common_Amount", productItem.Amount) : null);
		    RewardIcon.sprite = iconFactory.CreateItemIcon(productItem);
		    RewardIcon.preserveAspect = true;
	    }

	    private void SetAmountText(string text)
	    {
			AmountTextContainer.SetActive(!string.IsNullOrEmpty(text));
		    AmountText.text = text;
	    }

	    public void SetStatus(Status status)
	    {
			currentStatus = status;
		    interactable = currentStatus == Status.RewardPending;
		    ButtonImage.enabled = currentStatus != Status.Complete;
		    RewardIcon.gameObject.SetActive(currentStatus != Status.Complete);
			// Rechecks the stored text, so a reward without an amount stays hidden after any
			// status change.
			AmountTextContainer.SetActive(!string.IsNullOrEmpty(AmountText.text) && currentStatus != Status.Complete);
			CompleteIcon.gameObject.SetActive(currentStatus == Status.Complete);
	    }

	    public override void OnPointerClick(PointerEventData eventData)
	    {
		    // An open reward isn't claimable yet, so a click shows the red overlay hint; the base
		    // click still runs afterwards.
		    if (currentStatus == Status.Open)
		    {
			    showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("OverlayText_RewadButton_Disabled"), Color.red));
		    }

		    base.OnPointerClick(eventData);
	    }
    }
}

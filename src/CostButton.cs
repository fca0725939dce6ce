/*
 * Button showing a currency icon and a cost, white when the player can afford it and red
 * otherwise. SetCost stores and draws the cost, and while enabled the button re-checks
 * affordability whenever that currency changes.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Briletec
{
    public class CostButton : Button
    {
	    [Inject]
	    private IconFactory iconFactory;
	    
	    [Inject]
	    private CurrencyUpdatedSignal currencyUpdatedSignal;
	    
	    [Inject]
	    private CurrencyService currencyService;

	    private Image iconImage;
	    private TextMeshProUGUI costText;

	    private CurrencyType currencyType;
	    private int value;

	    protected override void Awake()
	    {
		    // Index 1 skips the first Image found, which is this object's own when it has one, so
		    // the icon must be the next Image in hierarchy order.
		    iconImage = GetComponentsInChildren<Image>()[1];
		    costText = GetComponentInChildren<TextMeshProUGUI>();
	    }

	    protected override void OnEnable()
	    {
		    // Guards an enable that runs before injection; removing before adding keeps a repeated
		    // enable from subscribing the handler twice.
		    if (currencyUpdatedSignal != null)
		    {
			    currencyUpdatedSignal.Unlisten(OnCurrencyUpdated);
			    currencyUpdatedSignal.Listen(OnCurrencyUpdated);
		    }

		    base.OnEnable();
	    }

	    protected override void OnDisable()
	    {
		    base.OnDisable();

		    if (currencyUpdatedSignal != null)
		    {
			    currencyUpdatedSignal.Unlisten(OnCurrencyUpdated);
		    }
	    }

	    private void OnCurrencyUpdated(CurrencyUpdatedSignal.Parameter parameter)
	    {
		    if (parameter.CurrencyType == currencyType)
		    {
			    SetTextColor();
		    }
	    }

	    public void SetCost(int value, CurrencyType currencyType)
	    {
		    this.value = value;
		    this.currencyType = currencyType;
		    
		    iconImage.sprite = iconFactory.CreateCurrencyIcon(currencyType);
		    costText.text = L10N.FormatNumber(value);
		    SetTextColor();

		    base.OnEnable();
	    }

	    private void SetTextColor()
	    {
		    costText.color = currencyService.CanAfford(currencyType, value) ? Color.white : Color.red;
	    }
    }
}

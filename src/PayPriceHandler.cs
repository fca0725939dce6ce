/*
 * Charges a price in one or more currencies, or opens the out-of-currency popup when the player
 * can't afford it.
 */
using System.Linq;
using Zenject;

namespace Briletec
{
	public class PayPriceSignal : Signal<ProductPrice, PayPriceSignal>
	{
	}
	
	public class PayPriceHandler
	{
		[Inject] private CurrencyService currencyService;
		[Inject] private OpenPopupSignal openPopupSignal;

		public void Execute(ProductPrice price)
		{
			if (currencyService.CanAfford(price.Currency))
			{
				currencyService.RemoveCurrency(price.Currency);
			}
			else
			{
				// Only the first currency entry is named in the popup, which for a single-currency
				// price is the missing one.
				var outOfCurrency = price.Currency.FirstOrDefault();
				openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.OutOfCurrencyPopup, new OutOfCurrencyPopupProperties(outOfCurrency.Key)));
			}
		}
	}
}

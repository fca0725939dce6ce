/*
 * Buys a product by checking its price fields in a fixed order: a real-money package goes to
 * PaymentService, a video price shows a rewarded ad, a timed price is collected directly, and any
 * other price is paid in currency. The first matching branch returns, so a product with both a
 * package and a video only takes the package path.
 */
using Zenject;

namespace Briletec
{
	public class BuyProductSignal : Signal<ProductDefinition, BuyProductSignal>
	{
	}

	public class BuyProductHandler
	{
		[Inject] private PaymentService paymentService;
		[Inject] private IAdService adService;
		[Inject] private PayPriceSignal payPriceSignal;
		[Inject] private ProductService productService;
		[Inject] private ShopService shopService;

		public void Execute(ProductDefinition productDefinition)
		{
			if (productDefinition.Price.RealMoneyPackage != null)
			{
				paymentService.BuyProduct(productDefinition.Price.RealMoneyPackage);
				return;
			}
			if (productDefinition.Price.Video != null)
			{
				// Only an available product shows the ad; a timed price is collected as well, but
				// no payout is granted in this branch.
				if (productService.IsProductAvailable(productDefinition.ProductId))
				{
					adService.ShowRewardedVideo(productDefinition.Price.Video);
				
					if (productDefinition.Price.Time > 0)
					{
						shopService.CollectTimedProduct(productDefinition);
					}
				}
				return;
			}
			if (productDefinition.Price.Time > 0)
			{
				if (productService.IsProductAvailable(productDefinition.ProductId))
				{
					shopService.CollectTimedProduct(productDefinition);
					productService.GrantPayout(productDefinition);
				}
				return;
			}

			
			ProductPrice price = productDefinition.Price;
			if (productService.CanAfford(price))
			{
				productService.GrantPayout(productDefinition);
			}
			
			// Fired whether or not the check passed: PayPriceHandler deducts the currency when
			// affordable and otherwise opens the out-of-currency popup.
			payPriceSignal.Fire(price);
		}
	}
}

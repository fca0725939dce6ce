/*
 * Handles buying extra moves for a fixed HC price. When the price is affordable, it sets the turns
 * left and reports success; otherwise it reports failure. In both cases it then fires
 * PayPriceSignal with the price.
 */
using System.Collections.Generic;
using Zenject;

namespace Briletec
{
    public class BuyMoreMovesHandler
    {
        [Inject] private PayPriceSignal payPriceSignal;
        [Inject] private ProductService productService;
        [Inject] private GameplayModel gameplayModel;
        [Inject] private BuyMoreMovesResultSignal resultSignal;

        public void Execute()
        {
            ProductPrice productPrice = new ProductPrice()
            {
                Currency = new Dictionary<CurrencyType, int>() {{CurrencyType.HC, BalancingValues.EXTRA_TURNS_COST}}
            };

            if (productService.CanAfford(productPrice))
            {
                // This assigns rather than adds. For example, 2 turns left become exactly
                // EXTRA_TURNS_COUNT.
                gameplayModel.TurnsLeft.Value = BalancingValues.EXTRA_TURNS_COUNT;
                resultSignal.Fire(new BuyMoreMovesResultSignal.Parameter(true));
            }
            else
            {
                resultSignal.Fire(new BuyMoreMovesResultSignal.Parameter(false));
            }

            payPriceSignal.Fire(productPrice);
        }
    }
}

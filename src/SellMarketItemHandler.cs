/*
 * Sells one fish card to the market: the card is removed, the item's sell price is credited in its
 * currency and its sell counter is increased; a completed item refuses further sales.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class SellMarketItemSignal : Signal<MarketItemVO, SellMarketItemSignal>
	{
	}

	public class SellMarketItemHandler
	{
		[Inject] private CurrencyService currencyService;
		[Inject] private FishService fishService;

		public void Execute(MarketItemVO marketItemVO)
		{
			if (marketItemVO.IsComplete())
			{
				return;
			}

			fishService.RemoveCard(marketItemVO.ItemId, 1);
			currencyService.AddCurrency(marketItemVO.SellPriceCurrencyType, marketItemVO.SellPrice);

			marketItemVO.SellCounter++;
		}
	}
}

/*
 * Lets the player end a ship trip early for hard currency, priced from the minutes left on the
 * trip timer. On success the timer is removed and the reward is collected at once, and
 * PayPriceSignal then charges the price or reports the shortfall.
 */
using Zenject;

namespace Briletec
{
	public class FishgroundSkipFishingSignal : Signal<FishgroundVO, FishgroundSkipFishingSignal>
	{
	}

	public class FishgroundSkipFishingHandler
	{
		[Inject] private PayPriceSignal payPriceSignal;
		[Inject] private ProductService productService;
		[Inject] private TimerService timerService;
		[Inject] private SpotService spotService;
		[Inject] private SoundService soundService;
		[Inject] private TrackingService trackingService;
		[Inject] private FishgroundCollectShipSignal fishgroundCollectShipSignal;

		public void Execute(FishgroundVO fishgroundVO)
		{
			if (fishgroundVO.FishgroundState != FishgroundStateEnum.FISHING)
			{
				return;
			}

			TimerVO timerVO = timerService.GetTimer(fishgroundVO.TimerId);
			// Without a timer there is no remaining time to price, so nothing happens.
			if (timerVO == null)
			{
				return;
			}
			
			int hardCurrencyCost = spotService.GetSkipHcCostFishground((float) timerVO.GetTimeLeft().TotalMinutes);
			ProductPrice price = new ProductPrice()
			{
				Currency = new System.Collections.Generic.Dictionary<CurrencyType, int>()
				{
					{ CurrencyType.HC, hardCurrencyCost }
				}
			};

			if (productService.CanAfford(price))
			{
				timerService.DeleteTimer(fishgroundVO.TimerId);
				// Set before firing, because the collect handler ignores any fishground that is
				// not in COLLECT_REWARD.
				fishgroundVO.FishgroundState = FishgroundStateEnum.COLLECT_REWARD;
				fishgroundCollectShipSignal.Fire(fishgroundVO);

				trackingService.TrackSkipFishing(hardCurrencyCost);
			}

			payPriceSignal.Fire(price);
		}
	}
}

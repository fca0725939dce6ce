/*
 * Lets the player pay hard currency, priced from the minutes left, to end a fishground's recovery
 * early; the fishground state itself is not changed in this handler.
 */
using Zenject;

namespace Briletec
{
	public class FishgroundSkipRecoverySignal : Signal<FishgroundVO, FishgroundSkipRecoverySignal>
	{
	}

	public class FishgroundSkipRecoveryHandler
	{
		[Inject] private PayPriceSignal payPriceSignal;
		[Inject] private ProductService productService;
		[Inject] private TimerService timerService;
		[Inject] private SpotService spotService;
		[Inject] private SoundService soundService;
		[Inject] private TrackingService trackingService;

		public void Execute(FishgroundVO fishgroundVO)
		{
			if (fishgroundVO.FishgroundState != FishgroundStateEnum.RECOVERING)
			{
				return;
			}

			TimerVO timerVO = timerService.GetTimer(fishgroundVO.TimerId);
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
				soundService.PlaySfx(SoundId.UI_Purchase);
				// Uses FinishTimer, where the fishing skip uses DeleteTimer followed by an
				// explicit state change.
				timerService.FinishTimer(fishgroundVO.TimerId);
				
				trackingService.TrackSkipFishgroundRecover(hardCurrencyCost);
			}
			
			// Fired in both cases; PayPriceHandler deducts the cost or opens the out-of-currency
			// popup.
			payPriceSignal.Fire(price);
		}
	}
}

/*
 * Starts a ship trip on a free fishground. The trip timer is started, the ship and trip length are
 * stored on the fishground and its state becomes FISHING, then spot, quest and tracking counters
 * record the send.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class FishgroundSendShipSignal : Signal<FishgroundSendShipSignal.Parameter, FishgroundSendShipSignal>
	{
		public class Parameter
		{
			public readonly FishgroundVO FishgroundVO;
			public readonly ShipVO ShipVO;
			public readonly int TimeInSeconds;

			public Parameter(FishgroundVO fishgroundVO, ShipVO shipVO, int timeInSeconds)
			{
				FishgroundVO = fishgroundVO;
				ShipVO = shipVO;
				TimeInSeconds = timeInSeconds;
			}
		}
	}

	public class FishgroundSendShipHandler
	{
		[Inject] private TimerService timerService;
		[Inject] private SpotService spotService;
		[Inject] private TimedQuestObserverService timedQuestObserverService;
		[Inject] private SoundService soundService;
		[Inject] private TrackingService trackingService;

		public void Execute(FishgroundSendShipSignal.Parameter parameter)
		{
			FishgroundVO fishgroundVO = parameter.FishgroundVO;

			// Any state other than FREE ignores the request, so the fishground holds one ship at a
			// time.
			if (fishgroundVO.FishgroundState != FishgroundStateEnum.FREE)
			{
				return;
			}

			soundService.PlaySfx(SoundId.GP_ShipSound);
			timerService.AddTimer(fishgroundVO.TimerId, parameter.TimeInSeconds);
			fishgroundVO.ShipId = parameter.ShipVO.Id;
			// Kept so the collect step sizes the catch from the full trip length, also when the
			// trip is skipped early.
			fishgroundVO.CollectTimeInSeconds = parameter.TimeInSeconds;
			fishgroundVO.FishgroundState = FishgroundStateEnum.FISHING;
			spotService.GetSpot(fishgroundVO.ParentSpotId).CountShipSend();
			timedQuestObserverService.OnShipSend();
			trackingService.TrackShipSend(fishgroundVO.ParentSpotId);
		}
	}
}

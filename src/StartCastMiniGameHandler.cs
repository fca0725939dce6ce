/*
 * Starts a fishing run when the player has energy. One energy is spent, a limited bait is
 * consumed, run and play counters update, lessons are checked and the cast minigame popup opens
 * with the spot's equipment set. With no energy the refill-energy popup opens instead.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class StartCastMiniGameSignal : Signal<StartCastMiniGameSignal>
	{
	}

	public class StartCastMiniGameHandler
	{
		[Inject] private OpenPopupSignal openPopupSignal;
		[Inject] private GameplayModel gameplayModel;
		[Inject] private PlayerService playerService;
		[Inject] private EquipmentService equipmentService;
		[Inject] private CurrencyService currencyService;
		[Inject] private TimedQuestObserverService timedQuestObserverService;
		[Inject] private LessonService lessonService;
		
		public void Execute()
		{
			CurrencyVO currencyVO = currencyService.GetCurrency(CurrencyType.ENERGY);
			
			// A single energy point is enough, since a run costs exactly one.
			if (currencyVO.Amount > 0)
			{
				playerService.CountRunStart();
				currencyService.RemoveCurrency(CurrencyType.ENERGY, 1);

                // Called before the set is fetched, so the set read next reflects that check.
                equipmentService.LegacyCheckEquipmentSet(gameplayModel.ActiveSpotVO.Definition.EnvironmentCategory);

                EquipmentSetVO equipmentSetVO = equipmentService.GetEquipmentSetForEnvironment(gameplayModel.ActiveSpotVO.Definition.EnvironmentCategory);
                EquipmentVO baitVO = equipmentSetVO.GetConsumableVO(EquipmentTypeEnum.BAIT);
                // Unlimited baits are neither spent nor counted toward the bait-use quest.
                if (!baitVO.Definition.IsUnlimited)
                {
                    equipmentService.ChangeEquipmentAmount(baitVO.Definition.Id, -1);
                    timedQuestObserverService.OnUseBait();
                }
                
				gameplayModel.ActiveSpotVO.CountPlay();
				lessonService.CheckLessons();
				
                openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.SpotStartMinigamePopup, new SpotStartMinigamePopupProperties(equipmentSetVO)));
			}
			else
			{
				openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.RefillEnergyPopup, new RefillEnergyPopupProperties(true)));
			}
		}
	}
}

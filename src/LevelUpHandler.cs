/*
 * Reacts to a level-up. From the push notification level on, notifications are registered again at
 * every later level-up, then the level-up popup opens and the event is tracked, both with the
 * player's current level.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class LevelUpSignal : Signal<LevelUpSignal>
	{
	}
	
	public class LevelUpHandler 
	{
		[Inject] private PlayerService playerService;
		[Inject] private OpenPopupSignal openPopupSignal;
		[Inject] private TrackingService trackingService;
		[Inject] private ILocalNotificationService localNotificationService;
		
		public void Execute()
		{
			if (playerService.IsAtLeastLevel(LevelRestrictions.MinLevelForPushNotifications))
			{
				localNotificationService.RegisterForNotifications();
			}
			
			openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.LevelUpPopup, new LevelUpPopupProperties(playerService.PlayerLevel)));
			trackingService.TrackLevelUp(playerService.PlayerLevel);
		}
	}
}

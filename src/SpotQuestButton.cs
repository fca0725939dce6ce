/*
 * Button for one spot that opens the spot's details popup and can show a pointing arrow while the
 * spot has pending quest rewards. Setting SpotId passes the id to a child badge widget and
 * refreshes the arrow, and quest update notifications refresh it again. The arrow is a pooled
 * object that is taken once and returned to the pool when it is no longer needed.
 */
using UnityEngine;

using Zenject;

namespace Briletec
{
    public class SpotQuestButton : DefaultButton
    {
	    [Inject]
	    private OpenPopupSignal openPopupSignal;

	    [Inject]
	    private CloseAllPopupsSignal closeAllPopupsSignal;

	    [Inject]
	    private NotificationUpdateSignal notificationUpdateSignal;

	    [Inject]
	    private InGameNotificationService inGameNotificationService;

	    [Inject]
	    private SpotService spotService;

	    [Inject]
	    private ObjectPool objectPool;

	    public bool ShowHintArrow;

	    private SpotQuestNotificationBadgeWidget spotQuestNotificationBadgeWidget;
		private GameObject notificationArrow;

		private int spotId;

		public int SpotId
		{
			get => spotId;
			set
			{
				spotId = value;

				// The badge is looked up in Awake, so an id set before Awake doesn't reach it.
				if (spotQuestNotificationBadgeWidget != null)
				{
					spotQuestNotificationBadgeWidget.SpotId = value;
				}

				RefreshView();
			}
		}
		protected override void Awake()
	    {
		    base.Awake();

		    spotQuestNotificationBadgeWidget = GetComponentInChildren<SpotQuestNotificationBadgeWidget>();

			notificationUpdateSignal.Listen(OnNotificationUpdate);
		    onClick.AddListener(OnClick);
	    }

	    private void OnNotificationUpdate(NotificationUpdateSignal.Parameter parameter)
	    {
		    if (parameter.InGameNotificationType == InGameNotificationType.QUEST_UPDATED)
		    {
			    RefreshView();
		    }
	    }

	    private void RefreshView()
	    {
		    // With ShowHintArrow off, the arrow is removed whatever rewards are pending.
		    if (ShowHintArrow)
		    {
			    int pendingRewards = inGameNotificationService.GetPendingQuestRewardCount(spotId);

			    EnableArrow(pendingRewards > 0);
		    }
		    else
		    {
			    EnableArrow(false);
		    }
	    }

	    private void EnableArrow(bool enable)
	    {
		    if (enable)
		    {
				// An arrow is taken from the pool only when none is shown, so repeated refreshes
				// reuse the same arrow.
				if (notificationArrow == null)
				{
					notificationArrow = objectPool.GetPooledObject("ui", "TutorialArrow");

					var rectTransform = notificationArrow.GetComponent<RectTransform>();

					rectTransform.anchoredPosition = new Vector2(50, 0);

					// Passing false keeps the anchored offset of 50 set above as a local position
					// under this button.
					notificationArrow.transform.SetParent(gameObject.transform, false);

					var tutorialArrowView = notificationArrow.GetComponent<TutorialArrowView>();
					tutorialArrowView.SetRotation(0, 180, -30);
				}
				
		    }
		    else
		    {
				if (notificationArrow != null)
				{
					objectPool.ReturnPooledObject(notificationArrow);
					notificationArrow = null;
				}
		    }
	    }

	    private void OnClick()
	    {
		    // Closes every open popup first, so the details popup opens alone.
		    closeAllPopupsSignal.Fire();
		    openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.SpotDetailsPopup, new SpotDetailsPopupProperties(spotService.GetSpot(spotId), true)));

	    }
    }
}

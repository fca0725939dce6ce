/*
 * Map view of one island spot. Init must run first: it reads the spot for SpotId, builds the FX
 * and island children, sets up the fishground views and subscribes to spot and quest updates.
 * RefreshView then adds or removes the lock overlay, adds the completion overlay once its
 * conditions hold, refreshes the fishgrounds and toggles a hint arrow. Updates are ignored while
 * the object is inactive in the hierarchy, and tapping opens the spot detail popup.
 */
using System.Collections.Generic;
using System.Linq; 
using UnityEngine;
using Zenject;

namespace Briletec {

	public class IslandSpotView : MonoBehaviour, ITouchableObject {
		[Inject] private PrefabFactory prefabFactory;

		[Inject] private OpenSpotDetailPopupSignal openSpotDetailPopupSignal;

		[Inject] private SpotQuestUpdatedSignal questUpdatedSignal;

		[Inject] private SpotUpdatedSignal spotUpdatedSignal;

		[Inject] private SpotService spotService;

		[Inject] private QuestService questService;

		[Inject] private SoundService soundService; 

		[Inject] private ObjectPool objectPool; 

		public int SpotId; 

		private GameObject lockView;

		private GameObject completeView;  

		private SpotVO spotVO;

		private GameObject notificationArrow;

		private List<IslandFishgroundView> islandFishgroundViews;


		public void Init() {
			spotVO = spotService.GetSpot(SpotId);

			// create fx
			GameObject FXObject = prefabFactory.Create("ui", "IslandFXPrefab");
			FXObject.transform.SetParent(transform, false);

			// create island
			GameObject islandObject = prefabFactory.Create("ui", "IslandUI");
			islandObject.transform.SetParent(gameObject.transform, false);
			IslandUIView islandUIView = islandObject.GetComponentInChildren<IslandUIView>();
			islandUIView.SetProperties(spotVO);

			// fishing grounds
			islandFishgroundViews = GetComponentsInChildren<IslandFishgroundView>().ToList<IslandFishgroundView>();
			foreach (IslandFishgroundView fishgroundView in islandFishgroundViews) {
				fishgroundView.Init();
			}

			spotUpdatedSignal.Listen(OnSpotUpdated); 
			questUpdatedSignal.Listen(OnQuestUpdated);
		}

		public void RefreshView() {
			// Before Init, spotVO is null and RefreshView does nothing.
			if (spotVO == null) return;

			// lock / complete view
			if (!spotVO.IsUnlocked) {
				if (lockView == null) {
					lockView = prefabFactory.Create("ui", "IslandLockPrefab");
					lockView.transform.SetParent(transform, false);
				}
			} else {

				if (lockView != null) {
					Destroy(lockView);
					lockView = null;
				}

				// Once created, the completion overlay is never checked again or removed.
				if (completeView == null) {
					QuestListVO questListVO = questService.GetQuestListForSpot(spotVO);
					
					// All three must hold: the quest list is fully complete, no quest rewards are
					// waiting, and the boss fish is caught.
					if (questListVO.GetCompleteionRate() >= 1f && questListVO.GetPendingQuestRewardCount() == 0 && spotVO.IsBossFishCaught()) {
						completeView = prefabFactory.Create("ui", "IslandDonePrefab");
						completeView.transform.SetParent(transform, false);
					}
				}

			}

			// refresh fishgrounds
			foreach (IslandFishgroundView fishgroundView in islandFishgroundViews) {
				fishgroundView.RefreshView();
			}

			// Only the spot with definition id 101 gets the arrow; it shows while PlayCounter is
			// below 1 and goes away after the first play.
			if (spotVO.Definition.Id == 101) {
				EnableArrow(spotVO.PlayCounter < 1);
			}
		}

        private void EnableArrow(bool enable)
        {
            if (enable) {
				if (notificationArrow == null) {
					notificationArrow = objectPool.GetPooledObject("ui", "TutorialArrowWorld");
					// The pooled arrow is a world-space canvas, so it needs the camera tagged
					// "UiCamera" before it can be shown.
					notificationArrow.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("UiCamera").GetComponent<Camera>();
					notificationArrow.transform.SetParent(gameObject.transform, false);

					TutorialArrowView arrow = notificationArrow.GetComponentInChildren<TutorialArrowView>();
					arrow.SetRotation(0, 180, -30);
					FollowObjectInWorldUI follower = arrow.GetComponent<FollowObjectInWorldUI>();
					follower.TransformToFollow = this.transform;
				}
			}
			else {
				// The arrow goes back to the pool rather than being destroyed, and the field is
				// cleared so a later enable fetches a fresh one.
				if (notificationArrow != null) {
					objectPool.ReturnPooledObject(notificationArrow);
					notificationArrow = null;
				}
			}
		}

		/// <summary>
		/// Unsubscribing here keeps signals from calling into a destroyed view.
		/// </summary>
		private void OnDestroy() {
			spotUpdatedSignal.Unlisten(OnSpotUpdated);
			questUpdatedSignal.Unlisten(OnQuestUpdated);
		}

		private void OnSpotUpdated(SpotVO updatedSpotVO) {
			if (!gameObject.activeInHierarchy) return;

			// Updates for other spots are ignored; matching is on definition id, not object
			// identity.
			if (spotVO != null && updatedSpotVO.Definition.Id == spotVO.Definition.Id) {
				RefreshView ();
			}
		}

		private void OnQuestUpdated(QuestVO questVO) {
			if (!gameObject.activeInHierarchy) return;

			if (spotVO != null && questVO.SpotId == spotVO.Definition.Id) {
				RefreshView ();
			}
		}



		public void OnTouchTap() {
			soundService.PlaySfx(SoundId.UI_Generic);
			openSpotDetailPopupSignal.Fire(spotVO);
		}

		public void OnTouchDown() {
		}

		public void OnTouchUp()
		{
		}
	}
}

/*
 * Box placed at a spot's box slot on the world map. SetProperties stores the spot and whether the
 * box can be collected, and adds a pooled hint arrow when it can. A tap either collects the box
 * and opens the gacha box, or plays a locked sound and shows a red overlay message.
 */
using UnityEngine;
using Zenject;

namespace Briletec {
    public class SpotBoxView : MonoBehaviour, ITouchableObject
    {
		[Inject] private ObjectPool objectPool; 

		[Inject] private OpenGachaBoxSignal openGachaBoxSignal;
		
		[Inject] private ShowOverlayTextSignal showOverlayTextSignal;

		[Inject] private SoundService soundService; 

		private SpotVO spotVO; 
		private bool canBeCollected;

        private GameObject notificationArrow; 


        public void SetProperties(SpotVO spotVO, bool canBeCollected) {
			this.spotVO = spotVO; 
			this.canBeCollected = canBeCollected; 

			if (canBeCollected) {
				// A box set up again while its arrow still exists keeps that arrow, so repeated
				// calls do not stack arrows.
				if (notificationArrow == null) {
					notificationArrow = objectPool.GetPooledObject("ui", "TutorialArrowWorld");
					notificationArrow.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("UiCamera").GetComponent<Camera>();
					notificationArrow.transform.SetParent(gameObject.transform, false);

					TutorialArrowView arrow = notificationArrow.GetComponentInChildren<TutorialArrowView>();
					arrow.SetRotation(0, 180, -30);
					FollowObjectInWorldUI follower = arrow.GetComponent<FollowObjectInWorldUI>();
					follower.TransformToFollow = this.transform;
				}
			}
		}

		public void OnTouchTap()
		{
			if (canBeCollected)
            {
				//Unlock for next spot and view the box
				spotVO.CollectBox();
				// The box returns to the pool before the gacha signal fires, using the spot's
				// BoxBeforeUnlock value.
				objectPool.ReturnPooledObject(gameObject);
				openGachaBoxSignal.Fire(new OpenGachaBoxSignal.Parameter(spotVO.Definition.BoxBeforeUnlock));
			} else
            {
				soundService.PlaySfx(SoundId.UI_Locked);
				// Locked boxes only give feedback; spotVO is not changed.
				showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId ("OverlayText_CatchBossfishToOpen"), Color.red));
			}
		}

		public void OnTouchDown()
		{
		}

		public void OnTouchUp()
		{
		}
	}
}

/*
 * World map that owns the island views, connection lines, box slots and video bottle slots found
 * among its children. Init gathers them once and initializes each island. Show subscribes to
 * updates, refreshes everything and tries to spawn collectables; Hide undoes those subscriptions.
 * While shown, spot updates rebuild the boxes and lines, and a seagull spawn is tried every
 * second. A video bottle is tried when the collectables service signals that one is ready.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Briletec {
	public class WorldMapView : MonoBehaviour {
		public WorldMapCamera WorldMapCamera;

		[Inject] private ObjectPool objectPool; 

		[Inject] private SpotUpdatedSignal spotUpdatedSignal;

		[Inject] private SpotService spotService;

		[Inject] private CenterSpotSignal centerSpotSignal;

		[Inject] private CollectablesService collectablesService;

		[Inject] private CollectableReadyToSpawnSignal collectableReadyToSpawnSignal; 

		[Inject] private UpdateEverySecondSignal updateEverySecondSignal; 



		private List<IslandSpotView> islandSpotViews;
		private List<SpotConnectionLineView> spotConnectionLines;
		private List<VideoBottleSlot> videoBottleSlots;
		private List<SpotBoxSlot> spotBoxSlots; 

		private GameObject videoBottleGameObject; 
		private GameObject seagulGameObject; 
		private Coroutine updateEverySecondCoroutine; 


		public void Init() {

			// These lists are never rebuilt, so children added after Init are not seen.
			islandSpotViews = GetComponentsInChildren<IslandSpotView> ().ToList<IslandSpotView> ();
			spotConnectionLines = GetComponentsInChildren<SpotConnectionLineView> ().ToList<SpotConnectionLineView> ();
			videoBottleSlots = GetComponentsInChildren<VideoBottleSlot>().ToList<VideoBottleSlot>();
			spotBoxSlots = GetComponentsInChildren<SpotBoxSlot>().ToList<SpotBoxSlot>(); 

			// Subscribed in Init rather than Show, so centering also works while the map is
			// hidden.
			centerSpotSignal.Listen (OnCenterSpot);

			foreach (IslandSpotView spotView in islandSpotViews) {
				spotView.Init ();
			}

			
		}

		private void OnCenterSpot(CenterSpotSignal.Parameter parameter) {
			// A spot id with no island view is ignored and leaves the camera where it is.
			IslandSpotView islandSpotView = islandSpotViews.Find (s => s.SpotId == parameter.SpotId);
			if (islandSpotView != null) { 
				WorldMapCamera.SetCameraX (islandSpotView.transform.position.x);
			}
		}
			
		public void Show() {
			gameObject.SetActive (true);
			spotUpdatedSignal.Listen (OnSpotUpdated);
			collectableReadyToSpawnSignal.Listen(OnCollectableReadyToSpawn);  

			// Islands are refreshed before the boxes and lines, then one spawn attempt is made for
			// each collectable type.
			foreach(IslandSpotView spotView in islandSpotViews) {
				spotView.RefreshView (); 
			}

			RefreshView (); 

			SpawnCollectable(CollectablesType.SEAGULL); 
			SpawnCollectable(CollectablesType.VIDEO_BOTTLE); 

			updateEverySecondSignal.Listen(OnUpdateEverySecond); 
		}

		public void Hide() {
			gameObject.SetActive (false);
			spotUpdatedSignal.Unlisten (OnSpotUpdated);
			collectableReadyToSpawnSignal.Unlisten(OnCollectableReadyToSpawn);  
			updateEverySecondSignal.Unlisten(OnUpdateEverySecond); 
		}

		private void OnUpdateEverySecond() {
			SpawnCollectable(CollectablesType.SEAGULL); 
		}

		private void OnCollectableReadyToSpawn(CollectableReadyToSpawnSignal.Parameter parameter) {
			SpawnCollectable(parameter.CollectablesType); 
		}

		/// <summary>
		/// The service decides whether a spawn is allowed; unknown types fall through the switch
		/// and do nothing.
		/// </summary>
		private void SpawnCollectable(CollectablesType collectablesType) {
			if(!collectablesService.CanSpawnCollectable(collectablesType)) return; 

			switch(collectablesType) {
				case CollectablesType.SEAGULL : 
					SpawnSeagul(); 
				break; 
				case CollectablesType.VIDEO_BOTTLE: 
					SpawnVideoBottle();
				break; 
			}

		}

		private void SpawnVideoBottle() {
			// A new bottle is fetched only when none has been spawned yet or the last one is no
			// longer active, for example after going back to the pool.
			if(videoBottleGameObject) {
				if(!videoBottleGameObject || videoBottleGameObject.activeInHierarchy) return; 
			}

			
			int spotId = spotService.GetCurrentSpot().Definition.Id; 
			// A bottle appears only at the slot for the current spot; if there is no such slot,
			// nothing spawns and the service is not told.
			VideoBottleSlot videoBottleSlot = videoBottleSlots.Find(s => s.SpotId == spotId);

			if(videoBottleSlot != null) {
				videoBottleGameObject = objectPool.GetPooledObject("ui", "VideoBoxPrefab"); 
				videoBottleGameObject.transform.SetParent(videoBottleSlot.transform, false);

				collectablesService.SpawnVideoBottle(); 
			}
		}

		private void SpawnSeagul() {
			// The same rule as for the bottle: at most one active seagull at a time.
			if(seagulGameObject) {
				if(!seagulGameObject || seagulGameObject.activeInHierarchy) return; 
			}

			seagulGameObject = objectPool.GetPooledObject("ui", "CollectionShipPrefab"); 
			seagulGameObject.transform.SetParent(transform, false); 
			
			var seagulView = seagulGameObject.GetComponent<SeagulView>(); 
			seagulView.Spawn(); 

			collectablesService.SpawnSeagul(); 
		}

		private void OnSpotUpdated(SpotVO spotVO) {
			RefreshView ();
		}

		private void RefreshView() {
			RefreshBoxes ();
			RefreshConnectionLines ();
		}

		private void RefreshBoxes() {
			// Every existing box goes back to the pool first, so at most one box exists after a
			// refresh.
			SpotBoxView[] views = GetComponentsInChildren<SpotBoxView> ();
			foreach(SpotBoxView view in views) {
				objectPool.ReturnPooledObject (view.gameObject);
			}
				
			SpotVO spotVO = spotService.GetCurrentSpot ();

			// The current spot offers a collectable box while it is unlocked and its box is not
			// yet taken. Otherwise the next locked spot shows a locked box, and none appears when
			// no locked spot is left.
			if (spotVO.IsUnlocked && !spotVO.UnlockBoxCollected) {
				SpawnBox (spotVO, true);
			} else {
				SpotVO nextSpotVO = spotService.GetNextLockedSpot ();
				if (nextSpotVO != null) {
					SpawnBox (nextSpotVO, false);
				}
			}
		}

		private void SpawnBox(SpotVO spotVO, bool canBeCollected) {
			// A BoxBeforeUnlock of 0 means the spot has no box.
			if (spotVO.Definition.BoxBeforeUnlock == 0) return; 

			// This assumes a slot exists for the spot; Find returns null otherwise, and the next
			// use of boxSlot would fail.
			SpotBoxSlot boxSlot = spotBoxSlots.Find(s => s.SpotId == spotVO.Definition.Id);
			string id = canBeCollected ? "SpotBoxPrefab" : "SpotBoxLockedPrefab"; 	

			GameObject spotBoxObject = objectPool.GetPooledObject("ui", id);
			spotBoxObject.transform.SetParent(boxSlot.transform, false);
			SpotBoxView spotBoxView = spotBoxObject.GetComponentInChildren<SpotBoxView>();
			spotBoxView.SetProperties(spotVO, canBeCollected);
		}

		private void RefreshConnectionLines() {
			for(int i=0; i < islandSpotViews.Count-1; i++) {
				IslandSpotView spotView = islandSpotViews[i+1]; 
				bool isUnlocked = spotService.GetSpot(spotView.SpotId).IsUnlocked; 
				spotConnectionLines[i].SetLocked(!isUnlocked); 
			}
		}


	}

}

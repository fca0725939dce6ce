/*
 * Shows the consumables tab of the tackle box as two card lists, bait equipment and boosters,
 * built from pooled cards. Both lists fill on enable, and each is rebuilt in full when its own
 * update signal fires, so one changed item redraws the whole list. Back returns to the tackle box
 * screen when no fullscreen popup is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Briletec;
using Zenject;

namespace TackleBoxConsumables
{
	public class TackleBoxConsumablesScreenView : ScreenView
	{
		public GameObject ListContainer;
		public GameObject BaitList;
		public GameObject BoosterList;

		public Button GetMoreBaitButton;

		[Inject]
		private BackButtonSignal backButtonSignal;
		[Inject]
		private EquipmentService equipmentService;
		[Inject]
		private EquipmentUpdatedSignal equipmentUpdatedSignal;
		[Inject]
		private BoosterService boosterService;
		[Inject]
		private BoosterUpdatedSignal boosterUpdatedSignal;
		[Inject]
		private TrackingService trackingService;

		private void Awake()
		{
			this.viewName = ScreenNameEnum.TackleBoxConsumablesScreen.ToString();
			this.GetMoreBaitButton.onClick.AddListener(this.OnGetMoreBaitButton);

			this.ActivePanels.Clear();
			this.ActivePanels.Add(PanelNameEnum.TopBarHeaderCurrencyPanel);
			this.ActivePanels.Add(PanelNameEnum.BottomBarPanel);
		}

		public override void EnableView()
		{
			this.FillBaitList();
			this.FillBoosterList();

			this.boosterUpdatedSignal.Listen(this.OnBoosterUpdated);
			this.equipmentUpdatedSignal.Listen(this.OnEquipmentUpdated);
			this.backButtonSignal.Listen(this.OnBackButton);

			this.uiModel.FullscreenDialogHeader = L10N.GetTextId("TackleBoxConsumablesScreen_Header");

			// Tracking runs on every enable, so each visit counts as one screen open.
			this.trackingService.TrackOpenScreen(this.viewName);
		}

		protected override void DisableView()
		{
			// Resetting the container's anchored position scrolls the lists back to their start
			// for the next visit.
			this.ListContainer.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

			this.boosterUpdatedSignal.Unlisten(this.OnBoosterUpdated);
			this.equipmentUpdatedSignal.Unlisten(this.OnEquipmentUpdated);
			this.backButtonSignal.Unlisten(this.OnBackButton);
		}

		private void OnEquipmentUpdated(EquipmentVO equipmentVO)
		{
			this.FillBaitList();
		}

		private void FillBaitList()
		{
			// Existing cards return to the pool first, so refills on each update don't stack
			// duplicate cards.
			this.ClearBaitList();

			List<EquipmentVO> baitList = equipmentService.GetEquipmentList(EquipmentTypeEnum.BAIT);

			foreach (EquipmentVO vo in baitList)
			{
				GameObject go = this.objectPool.GetPooledObject("ui", "ConsumableCard");
				go.transform.SetParent(this.BaitList.transform, false);

				ConsumableCardView view = go.GetComponent<ConsumableCardView>();
				view.SetProperties(vo);
			}
		}

		private void OnBoosterUpdated(BoosterVO boosterVO)
		{
			this.FillBoosterList();
		}

		private void FillBoosterList()
		{
			this.ClearBoosterList();

			// Cards follow the iteration order of the inventory's values, and an empty inventory
			// leaves the list empty.
			foreach (BoosterVO vo in this.boosterService.BoosterInventory.Values)
			{
				GameObject go = this.objectPool.GetPooledObject("ui", "BoosterCard");
				go.transform.SetParent(this.BoosterList.transform, false);

				BoosterCardView view = go.GetComponent<BoosterCardView>();
				view.SetProperties(vo);
			}
		}

		private void ClearBoosterList()
		{
			this.objectPool.ReturnAllPooledClildren(BoosterList);
		}

		private void ClearBaitList()
		{
			this.objectPool.ReturnAllPooledClildren(BaitList);
		}

		private void OnGetMoreBaitButton()
		{
			// Opens the shop popup with its flag true and the more-bait source, whereas the shop
			// screen passes false.
			this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ShopPopup, new ShopPopupProperties(true, ShopSource.MORE_BAIT)));
		}

		private void OnBackButton()
		{
			// A back press is ignored while any fullscreen popup is open.
			if (this.uiModel.ActiveFullscreenPopups == 0)
			{
				this.openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.TackleBoxScreen));
			}
		}
	}
}

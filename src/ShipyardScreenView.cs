/*
 * Shows the shipyard screen. Each enable rebuilds the ship list from pooled items, one per ship in
 * the ship service, sets the header text and listens for the back button.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class ShipyardScreenView : ScreenView
	{
		public GameObject ShipList;

		[Inject]
		private BackButtonSignal backButtonSignal;
		[Inject]
		private ShipService shipService;

		private void Awake()
		{
			this.viewName = ScreenNameEnum.ShipyardScreen.ToString();

			this.ActivePanels.Clear();
			this.ActivePanels.Add(PanelNameEnum.TopBarHeaderCurrencyPanel);
			this.ActivePanels.Add(PanelNameEnum.BottomBarPanel);
		}

		
		public override void EnableView()
		{
			this.FillShipList();

			this.uiModel.FullscreenDialogHeader = L10N.GetTextId("ShipyardScreen_Header");
			this.backButtonSignal.Listen(this.OnBackButton);
		}
		
		protected override void DisableView()
		{
			this.backButtonSignal.Unlisten(this.OnBackButton);
		}

		private void FillShipList()
		{
			this.ClearList();

			foreach (ShipVO item in this.shipService.ShipCollection.Values)
			{
				this.CreateListItem(item, this.ShipList);
			}
		}

		private void CreateListItem(ShipVO itemVo, GameObject parent)
		{
			GameObject go = this.objectPool.GetPooledObject("ui", "ShipListItem");
			go.transform.SetParent(parent.transform, false);

			ShipListItemView view = go.GetComponent<ShipListItemView>();
			view.SetProperties(itemVo);
		}

		/// <summary>
		/// All pooled children go back to the pool before the refill. Resetting the anchored
		/// position scrolls the list back to its start.
		/// </summary>
		private void ClearList()
		{
			this.objectPool.ReturnAllPooledClildren(this.ShipList);
			this.ShipList.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		}

		private void OnBackButton()
		{
			// Returns to whichever screen last stored itself in uiModel.CurrentHomeScreen.
			this.openScreenSignal.Fire(new OpenScreenSignal.Parameter(this.uiModel.CurrentHomeScreen));
		}
	}
}

using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Lists the free ships for the fishground it was opened for; a row's send button sends that
    /// ship, which closes the popup.
    /// </summary>
    public class SelectShipPopupView : PopupView
    {
        public GameObject ShipList;
        public Button CloseButton;

        [Inject] private ShipService shipService;
        [Inject] private FishgroundSendShipSignal fishgroundSendShipSignal;

        private void Awake()
        {
            viewName = PopupNameEnum.SelectShipPopup.ToString();

            CloseButton.onClick.AddListener(Close);
        }

        public override void EnableView()
        {
            fishgroundSendShipSignal.Listen(OnFishgroundSendShip);
        }

        protected override void DisableView()
        {
            fishgroundSendShipSignal.Unlisten(OnFishgroundSendShip);
            objectPool.ReturnAllPooledClildren(ShipList);
        }

        /// <summary>
        /// The rows are built here, in the open call itself, so the ship lesson finds
        /// SelectShipListFreeItem_500 as soon as the popup is open.
        /// </summary>
        public override void SetProperties(IPopupProperties properties)
        {
            FishgroundVO fishgroundVO = ((SelectShipPopupProperties)properties).FishgroundVO;

            foreach (ShipVO shipVO in shipService.GetFreeShips())
            {
                GameObject go = objectPool.GetPooledObject("ui", "SelectShipListFreeItem");
                go.transform.SetParent(ShipList.transform, false);
                go.name = "SelectShipListFreeItem_" + shipVO.Id;
                go.GetComponent<SelectShipListFreeItemView>().SetProperties(shipVO, fishgroundVO);
            }
        }

        private void OnFishgroundSendShip(FishgroundSendShipSignal.Parameter parameter)
        {
            Close();
        }
    }
}

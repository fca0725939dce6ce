/*
 * Each row is bound through SetProperties to one ship and the target fishground. Its send button
 * fires the send signal with both of them and the fixed send time. SelectShipPopupView listens for
 * that signal and closes.
 */
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Row of the SelectShipPopup for one free ship: its stats and the button that sends it.
    /// </summary>
    public class SelectShipListFreeItemView : UIView
    {
        public Image ShipIcon;
        public TextMeshProUGUI FishPerHourText;
        public TextMeshProUGUI EquipmentPerHourText;
        public Button SendButton;

        [Inject] private FishgroundSendShipSignal fishgroundSendShipSignal;

        private ShipVO shipVO;
        private FishgroundVO fishgroundVO;

        private void Awake()
        {
            // The listener is added once per instance. A pooled row that is reused is only rebound
            // through SetProperties, so taps never fire twice.
            SendButton.onClick.AddListener(OnSendButton);
        }

        public void SetProperties(ShipVO shipVO, FishgroundVO fishgroundVO)
        {
            // These fields are read on every tap, so they always hold the last ship and fishground
            // this row was bound to.
            this.shipVO = shipVO;
            this.fishgroundVO = fishgroundVO;

            ShipIcon.sprite = iconFactory.CreateShipIcon(shipVO.Id);
            FishPerHourText.text = L10N.GetTextId("ShipStat_FishPerHour", shipVO.FishPerHour);
            EquipmentPerHourText.text = L10N.GetTextId("ShipStat_EquipmentPerHour", shipVO.EquipmentPerHour);
        }

        private void OnSendButton()
        {
            // Every ship gets the same constant send duration, whatever its stats are.
            fishgroundSendShipSignal.Fire(new FishgroundSendShipSignal.Parameter(fishgroundVO, shipVO, BalancingValues.SHIP_SEND_TIME_IN_SECONDS));
        }
    }
}

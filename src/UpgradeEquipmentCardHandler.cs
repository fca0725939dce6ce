/*
 * Upgrades an equipment card for its upgrade price. When the price is affordable the card is
 * upgraded, tracked and a success result fires; otherwise a failure result fires. In both cases
 * PayPriceSignal charges or reports the price.
 */
using Zenject;

namespace Briletec
{
    public class UpgradeEquipmentCardHandler
    {
        [Inject] private PayPriceSignal payPriceSignal;
        [Inject] private ProductService productService;
        [Inject] private EquipmentService equipmentService;
        [Inject] private SoundService soundService;
        [Inject] private TrackingService trackingService;
        [Inject] private UpgradeEquipmentCardResultSignal resultSignal;

        public void Execute(CollectionCardVO collectionCardVO)
        {
            // A card that can't be upgraded gets no result signal and no charge.
            if (!collectionCardVO.CanBeUpgraded) return;
            
            ProductPrice price = collectionCardVO.GetPriceForUpgrade();
            if (productService.CanAfford(price))
            {
                soundService.PlaySfx(SoundId.GP_ItemUpgrade);
                equipmentService.UpgradeCard(collectionCardVO.ContentId);
                // Read after UpgradeCard, so it reports the level the card holds after that call.
                trackingService.TrackUpgradeEquipment(collectionCardVO.ContentId, collectionCardVO.Level.CurrentLevel);
                resultSignal.Fire(new UpgradeEquipmentCardResultSignal.Parameter(true));
            }
            else
            {
                resultSignal.Fire(new UpgradeEquipmentCardResultSignal.Parameter(false));
            }
            payPriceSignal.Fire(price);
        }
    }
}

/*
 * Upgrades a collection card when it is below max level, holds enough cards and its soft-currency
 * price is affordable, then reports success or failure by signal. A card that cannot be upgraded
 * returns without firing any signal. The price signal fires after both the affordable and the
 * unaffordable branch.
 */
using Zenject;

namespace Briletec
{
    public class UpgradeFishCardHandler
    {
        [Inject] private PayPriceSignal payPriceSignal;
        [Inject] private ProductService productService;
        [Inject] private FishService fishService;
        [Inject] private SoundService soundService;
        [Inject] private TrackingService trackingService;
        [Inject] private UpgradeFishCardResultSignal resultSignal;

        public void Execute(CollectionCardVO collectionCardVO)
        {
            if (!collectionCardVO.CanBeUpgraded) return;
            
            ProductPrice price = collectionCardVO.GetPriceForUpgrade();
            if (productService.CanAfford(price))
            {
                soundService.PlaySfx(SoundId.GP_ItemResearch);
                fishService.UpgradeCard(collectionCardVO.ContentId);
                // Reads the level after the fish service call, so the tracked level is whatever
                // that call left.
                trackingService.TrackUpgradeFish(collectionCardVO.ContentId, collectionCardVO.Level.CurrentLevel);
                resultSignal.Fire(new UpgradeFishCardResultSignal.Parameter(true));
            }
            else
            {
                resultSignal.Fire(new UpgradeFishCardResultSignal.Parameter(false));
            }
            payPriceSignal.Fire(price);
        }
    }
}

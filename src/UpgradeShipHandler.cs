/*
 * Upgrades a ship below its max level when the upgrade price is affordable, and signals the
 * outcome. Unlike the card handler, a max-level ship gets a failure signal and no price signal.
 * Otherwise the price signal fires after both the affordable and the unaffordable branch.
 */
using Zenject;

namespace Briletec
{
    public class UpgradeShipHandler
    {
        [Inject] private PayPriceSignal payPriceSignal;
        [Inject] private ProductService productService;
        [Inject] private SoundService soundService;
        [Inject] private TrackingService trackingService;
        [Inject] private UpgradeShipResultSignal resultSignal;

        public void Execute(ShipVO shipVO)
        {
            if (shipVO.Level.IsMaxLevel)
            {
                resultSignal.Fire(new UpgradeShipResultSignal.Parameter(false));
                return;
            }

            ProductPrice price = shipVO.GetPriceForUpgrade();
            if (productService.CanAfford(price))
            {
                soundService.PlaySfx(SoundId.GP_ShipSound);
                shipVO.UpgradeShip();
                // Tracks the level read after UpgradeShip has run.
                trackingService.TrackUpgradeShip(shipVO.Id, shipVO.Level.CurrentLevel);
                resultSignal.Fire(new UpgradeShipResultSignal.Parameter(true));
            }
            else
            {
                resultSignal.Fire(new UpgradeShipResultSignal.Parameter(false));
            }
            payPriceSignal.Fire(price);
        }
    }
}

/*
 * Signal carrying the ship for which an upgrade is requested.
 */
using Zenject;

namespace Briletec
{
    public class UpgradeShipSignal : Signal<ShipVO, UpgradeShipSignal>
    {
    }
}

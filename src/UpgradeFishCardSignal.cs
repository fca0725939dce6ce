/*
 * Signal carrying the collection card for which an upgrade is requested.
 */
using Zenject;

namespace Briletec
{
    public class UpgradeFishCardSignal : Signal<CollectionCardVO, UpgradeFishCardSignal>
    {
    }
}

/*
 * Zenject signal that passes an ItemComponent directly as its payload, with no wrapper.
 */
using Zenject;

namespace Briletec
{
    public class CollectItemSignal : Signal<ItemComponent, CollectItemSignal>
    {
    }
}

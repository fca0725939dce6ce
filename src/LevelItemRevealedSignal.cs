/*
 * Zenject signal passing the revealed ILevelItem; GridItems.RevealItemOnPosition fires it.
 */
using Zenject;

namespace Briletec
{
    public class LevelItemRevealedSignal : Signal<ILevelItem, LevelItemRevealedSignal>
    {
    }
}

/*
 * Zenject signal that passes a FishLevelItem directly as its payload.
 */
using Zenject;

namespace Briletec
{
    public class StartCatchModeSignal : Signal<FishLevelItem, StartCatchModeSignal>
    {
    }
}

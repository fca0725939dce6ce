/*
 * Zenject signal passing the collected ILevelItem; GameplayModel.CollectLevelItem fires it for
 * every item.
 */
using Zenject;

namespace Briletec
{
    public class LevelItemCollectedSignal : Signal<ILevelItem, LevelItemCollectedSignal>
    {
    }
}

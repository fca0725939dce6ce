using Zenject;

namespace Briletec
{
    /// <summary>
    /// Fired when a collectable's timer ran out and it can appear on the map.
    /// </summary>
    public class CollectableReadyToSpawnSignal : Signal<CollectableReadyToSpawnSignal.Parameter, CollectableReadyToSpawnSignal>
    {
        public class Parameter
        {
            public readonly CollectablesType CollectablesType;

            public Parameter(CollectablesType collectablesType)
            {
                CollectablesType = collectablesType;
            }
        }
    }

    /// <summary>
    /// Fired when the player taps a collectable on the map.
    /// </summary>
    public class CollectCollectableSignal : Signal<CollectCollectableSignal.Parameter, CollectCollectableSignal>
    {
        public class Parameter
        {
            public readonly CollectablesType CollectablesType;

            public Parameter(CollectablesType collectablesType)
            {
                CollectablesType = collectablesType;
            }
        }
    }
}

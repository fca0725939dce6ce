/*
 * Zenject signal whose payload is a single grid position, wrapped in a Parameter object and read
 * by receivers as Position.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class ClickTileSignal : Signal<ClickTileSignal.Parameter, ClickTileSignal>
    {
        public class Parameter
        {
            public readonly Vector2 Position;

            [UsedImplicitly]
            public Parameter(Vector2 position)
            {
                Position = position;
            }
        }
    }
}

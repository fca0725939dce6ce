/*
 * Zenject signal that gives subscribers a cell position together with the list of neighbouring
 * positions that are interactable.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class CellOpenedSignal : Signal<CellOpenedSignal.Parameter, CellOpenedSignal>
    {
        public class Parameter
        {
            public readonly Vector2 Positon;
            /// <summary>
            /// The constructor stores the list by reference, so the sender and every receiver share
            /// one list instance.
            /// </summary>
            public readonly List<Vector2> AdjacentInteractableTiles;

            [UsedImplicitly]
            public Parameter(Vector2 positon, List<Vector2> adjacentInteractableTiles)
            {
                Positon = positon;
                AdjacentInteractableTiles = adjacentInteractableTiles;
            }
        }
    }
}

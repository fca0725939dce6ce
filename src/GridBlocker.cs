/*
 * Exposes a list of tile offsets as BlockTiles, defaulting to AdjacentDirections.CIRCLE.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletec
{
    public class GridBlocker : MonoBehaviour
    {
        public List<Vector2> BlockTiles = AdjacentDirections.CIRCLE;
    }
}

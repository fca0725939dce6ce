using System.Collections.Generic;
using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Direction sets for Map2d.GetAdjacentElements.
    /// </summary>
    public class AdjacentDirections
    {
        /// <summary>
        /// The four neighbours along the axes.
        /// </summary>
        public static readonly List<Vector2> TWO_AXIS = new List<Vector2>
        {
            new Vector2(0, -1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0)
        };

        /// <summary>
        /// The ring of eight neighbours.
        /// </summary>
        public static readonly List<Vector2> CIRCLE = new List<Vector2>
        {
            new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1), new Vector2(1, 0),
            new Vector2(1, 1), new Vector2(0, 1), new Vector2(-1, 1), new Vector2(-1, 0)
        };
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// A grid of Size.x columns and Size.y rows, indexed [x, y].
    /// </summary>
    public class Map2d<T>
    {
        public readonly Vector2 Size;

        private readonly T[,] elements;

        public Map2d(Vector2 size)
        {
            Size = size;
            elements = new T[(int) size.x, (int) size.y];
        }

        public T this[float x, float y]
        {
            get { return elements[(int) x, (int) y]; }
            set { elements[(int) x, (int) y] = value; }
        }

        /// <summary>
        /// Row by row, from (0, 0).
        /// </summary>
        public IEnumerable<T> Elements
        {
            get
            {
                for (int y = 0; y < Size.y; y++)
                {
                    for (int x = 0; x < Size.x; x++)
                    {
                        yield return elements[x, y];
                    }
                }
            }
        }

        /// <summary>
        /// default(T) for a position off the grid.
        /// </summary>
        public T GetElement(Vector2 pos)
        {
            return IsOnMap(pos) ? this[pos.x, pos.y] : default(T);
        }

        /// <summary>
        /// The elements at pos plus each direction; positions off the grid are left out.
        /// </summary>
        public List<T> GetAdjacentElements(Vector2 pos, List<Vector2> directions)
        {
            var result = new List<T>();
            foreach (Vector2 direction in directions)
            {
                Vector2 adjacent = pos + direction;
                if (IsOnMap(adjacent))
                {
                    result.Add(this[adjacent.x, adjacent.y]);
                }
            }
            return result;
        }

        private bool IsOnMap(Vector2 pos)
        {
            return pos.x >= 0 && pos.y >= 0 && pos.x < Size.x && pos.y < Size.y;
        }
    }
}

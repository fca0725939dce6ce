using System.Collections.Generic;
using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// An item covering several cells: the non-zero entries of Shape ([row, column]), centred
    /// on Pos. It is collected once all of them are open.
    /// </summary>
    public class ArtifactLevelItem : BasicLevelItem
    {
        public ArtifactLevelItem() : base(LevelItemType.Item_Artifact)
        {
        }

        public List<Vector2> GetBlockedShapePositions()
        {
            var positions = new List<Vector2>();
            if (Shape == null)
            {
                positions.Add(Pos);
                return positions;
            }

            int rows = Shape.GetLength(0);
            int columns = Shape.GetLength(1);
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    if (Shape[row, column] != 0)
                    {
                        positions.Add(Pos + new Vector2(column - columns / 2, row - rows / 2));
                    }
                }
            }
            return positions;
        }
    }
}

/*
 * Builds and queries the grid of tile views. SpawnTiles fills a Map2d with one spawned TileCell
 * per column and row, and the other methods read or set per-tile flags across that map, so
 * SpawnTiles must run first. A tile counts as clickable when it is interactable and has at least
 * one open neighbour along the two axes. UpdateTilesClickable and GetClickableTileCount both apply
 * that rule. Obstacle and blocker flags are cleared and rebuilt from scratch on every apply call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class GridTiles : MonoBehaviour
    {
        [Inject] private PrefabFactory prefabFactory;

        public Map2d<TileCell> TileMap;

        public void SpawnTiles(int Columns, int Rows)
        {
            // The map size is (Columns, Rows), so x is the column index and y is the row index.
            TileMap = new Map2d<TileCell>(new Vector2(Columns, Rows));
            // Rows run in the outer loop and columns in the inner one: a 3x2 grid spawns (0,0),
            // (1,0), (2,0), (0,1), (1,1), (2,1).
            for (var i = 0; i < Rows; i++)
            {
                for (var j = 0; j < Columns; j++)
                {
                    var tile = SpawnTile(j, i);

                    TileMap[j, i] = tile;
                }
            }
        }

        private TileCell SpawnTile(int x, int y)
        {
            var tileGO = prefabFactory.Create("ui", "TileCellView");
            tileGO.transform.SetParent(transform, false);
            // The name encodes x and then y, for example TileCellView_2_1 for column 2, row 1.
            tileGO.name = "TileCellView_" + x + "_" + y;

            TileCell tile = tileGO.GetComponent<TileCell>();
            tile.CellPos = new Vector2(x, y);
            tile.VisualPos = tile.CellPos;

            return tile;
        }

        /// <summary>
        /// Keeps the spawned tiles and only resets each one; unlike GridItems.Reset, nothing is
        /// destroyed.
        /// </summary>
        public void Reset()
        {
            foreach (TileCell tile in TileMap.Elements)
            {
                tile.Reset();
            }
        }

        public TileCell GetTileOnPosition(Vector2 pos)
        {
            return TileMap.GetElement(pos);
        }

        public void OpenTileOnPosition(Vector2 pos)
        {
            TileMap.GetElement(pos).IsOpened = true;
        }

        /// <summary>
        /// Returns true as soon as any neighbour in the given directions is open, and false when
        /// there are no neighbours.
        /// </summary>
        public bool IsAdjacentCellOpen(Vector2 pos, List<Vector2> adjacentElements)
        {
            List<TileCell> adjacentTiles = TileMap.GetAdjacentElements(pos, adjacentElements);

            foreach (TileCell tile in adjacentTiles)
            {
                if (tile.IsOpened)
                {
                    return true;
                }
            }
            return false;
        }

        public void ApplyGridObstacles(GridObstacle[] itemList)
        {
            // All obstacle flags are cleared first, so a tile that is no longer listed loses its
            // obstacle.
            foreach (TileCell tile in TileMap.Elements)
            {
                tile.HasObstacle = false;
            }

            foreach (var item in itemList)
            {
                // Each obstacle's cell position is read from its BasicCell component.
                TileMap.GetElement(item.GetComponent<BasicCell>().CellPos).HasObstacle = true;
            }
        }

        public void ApplyGridBlockers(GridBlocker[] itemList)
        {
            foreach (TileCell tile in TileMap.Elements)
            {
                tile.IsBlocked = false;
            }

            foreach (GridBlocker blocker in itemList)
            {
                // Disabled blockers are skipped, so after the reset above they block nothing.
                if (blocker.enabled)
                {
                    List<TileCell> adjacentTiles =
                        TileMap.GetAdjacentElements(blocker.GetComponent<BasicCell>().CellPos, blocker.BlockTiles);

                    foreach (TileCell tile in adjacentTiles)
                    {
                        // Only interactable tiles are blocked, and a tile stays blocked if any
                        // enabled blocker covers it.
                        if (tile.IsCellInteractable())
                        {
                            tile.IsBlocked = true;
                        }
                    }
                }
            }
        }

        public void SetAllTilesClickable(bool clickable)
        {
            foreach (TileCell tile in TileMap.Elements)
            {
                tile.IsClickable = clickable;
            }
        }

        public void UpdateTilesClickable()
        {
            foreach (TileCell tile in TileMap.Elements)
            {
                // Recomputed for every tile, so tiles can also lose clickability here, not only
                // gain it.
                tile.IsClickable = tile.IsCellInteractable() && IsAdjacentCellOpen(tile.CellPos, AdjacentDirections.TWO_AXIS);
            }
        }

        public int GetClickableTileCount()
        {
            // Applies the same rule as UpdateTilesClickable but only counts, without setting any
            // flags.
            return TileMap.Elements.Count(
                t => t.IsCellInteractable() && IsAdjacentCellOpen(t.CellPos, AdjacentDirections.TWO_AXIS));
        }

        public int GetOpenTileCount()
        {
            return TileMap.Elements.Count(t => t.IsOpened);
        }

        /// <summary>
        /// Collects the positions of interactable two-axis neighbours, in the list shape that
        /// CellOpenedSignal.Parameter takes.
        /// </summary>
        public List<Vector2> GetAdjacentInteractableTiles(Vector2 pos)
        {
            List<TileCell> adjacentTiles = TileMap.GetAdjacentElements(pos, AdjacentDirections.TWO_AXIS);

            List<Vector2> adjacentPositions = new List<Vector2>();

            foreach (TileCell tile in adjacentTiles)
            {
                if (tile.IsCellInteractable())
                {
                    adjacentPositions.Add(tile.CellPos);
                }
            }

            return adjacentPositions;
        }

        public void HighlightClickableTiles(bool start)
        {
            foreach (TileCell tile in TileMap.Elements)
            {
                // ShowHighlight is called on every tile; any filtering to clickable tiles is left
                // to TileCell.
                tile.ShowHighlight(start);
            }
        }

    }
}

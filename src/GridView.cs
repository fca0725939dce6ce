/*
 * Runs the grid during play, turning tile clicks, boosters and catch results into cell openings,
 * item moves, hint teasing and level-end checks. The injected Init subscribes to the model and the
 * signals, and OnDestroy removes those subscriptions. OnStartLevel spawns the level's items and
 * opens the start cell. After that, each regular OpenCell reveals the cell, moves roaming items,
 * spends a turn and updates the hint counters. Every opening ends with UpdateTiles, which
 * reapplies obstacles and blockers, refreshes clickability and may fire EndLevelSignal. The level
 * and the hint counters are state shared across these handlers, so OnStartLevel must set level
 * before any click arrives.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Briletec.Grid;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Briletec
{
    public class GridView : MonoBehaviour
    {
        public GridCamera GridCamera;
        public GridTiles Tiles;
        public GridItems Items;
        public GameObject FxLayer;
        public GameObject ThemeLayer;
        
        [Inject] 
        private PrefabFactory prefabFactory;
        [Inject] 
        private ObjectPool objectPool;
        [Inject]
        private GameplayModel gameplayModel;
        [Inject]
        private StartCatchModeSignal startCatchModeSignal;
        [Inject]
        private SoundService soundService;
        [Inject] 
        private ShowOverlayTextSignal showOverlayTextSignal;
        [Inject]
        private ClickTileSignal clickTileSignal;
        [Inject] private CollectItemSignal collectItemSignal;
        [Inject] 
        private StartLevelSignal startLevelSignal;
        [Inject] 
        private EndLevelSignal endLevelSignal;
        [Inject]
        private UseBoosterSignal useBoosterSignal;
        [Inject]
        private GiveUpSpotSignal giveUpSpotSignal;
        [Inject] 
        private CatchFishResultSignal catchFishResultSignal;
        [Inject]
        private BuyMoreMovesResultSignal buyMoreMovesResultSignal;
        [Inject]
        private LevelSummarySignal levelSummarySignal;
        [Inject]
        private CellOpenedSignal cellOpenedSignal;
        [Inject]
        private EnableClickBlockerSignal enableClickBlockerSignal;
        private int columns;
        private int rows;
        /// <summary>
        /// Counts regular turns since any item was revealed. Reaching level.MaxTurnsWithouthReveal
        /// teases a random interesting item.
        /// </summary>
        private int turnsWithoutReveal;
        /// <summary>
        /// Counts regular turns since a fish showed, and it is also reset while any fish is
        /// revealed. Reaching level.MaxTurnsWithoutFishReveal teases a random fish.
        /// </summary>
        private int turnsWithoutFishReveal;
        private GeneratedLevel level;
        
        /// <summary>
        /// Pending delayed call that highlights the clickable tiles after 2 s without a cell
        /// opening. It is null once it has fired.
        /// </summary>
        private Tween tileTeaseTimer;

        /// <summary>
        /// Zenject calls this after injection, so the model and signals exist when the
        /// subscriptions are made. Each subscription here has a matching removal in OnDestroy.
        /// </summary>
        [Inject]
        public void Init()
        {
            gameplayModel.TurnsLeft.Updated += OnTurnsLeftUpdated;
            clickTileSignal.Listen(OnClickTile);
            collectItemSignal.Listen(OnCollectItem);
            startLevelSignal.Listen(OnStartLevel);
            useBoosterSignal.Listen(OnUseBooster);
            giveUpSpotSignal.Listen(OnGiveUpSpot);
            catchFishResultSignal.Listen(OnCatchFishResult);
            buyMoreMovesResultSignal.Listen(OnBuyMoreMovesResult);
        }

        private void OnDestroy()
        {
            gameplayModel.TurnsLeft.Updated -= OnTurnsLeftUpdated;
            clickTileSignal.Unlisten(OnClickTile);
            startLevelSignal.Unlisten(OnStartLevel);
            collectItemSignal.Unlisten(OnCollectItem);
            useBoosterSignal.Unlisten(OnUseBooster);
            giveUpSpotSignal.Unlisten(OnGiveUpSpot);
            catchFishResultSignal.Unlisten(OnCatchFishResult);
            buyMoreMovesResultSignal.Unlisten(OnBuyMoreMovesResult);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Restarts the idle highlight timer each time the grid is shown.
            ResetTileHighlightTimer();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void InitGrid(EnvironmentCategoryEnum environmentCategory, int columns, int rows)
        {
            // The stored size is used later by ZoomOutCatchMode to frame the board again after a
            // catch.
            this.columns = columns;
            this.rows = rows;

            Tiles.SpawnTiles(columns, rows);
            InitEnvironment(environmentCategory);

            GridCamera.ShowFullBoard(columns, rows);
            GridCamera.UpdateFov();
        }

        private void InitEnvironment(EnvironmentCategoryEnum environmentCategory)
        {
            // The prefab name is built from the category. A null result leaves the theme layer
            // empty.
            GameObject background = prefabFactory.Create("ui", "Theme_" + environmentCategory);
            if (background != null)
            {
                background.transform.SetParent(ThemeLayer.transform, false);
            }
        }

        public void ClearGrid()
        {
            Tiles.Reset();
            Items.Reset();
        }

        private void OnStartLevel(GeneratedLevel generatedLevel)
        {
            Tiles.gameObject.SetActive(true);
            Items.gameObject.SetActive(true);
            level = generatedLevel;
            Items.SpawnItems(level);

            // Asks Items for TeaseStartItems random hidden fish and teases each one for
            // StartTeaseTime before the start cell opens.
            List<ItemComponentFish> teasedFish = Items.GetRandomHiddenItems<ItemComponentFish>(level.TeaseStartItems);
            foreach (ItemComponentFish teasedFishy in teasedFish)
            {
                teasedFishy.TeaseItem(level.StartTeaseTime);
            }

            // The hint counters restart for each level. The start cell then opens as a silent
            // non-turn, so no turn is spent, no items move and no open-tile FX plays.
            turnsWithoutReveal = 0;
            turnsWithoutFishReveal = 0;

            OpenCell(level.StartPosition, false, true);
        }

        private void OnClickTile(ClickTileSignal.Parameter parameter)
        {
            // Clicks are ignored once no turns remain.
            if (gameplayModel.TurnsLeft.Value > 0)
            {
                // The item is looked up before the cell opens, so both chance rolls apply only to
                // empty cells. The fleeing roll runs before OpenCell moves the items and the
                // incoming roll runs after, so the two can find fish in different neighbouring
                // cells.
                ItemComponent item = Items.GetItemOnPosition(parameter.Position);

                if (item == null && Random.Range(0f, 1f) < level.RevealFleeingFishChance)
                {
                    RevealFishOnAdjesantTiles(parameter.Position);
                }
                
                OpenCell(parameter.Position, true, false);

                if (item == null && Random.Range(0f, 1f) < level.RevealIncommingFishChance)
                {
                    RevealFishOnAdjesantTiles(parameter.Position);
                }
                
                if (item != null)
                {
                    PlayRevealItemScreenShake();
                }
            }
        }

        /// <summary>
        /// Checks only the closed tiles along the two axes. Each hidden fish found there is teased
        /// for 1 and resets the fish hint counter.
        /// </summary>
        private void RevealFishOnAdjesantTiles(Vector2 pos)
        {
            List<TileCell> adjacentTiles = Tiles.TileMap.GetAdjacentElements(pos, AdjacentDirections.TWO_AXIS);
            foreach (TileCell adjacentTile in adjacentTiles)
            {
                if (!adjacentTile.IsOpened)
                {
                    ItemComponent revealedFishy = Items.GetItemOnPosition<ItemComponentFish>(adjacentTile.CellPos);
                    if (revealedFishy != null)
                    {
                        turnsWithoutFishReveal = 0;
                        revealedFishy.TeaseItem(1);
                    }
                }
            }
        }

        private void OnCollectItem(ItemComponent item)
        {
            // The model records the collection first; the grid side then depends on the item type.
            gameplayModel.CollectLevelItem(item.LevelItem);

            switch (item.LevelItem.Type)
            {
                case LevelItemType.Item_TurnsMinus:
                case LevelItemType.Item_TurnsPlus:
                    // Turn items refresh the tiles, which may end the level, and are then removed.
                    UpdateTiles();
                    Items.RemoveItem(item);
                    break;
                case LevelItemType.Item_Fish:
                    // The fish stays on the grid: catch mode starts only when the zoom tween
                    // completes, and OnCatchFishResult removes the fish later.
                    GridCamera.ZoomInCatchMode(item.CellPos,
                        () => startCatchModeSignal.Fire((FishLevelItem) item.LevelItem));
                    break;
                case LevelItemType.Item_Oil:
                    // Each splash offset is added to the oil cell, and a splash is spawned only on
                    // closed tiles without an obstacle. Each splash gets 3 turns and slides from
                    // the oil cell to its target over one turn length. For example, oil at (2,2)
                    // with offset (1,0) sends a splash to (3,2). The oil item itself is not
                    // removed here.
                    var oilItem = (ItemComponentOil) item;
                    foreach (Vector2 splashPoint in oilItem.SplashSpawnPoints)
                    {
                        Vector2 spawnPos = item.CellPos + splashPoint;
                        TileCell tile = Tiles.GetTileOnPosition(spawnPos);
                        if (!tile.IsOpened && !tile.HasObstacle)
                        {
                            var splashItem = new BasicLevelItem(LevelItemType.Item_OilSplash);
                            ItemComponent itemComponent = Items.SpawnItem(splashItem);
                            itemComponent.TurnsLeft = 3;
                            itemComponent.CellPos = spawnPos;
                            itemComponent.VisualPos = item.CellPos;
                            DOTween.To(() => itemComponent.VisualPos, x => itemComponent.VisualPos = x, spawnPos,
                                GridConstants.TURNLENGTH);
                        }
                    }
                    break;
                default:
                    Items.RemoveItem(item);
                    break;                   
            }
        }

        private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
        {
            // A retry keeps the fish and the zoom. Otherwise the fish is removed, the camera
            // returns to the full board and the tiles are refreshed, which can end the level.
            if (!catchFishResultVO.RetryCatch)
            {
                Items.RemoveItem(catchFishResultVO.FishLevelItem);
                GridCamera.ZoomOutCatchMode(columns, rows);
                UpdateTiles();
            }
        }        
        
        private void OnBuyMoreMovesResult(BuyMoreMovesResultSignal.Parameter parameter)
        {        
            // After extra moves are bought, the tiles refresh, both hint counters restart and each
            // hidden positive fish is teased for StartTeaseTime.
            UpdateTiles();
            turnsWithoutReveal = 0;
            turnsWithoutFishReveal = 0;
            
            List<ItemComponentFish> teasedFish = Items.GetHiddenPositiveItems<ItemComponentFish>();
            foreach (ItemComponentFish teasedFishy in teasedFish)
            {
                teasedFishy.TeaseItem(level.StartTeaseTime);
            }
        }

        private void OnUseBooster(UseBoosterSignal.Parameter parameter)
        {
            switch (parameter.BoosterType)
            {
                case BoosterType.SONAR:
                    soundService.PlaySfx(SoundId.GP_BoosterSonar);
                    showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(
                        L10N.GetTextId("ActivateBooster_" + parameter.BoosterType), Color.magenta));
                    // Sonar teases every hidden item for int.MaxValue.
                    List<ItemComponent> hiddenItems = Items.GetHiddenItems<ItemComponent>();
                    foreach (ItemComponent itemComponent in hiddenItems)
                    {
                        itemComponent.TeaseItem(int.MaxValue);
                    }
                    break;
                case BoosterType.DYNAMITE:         
                    soundService.PlaySfx(SoundId.GP_BoosterDynamite);
                    showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(
                        L10N.GetTextId("ActivateBooster_" + parameter.BoosterType), Color.magenta));
                    // Dynamite opens the cell of each hidden fish as a silent non-turn, so no turn
                    // is spent and no items move.
                    List<ItemComponentFish> hiddenFish = Items.GetHiddenItems<ItemComponentFish>();
                    foreach (ItemComponentFish catchableFish in hiddenFish)
                    {
                        OpenCell(catchableFish.CellPos, false, true);
                    }
                    
                    break;
            }
        }

        private void OnGiveUpSpot(GiveUpSpotSignal.Parameter parameter)
        {
            // Input is locked before anything is revealed. If positive items were still hidden,
            // they are revealed 0.2 s apart and the summary follows 1.5 s after the last start
            // time. For example, 3 items reveal at 0, 0.2 and 0.4 s, and the summary appears at
            // 2.1 s.
            Tiles.SetAllTilesClickable(false);
            enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(true,0, false));
            List<ItemComponent> hiddenPositiveItems = Items.GetHiddenPositiveItems<ItemComponent>();
            bool hasHiddenPositiveItems = hiddenPositiveItems.Count > 0;
            if (hasHiddenPositiveItems)
            {
                showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("OverlayText_HiddenItems"),Color.black));
                
                // delayed reveal of all hidden positive items
                for (var i = 0; i < hiddenPositiveItems.Count; i++)
                {
                    // item is declared inside the loop, so each delayed callback captures its own
                    // item.
                    ItemComponent item = hiddenPositiveItems[i];
                    DOTween.Sequence().PrependInterval(i * 0.2f).OnComplete(() => RevealLostItem(item.CellPos));
                }
                
                DOTween.Sequence().PrependInterval(hiddenPositiveItems.Count * 0.2f + 1.5f).OnComplete(() => ShowLevelSummary(parameter.RetrySpot));
            }
            else
            {
                ShowLevelSummary(parameter.RetrySpot);
            }
        }
        
        private void ShowLevelSummary(bool retrySpot)
        {
            // Tiles and items are hidden before the summary signal fires.
            Tiles.gameObject.SetActive(false);
            Items.gameObject.SetActive(false);
            levelSummarySignal.Fire(new LevelSummarySignal.Parameter(retrySpot));
        }

        private void RevealLostItem(Vector2 pos)
        {
            Items.RevealItemOnPosition(pos,false, false);
        } 

        private void OnTurnsLeftUpdated(int turns)
        {
            // Reads the model value rather than the argument. Zero turns puts the items into their
            // out-of-turns state; any other value ends the turn for them.
            if (gameplayModel.TurnsLeft.Value == 0)
            {
                Items.OutOfTurns();
            }
            else
            {
                Items.TurnEnded();
            }
        }

        private void TeaseTiles()
        {
            // Runs when the 2 s timer elapses. The field is cleared so the next reset creates a
            // fresh timer.
            tileTeaseTimer.Kill();
            tileTeaseTimer = null;
            Tiles.HighlightClickableTiles(true);
        }
        
        private void ResetTileHighlightTimer()
        {
            // Every cell opening and every Show call comes here, so the highlights turn off and
            // return only after 2 s with no further opening.
            tileTeaseTimer?.Kill();
            tileTeaseTimer = DOVirtual.DelayedCall(2, TeaseTiles);
            Tiles.HighlightClickableTiles(false);
        }
        
        private void PlayRevealItemScreenShake()
        {
            GridCamera.transform.DOShakePosition(0.1f, new Vector3(0.05f, 0.05f, 0.05f),10, 90, false, true);
        }

        /// <summary>
        /// regularTurn marks a player move that spends a turn and moves items. silent suppresses
        /// the open-tile FX and is passed on to the item reveal.
        /// </summary>
        public void OpenCell(Vector2 pos, bool regularTurn, bool silent)
        {
            ResetTileHighlightTimer();

            Tiles.OpenTileOnPosition(pos);

            // With scripted FakeItems, the entry at the current TurnCounter is placed on the
            // opened cell before the reveal. Null entries and EmptyLevelItem entries spawn
            // nothing. TurnCounter only advances on regular turns, so the start cell and dynamite
            // openings read the same index as the next click.
            if (level.FakeItems != null)
            {
                ILevelItem levelItem = level.FakeItems[gameplayModel.TurnCounter];
                if (levelItem != null && !(levelItem is EmptyLevelItem))
                {
                    levelItem.Pos = pos;
                    Items.SpawnItem(levelItem);
                    PlayRevealItemScreenShake();
                }
            }

            ItemComponent item = Items.RevealItemOnPosition(pos, true, silent);
            // Artifacts are checked after every reveal, because this opening may uncover the last
            // closed tile of their shape.
            CheckArtifacts();

            if (regularTurn)
            {
                if (item == null) // no item on pos
                {
                    soundService.PlaySfx(SoundId.GetMoveSound());

                    if (!silent)
                    {
                        SpawnFx("FX_OpenTile", pos);
                    }
                }
             
                // Items move before the turn is spent. TurnCounter then advances, so the next
                // scripted lookup uses the next entry.
                MoveItems();
                gameplayModel.ChangeTurnsLeft(-1);
                gameplayModel.TurnCounter++;
                
                CheckHints(item);
            }
            
            // This runs for every opening, regular or not, so level-end checks also follow the
            // start cell and dynamite openings.
            UpdateTiles();
            
            // Listeners receive the opened cell together with its neighbouring tiles that are
            // still interactable.
            List<Vector2> adjacentInteractableTiles = Tiles.GetAdjacentInteractableTiles(pos);
            cellOpenedSignal.Fire(new CellOpenedSignal.Parameter(pos, adjacentInteractableTiles));
        }

        private void SpawnFx(string fxName, Vector2 pos)
        {
            GameObject pooledParticle = objectPool.GetPooledParticle("ui",fxName);
            pooledParticle.transform.SetParent(FxLayer.transform, false);
            // Places the FX just above the board at y = 0.01, with tile y mapped to negative z as
            // in GridCamera.
            pooledParticle.transform.position = new Vector3(pos.x, 0.01f, -pos.y);
            pooledParticle.GetComponent<ParticleSystem>().Play(); 
        }
        
        private void CheckOutOfActions()
        {
            // Nothing happens while any fish is revealed. Otherwise the first matching reason
            // wins: no hidden positive items (checked only without FakeItems), then no clickable
            // tiles, then no turns. For example, with 0 turns, some clickable tiles and some
            // hidden items left, the reason is OUT_OF_TURNS.
            bool hasRevealedItems = Items.GetRevealedItems<ItemComponentFish>().Count > 0;

            if (hasRevealedItems)
            {
                return;
            }
                
            bool hasTurnsLeft = gameplayModel.TurnsLeft.Value > 0;
            bool hasOpenTiles = Tiles.GetOpenTileCount() > 0;
            // Having no open tile at all counts as having no clickable tile.
            bool hasClickableTiles = hasOpenTiles && Tiles.GetClickableTileCount() > 0;
            bool hasHiddenPositiveItems = Items.GetHiddenPositiveItems<ItemComponent>().Count > 0;
            
            if (!hasHiddenPositiveItems && level.FakeItems == null)
            {
                endLevelSignal.Fire(new EndLevelSignal.Parameter(LevelEndReason.NO_MORE_ITEMS));
            }
            else if (!hasClickableTiles)
            {
                endLevelSignal.Fire(new EndLevelSignal.Parameter(LevelEndReason.NO_MORE_TILES));
            }
            else if (!hasTurnsLeft)
            {
                endLevelSignal.Fire(new EndLevelSignal.Parameter(LevelEndReason.OUT_OF_TURNS));
            }
        }
        
        private void CheckHints(ItemComponent item)
        {
            // Skipped once the last turn has been spent.
            if (gameplayModel.TurnsLeft.Value == 0) return;

            // An empty opening raises both counters. Any item resets the general counter, and a
            // fish also resets the fish counter.
            if (item == null)
            {
                turnsWithoutReveal++;
                turnsWithoutFishReveal++;
            }
            else
            {
                turnsWithoutReveal = 0;
                if (item.LevelItem.Type == LevelItemType.Item_Fish)
                {
                    turnsWithoutFishReveal = 0;
                }
            }

            bool hasRevealedItems = Items.GetRevealedItems<ItemComponentFish>().Count > 0;

            if (hasRevealedItems)
            {
                turnsWithoutFishReveal = 0;
            }
            
            // With the default of 3, three empty openings in a row with no fish visible tease a
            // random hidden fish for StartTeaseTime.
            if (turnsWithoutFishReveal >= level.MaxTurnsWithoutFishReveal)
            {
                Items.TeaseRandomItem<ItemComponentFish>(level.StartTeaseTime);
                turnsWithoutFishReveal = 0;
            }

            // With the default of 4, four empty openings in a row tease a random interesting item
            // for 1.
            if (turnsWithoutReveal >= level.MaxTurnsWithouthReveal)
            {
                Items.TeaseRandomInterestingItem(1);
                turnsWithoutReveal = 0;
            }
        }

        private void CheckArtifacts()
        {
            // An artifact is collected only when every tile in its blocked shape is open; a single
            // closed tile keeps it in place.
            ItemComponentArtifact[] artifactComponents = Items.GetComponentsInChildren<ItemComponentArtifact>();
            
            foreach (ItemComponentArtifact artifactComponent in artifactComponents)
            {
                bool hasClosedTileBlocker = false;
                var artifact = (ArtifactLevelItem) artifactComponent.LevelItem;
                List<Vector2> shapePositions = artifact.GetBlockedShapePositions();
                foreach (Vector2 shapePosition in shapePositions)
                {
                    if (!Tiles.TileMap[shapePosition.x, shapePosition.y].IsOpened)
                    {
                        hasClosedTileBlocker = true;
                    }
                }

                if (!hasClosedTileBlocker)
                {
                    artifactComponent.Collect();
                }
            }
        }
        
        private void MoveItems()
        {
            // Every GridMover under Items gets one step per regular turn.
            GridMover[] gridMovers = Items.GetComponentsInChildren<GridMover>();
            foreach (GridMover gridMover in gridMovers)
            {
                MoveItem(gridMover);
            }
        }

        private void MoveItem(GridMover gridMover)
        {
            if (gridMover == null)
            {
                return;
            }
            
            // Disabled movers stay put. An enabled mover picks at random among the adjacent tiles
            // in its Directions that are closed and hold no item, and it stays put if there are
            // none. The logical cell changes at once, while the visual position tweens over one
            // turn length.
            if (gridMover.enabled)
            {
                ItemComponent item = gridMover.GetComponent<ItemComponent>();
                List<TileCell> tiles = Tiles.TileMap.GetAdjacentElements(item.CellPos, gridMover.Directions);
                var freeTiles = new List<TileCell>();
                foreach (TileCell tile in tiles)
                {
                    if (!tile.IsOpened && Items.GetItemOnPosition(tile.CellPos) == null)
                    {
                        freeTiles.Add(tile);
                    }
                }

                if (freeTiles.Count > 0)
                {
                    Vector2 newPos = freeTiles[Random.Range(0, freeTiles.Count)].CellPos;
                    item.CellPos = newPos;                   
                    DOTween.To(() => item.VisualPos, x => item.VisualPos = x, newPos, GridConstants.TURNLENGTH);
                }
            }
        }

        private void UpdateTiles()
        {
            // Obstacles and blockers are reapplied from the current items first, so clickability
            // and the end check see the latest layout. With zero turns, every tile is made
            // unclickable.
            Tiles.ApplyGridObstacles(Items.GetComponentsInChildren<GridObstacle>());
            Tiles.ApplyGridBlockers(Items.GetComponentsInChildren<GridBlocker>());
            if (gameplayModel.TurnsLeft.Value == 0)
            {
                Tiles.SetAllTilesClickable(false);
            }
            else
            {
                Tiles.UpdateTilesClickable();
            }
            CheckOutOfActions();
        }
    }
}

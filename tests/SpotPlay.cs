using System;
using System.Linq;
using Briletec;
using Briletec.Persistence;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// What the player does on the map, on a spot's grid and in the catch fight, for the spot tests.
    /// </summary>
    public static class SpotPlay
    {
        /// <summary>
        /// Starts the game to the map on a save that holds, as the game records them, every lesson
        /// completed and the player's XP (XP 2000 is level 9, 3300 level 12).
        /// </summary>
        public static void StartPlayer(int xp)
        {
            GameRunner.StartWithSave(save =>
            {
                save.PlayFabTitleId = "YOUR_TITLE_ID";
                save.PlayerServicePO = new PlayerServicePO { Xp = xp };
            }, titleName: true);
        }

        public static SpotVO Spot(int id) => GameRunner.Resolve<SpotService>().GetSpot(id);

        public static GameplayModel Model => GameRunner.Resolve<GameplayModel>();

        public static bool IsOpen(string viewName) => Object.FindObjectsOfType<UIView>().Any(v => v.ViewName == viewName && v.isActiveAndEnabled);

        public static void RunUntilOpen(string viewName) => GameRunner.RunUntil(() => IsOpen(viewName), 300, viewName);

        public static string OverlayText => Object.FindObjectOfType<OverlayTextView>().TextField.text;

        /// <summary>
        /// GoToSpotSignal, as the details popup's "go fishing" fires it.
        /// </summary>
        public static void EnterSpot(int id = 100)
        {
            GameRunner.Resolve<GoToSpotSignal>().Fire(Spot(id));
            RunUntilOpen("GameplayStartSpotBottomPanel");
        }

        /// <summary>
        /// Presses Start, taps when the cast bar is full and runs until the level has started.
        /// </summary>
        public static void Cast()
        {
            Click(Open<GameplayStartSpotBottomPanelView>().StartButton, 0);
            RunUntilOpen("SpotStartMinigamePopup");
            var popup = Open<SpotStartMinigamePopupView>();
            popup.PowerBar.value = 1f;
            popup.OnPointerDown(new PointerEventData(null));
            RunUntilOpen("GameplayTopBar");
        }

        /// <summary>
        /// Binds a fixed level in place of LevelGenerator, as the lessons bind their own levels:
        /// the next casts on any spot start at cell (0, 0) with the given items.
        /// </summary>
        public static void UseLevel(params (float x, float y, ILevelItem item)[] items)
        {
            FixedLevelGenerator.Items = items;
            GameRunner.Container.Rebind<ILevelGenerator>().To<FixedLevelGenerator>().AsSingle();
        }

        public static ILevelItem Item(LevelItemType type, int amount = 0) => new BasicLevelItem(type) { Amount = amount };

        /// <summary>
        /// A level fish of spot 100 of size C, built as the lesson levels build theirs (a fight
        /// factor fff above 0 replaces the fish's own, as the lessons make their fish easy).
        /// </summary>
        public static FishLevelItem Fish(int fishId = 1098, float fff = 0) => GameRunner.Container.Instantiate<FixedLevelGenerator>().Fish(fishId, fff);

        /// <summary>
        /// Items that shut in a fish at (0, 1) next to the start cell, so it cannot swim off.
        /// </summary>
        public static (float, float, ILevelItem)[] PennedFish(FishLevelItem fish) =>
            new (float, float, ILevelItem)[] { (0, 1, fish), (1, 1, Item(LevelItemType.Item_Rock)), (0, 2, Item(LevelItemType.Item_Rock)) };

        /// <summary>
        /// Taps the given number of clickable tiles that hold no item, row by row.
        /// </summary>
        public static void TapEmptyTiles(int count)
        {
            var items = Object.FindObjectsOfType<ItemComponent>().Select(i => i.CellPos).ToList();
            for (var i = 0; i < count; i++)
            {
                Object.FindObjectsOfType<TileCell>().OrderBy(t => t.CellPos.y).ThenBy(t => t.CellPos.x)
                    .First(t => t.IsClickable && !items.Contains(t.CellPos)).OnTouchTap();
                GameRunner.RunFrames(2);
            }
        }

        public static TileCell Tile(float x, float y) => Object.FindObjectsOfType<TileCell>().First(t => t.CellPos == new Vector2(x, y));

        /// <summary>
        /// Taps clickable tiles until a fish shows, then taps it and runs until the catch fight's
        /// popup is open.
        /// </summary>
        public static CatchModePopupView OpenFish()
        {
            ItemComponentFish fish = null;
            GameRunner.RunUntil(() =>
            {
                fish = Object.FindObjectsOfType<ItemComponentFish>().FirstOrDefault(f => f.LevelItem.IsRevealed);
                if (fish == null && Model.TurnsLeft.Value > 0)
                {
                    Object.FindObjectsOfType<TileCell>().First(t => t.IsClickable).OnTouchTap();
                    GameRunner.RunSeconds(0.5f);
                }
                return fish != null;
            }, 20, "a revealed fish");
            fish.OnTouchTap();
            RunUntilOpen("CatchModePopup");
            return Open<CatchModePopupView>();
        }

        /// <summary>
        /// Starts the fight and taps the reel whenever its marker is in the small area and the
        /// reel warns of no line snap (win), or whenever it is outside the big area (lose), until the fight is over and its result popup is open.
        /// </summary>
        public static void Fight(bool win, Action<CatchFight> duringFight = null)
        {
            var popup = Open<CatchModePopupView>();
            var fight = popup.GetComponent<CatchFight>();
            Click(popup, 0);
            GameRunner.RunUntil(() => fight.IsRunning, 60, "the fight to start");
            duringFight?.Invoke(fight);
            GameRunner.RunUntil(() =>
            {
                if (popup.ReelView.IsRunning && (win ? popup.ReelView.GetCurrentHitResult() == ReelHitResult.Full && !popup.ReelView.ReelTopAttention.activeSelf
                    : popup.ReelView.GetCurrentHitResult() == ReelHitResult.Miss))
                {
                    popup.ReelView.OnPointerDown(new PointerEventData(null));
                }
                return !fight.IsRunning;
            }, 3000, "the end of the fight");
            GameRunner.RunUntil(() => IsOpen("CatchSuccessfulPopup") || IsOpen("CatchFailedPopup"), 100, "the fight's result popup");
        }
    }

    public class FixedLevelGenerator : AbstractTutorialLevelGenerator, ILevelGenerator
    {
        public static (float x, float y, ILevelItem item)[] Items;

        public FishLevelItem Fish(int fishId, float fff) => BuildFishLevelItem(fishId, 100, FishSizeCategoryEnum.C, fff);

        public GeneratedLevel GenerateLevel(SpotVO spotVO, Vector2 startPosition, EquipmentSetVO equipmentSetVO, bool spawnBossFishPossible, bool spawnBossFish, CastResult castResult)
        {
            var level = new GeneratedLevel(BalancingValues.COLUMNS, BalancingValues.ROWS) { StartPosition = new Vector2(0, 0) };
            foreach (var (x, y, item) in Items)
            {
                level.AddLevelItem(new Vector2(x, y), item);
            }
            return level;
        }
    }
}

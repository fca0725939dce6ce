using System;
using System.Linq;
using Briletec;
using Briletec.Persistence;
using UnityEngine;
using UnityEngine.EventSystems;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// What the meta game tests share: the parts of a save the game would write, the save as
    /// written and one catch played as the player does.
    /// </summary>
    public static class MetaGame
    {
        public static PlayerServicePO Level(int xp) => new PlayerServicePO { Xp = xp, Created = DateTime.Now.ToBinary(), LastLogin = DateTime.Now.ToBinary() };

        /// <summary>
        /// An unlocked spot with nothing caught yet and the given fishground states.
        /// </summary>
        public static SpotPO Spot(params FishgroundStateEnum[] fishgrounds) => new SpotPO
        {
            IsUnlocked = true,
            TriesLeftBeforeBossFishSpawn = 3,
            CaughtFish = new System.Collections.Generic.Dictionary<int, int>(),
            CaughtFishRarity = new System.Collections.Generic.Dictionary<RarityEnum, int>(),
            CaughtFishSize = new System.Collections.Generic.Dictionary<FishSizeCategoryEnum, int>(),
            CaughtFishIdSize = new System.Collections.Generic.Dictionary<int, FishSizeCategoryEnum>(),
            Fishgrounds = fishgrounds.Select(state => new FishgroundPO { FishgroundState = (int)state }).ToList()
        };

        public static CurrencyServicePO Currencies(int sc, int hc)
        {
            var po = new CurrencyServicePO();
            po.Currency[(int)CurrencyType.SC] = new CurrencyPO { Amount = sc };
            po.Currency[(int)CurrencyType.HC] = new CurrencyPO { Amount = hc };
            return po;
        }

        /// <summary>
        /// The save file as the game writes it when the app is paused.
        /// </summary>
        public static BriletecSaveGame Saved()
        {
            Engine.SendApplicationPause(true);
            GameRunner.RunFrames(1);
            Engine.SendApplicationPause(false);
            return new SaveFileService().LoadGame<BriletecSaveGame>(SavegameConstants.GetTitleSavegameName());
        }

        /// <summary>
        /// Plays a run on the spot as the player does (start, cast) and catches the first fish of
        /// the level that matches (by default one that is not the boss): the fight is won, the
        /// success popup confirmed.
        /// </summary>
        public static FishLevelItem CatchFish(int spotId, Func<FishLevelItem, bool> pick = null)
        {
            var model = GameRunner.Resolve<GameplayModel>();
            if (model.ActiveSpotVO == null || model.ActiveSpotVO.Definition.Id != spotId)
            {
                GameRunner.Resolve<GoToSpotSignal>().Fire(GameRunner.Resolve<SpotService>().GetSpot(spotId));
                GameRunner.RunFrames(5);
            }
            var before = model.Level;
            Click(Open<GameplayStartSpotBottomPanelView>().StartButton);
            Open<SpotStartMinigamePopupView>().OnPointerDown(new PointerEventData(null));
            GameRunner.RunUntil(() => model.Level != before, 300, "the level");
            GameRunner.RunSeconds(3);
            var fish = model.Level.FishLevelItems.First(pick ?? (f => f.FishVO.Definition.Id != model.ActiveSpotVO.Definition.BossFishId));
            GameRunner.Resolve<StartCatchModeSignal>().Fire(fish);
            GameRunner.RunSeconds(2);
            GameRunner.Resolve<CatchModeResultSignal>().Fire(new CatchModeResultSignal.Parameter(CatchFightResult.Success, fish));
            GameRunner.RunFrames(5);
            Click(Open<CatchSuccessfulPopupView>().OkButton);
            GameRunner.RunSeconds(1);
            return fish;
        }

        /// <summary>
        /// Gives the run up and confirms the summary, as the level end popup and summary do: back
        /// to the map, or with retry to the spot's start panels.
        /// </summary>
        public static void EndRun(bool retry = false)
        {
            GameRunner.Resolve<GiveUpSpotSignal>().Fire(new GiveUpSpotSignal.Parameter(retry));
            GameRunner.RunUntil(() => Open<LevelSummaryPopupView>() != null, 2000, "the level summary");
            var summary = Open<LevelSummaryPopupView>();
            Click(summary.OkButton.gameObject.activeInHierarchy ? summary.OkButton : summary.OkButtonCenter);
        }
    }
}

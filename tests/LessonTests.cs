/*
 * Plays the lessons inside the running game. Player acts as a small automaton: each Act call
 * handles at most one thing, in a fixed priority. It first closes a result popup, then follows the
 * lesson overlay's bubble or arrow, then fights an open catch on the reel, then casts, and finally
 * taps a revealed fish or a closed tile. PlayUntil repeats Act until a condition holds.
 * LessonTests plays the tutorial lessons from a fresh start. It then starts later lessons from a
 * save where only the lessons under test are open, fires the game's signals to reach each trigger
 * state, and checks the lesson starts only there.
 */
using System;
using System.IO;
using System.Linq;
using Briletec;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// Plays as a player does during the lessons: taps what the lesson's arrow points at, closes
    /// the result popups, casts, fights by hitting the reel's full zone, and opens tiles.
    /// </summary>
    internal static class Player
    {
        /// <summary>
        /// Resolved on every access, so after a restart it comes from the new game's container and
        /// not a stale one.
        /// </summary>
        private static LessonService Lessons => GameRunner.Resolve<LessonService>();

        /// <summary>
        /// The limit is 20000 frames from the call, not a number of Act calls, since each Act runs
        /// a different number of frames. done is checked once more so that a timeout fails with the
        /// lesson step reached.
        /// </summary>
        public static void PlayUntil(Func<bool> done)
        {
            var lastFrame = Time.frameCount + 20000;
            while (Time.frameCount < lastFrame && !done())
            {
                Act();
            }
            Assert.True(done(), "Stuck at lesson step " + Lessons.CurrentLessonStep);
        }

        /// <summary>
        /// Chooses how to deliver a tap. A Button or another pointer click handler gets a click
        /// with an empty event data and no event system. Anything else gets OnTouchTap, preferring
        /// a revealed item on the same tile cell over the target's own touchable component.
        /// </summary>
        private static void Press(Component target)
        {
            var data = new PointerEventData(null);
            var cell = target.GetComponent<TileCell>();
            // An item is looked up only when the target is a tile cell, matched by cell position
            // and required to be revealed, so a hidden item on that cell is not tapped.
            var item = cell == null ? null : UnityEngine.Object.FindObjectsOfType<ItemComponent>().FirstOrDefault(i => i.CellPos == cell.CellPos && i.LevelItem.IsRevealed);
            if (target.GetComponent<Button>() != null)
            {
                target.GetComponent<Button>().OnPointerClick(data);
            }
            else if (target.GetComponent<IPointerClickHandler>() != null)
            {
                target.GetComponent<IPointerClickHandler>().OnPointerClick(data);
            }
            else
            {
                ((ITouchableObject)item ?? target.GetComponent<ITouchableObject>()).OnTouchTap();
            }
        }

        /// <summary>
        /// True when any of the big bubble, the arrow or the spotlight is active itself
        /// (activeSelf), and false for a missing overlay.
        /// </summary>
        private static bool Shows(TutorialCharOverlayView overlay)
        {
            return overlay != null && (overlay.SpeechBubbleBig.gameObject.activeSelf || overlay.TutorialArrowView.gameObject.activeSelf || overlay.TutorialSpotlightView.gameObject.activeSelf);
        }

        private static void Act()
        {
            var summary = Open<LevelSummaryPopupView>();
            // Both failed-catch buttons and both summary OK buttons are candidates. The first one
            // active in the hierarchy is clicked, so this array's order decides which wins when
            // several show.
            var close = new[] { Open<CatchSuccessfulPopupView>()?.OkButton, Open<LevelUpPopupView>()?.GetRewardButton, Open<OpenBoxPopupView>()?.OkButton,
                Open<CollectShipRewardPopupView>()?.OkButton, Open<CatchFailedPopupView>()?.ContinueButton, Open<CatchFailedPopupView>()?.NoRetryButton,
                summary?.OkButtonCenter, summary?.OkButton };
            var button = close.FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy);
            if (button != null)
            {
                Click(button, 2);
                GameRunner.RunSeconds(0.5f);
                return;
            }
            var overlay = Open<TutorialCharOverlayView>();
            if (Shows(overlay))
            {
                var arrow = overlay.TutorialArrowView;
                // The arrow's RectTransform is preferred, then the transform its follow object
                // tracks; the target is null whenever the arrow itself is hidden.
                Component target = !arrow.gameObject.activeSelf ? null : (Component)arrow.RectTransformToFollow ?? overlay.TutorialArrowFollowObject.TransformToFollow;
                // When there is no target, the target is the reel container, or the big bubble
                // shows, the overlay itself is clicked. Only other arrow targets are pressed
                // directly, followed by a second of game time.
                if (target == null || target.name == "ReelContainer" || overlay.SpeechBubbleBig.gameObject.activeSelf)
                {
                    Click(overlay, 2);
                }
                else
                {
                    Press(target);
                    GameRunner.RunSeconds(1);
                }
                return;
            }
            // In a catch fight the start text is clicked away first. The reel is then pressed on
            // each frame its hit result is Full, for at most 600 frames, stopping early once the
            // overlay shows something or the popup is gone. A fight ending on frame 40 returns
            // after 40 frames.
            var catchMode = Open<CatchModePopupView>();
            if (catchMode != null)
            {
                if (catchMode.StartTextLayer.activeSelf)
                {
                    Click(catchMode, 2);
                }
                for (var frame = 0; frame < 600 && !Shows(Open<TutorialCharOverlayView>()) && Open<CatchModePopupView>() != null; frame++)
                {
                    var reel = Open<ReelView>();
                    if (reel != null && reel.GetCurrentHitResult() == ReelHitResult.Full)
                    {
                        reel.OnPointerDown(new PointerEventData(null));
                    }
                    GameRunner.RunFrames(1);
                }
                return;
            }
            var cast = Open<SpotStartMinigamePopupView>();
            // Casting is only tried while the cast button is active, and three seconds then pass
            // so the cast can play out before the next Act.
            if (cast != null && cast.CastButton.activeSelf)
            {
                cast.OnPointerDown(new PointerEventData(null));
                GameRunner.RunSeconds(3);
                return;
            }
            // This is the last resort: the first revealed, uncollected fish, else the first closed
            // clickable tile. A fish gets two seconds; a tile, or nothing at all when neither
            // exists, gets half a second.
            var fish = UnityEngine.Object.FindObjectsOfType<ItemComponentFish>().FirstOrDefault(f => f.LevelItem.IsRevealed && !f.LevelItem.IsCollected);
            var closed = UnityEngine.Object.FindObjectsOfType<TileCell>().FirstOrDefault(t => !t.IsOpened && t.IsClickable);
            ((ITouchableObject)fish ?? closed)?.OnTouchTap();
            GameRunner.RunSeconds(fish != null ? 2 : 0.5f);
        }
    }

    public class LessonTests
    {
        private static LessonService Lessons => GameRunner.Resolve<LessonService>();

        // A new game starts with the first spot lesson; the four tutorial lessons run one
        // after the other, each with its own level generator, and end marked complete and saved.
        [Fact]
        public void TheTutorialLessonsRunFromTheFirstStartToTheirEndAndAreSaved()
        {
            // No save in a fresh data folder, so startup begins with the first lesson.
            GameRunner.StartToMap();
            Assert.Equal(LessonType.FIRST_SPOT, Lessons.ActiveLesson.LessonType);
            Assert.Equal(L10N.GetTextId("LessonStep_FIRST_SPOT_INTRODUCTION"), Open<TutorialCharOverlayView>().SpeechBubbleBigText.text);
            Assert.IsType<FirstSpotLessonLevelGenerator>(GameRunner.Resolve<ILevelGenerator>());

            // Each wait ends when the next lesson becomes active, and the bound ILevelGenerator is
            // checked then. The two spot lessons bind their own generators, and from the tackle
            // box lesson onward the regular LevelGenerator is bound.
            Player.PlayUntil(() => Lessons.ActiveLesson?.LessonType == LessonType.SECOND_SPOT);
            Assert.IsType<SecondSpotLessonLevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            Player.PlayUntil(() => Lessons.ActiveLesson?.LessonType == LessonType.TACKLE_BOX);
            Assert.IsType<LevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            Player.PlayUntil(() => Lessons.ActiveLesson?.LessonType == LessonType.THIRD_SPOT);
            Player.PlayUntil(() => Lessons.ActiveLesson == null);

            Assert.Equal(new[] { LessonType.FIRST_SPOT, LessonType.SECOND_SPOT, LessonType.TACKLE_BOX, LessonType.THIRD_SPOT }, Lessons.CompletedContextLessons);
            Assert.IsType<LevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            Assert.NotNull(Open<UnlockSpotPopupView>());
            // Pausing makes the game write its save. The file is read as raw JSON, so [1,3,4,5]
            // must match the completed list exactly, in the order checked above.
            Engine.SendApplicationPause(true);
            var save = File.ReadAllText(Path.Combine(GameRunner.DataPath, GameRunner.SaveFileName));
            Assert.Contains("\"CompletedLessons\":[1,3,4,5]", save);
        }
    
        /// <summary>
        /// Starts after the tutorial at 150 XP with every lesson done except the given ones, so
        /// only those can still start.
        /// </summary>
        private static void StartWith(params LessonType[] open)
        {
            GameRunner.StartAfterTutorial(150, save => open.ToList().ForEach(lesson => save.LessonServicePO.CompletedLessons.Remove((int)lesson)));
        }

        /// <summary>
        /// Fires a signal from the running container and runs two frames so its handlers' effects
        /// are visible to the next step.
        /// </summary>
        private static void Fire<TSignal, TParam>(TParam parameter) where TSignal : Zenject.Signal<TParam, TSignal>
        {
            GameRunner.Resolve<TSignal>().Fire(parameter);
            GameRunner.RunFrames(2);
        }

        private static void UnlockSpots(params int[] spots)
        {
            spots.ToList().ForEach(spot => Fire<UnlockSpotSignal, UnlockSpotSignal.Parameter>(new UnlockSpotSignal.Parameter(spot)));
        }

        private static void UnlockFishground(int spot, int fishground)
        {
            Fire<UnlockFishgroundSignal, UnlockFishgroundSignal.Parameter>(new UnlockFishgroundSignal.Parameter(spot, fishground));
        }

        private static void BackToMap()
        {
            // Going to the shop and back re-enters the map, after which the tests check whether a
            // map lesson has started.
            Click(Open<BottomBarPanelView>().ShopButton, 2);
            Click(Open<BottomBarPanelView>().BackButton, 2);
        }

        private static void StartRun(int spotId)
        {
            // The spot is entered by signal, skipping the map, and its start panel's start button
            // begins the run.
            Fire<GoToSpotSignal, SpotVO>(GameRunner.Resolve<SpotService>().GetSpot(spotId));
            Click(Open<GameplayStartSpotBottomPanelView>().StartButton, 2);
        }

        private static void Catch(int fishId, int spotId, int times)
        {
            // One FishLevelItem built outside any level is reused for every firing, so catches are
            // counted on the spot without playing a fight.
            var fish = new FishLevelItem { FishVO = GameRunner.Resolve<FishService>().GetFish(fishId), SpotId = spotId };
            for (var i = 0; i < times; i++)
            {
                Fire<CatchFishSignal, CatchFishSignal.Parameter>(new CatchFishSignal.Parameter(fish, true));
            }
        }

        private static void PlayLesson(LessonType lesson)
        {
            // The lesson must already be active, so a test fails at once if its trigger did not
            // start it. It is then played until it is listed as completed.
            Assert.Equal(lesson, Lessons.ActiveLesson?.LessonType);
            Player.PlayUntil(() => Lessons.CompletedContextLessons.Contains(lesson));
        }

        // The ship lesson starts on the map once a fourth fishground is open.
        [Fact]
        public void TheShipLessonStartsOnTheMapWithTheFourthFishground()
        {
            StartWith(LessonType.SHIP);
            UnlockSpots(101, 102);
            Catch(1110, 102, 3);
            // These fishgrounds alone do not start the lesson; only the one opened after the next
            // map check does.
            UnlockFishground(100, 1);
            UnlockFishground(101, 0);
            BackToMap();
            Assert.Null(Lessons.ActiveLesson);

            UnlockFishground(102, 1);
            BackToMap();
            PlayLesson(LessonType.SHIP);
            // The fishground opened last ends the lesson in the RECOVERING state.
            Assert.Equal(FishgroundStateEnum.RECOVERING, GameRunner.Resolve<SpotService>().GetSpot(102).GetFishground(1).FishgroundState);
        }

        // The fish upgrade lesson starts in the aquarium and researches fish 1098.
        [Fact]
        public void TheFishUpgradeLessonStartsInTheAquarium()
        {
            StartWith(LessonType.UPGRADE_FISH);
            // Five catches of 1098 supply cards, but returning to the map starts nothing; only
            // opening the aquarium does.
            Catch(1098, 100, 5);
            BackToMap();
            Assert.Null(Lessons.ActiveLesson);

            Click(Open<BottomBarPanelView>().AquariumButton, 2);
            PlayLesson(LessonType.UPGRADE_FISH);
            Assert.Equal(2, GameRunner.Resolve<FishService>().GetFish(1098).CollectionCard.Level.CurrentLevel);
        }

        // The optional upgrade lesson starts on the map once the current spot is 103 or later
        // and a part can be upgraded.
        [Fact]
        public void TheOptionalUpgradeLessonStartsFromSpot103WithAnUpgradeReady()
        {
            StartWith(LessonType.OPTIONAL_UPGRADE);
            UnlockSpots(101, 102);
            // Five cards of 3100 and 500 SC make an upgrade ready, yet with spots only up to 102
            // the lesson waits until 103 is unlocked.
            GameRunner.Resolve<EquipmentService>().CollectCard(3100, 5);
            GameRunner.Resolve<CurrencyService>().AddCurrency(CurrencyType.SC, 500);
            BackToMap();
            Assert.Null(Lessons.ActiveLesson);

            UnlockSpots(103);
            BackToMap();
            PlayLesson(LessonType.OPTIONAL_UPGRADE);
            Assert.Equal(2, GameRunner.Resolve<EquipmentService>().GetEquipment(3100).CollectionCard.Level.CurrentLevel);
        }

        // The sonar lesson starts on spot 102's second run with its own level, and grants and
        // unlocks the sonar.
        [Fact]
        public void TheSonarLessonStartsOnSpot102sSecondRun()
        {
            StartWith(LessonType.BOOSTER_SONAR);
            UnlockSpots(101, 102);
            // The first run on 102 starts no lesson, and Player plays it to its end until the
            // start panel shows again. The start of the second run then binds the sonar lesson's
            // generator.
            StartRun(102);
            Assert.Null(Lessons.ActiveLesson);
            Player.PlayUntil(() => Open<GameplayStartSpotBottomPanelView>() != null);

            Click(Open<GameplayStartSpotBottomPanelView>().StartButton, 2);
            Assert.IsType<SonarLessonLevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            PlayLesson(LessonType.BOOSTER_SONAR);
            Assert.IsType<LevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            Assert.True(GameRunner.Resolve<BoosterService>().GetBooster(BoosterType.SONAR).IsUnocked);
        }

        // The dynamite lesson starts on spot 103's second run; its level holds an epic fish,
        // whose fight starts the super-pull lesson. The slow-motion lesson never starts.
        [Fact]
        public void TheDynamiteLessonLeadsToTheSuperPullLessonAndSlowMotionNeverStarts()
        {
            StartWith(LessonType.BOOSTER_DYNAMITE, LessonType.BOOSTER_SUPERPULL, LessonType.BOOSTER_SLOWMO);
            UnlockSpots(101, 102, 103);
            // Setting PlayCounter to 1 through a restart makes the run started below count as spot
            // 103's second run.
            GameRunner.RestartOnSave(save => save.SpotServicePO.Spots[103].PlayCounter = 1);
            StartRun(103);
            Assert.IsType<DynamiteLessonLevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            PlayLesson(LessonType.BOOSTER_DYNAMITE);

            // After the dynamite lesson, play continues until another lesson becomes active, which
            // the test expects during an epic fish's fight.
            Player.PlayUntil(() => Lessons.ActiveLesson != null);
            Assert.Equal(RarityEnum.EPIC, GameRunner.Resolve<GameplayModel>().CatchFightFishVO.Rarity);
            PlayLesson(LessonType.BOOSTER_SUPERPULL);
            Assert.Null(Lessons.ActiveLesson);
            // Slow motion was left open together with the other two, yet it is not among the
            // completed lessons after both have finished.
            Assert.DoesNotContain(LessonType.BOOSTER_SLOWMO, Lessons.CompletedContextLessons);
        }
    }
}

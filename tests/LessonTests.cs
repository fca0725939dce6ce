using System;
using System.IO;
using System.Linq;
using Briletec;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Plays as a player does during the lessons: taps what the lesson's arrow points at, closes
    /// the result popups, casts, fights by hitting the reel's full zone, and opens tiles.
    /// </summary>
    internal static class Player
    {
        private static LessonService Lessons => GameRunner.Resolve<LessonService>();

        public static void PlayUntil(Func<bool> done, int maxActions = 500)
        {
            for (var i = 0; i < maxActions && !done(); i++)
            {
                Act();
            }
            Assert.True(done(), "Stuck at lesson step " + Lessons.CurrentLessonStep);
        }

        private static void Press(Component target)
        {
            var data = new PointerEventData(null);
            var cell = target.GetComponent<TileCell>();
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

        private static bool Shows(TutorialCharOverlayView overlay)
        {
            return overlay != null && (overlay.SpeechBubbleBig.gameObject.activeSelf || overlay.TutorialArrowView.gameObject.activeSelf || overlay.TutorialSpotlightView.gameObject.activeSelf);
        }

        private static void Act()
        {
            var summary = Ui.Open<LevelSummaryPopupView>();
            var close = new[] { Ui.Open<CatchSuccessfulPopupView>()?.OkButton, Ui.Open<LevelUpPopupView>()?.GetRewardButton, Ui.Open<OpenBoxPopupView>()?.OkButton, summary?.OkButtonCenter, summary?.OkButton };
            var button = close.FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy);
            if (button != null)
            {
                Ui.Click(button);
                GameRunner.RunSeconds(0.5f);
                return;
            }
            var overlay = Ui.Open<TutorialCharOverlayView>();
            if (Shows(overlay))
            {
                var arrow = overlay.TutorialArrowView;
                Component target = !arrow.gameObject.activeSelf ? null : (Component)arrow.RectTransformToFollow ?? overlay.TutorialArrowFollowObject.TransformToFollow;
                if (target == null || target.name == "ReelContainer" || overlay.SpeechBubbleBig.gameObject.activeSelf)
                {
                    Ui.Tap(overlay);
                }
                else
                {
                    Press(target);
                    GameRunner.RunSeconds(1);
                }
                return;
            }
            var catchMode = Ui.Open<CatchModePopupView>();
            if (catchMode != null)
            {
                if (catchMode.StartTextLayer.activeSelf)
                {
                    Ui.Tap(catchMode);
                }
                for (var frame = 0; frame < 600 && !Shows(Ui.Open<TutorialCharOverlayView>()) && Ui.Open<CatchModePopupView>() != null; frame++)
                {
                    var reel = Ui.Open<ReelView>();
                    if (reel != null && reel.GetCurrentHitResult() == ReelHitResult.Full)
                    {
                        reel.OnPointerDown(new PointerEventData(null));
                    }
                    GameRunner.RunFrames(1);
                }
                return;
            }
            var cast = Ui.Open<SpotStartMinigamePopupView>();
            if (cast != null && cast.CastButton.activeSelf)
            {
                cast.OnPointerDown(new PointerEventData(null));
                GameRunner.RunSeconds(3);
                return;
            }
            var closed = UnityEngine.Object.FindObjectsOfType<TileCell>().FirstOrDefault(t => !t.IsOpened && t.IsClickable);
            closed?.OnTouchTap();
            GameRunner.RunSeconds(0.5f);
        }
    }

    public class LessonTests
    {
        private static LessonService Lessons => GameRunner.Resolve<LessonService>();

        // J56: a new game starts with the first spot lesson; the four tutorial lessons run one
        // after the other, each with its own level generator, and end marked complete and saved.
        [Fact]
        public void TheTutorialLessonsRunFromTheFirstStartToTheirEndAndAreSaved()
        {
            GameRunner.StartToMap();
            Assert.Equal(LessonType.FIRST_SPOT, Lessons.ActiveLesson.LessonType);
            Assert.Equal(L10N.GetTextId("LessonStep_FIRST_SPOT_INTRODUCTION"), Ui.Open<TutorialCharOverlayView>().SpeechBubbleBigText.text);
            Assert.IsType<FirstSpotLessonLevelGenerator>(GameRunner.Resolve<ILevelGenerator>());

            Player.PlayUntil(() => Lessons.ActiveLesson?.LessonType == LessonType.SECOND_SPOT);
            Assert.IsType<SecondSpotLessonLevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            Player.PlayUntil(() => Lessons.ActiveLesson?.LessonType == LessonType.TACKLE_BOX);
            Assert.IsType<LevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            Player.PlayUntil(() => Lessons.ActiveLesson?.LessonType == LessonType.THIRD_SPOT);
            Player.PlayUntil(() => Lessons.ActiveLesson == null);

            Assert.Equal(new[] { LessonType.FIRST_SPOT, LessonType.SECOND_SPOT, LessonType.TACKLE_BOX, LessonType.THIRD_SPOT }, Lessons.CompletedContextLessons);
            Assert.IsType<LevelGenerator>(GameRunner.Resolve<ILevelGenerator>());
            Assert.NotNull(Ui.Open<UnlockSpotPopupView>());
            Engine.SendApplicationPause(true);
            var save = File.ReadAllText(Path.Combine(GameRunner.DataPath, "Briletec_" + SavegameConstants.GetTitleSavegameName() + ".sav"));
            Assert.Contains("\"CompletedLessons\":[1,3,4,5]", save);
        }
    }
}

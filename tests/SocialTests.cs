/*
 * Drives the game's social features through GameRunner against PlayFabServer, PlayGamesPlatform
 * and SPAndroidShare, whose static state the tests seed and then read. Each test starts a game; a
 * setup callback can add server accounts or change the save first. It then fires signals or clicks
 * views through the Ui helpers and runs a few frames so the handlers finish. The asserts read the
 * server's statistics and data, the plugin records, GameRunner.Log or the open views. Leaderboard
 * submission, score upload, fish sharing, the rating prompt and other players' profiles are
 * covered.
 */
using System.Collections.Generic;
using System.Linq;
using Briletec;
using GooglePlayGames;
using PlayFab;
using PlayFab.ClientModels;
using StuckPixel;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    public class SocialTests
    {
        // XP goes to the PlayFab statistic and the Google Play board; the ranking tab shows
        // the top three and the players around the player.
        [Fact]
        public void ScoresAreSubmittedAndTheRankingTabShowsTheTopAndThePlayersAround()
        {
            GameRunner.StartAfterTutorial(0, save =>
            {
                // Thirty accounts score 100 to 3000 in steps of 100. With the player's 250 there
                // are 31 entries, and the 28 scoring 300 and up rank above the player, which puts
                // the player at rank 29.
                for (var i = 1; i <= 30; i++)
                {
                    var other = new PlayFabServer.Account { PlayFabId = "OTHER" + i, DisplayName = "Fisher" + i };
                    other.Statistics["BestFisherman"] = 100 * i;
                    PlayFabServer.State.Accounts.Add(other);
                }
                PlayFabServer.SetTitleData("SpecialEvents", null);
            });

            // Connecting Google Play before the XP is added lets the later submission reach the
            // Google Play board as well as PlayFab; two frames let the connection's handlers run.
            GameRunner.Resolve<ConnectToGooglePlaySignal>().Fire();
            GameRunner.RunFrames(2);
            // From XP 0, adding 250 makes the total 250, the value both boards must now hold.
            GameRunner.Resolve<PlayerService>().AddXp(250);
            Assert.Equal(250, PlayFabServer.Session.Statistics["BestFisherman"]);
            Assert.Contains(PlayGamesPlatform.Scores, s => s.Key == "CgkIo8yklcoKEAIQLQ" && s.Value == 250);

            Click(Open<TopBarView>().RankingButton, 2);
            var ranking = Items<RankingListItemView>(Open<PlayerProfilePopupView>().LeaderBoardListWidget.RankingList);
            // Ranks 1 to 3 (scores 3000, 2900 and 2800) lead the list; the rest is the window
            // around the player.
            Assert.Equal(new[] { "1", "2", "3" }, ranking.Take(3).Select(r => r.RankText.text));
            // The 23 entries are the top three plus twenty neighbours, ranks 12 to 31, so the
            // window ends at the last place, two below the player's 29.
            Assert.Equal(23, ranking.Length);
            Assert.Equal("12", ranking[3].RankText.text);
            // The player's own entry, rank 29, shows the 250 just submitted.
            Assert.Equal("250", ranking.Single(r => r.RankText.text == "29").ScoreText.text);
        }
    
        // A ranking opened while the server lacks the local score uploads it and loads again.
        [Fact]
        public void TheRankingUploadsALocalScoreTheServerLacks()
        {
            GameRunner.StartAfterTutorial(0);
            GameRunner.Resolve<PlayerService>().AddXp(250);
            // The server statistic is pushed back to 100, below the local 250, so the server lacks
            // the local score.
            PlayFabServer.Session.Statistics["BestFisherman"] = 100;

            Click(Open<TopBarView>().RankingButton, 2);

            // Opening the ranking compared the two values, uploaded 250 and overwrote the 100.
            Assert.Equal(250, PlayFabServer.Session.Statistics["BestFisherman"]);
            // No other account is seeded here, so the reloaded list holds only the player, with
            // the uploaded score.
            Assert.Equal("250", Items<RankingListItemView>(Open<PlayerProfilePopupView>().LeaderBoardListWidget.RankingList).Single().ScoreText.text);
        }

        // From level 2 the catch popup's share button hands the fish's picture to the share
        // plugin.
        [Fact]
        public void ACaughtFishIsSharedAsAPicture()
        {
            // XP 50 is level 2, the level from which the share container shows, as asserted below.
            GameRunner.StartAfterTutorial(50);
            // Builds the fish (1098, size 12.5) directly rather than playing a catch, and opens
            // the catch popup with it.
            var fish = new FishLevelItem { FishVO = GameRunner.Resolve<FishService>().GetFish(1098), Size = 12.5f };
            OpenPopup(PopupNameEnum.CatchSuccessfulPopup, new CatchSuccessfulPopupProperties(fish));
            var popup = Open<CatchSuccessfulPopupView>();
            Assert.True(popup.ShareContainer.activeSelf);

            Click(popup.ShareButton, 2);

            var shared = SPAndroidShare.Shared.Single();
            Assert.StartsWith("Briletec_Catch_", shared.FileName);
            // The bytes begin with the PNG signature, so the fish's picture reached the plugin as
            // a PNG image.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, shared.Bytes.Take(4));
            Assert.Equal(L10N.GetTextId("FishShare_Title"), shared.Title);
            Assert.Contains("ShareFish", GameRunner.Log);
        }
    
        // At level 10 the rating prompt shows once in the session; "later" closes it,
        // "feedback" leads to the survey, "rate" opens the store and ends the prompts.
        [Fact]
        public void TheRatingPromptLeadsToLaterFeedbackOrTheStore()
        {
            // XP 2250 is level 10, the first level at which the prompt shows.
            GameRunner.StartAfterTutorial(2250);
            var check = GameRunner.Resolve<CheckShowRatingPopupSignal>();
            var player = GameRunner.Resolve<PlayerService>();
            check.Fire();
            GameRunner.RunFrames(2);
            Click(Open<RatingPopupView>().LaterButton, 2);
            Assert.Contains("RatingToStore", GameRunner.Log);
            // A second check in the same session shows nothing, because the prompt shows once per
            // session.
            check.Fire();
            GameRunner.RunFrames(2);
            Assert.Null(Open<RatingPopupView>());

            // Restarting on the save with XP 5250 (level 15) opens a new session; the save keeps
            // the count of showings, so the next level's showing is due.
            GameRunner.RestartOnSave(save => save.PlayerServicePO.Xp = 5250);
            GameRunner.Resolve<CheckShowRatingPopupSignal>().Fire();
            GameRunner.RunFrames(2);
            // Feedback leads to the feedback popup, whose Yes sends the player to the survey
            // address recorded in the log.
            Click(Open<RatingPopupView>().FeedbackButton, 2);
            Click(Open<FeedbackPopupView>().YesButton, 2);
            Assert.Contains("survey.example", GameRunner.Log);

            // XP 6800 is level 17, the third and last showing level.
            GameRunner.RestartOnSave(save => save.PlayerServicePO.Xp = 6800);
            GameRunner.Resolve<CheckShowRatingPopupSignal>().Fire();
            GameRunner.RunFrames(2);
            Click(Open<RatingPopupView>().RateButton, 2);
            Assert.Contains("play.google.com/store", GameRunner.Log);
            Assert.True(GameRunner.Resolve<PlayerService>().HasRated);
            // Three showings were counted, one each at levels 10, 15 and 17.
            Assert.Equal(3, GameRunner.Resolve<PlayerService>().RateMeShownCount);
        }

        // The prompt shows at levels 10, 15 and 17, one level per showing, and never after the
        // player rated.
        [Theory]
        [InlineData(0, 1800, false, false)]
        [InlineData(0, 2250, false, true)]
        [InlineData(1, 2250, false, false)]
        [InlineData(1, 5250, false, true)]
        [InlineData(2, 5250, false, false)]
        [InlineData(2, 6800, false, true)]
        [InlineData(3, 9500, false, false)]
        [InlineData(0, 9500, true, false)]
        public void TheRatingPromptShowsAtItsLevelsOnly(int shownCount, int xp, bool rated, bool shows)
        {
            // RateCount is the number of past showings and picks the level due next: count 0 needs
            // XP 2250, count 1 needs 5250 and count 2 needs 6800. XP 1800 is below the first
            // level, count 3 has no level left at 9500, and a player who rated never sees the
            // prompt.
            GameRunner.StartAfterTutorial(xp, save =>
            {
                save.PlayerServicePO.RateCount = shownCount;
                save.PlayerServicePO.Rated = rated;
            });
            GameRunner.Resolve<CheckShowRatingPopupSignal>().Fire();
            GameRunner.RunFrames(2);
            // Open returns null for a view that isn't open, so this compares whether the prompt
            // opened.
            Assert.Equal(shows, Open<RatingPopupView>() != null);
        }
    
        // Another player's profile comes from the server with that player's public fish
        // collection only; an unknown player answers with a failure.
        [Fact]
        public void AnotherPlayersProfileCarriesOnlyTheirPublicFishCollection()
        {
            GameRunner.StartToMap();
            var other = new PlayFabServer.Account { PlayFabId = "OTHERPLAYER1", DisplayName = "Angler" };
            // The fish collection is stored as public user data and the currency data as private,
            // so only the first may reach another player.
            other.Data["FishServicePO"] = new UserDataRecord { Value = "{\"Fish\":[]}", Permission = UserDataPermission.Public };
            other.Data["CurrencyServicePO"] = new UserDataRecord { Value = "{}", Permission = UserDataPermission.Private };
            other.Statistics["BestFisherman"] = 1234;
            PlayFabServer.State.Accounts.Add(other);
            var playFab = GameRunner.Resolve<PlayFabService>();
            var results = new List<(bool Success, GetPlayerCombinedInfoResultPayload Payload)>();
            // Every answer, success or failure, is added to results; the asserts below read them
            // in request order.
            playFab.PlayerProfileResult += (success, payload) => results.Add((success, payload));

            playFab.GetOtherPlayerProfile("OTHERPLAYER1");
            playFab.GetOtherPlayerProfile("NOBODY");

            Assert.True(results[0].Success);
            Assert.Equal("Angler", results[0].Payload.AccountInfo.TitleInfo.DisplayName);
            // Only the public record comes back; the private currency data is left out.
            Assert.Equal(new[] { "FishServicePO" }, results[0].Payload.UserData.Keys);
            Assert.Equal(1234, results[0].Payload.PlayerStatistics.Single().Value);
            // The unknown id answers with a failure and no payload.
            Assert.False(results[1].Success);
            Assert.Null(results[1].Payload);
        }
    }
}

using System.Linq;
using Briletec;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Game.Tests.ShellHelpers;

namespace Game.Tests
{
    public class ShellJobTests
    {
        // Level 8; spot 100 done (its quests complete, its boss fish caught), 101 unlocked, 102
        // unlocked with its box still to collect; four fishgrounds open, so ships are enabled.
        private const string Spot = "\"IsUnlocked\":true,\"CaughtFishRarity\":{},\"CaughtFishSize\":{},\"CaughtFishIdSize\":{},\"Fishgrounds\":";
        private const string Open1 = "[{\"FishgroundState\":4}]";
        private const string MapProgress = "{\"PlayerServicePO\":{\"Xp\":1400},\"SpotServicePO\":{\"Spots\":{"
            + "\"100\":{" + Spot + "[{\"FishgroundState\":4},{\"FishgroundState\":4}],\"UnlockBoxCollected\":true,\"CaughtFish\":{\"1099\":1}},"
            + "\"101\":{" + Spot + Open1 + ",\"UnlockBoxCollected\":true,\"CaughtFish\":{}},"
            + "\"102\":{" + Spot + Open1 + ",\"CaughtFish\":{}}}},"
            + "\"QuestServicePO\":{\"SpotQuests\":{\"100\":[{\"Id\":1001,\"Status\":2},{\"Id\":1002,\"Status\":2}]}}}";

        private static bool Shows(Component island, string prefab)
        {
            return island.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith(prefab));
        }

        // J08: an island per spot, locked or done as its spot is, the current spot's box, and the
        // seagull and the bottle with their timers running.
        [Fact]
        public void TheMapShowsEachSpotsStateTheBoxAndTheCollectables()
        {
            StartReturningPlayer(MapProgress);
            var islands = UnityEngine.Object.FindObjectsOfType<IslandSpotView>().ToDictionary(i => i.SpotId);

            Assert.Equal(BalancingValues.SpotOrder, islands.Keys.OrderBy(id => id));
            Assert.All(islands.Values, i => Assert.NotNull(i.GetComponentInChildren<IslandUIView>()));
            Assert.Equal(BalancingValues.SpotOrder.Skip(3), islands.Values.Where(i => Shows(i, "IslandLockPrefab")).Select(i => i.SpotId).OrderBy(id => id));
            Assert.Equal(new[] { 100 }, islands.Values.Where(i => Shows(i, "IslandDonePrefab")).Select(i => i.SpotId));
            Assert.NotNull(islands[102].GetComponentInChildren<SpotBoxSlot>().GetComponentInChildren<SpotBoxView>());
            Assert.NotNull(islands[102].GetComponentInChildren<VideoBottleSlot>().GetComponentInChildren<VideoBottleView>());
            Assert.NotNull(Open<SeagulView>());
            var timers = GameRunner.Resolve<TimerService>();
            Assert.True(timers.HasTimer("CollectablesType_SEAGULL"));
            Assert.True(timers.HasTimer("CollectablesType_VIDEO_BOTTLE"));
        }

        // J09: each bottom-bar tab opens its screen and back returns to the map; the top bar
        // opens the profile on its tabs, and the settings.
        [Fact]
        public void TheBarsOpenEachScreenAndBackReturnsToTheMap()
        {
            StartReturningPlayer(MapProgress);
            var ui = GameRunner.Resolve<UIModel>();
            var bar = Open<BottomBarPanelView>();
            var tabs = new[] { bar.TimedQuestsButton, bar.TackleBoxButton, bar.AquariumButton, bar.ShipyardButton, bar.ShopButton };
            var screens = new[] { "TimedQuestScreen", "TackleBoxScreen", "AquariumScreen", "ShipyardScreen", "ShopScreen" };
            for (var i = 0; i < tabs.Length; i++)
            {
                Click(tabs[i]);
                Assert.Equal(screens[i], ui.ActiveScreen.ViewName);
                Click(bar.BackButton);
                Assert.Equal("MapScreen", ui.ActiveScreen.ViewName);
            }

            var top = Open<TopBarView>();
            top.OnPointerClick(new PointerEventData(null) { rawPointerPress = top.OwnAvatarImage.gameObject });
            GameRunner.RunFrames(3);
            Assert.True(Open<PlayerProfilePopupView>().ProfileTab.activeSelf);
            Click(Open<PlayerProfilePopupView>().CloseButton);
            Click(top.AchievementsButton);
            Assert.True(Open<PlayerProfilePopupView>().AchievementsTab.activeSelf);
            Click(Open<PlayerProfilePopupView>().CloseButton);
            Click(top.RankingButton);
            Assert.True(Open<PlayerProfilePopupView>().RankingTab.activeSelf);
            Click(Open<PlayerProfilePopupView>().CloseButton);
            Assert.Equal("MapScreen", ui.ActiveScreen.ViewName);
            Click(top.SettingsButton);
            Assert.NotNull(Open<SettingsPopupView>());
        }

        // J09 rule: below level 8 and with fewer than four open fishgrounds the timed quest and
        // shipyard tabs are hidden.
        [Fact]
        public void TheTimedQuestAndShipyardTabsWaitForLevelAndFishgrounds()
        {
            StartReturningPlayer("{\"PlayerServicePO\":{\"Xp\":1399}}");
            var bar = Open<BottomBarPanelView>();

            Assert.False(bar.TimedQuestsButton.gameObject.activeSelf);
            Assert.False(bar.ShipyardButton.gameObject.activeSelf);
            Assert.True(bar.AquariumButton.gameObject.activeSelf);
        }
    }
}

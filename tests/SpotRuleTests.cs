using System.Linq;
using Briletec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SpotRuleTests
    {
        // The cast bar's value gives PERFECT from the table's upper limit, GOOD from its lower
        // limit, OK below; both limits count as reached.
        [Theory]
        [InlineData("tutorial", 0.5f, 0.1f)]
        [InlineData("easy", 0.7f, 0.4f)]
        [InlineData("normal", 0.9f, 0.75f)]
        public void TheCastBarGivesPerfectGoodOrOkByItsTable(string table, float perfectFrom, float goodFrom)
        {
            System.Func<float, CastResult> cast = table == "tutorial" ? BalancingValues.GetCastResultTutorial
                : table == "easy" ? BalancingValues.GetCastResultEasy : BalancingValues.GetCastResultNormal;

            Assert.Equal(new[] { CastResult.PERFECT, CastResult.PERFECT, CastResult.GOOD, CastResult.GOOD, CastResult.OK, CastResult.OK },
                new[] { 1f, perfectFrom, perfectFrom - 0.01f, goodFrom, goodFrom - 0.01f, 0f }.Select(cast));
        }

        // The default level puts 3-4 of the spot's fish (the boss only when it may or must come), four
        // coins of 3-8 SC and maybe HC and a card each on a cell of its own, never the start cell.
        [Fact]
        public void TheLevelGeneratorPlacesEachItemOnItsOwnCellAwayFromTheStart()
        {
            GameRunner.StartToMap();
            var generator = GameRunner.Container.Instantiate<LevelGenerator>();
            var spot = SpotPlay.Spot(100);
            var set = GameRunner.Resolve<EquipmentService>().GetEquipmentSetForEnvironment(EnvironmentCategoryEnum.TROPICAL);

            for (var i = 0; i < 60; i++)
            {
                var start = new Vector2(i % BalancingValues.COLUMNS, i % BalancingValues.ROWS);
                bool boss = i % 2 == 0;
                var level = generator.GenerateLevel(spot, start, set, boss, boss, (CastResult)(i % 3));

                var cells = level.Items.Select(item => item.Pos).ToList();
                Assert.Equal(cells.Count, cells.Distinct().Count());
                Assert.All(cells, c => Assert.True(c != start && c.x >= 0 && c.x < BalancingValues.COLUMNS && c.y >= 0 && c.y < BalancingValues.ROWS));
                Assert.Equal(start, level.StartPosition);
                var fish = level.FishLevelItems.Select(f => f.FishVO.Definition.Id).ToList();
                Assert.InRange(fish.Count, 3, 4);
                Assert.Subset(spot.Definition.FishInSpot.IdList.ToHashSet(), fish.ToHashSet());
                Assert.Equal(boss, fish.Contains(spot.Definition.BossFishId));
                var coins = level.Items.Where(item => item.Type == LevelItemType.Item_SC).ToList();
                Assert.Equal(4, coins.Count);
                Assert.All(coins, c => Assert.InRange(c.Amount, 3, 8));
            }
        }

        // The fight is won by reeling the line in (full hits, each when the reel shows it would not
        // snap the line), lost when the line's tension snaps it (misses) or when the fish swims off
        // (no pulls); an always-win fish cannot be lost.
        [Theory]
        [InlineData(ReelHitResult.Full, false, CatchFightResult.Success)]
        [InlineData(ReelHitResult.Miss, false, CatchFightResult.LineTensionToHigh)]
        [InlineData(null, false, CatchFightResult.ToFarAway)]
        [InlineData(ReelHitResult.Miss, true, null)]
        public void TheFightEndsByTheLineOrTheFishsDistance(ReelHitResult? hit, bool alwaysWin, CatchFightResult? result)
        {
            GameRunner.StartToMap();
            var stats = GameRunner.Resolve<EquipmentService>().GetEquipmentSetForEnvironment(EnvironmentCategoryEnum.TROPICAL).GetFullEquipmentSetStats();
            var fight = new GameObject("CatchFight").AddComponent<CatchFight>();
            fight.SetProperties(stats, SpotPlay.Fish().GetFFF(), 1.1f, false, alwaysWin);
            fight.InitFight(1f);
            fight.StartFight();

            for (var frame = 0; frame < 1800 && fight.IsRunning; frame++)
            {
                Engine.Frame();
                fight.Tick();
                if (hit != null && fight.IsPullPossible && (hit == ReelHitResult.Miss || !fight.IsInnerHitDeadly()))
                {
                    fight.Pull(hit.Value);
                }
            }

            Assert.Equal(result, fight.IsRunning ? null : fight.LastFightResult);
        }
    }
}

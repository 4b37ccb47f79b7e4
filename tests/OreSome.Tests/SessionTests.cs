/*
 * Checks session start-up and auto-saving. It covers a new game or shipyard start with the
 * player's BuildBot and panel buttons, a start region whose generated stars and planetoids keep
 * their distance from the bot, and an auto-save that fires only on the frame that crosses each
 * five-minute mark. The last test calls GameplayScreen.Update directly with chosen times instead
 * of stepping the fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace OreSome.Tests
{
    [Collection("Game")]
    public class SessionTests
    {
        readonly GameFixture game;

        public SessionTests(GameFixture game)
        {
            this.game = game;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewGameAndShipyardShowTheWorldWithThePlayersBuildBotAndThePanelButtons(bool shipyard)
        {
            GameplayScreen screen = game.StartSession(shipyard, fresh: true);
            // Sixty frames let the session settle before its state is read.
            game.Step(60);

            BuildBot bot = Assert.IsType<BuildBot>(Global.BotList[0]);
            Assert.Equal(Global.currentPlayer, bot.owner);
            Assert.Same(screen, game.Top);
            // The buttons are private fields, so reflection reads them, and NotNull shows that
            // each one was created.
            foreach (string button in new[] { "botPanelButton", "mapPanelButton", "buyPanelButton", "orePanelButton", "shipyardButton" })
                Assert.NotNull(typeof(GameplayScreen).GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen));
        }

        [Fact]
        public void TheStartRegionHoldsNoStarOrPlanetoidWithinOneAndAHalfDiametersOfTheBuildBot()
        {
            game.StartSession(fresh: true);
            // The finally block returns to the main menu even when an assert fails, so the next
            // test does not inherit this session.
            try
            {
                Vector2 start = Global.BotList[0].Position;
                // Generation is random, so it is repeated 30 times. Counting the lists first means
                // only the objects added by each round are checked.
                for (int round = 0; round < 30; round++)
                {
                    // The bot's first update generates its sector, the central one, around (0, 0).
                    int before = Global.StarList.Count, planetoids = Global.PlanetoidList.Count;
                    RegionGenerator.GenerateRegion(0, 0, RegionGenerator.RegionType.Central);
                    // For example, a star of diameter 300 must be at least 450 units from the bot.
                    Assert.All(Global.StarList.Skip(before), s => Assert.True(Vector2.Distance(s.Position, start) >= s.diameter * 1.5f));
                    Assert.All(Global.PlanetoidList.Skip(planetoids), p => Assert.True(Vector2.Distance(p.Position, start) >= p.diameter * 1.5f));
                }
            }
            finally
            {
                game.BackToMainMenu();
            }
        }

        [Fact]
        public void TheSessionAutoSavesOnTheOneFrameThatCrossesEachFiveMinutes()
        {
            GameplayScreen screen = game.StartSession();
            string file = SaveLoadTests.SaveFile(Global.fileName_auto);
            // One frame at 60 frames per second.
            TimeSpan frame = TimeSpan.FromSeconds(1 / 60.0);
            // At 299.99 s no five-minute mark has been crossed. At 300.005 s this frame crosses
            // 300 s. At 300.03 s the frame lies wholly past it, and at 600.01 s the ten-minute
            // mark is crossed.
            foreach (var (seconds, saves) in new[] { (299.99, false), (300.005, true), (300.03, false), (600.01, true) })
            {
                // Deleting the file first means its existence afterwards proves that this call
                // saved.
                File.Delete(file);
                screen.Update(new GameTime(TimeSpan.FromSeconds(seconds), frame), false, false);
                Assert.True(File.Exists(file) == saves, seconds + " s");
            }
        }
    }
}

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
            game.Step(60);

            BuildBot bot = Assert.IsType<BuildBot>(Global.BotList[0]);
            Assert.Equal(Global.currentPlayer, bot.owner);
            Assert.Same(screen, game.Top);
            foreach (string button in new[] { "botPanelButton", "mapPanelButton", "buyPanelButton", "orePanelButton", "shipyardButton" })
                Assert.NotNull(typeof(GameplayScreen).GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen));
        }
    }
}

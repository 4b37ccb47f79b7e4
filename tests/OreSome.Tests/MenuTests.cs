/*
 * Drives the menu screens through the shared game fixture. Each test returns to the main menu,
 * waits for a screen to settle, sends it key presses and then steps the game until the screen
 * stack shows the expected top screen. The tests sit in the "Game" collection, which xUnit runs
 * one test at a time, so each resets to the main menu before it checks anything.
 */
using System.Linq;
using GameStateManagement;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace OreSome.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;

        public MenuTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void TheGameOpensOnTheBackgroundAndTheMainMenu()
        {
            game.BackToMainMenu();
            GameScreen[] screens = game.Screens.GetScreens();
            // GetScreens lists the stack from the bottom, so the background comes first and the
            // menu sits on it, which is why game.Top is the menu later on.
            Assert.IsType<BackgroundScreen>(screens[0]);
            Assert.IsType<MainMenuScreen>(screens[1]);
            Assert.NotNull(OreSome.Global.content);
        }

        [Fact]
        public void SelectionWrapsUpwardsToExitWhichAsksForConfirmation()
        {
            MainMenuScreen menu = game.BackToMainMenu();
            // Keys are sent only once the menu is Active, so they reach a screen that has finished
            // appearing.
            game.StepUntil(() => menu.ScreenState == ScreenState.Active);

            // Up from New Game wraps to Exit; choosing it asks first, and Cancel keeps the game.
            GameFixture.Press(menu, Keys.Up);
            GameFixture.Press(menu, Keys.Enter);
            MessageBoxScreen box = Assert.IsType<MessageBoxScreen>(game.Top);
            GameFixture.Press(box, Keys.Escape);
            // The box leaves over several steps rather than at once, so the test waits for it to
            // drop off the stack before checking the top.
            game.StepUntil(() => !game.Screens.GetScreens().Contains(box));
            Assert.Same(menu, game.Top);

            // Down from Exit wraps to New Game, and two more reach Load.
            GameFixture.Press(menu, Keys.Down);
            GameFixture.Press(menu, Keys.Down);
            GameFixture.Press(menu, Keys.Down);
            GameFixture.Press(menu, Keys.Enter);
            Assert.IsType<LoadMenuScreen>(game.Top);
        }

        [Fact]
        public void CancelLeavesAMenuScreen()
        {
            MainMenuScreen menu = game.BackToMainMenu();
            // The options screen is pushed straight onto the manager with no controlling player,
            // so only Escape on it decides what comes back to the top.
            OptionsMenuScreen options = new OptionsMenuScreen();
            game.Screens.AddScreen(options, null);
            game.StepUntil(() => options.ScreenState == ScreenState.Active);

            GameFixture.Press(options, Keys.Escape);
            game.StepUntil(() => !game.Screens.GetScreens().Contains(options));
            Assert.Same(menu, game.Top);
        }
    }
}

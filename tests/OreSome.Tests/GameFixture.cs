using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using OreSome;
using Xunit;

// The tests share one X display, and the child-process tests send it keys: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OreSome.Tests
{
    /// <summary>
    /// The one game of this test process, started as Program.Main starts it and stepped frame by frame.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public OreSomeGame Game { get; }
        public ScreenManager Screens { get; }

        public GameFixture()
        {
            Game = new OreSomeGame();
            Screens = Game.Components.OfType<ScreenManager>().First();
            Step(3);
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Game.RunOneFrame();
        }

        /// <summary>Steps until the condition holds, failing after the given number of frames.</summary>
        public void StepUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Game.RunOneFrame();
            Assert.True(condition(), "condition not reached; screens: " + string.Join(", ", Screens.GetScreens().Select(s => s.GetType().Name + ":" + s.ScreenState)));
        }

        public GameScreen Top => Screens.GetScreens().Last();

        /// <summary>Hands one fresh key press to a screen, as the screen manager would.</summary>
        public static void Press(GameScreen screen, Keys key)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(key);
            screen.HandleInput(input);
        }

        /// <summary>
        /// Holds the given keys down (none releases all) as the keyboard would: Keyboard.GetState reads them
        /// until the next call.
        /// </summary>
        public static void HoldKeys(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>
        /// Starts a new game (or the shipyard) from the main menu's own entry, and steps until the session runs.
        /// A running session of the same kind is reused unless a fresh one is asked for.
        /// </summary>
        internal GameplayScreen StartSession(bool shipyard = false, bool fresh = false)
        {
            HoldKeys();
            // The game keeps these between sessions: every test starts with the side panels shut and no buy ghost.
            Global.showBuyPanel = Global.showbotPanel = false;
            Global.showTrans = 0;
            if (!fresh && Running(shipyard))
                return Global.gScreen;
            MainMenuScreen menu = BackToMainMenu();
            StepUntil(() => menu.ScreenState == ScreenState.Active);
            typeof(MenuScreen).GetField("selectedEntry", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, 0);
            if (shipyard)
                Press(menu, Keys.Down);
            Press(menu, Keys.Enter);
            StepUntil(() => Top is MainMenuScreen || (Global.gScreen != null && Top == Global.gScreen && Global.gScreen.ScreenState == ScreenState.Active));
            Step(60);
            Assert.True(Running(shipyard), "the session did not survive its start");
            return Global.gScreen;
        }

        bool Running(bool shipyard)
        {
            return Global.gScreen != null && Top == Global.gScreen && Global.shipyard == shipyard
                && Global.BotList.Count > 0 && Global.BotList[0] is BuildBot;
        }

        /// <summary>Returns to the main menu from wherever the last test left the game.</summary>
        internal MainMenuScreen BackToMainMenu()
        {
            if (!(Top is MainMenuScreen))
            {
                if (Global.gScreen != null && Screens.GetScreens().Contains(Global.gScreen))
                    Global.gScreen.RemoveGUI();
                LoadingScreen.Load(Screens, false, null, new BackgroundScreen(), new MainMenuScreen());
                StepUntil(() => Top is MainMenuScreen && Screens.GetScreens().Length == 2);
            }
            return (MainMenuScreen)Top;
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}

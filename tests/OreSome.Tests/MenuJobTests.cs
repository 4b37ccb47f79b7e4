/*
 * Drives the shared game's menus through the keyboard and mouse state that the game reads, and
 * checks each entry's job: options and controls, pause, quit, saving, loading, and the return to
 * the main menu after a loss. Tap holds a key for one frame and releases it for the next.
 * TapWithDialogAnswer feeds the console file dialog one line, and Click fakes the end of a left
 * click on a screen. Private menu state is read and set by reflection. Dispose puts back the
 * mouse, the main menu's selection and each save file that KeepSaveFile recorded, while the tests
 * restore the settings they change in their own finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace OreSome.Tests
{
    /// <summary>
    /// Every test here runs on the one GameFixture game and starts from wherever the previous test
    /// left it.
    /// </summary>
    [Collection("Game")]
    public class MenuJobTests : IDisposable
    {
        readonly GameFixture game;
        readonly Point mouseBefore;
        /// <summary>
        /// Each save file set aside for the test, with its earlier bytes, or null when it did not
        /// exist.
        /// </summary>
        readonly List<(string path, byte[] bytes)> keptFiles = new List<(string, byte[])>();

        public MenuJobTests(GameFixture game)
        {
            this.game = game;
            MouseState m = Mouse.GetState();
            mouseBefore = new Point(m.X, m.Y);
            // Each test starts with the pointer in the top left corner; the mouse tests move it
            // onto the entries they need.
            Mouse.SetPosition(0, 0);
        }

        public void Dispose()
        {
            GameFixture.HoldKeys();
            // Resets the main menu to entry 0, so the next test's counts of Down presses start
            // from the top.
            if (game.Top is MainMenuScreen menu)
                typeof(MenuScreen).GetField("selectedEntry", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, 0);
            Mouse.SetPosition(mouseBefore.X, mouseBefore.Y);
            // A file that existed before the test gets its old bytes back; one the test created is
            // deleted.
            foreach (var (path, bytes) in keptFiles)
            {
                if (bytes == null)
                    File.Delete(path);
                else
                    File.WriteAllBytes(path, bytes);
            }
        }

        /// <summary>A save file of the game's container, put back as it was when the test ends.</summary>
        string KeepSaveFile(string name)
        {
            // This is the folder the storage stub builds: the local data folder, then OreSome,
            // then the container's name.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OreSome", Global.containerName, name);
            keptFiles.Add((path, File.Exists(path) ? File.ReadAllBytes(path) : null));
            // With the file deleted, a test can tell a fresh write from an old file.
            File.Delete(path);
            return path;
        }

        /// <summary>Presses and releases a key through the keyboard, one frame each.</summary>
        void Tap(Keys key, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                GameFixture.HoldKeys(key);
                game.Step();
                // The release frame after each held frame makes every pass a separate press.
                GameFixture.HoldKeys();
                game.Step();
            }
        }

        /// <summary>Answers the file dialog that the next key press opens with one line.</summary>
        void TapWithDialogAnswer(Keys key, string line)
        {
            TextReader stdin = Console.In;
            // The file dialog stub reads its answer with Console.ReadLine; the newline ends that
            // line, and an empty line makes the dialog cancel.
            Console.SetIn(new StringReader(line + "\n"));
            try { Tap(key); }
            finally { Console.SetIn(stdin); }
        }

        /// <summary>A left click released where the mouse is: the screen saw the button down on its last input.</summary>
        static void Click(GameScreen screen)
        {
            FieldInfo prev = null;
            // aPrevMouse may be declared on a base class of the screen, so the search walks up the
            // type chain until it finds the field.
            for (Type t = screen.GetType(); prev == null; t = t.BaseType)
                prev = t.GetField("aPrevMouse", BindingFlags.Instance | BindingFlags.NonPublic);
            MouseState m = Mouse.GetState();
            // The stored previous state has the left button down at the pointer's current
            // position, every other button up and the wheel at 0.
            prev.SetValue(screen, new MouseState(m.X, m.Y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            screen.HandleInput(new InputState());
        }

        static IList<MenuEntry> Entries(MenuScreen menu) =>
            (IList<MenuEntry>)typeof(MenuScreen).GetProperty("MenuEntries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);

        static int Selected(MenuScreen menu) =>
            (int)typeof(MenuScreen).GetField("selectedEntry", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);

        static T ReadXml<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        MainMenuScreen ActiveMainMenu()
        {
            MainMenuScreen menu = game.BackToMainMenu();
            // StepUntil keeps stepping frames until the menu's state reaches Active.
            game.StepUntil(() => menu.ScreenState == ScreenState.Active);
            return menu;
        }

        [Fact]
        public void HoveringAnEntrySelectsItAndAClickChoosesIt()
        {
            MainMenuScreen menu = ActiveMainMenu();
            // Entry 3 is Options, which three Downs from the top also reach in the other tests.
            MenuEntry optionsEntry = Entries(menu)[3];
            // 5 px right of and below the entry's position lies on the entry, and one frame of
            // update lets the hover select it.
            Mouse.SetPosition((int)optionsEntry.Position.X + 5, (int)optionsEntry.Position.Y + 5);
            game.Step();
            Assert.Equal(3, Selected(menu));

            Click(menu);
            OptionsMenuScreen options = Assert.IsType<OptionsMenuScreen>(game.Top);

            // Within 15 px of Back (the last entry) selects it; the click leaves the Options menu.
            game.StepUntil(() => options.ScreenState == ScreenState.Active);
            MenuEntry back = Entries(options).Last();
            // Y - 14 is 14 px above Back's position, just inside the 15 px margin that the test
            // expects hovering to allow.
            Mouse.SetPosition((int)back.Position.X + 5, (int)back.Position.Y - 14);
            game.Step();
            Assert.Equal(Entries(options).Count - 1, Selected(options));
            Click(options);
            game.StepUntil(() => game.Top == menu);
        }

        [Fact]
        public void OptionsEntriesChangeWhatTheyNameAndBackAppliesAndSavesThem()
        {
            // These values are recorded so the finally block can undo the changes; the options
            // file itself comes back through Dispose.
            string file = KeepSaveFile(Global.fileName_options);
            int music = Music.MusicVolume, effects = SoundEffects.EffectVolume, mode = Global.screenMode;
            bool low = Global.lowQuality;
            Point size = new Point(Global.graphics.PreferredBackBufferWidth, Global.graphics.PreferredBackBufferHeight);
            try
            {
                MainMenuScreen menu = ActiveMainMenu();
                // Three Downs from entry 0 select Options.
                Tap(Keys.Down, 3);
                Tap(Keys.Enter);
                OptionsMenuScreen options = Assert.IsType<OptionsMenuScreen>(game.Top);
                IList<MenuEntry> entries = Entries(options);

                // The resolution only changes its label until Back; a full turn comes back to it (no restart).
                string resolution = entries[0].Text;
                Tap(Keys.Enter);
                Assert.NotEqual(resolution, entries[0].Text);
                // One press plus seven more makes eight in all, and the test expects the list of
                // resolutions to come round to the first label by then.
                Tap(Keys.Enter, 7);
                Assert.Equal(resolution, entries[0].Text);

                Tap(Keys.Down);
                Tap(Keys.Enter);
                // screenMode flips between 0 and 1. When mode was 0 the label after the flip reads
                // Fullscreen, and when it was 1 it reads Windowed. The second Enter flips it back.
                Assert.Equal(1 - mode, Global.screenMode);
                Assert.Equal("Screen Mode: " + (mode == 0 ? "Fullscreen" : "Windowed"), entries[1].Text);
                Tap(Keys.Enter);
                Assert.Equal(mode, Global.screenMode);

                Tap(Keys.Down);
                Tap(Keys.Enter);
                // The volumes step by one and wrap at 11: 3 becomes 4, and 10 becomes 0.
                Assert.Equal((music + 1) % 11, Music.MusicVolume);
                Assert.Equal("Music Volume: " + Music.MusicVolume, entries[2].Text);
                Tap(Keys.Down);
                Tap(Keys.Enter);
                Assert.Equal((effects + 1) % 11, SoundEffects.EffectVolume);
                Assert.Equal("Sound Effect Volume: " + SoundEffects.EffectVolume, entries[3].Text);
                Tap(Keys.Down);
                Tap(Keys.Enter);
                // Low quality toggles, and the label reads On when it is now on.
                Assert.Equal(!low, Global.lowQuality);
                Assert.Equal("Low Quality: " + (low ? "Off" : "On"), entries[4].Text);

                // Back applies the chosen size to the window and writes every option.
                Tap(Keys.Down, 2);
                Tap(Keys.Enter);
                game.StepUntil(() => game.Top == menu);
                // A label such as "Resolution: 1360 x 768" gives width 1360 and height 768; after
                // the full turn this is the label the test began with.
                string[] wh = resolution.Substring("Resolution: ".Length).Split(" x ");
                Assert.Equal(new Point(int.Parse(wh[0]), int.Parse(wh[1])), new Point(game.Game.GraphicsDevice.Viewport.Width, game.Game.GraphicsDevice.Viewport.Height));
                SaveLoad.Options saved = ReadXml<SaveLoad.Options>(file);
                // The screen mode was flipped twice, so the original mode is expected, while
                // music, effects and quality each keep their single change.
                Assert.Equal((int.Parse(wh[0]), int.Parse(wh[1]), mode, (music + 1) % 11, (effects + 1) % 11, !low),
                    (saved.Width, saved.Height, saved.ScreenMode, saved.MusicVolume, saved.EffectVolume, saved.LowQuality));

                // A new game still starts after Back replaced the particle renderer.
                game.StartSession(fresh: true);
                game.Step(5);
            }
            finally
            {
                // The options screen keeps its own copies of these values in static fields, so
                // those are restored as well. currentQuality is 0 for low quality and 1 otherwise.
                Music.MusicVolume = music;
                SoundEffects.EffectVolume = effects;
                Global.lowQuality = low;
                foreach (var (field, value) in new[] { ("currentVolume", music), ("currentEffectVolume", effects), ("currentQuality", low ? 0 : 1) })
                    typeof(OptionsMenuScreen).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
                // Puts the window back at the size it had before the test.
                Global.graphics.PreferredBackBufferWidth = size.X;
                Global.graphics.PreferredBackBufferHeight = size.Y;
                Global.graphics.ApplyChanges();
            }
        }

        [Fact]
        public void ControlsRebindEveryKeyTheGameAnswersToTheNewKeyAndBackSavesThem()
        {
            string file = KeepSaveFile(Global.fileName_controls);
            // The twelve bindings in the order the controls menu lists them, read through getters
            // so each call sees the current value.
            Func<Keys>[] fields =
            {
                () => KeyControls.forwardThrust, () => KeyControls.backwardThrust, () => KeyControls.turnRight, () => KeyControls.turnLeft,
                () => KeyControls.leftThrust, () => KeyControls.rightThrust, () => KeyControls.stop, () => KeyControls.ability,
                () => KeyControls.research, () => KeyControls.journal, () => KeyControls.map, () => KeyControls.controlMode,
            };
            Keys[] before = fields.Select(f => f()).ToArray();
            // One new key per binding, paired with fields by index.
            Keys[] fresh = { Keys.NumPad0, Keys.NumPad1, Keys.NumPad2, Keys.NumPad3, Keys.NumPad4, Keys.NumPad5,
                Keys.NumPad6, Keys.NumPad7, Keys.NumPad8, Keys.NumPad9, Keys.Home, Keys.End };
            try
            {
                ActiveMainMenu();
                Tap(Keys.Down, 3);
                Tap(Keys.Enter);
                OptionsMenuScreen options = Assert.IsType<OptionsMenuScreen>(game.Top);
                // Five Downs select the entry that opens the controls menu.
                Tap(Keys.Down, 5);
                Tap(Keys.Enter);
                ControlsMenuScreen controls = Assert.IsType<ControlsMenuScreen>(game.Top);
                game.StepUntil(() => controls.ScreenState == ScreenState.Active);
                IList<MenuEntry> entries = Entries(controls);

                // The first entry is chosen with the mouse, the others with the keys; each takes the next key held.
                Mouse.SetPosition(10, (int)entries[0].Position.Y);
                game.Step();
                Click(controls);
                Mouse.SetPosition(0, 0);
                for (int i = 0; i < fields.Length; i++)
                {
                    // Entry 0 was chosen by the click; each later entry is selected with Down from
                    // the previous one and chosen with Enter.
                    if (i > 0)
                    {
                        Tap(Keys.Down);
                        Tap(Keys.Enter);
                    }
                    game.Step();
                    Tap(fresh[i]);
                    Tap(Keys.Enter);
                    Assert.Equal(fresh[i], fields[i]());
                    Assert.EndsWith(": " + fresh[i], entries[i].Text);
                }

                // Down from the last binding at entry 11 selects Back at entry 12, which saves and
                // returns to Options.
                Tap(Keys.Down);
                Tap(Keys.Enter);
                game.StepUntil(() => game.Top == options);
                SaveLoad.Controls saved = ReadXml<SaveLoad.Controls>(file);
                Assert.Equal(fresh, new[] { saved.ForwardThrust, saved.BackwardThrust, saved.TurnRight, saved.TurnLeft, saved.LeftThrust,
                    saved.RightThrust, saved.Stop, saved.Ability, saved.Research, saved.Journal, saved.Map, saved.ControlMode });

                // In a game the BuildBot flies forward on the new key, and no longer on the old one.
                game.StartSession(fresh: true);
                game.Step(20);
                Bot bot = Global.BotList[0];
                // The speed after thirty frames on the old key is the baseline. Thirty frames on
                // the new key must then add more than 1 to it.
                GameFixture.HoldKeys(before[0]);
                game.Step(30);
                float oldKeySpeed = bot.botBody.LinearVelocity.Length();
                GameFixture.HoldKeys(fresh[0]);
                game.Step(30);
                GameFixture.HoldKeys();
                Assert.True(bot.botBody.LinearVelocity.Length() > oldKeySpeed + 1, $"speed {oldKeySpeed} -> {bot.botBody.LinearVelocity.Length()}");
            }
            finally
            {
                // The controls file itself comes back through Dispose.
                KeyControls.forwardThrust = before[0]; KeyControls.backwardThrust = before[1]; KeyControls.turnRight = before[2];
                KeyControls.turnLeft = before[3]; KeyControls.leftThrust = before[4]; KeyControls.rightThrust = before[5];
                KeyControls.stop = before[6]; KeyControls.ability = before[7]; KeyControls.research = before[8];
                KeyControls.journal = before[9]; KeyControls.map = before[10]; KeyControls.controlMode = before[11];
            }
        }

        [Fact]
        public void EscapePausesTheGameAndResumeGoesBackToIt()
        {
            // A running session is reused when there is one.
            GameplayScreen screen = game.StartSession();
            Tap(Keys.Escape);
            Assert.IsType<PauseMenuScreen>(game.Top);
            // While paused the bot's body must keep the position it had when the pause menu
            // opened.
            Vector2 position = Global.BotList[0].botBody.Position;
            game.Step(10);
            Assert.False(screen.IsActive);
            Assert.Equal(position, Global.BotList[0].botBody.Position);

            // Enter chooses the entry the pause menu opened on, which the test expects to be
            // Resume.
            Tap(Keys.Enter);
            game.StepUntil(() => game.Top == screen && screen.IsActive);
        }

        [Fact]
        public void QuitInThePauseMenuAsksThenGoesThroughTheLoadingScreenToTheMainMenu()
        {
            game.StartSession();
            Tap(Keys.Escape);
            // Up from the first entry selects the last one, which the test expects to be Quit.
            Tap(Keys.Up);
            Tap(Keys.Enter);
            MessageBoxScreen box = Assert.IsType<MessageBoxScreen>(game.Top);

            // A click on OK (left of the centre, just below it) accepts.
            Viewport viewport = game.Game.GraphicsDevice.Viewport;
            // This point is 110 px left of and 20 px below the centre: on a 1360 x 768 viewport it
            // is at 570, 404.
            Mouse.SetPosition(viewport.Width / 2 - 110, viewport.Height / 2 + 20);
            Click(box);
            // This is checked right after the click, before any frame is stepped.
            Assert.Contains(game.Screens.GetScreens(), s => s is LoadingScreen);
            // Two screens at the end: the background below and the main menu on top.
            game.StepUntil(() => game.Top is MainMenuScreen && game.Screens.GetScreens().Length == 2);
            Assert.IsType<BackgroundScreen>(game.Screens.GetScreens()[0]);
        }

        [Fact]
        public void SaveSlotInAGameWritesTheGameAndClosesTheSaveMenu()
        {
            // The slot's old file is set aside, so File.Exists below passes only on a new write.
            string file = KeepSaveFile(Global.fileName_save2);
            game.StartSession();
            Tap(Keys.Escape);
            // Down from the first pause entry selects Save.
            Tap(Keys.Down);
            Tap(Keys.Enter);
            SaveMenuScreen save = Assert.IsType<SaveMenuScreen>(game.Top);
            Assert.Equal(new[] { "Save Slot 1", "Save Slot 2", "Save Slot 3", "Back" }, Entries(save).Select(e => e.Text));

            // Down selects Save Slot 2, the slot whose file was set aside.
            Tap(Keys.Down);
            Tap(Keys.Enter);
            Assert.True(File.Exists(file));
            game.StepUntil(() => game.Top is PauseMenuScreen);
        }

        [Fact]
        public void SavePlanInTheShipyardWritesThePlanNamedInTheDialog()
        {
            // A unique absolute path in the temp folder. The dialog stub's Path.Combine keeps a
            // rooted path as it is, so the plan is written to exactly this path.
            string path = Path.Combine(Path.GetTempPath(), "menus-plan-" + Guid.NewGuid());
            try
            {
                game.StartSession(shipyard: true);
                Tap(Keys.Escape);
                Tap(Keys.Down);
                Tap(Keys.Enter);
                SaveMenuScreen save = Assert.IsType<SaveMenuScreen>(game.Top);
                Assert.Equal(new[] { "Save Plan", "Back" }, Entries(save).Select(e => e.Text));

                // An empty answer cancels and keeps the menu; a path saves there and closes it.
                TapWithDialogAnswer(Keys.Enter, "");
                Assert.Same(save, game.Top);
                TapWithDialogAnswer(Keys.Enter, path);
                Assert.Contains("<BotData>", File.ReadAllText(path));
                game.StepUntil(() => game.Top is PauseMenuScreen);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LoadShipyardPlanOpensTheShipyardWithThePlanChosenInTheDialog()
        {
            ActiveMainMenu();
            // Two Downs select the load entry of the main menu.
            Tap(Keys.Down, 2);
            Tap(Keys.Enter);
            LoadMenuScreen load = Assert.IsType<LoadMenuScreen>(game.Top);
            Assert.Equal(new[] { "Load Shipyard Plan", "Back" }, Entries(load).Select(e => e.Text));

            TapWithDialogAnswer(Keys.Enter, "");
            Assert.Same(load, game.Top);
            // A relative name: the dialog stub joins it to its InitialDirectory, or to the working
            // directory when that is empty.
            TapWithDialogAnswer(Keys.Enter, "Miner");
            Assert.Contains(game.Screens.GetScreens(), s => s is LoadingScreen);
            game.StepUntil(() => Global.gScreen != null && game.Top == Global.gScreen && Global.gScreen.ScreenState == ScreenState.Active);
            Assert.True(Global.shipyard);
            // The test expects this plan to have two frames, a TwoCommand and a Mining frame.
            Assert.Equal(new[] { FrameType.TwoCommand, FrameType.Mining }, Global.FrameList.Select(f => f.FRAME_TYPE));
            Assert.IsType<BuildBot>(Global.BotList[0]);
        }

        [Fact]
        public void LosingThePlayersBuildBotReturnsToTheMainMenuAndANewGameStartsAgain()
        {
            game.StartSession(fresh: true);
            game.Step(10);
            // A million damage from BotOwner.Mob destroys the player's BuildBot, and the game must
            // then return to the main menu.
            Damage.DamageBody(Global.BotList[0].botBody, 1000000, BotOwner.Mob);
            game.StepUntil(() => game.Top is MainMenuScreen && game.Screens.GetScreens().Length == 2);
            Assert.IsType<BackgroundScreen>(game.Screens.GetScreens()[0]);

            // A fresh session after the loss must again put a BuildBot first in the list.
            game.StartSession(fresh: true);
            game.Step(10);
            Assert.IsType<BuildBot>(Global.BotList[0]);
        }
    }
}

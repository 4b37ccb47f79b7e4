/*
 * Integration tests that drive a running session through its input paths and then check the game's
 * globals. They simulate clicks, drags from the buy panel, held keys and wheel turns, using
 * reflection to reach private members of GameplayScreen, Button, Element and Mouse. Most tests
 * begin with NewGame, which starts a fresh session, moves the BuildBot to open space and steps
 * three frames. Research is granted by setting resList flags by index, and ore goes straight into
 * hoppers through AddOre. A purchase is PressBuyIcon followed by ReleaseLeftAt: the first selects
 * the icon, the second turns a world point into screen coordinates, moves the mouse there, fakes a
 * pressed previous state and steps once, so the screen sees the release as a drop. All tests share
 * the one game of the "Game" collection.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace OreSome.Tests
{
    [Collection("Game")]
    public class SessionJobTestsA
    {
        readonly GameFixture game;
        /// <summary>
        /// Flags for reading private instance fields and properties of the game's classes.
        /// </summary>
        const BindingFlags Priv = BindingFlags.Instance | BindingFlags.NonPublic;

        public SessionJobTestsA(GameFixture game)
        {
            this.game = game;
        }

        // A new game with the player's BuildBot moved to open space, facing +X, as the only bot.
        (GameplayScreen, BuildBot) NewGame()
        {
            GameplayScreen screen;
            try { screen = game.StartSession(fresh: true); }
            catch (Exception e) { throw new Exception($"bots {Global.BotList.Count} first {Global.BotList.FirstOrDefault()?.GetType().Name} {Global.BotList.FirstOrDefault()?.owner} hp {Global.BotList.FirstOrDefault()?.BOT_CURRENTHEALTH} gs {Global.gScreen?.ScreenState} showTrans {Global.showTrans} cp {Global.controlPoint != null}", e); }
            // Assumes the session's first bot is the player's BuildBot; the cast throws otherwise.
            BuildBot builder = (BuildBot)Global.BotList[0];
            Place(builder, ClearSpot());
            game.Step(3);
            return (screen, builder);
        }

        static Vector2 ClearSpot()
        {
            for (int r = 0; ; r += 150)
                for (double a = 0; a < 2 * Math.PI; a += 0.5)
                {
                    Vector2 c = new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
                    // Smaller margins than the ClearSpot in OwnClassTests: 400 beyond each
                    // planetoid's radius, 1500 from stars and 1000 from mobs.
                    if (Global.PlanetoidList.All(p => Vector2.Distance(p.circleBody.Position, c) > p.diameter / 2 + 400)
                        && Global.StarList.All(s => Vector2.Distance(s.circleBody.Position, c) > 1500)
                        && Global.MobList.All(m => Vector2.Distance(m.mobBody.Position, c) > 1000))
                        return c;
                }
        }

        /// <summary>
        /// Clears linear and angular velocity as well, so the bot stays at the given place and
        /// heading rather than carrying its old motion there.
        /// </summary>
        static void Place(Bot bot, Vector2 at, float rotation = 0)
        {
            bot.botBody.Position = at;
            bot.botBody.Rotation = rotation;
            bot.botBody.LinearVelocity = Vector2.Zero;
            bot.botBody.AngularVelocity = 0;
        }

        /// <summary>
        /// Entries are indexes into ResearchList.resList; each is marked researched directly, with
        /// no cost paid.
        /// </summary>
        static void Research(params int[] entries)
        {
            foreach (int i in entries)
                ResearchList.resList[i].isResearched = true;
        }

        static void AddOre<T>(Bot bot, int count) where T : Block, new()
        {
            for (int i = 0; i < count; i++)
            {
                T ore = new T();
                // DeclaredOnly picks the LoadContent declared on T itself, called with the content
                // manager and a (0f, 0f) position. GetMethod throws if T declares more than one
                // public LoadContent.
                typeof(T).GetMethod("LoadContent", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(ore, new object[] { Global.content, 0f, 0f });
                bot.Hopper.Add(ore);
            }
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of T is not counted.
        /// </summary>
        static int Count<T>(Bot bot) => bot.Hopper.Count(b => b.GetType() == typeof(T));

        /// <summary>
        /// Screen point = (world + 2 × camera) × zoom. For example, world X 100, camera X -40 and
        /// zoom 0.9 give (100 - 80) × 0.9 = 18.
        /// </summary>
        static Point ToScreen(Vector2 world) =>
            new Point((int)((world.X + 2 * Global.cameraPosition.X) * Global.zoom), (int)((world.Y + 2 * Global.cameraPosition.Y) * Global.zoom));

        // Raises an event the game registered on a bot's Button, as a mouse click on the bot would.
        static void Raise(Button button, string evt) =>
            ((Delegate)typeof(Button).GetField(evt, Priv).GetValue(button)).DynamicInvoke(button);

        // Presses an icon of the buy panel (opening the panel and its tab first), as the mouse would.
        static void PressBuyIcon(GameplayScreen screen, int tab, string texture)
        {
            // Clicks the panel's open button only while the panel is hidden.
            if (!Global.showBuyPanel)
            {
                ImageButton open = (ImageButton)typeof(GameplayScreen).GetField("buyPanelButton", Priv).GetValue(screen);
                open.ClickEvent(open);
            }
            // Tab n is child 4 + n of the main buy panel. Here 0 is bots, 1 and 2 hold frames, and
            // 3 holds superweapons.
            ImageButton tabButton = (ImageButton)BuyMenu.mainPanel.Children[4 + tab];
            tabButton.MouseDownEvent(tabButton);
            // Takes the first icon whose texture name matches; First throws if the tab has no such
            // icon.
            ImageButton icon = BuyMenu.panel.Children.OfType<ImageButton>().First(b => b.texture.Name == texture);
            icon.MouseDownEvent(icon);
        }

        // Releases the left button over a world point: the drop at the end of a drag from the buy panel.
        void ReleaseLeftAt(GameplayScreen screen, Vector2 world)
        {
            Point p = ToScreen(world);
            Mouse.SetPosition(p.X, p.Y);
            // Stores the previous mouse state with the left button pressed at the same point, so
            // the next update sees pressed then released: a drop at the target.
            typeof(GameplayScreen).GetField("mPreviousMouseState", Priv).SetValue(screen, new MouseState(p.X, p.Y,
                Mouse.GetState().ScrollWheelValue, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            game.Step(1);
            Mouse.SetPosition(0, 0); // off the menu entries, which follow the mouse
        }

        /// <summary>
        /// Fails unless the drop adds exactly one bot, and returns the newest bot.
        /// </summary>
        Bot Buy(GameplayScreen screen, string texture, Vector2 world)
        {
            int before = Global.BotList.Count;
            PressBuyIcon(screen, 0, texture);
            ReleaseLeftAt(screen, world);
            Assert.Equal(before + 1, Global.BotList.Count);
            return Global.BotList.Last();
        }

        [Fact]
        public void ClickingABotOrItsRowInTheBotListSelectsIt()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            Research(30, 1);
            // The breaker is dropped 60 units to the right of the builder.
            Bot breaker = Buy(screen, "Sprites/breakerbotsingle", builder.botBody.Position + new Vector2(60, 0));

            Raise(breaker.clickable, "OnClick");
            game.Step(2);
            Assert.True(breaker.isSelected);
            Assert.False(builder.isSelected);
            Assert.Same(breaker, Global.selectedBot);
            // Selecting a bot centres the camera on it: its screen point must be within 2 pixels
            // of the viewport centre.
            Point centre = ToScreen(breaker.botBody.Position);
            Microsoft.Xna.Framework.Graphics.Viewport view = game.Game.GraphicsDevice.Viewport;
            Assert.InRange(centre.X, view.Width / 2 - 2, view.Width / 2 + 2);
            Assert.InRange(centre.Y, view.Height / 2 - 2, view.Height / 2 + 2);

            Assert.Equal(6, Global.botPanel.Children.Count);
            ImageButton builderRow = (ImageButton)Global.botPanel.Children[0];
            // Marks the row as focused through reflection before raising its click, giving the row
            // the state a real mouse press would leave.
            typeof(Ruminate.GUI.Framework.Element).GetProperty("IsFocused").SetValue(builderRow, true);
            builderRow.ClickEvent(builderRow);
            Assert.True(builder.isSelected);
            Assert.False(breaker.isSelected);
        }

        [Fact]
        public void TheBoundKeysThrustTurnAndBrakeTheSelectedBot()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            Vector2 start = builder.botBody.Position;

            // The builder faces +X, so 30 steps of thrust must build an X speed above 10 while
            // drifting no more than 2 units in Y.
            GameFixture.HoldKeys(KeyControls.forwardThrust);
            game.Step(30);
            Assert.True(builder.botBody.LinearVelocity.X > 10);
            Assert.InRange(builder.botBody.Position.Y - start.Y, -2, 2);

            GameFixture.HoldKeys(KeyControls.turnLeft);
            game.Step(20);
            // Twenty steps of turning must move the heading more than 0.1 rad either way.
            Assert.True(Math.Abs(builder.botBody.Rotation) > 0.1);

            float speed = builder.botBody.LinearVelocity.Length();
            // Thirty steps of braking must bring the speed under a quarter of its value before
            // braking.
            GameFixture.HoldKeys(KeyControls.stop);
            game.Step(30);
            GameFixture.HoldKeys();
            Assert.True(builder.botBody.LinearVelocity.Length() < speed / 4);
        }

        [Fact]
        public void TheBoundKeysFlyAShipFromItsCommandDock()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            Research(24, 49, 30, 47);
            PressBuyIcon(screen, 2, "Sprites/frame2commandicon");
            // The command frame is dropped 5 units from the builder, which then docks at its
            // control point.
            ReleaseLeftAt(screen, builder.botBody.Position + new Vector2(0, 5));
            Frame command = Assert.Single(Global.FrameList);
            game.Step(10);
            Assert.True(builder.dock != null && builder.dock.isControl);
            // A breaker dropped next to hardpoint 0 docks there and becomes the ship's engine.
            Bot engine = Buy(screen, "Sprites/breakerbotsingle", command.Hardpoints[0].Position - new Vector2(10, 10));
            game.Step(20);
            Assert.Same(command, engine.dock.parentFrame);

            Vector2 start = command.frameBody.Position;
            GameFixture.HoldKeys(KeyControls.forwardThrust);
            // Thrust is held until the frame has moved 30 units, for at most 300 steps.
            game.StepUntil(() => Vector2.Distance(start, command.frameBody.Position) > 30, 300);
            GameFixture.HoldKeys();
            // The builder must still sit within 5 units of hardpoint 2, so it moved along with the
            // ship.
            Assert.True(Vector2.Distance(command.Hardpoints[2].Position, builder.botBody.Position) < 5);
        }

        [Theory]
        [InlineData(0, null)]
        [InlineData(30, "Sprites/breakerbotsingle")]
        [InlineData(4, "Sprites/blasterbotsingle")]
        [InlineData(70, "Sprites/bonderbotsingle")]
        public void TheAbilityKeyFiresTheSelectedBotsAbility(int buyResearch, string icon)
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            // The first value is the research the chosen bot's purchase needs. A value of 0 with
            // no icon tests the builder itself.
            Research(buyResearch, 47, 7, 73);
            Bot bot = builder;
            if (icon != null)
            {
                bot = Buy(screen, icon, builder.botBody.Position + new Vector2(60, 0));
                Raise(bot.clickable, "OnClick");
            }
            AddOre<GreenOre>(bot, 10);
            AddOre<PurpleOre>(bot, 10);

            GameFixture.HoldKeys(KeyControls.ability);
            game.Step(3);
            // Each bot type shows firing differently: a drill body, the drilling flag or the beam
            // flag. For the bonder, all 10 purple ore must also be used up.
            bool fired = bot is BuildBot bb ? bb.drillBody != null
                : bot is BreakerBot br ? br.isDrilling
                : bot is BlasterBot bl ? bl.fireBeam
                : ((BonderBot)bot).fireBeam && Count<PurpleOre>(bot) == 0;
            GameFixture.HoldKeys();
            game.Step(1);
            Assert.True(fired);
        }

        [Fact]
        public void TheMouseWheelZoomsOutAndBackIn()
        {
            NewGame();
            // Private static wheel field of Mouse; writing it changes the ScrollWheelValue the
            // game reads.
            FieldInfo wheel = typeof(Mouse).GetField("ScrollY", BindingFlags.Static | BindingFlags.NonPublic);
            int notch = Mouse.GetState().ScrollWheelValue;
            try
            {
                // One notch (120) down must bring zoom to 0.9 within 40 steps, and returning the
                // value must bring zoom back to 1. The finally block restores the wheel.
                wheel.SetValue(null, notch - 120);
                game.Step(40);
                Assert.Equal(0.9f, Global.zoom, 3);
                wheel.SetValue(null, notch);
                game.Step(40);
                Assert.Equal(1f, Global.zoom, 3);
            }
            finally
            {
                wheel.SetValue(null, notch);
            }
        }

        [Fact]
        public void DrillingAPlanetCollectsItsOreBlocks()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            // The nearest planet that still has ore blocks.
            Planetoid planet = Global.PlanetoidList.Where(p => p.type == PlanetoidType.Planet && p.Blocks.Count > 0)
                .OrderBy(p => Vector2.Distance(p.circleBody.Position, builder.botBody.Position)).First();
            // The bot is placed 40 units outside the planet's surface on its +X side, turned by π
            // so that it faces the planet.
            Place(builder, planet.circleBody.Position + new Vector2(planet.diameter / 2 + 40, 0), (float)Math.PI);
            game.Step(3);

            GameFixture.HoldKeys(KeyControls.ability);
            game.StepUntil(() => builder.Hopper.Count > 0, 120);
            GameFixture.HoldKeys();
            // Every block collected by drilling is marked destroyed.
            Assert.All(builder.Hopper, ore => Assert.True(ore.isDestroyed));
        }

        [Fact]
        public void AnOreCanisterFromAKilledMobEmptiesIntoTheBuildBot()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            BobMob bob = new BobMob((int)builder.botBody.Position.X + 300, (int)builder.botBody.Position.Y);
            bob.Active = true;
            bob.LoadContent(Global.content, Global.world);
            Global.MobList.Add(bob);
            // The 100000 damage kills the mob, which then drops a canister within 60 steps.
            Damage.DamageBody(bob.mobBody, 100000, Global.currentPlayer);
            game.StepUntil(() => Global.CanList.Count > 0, 60);
            Canister can = Global.CanList.Last();

            // Puts the bot 60 units on the -X side of the canister, facing +X, so thrust drives it
            // into the canister.
            Place(builder, can.canBody.Position - new Vector2(60, 0));
            GameFixture.HoldKeys(KeyControls.forwardThrust);
            game.StepUntil(() => !Global.CanList.Contains(can), 120);
            GameFixture.HoldKeys();
            // Collecting the canister empties 50 cyan ore into the builder.
            Assert.Equal(50, Count<CyanOre>(builder));
        }

        [Fact]
        public void TheOrePanelMovesToggledOreIntoAHeldBotAndIntoAHopperFrame()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            Research(30, 32, 24, 49, 41);
            Bot breaker = Buy(screen, "Sprites/breakerbotsingle", builder.botBody.Position + new Vector2(60, 0));
            AddOre<GreenOre>(builder, 5);
            AddOre<RedOre>(builder, 5);

            // Toggling green on sets boolG. Each right-hold on the breaker then moves one green
            // ore from the builder, so three holds move 5→2 on the builder and 0→3 on the breaker,
            // and red stays put.
            OreMenu.green.ClickEvent(OreMenu.green);
            Assert.True(Global.boolG);
            for (int i = 0; i < 3; i++)
                Raise(breaker.clickable, "OnRightHeld");
            Assert.Equal(3, Count<GreenOre>(breaker));
            Assert.Equal(0, Count<RedOre>(breaker));
            Assert.Equal(2, Count<GreenOre>(builder));
            // After green is toggled off, another right-hold moves nothing.
            OreMenu.green.ClickEvent(OreMenu.green);
            Raise(breaker.clickable, "OnRightHeld");
            Assert.Equal(3, Count<GreenOre>(breaker));

            // Dock the BuildBot in a command frame and join a hopper frame to it: the arrows move ore to and from the hopper.
            PressBuyIcon(screen, 2, "Sprites/frame2commandicon");
            ReleaseLeftAt(screen, builder.botBody.Position + new Vector2(0, 5));
            Frame command = Global.FrameList.Last();
            game.Step(10);
            PressBuyIcon(screen, 1, "Sprites/framehoppericon");
            // The hopper frame is dropped 35 units to the left of the command frame's hardpoint 1.
            // The next line waits up to 120 steps for it to join the builder's dock.
            ReleaseLeftAt(screen, command.Hardpoints[1].Position - new Vector2(35, 0));
            Frame hopper = Global.FrameList.Last();
            game.StepUntil(() => builder.dock != null && builder.dock.GetConnectedHardpointsNonControl().Any(h => h.parentFrame == hopper), 120);

            Raise(builder.clickable, "OnClick");
            // Each store call moves one red ore into the hopper frame (builder 5→3), and the
            // retrieve call brings one back (3→4).
            OreMenu.OreToStore(typeof(RedOre));
            OreMenu.OreToStore(typeof(RedOre));
            Assert.Equal(2, hopper.Hopper.Count);
            Assert.Equal(3, Count<RedOre>(builder));
            OreMenu.OreFromStore(typeof(RedOre));
            Assert.Equal(4, Count<RedOre>(builder));
        }

        [Fact]
        public void TheBuyPanelBuildsABotWithinRangeOnceResearchedAndPaidFor()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            Vector2 near = builder.botBody.Position + new Vector2(60, 0);
            PressBuyIcon(screen, 0, "Sprites/breakerbotsingle");
            // Without research, pressing the icon starts no purchase, so showTrans stays 0.
            Assert.Equal(0, Global.showTrans);

            Research(30);
            Bot first = Buy(screen, "Sprites/breakerbotsingle", near);
            Assert.IsType<BreakerBot>(first);
            Assert.True(Vector2.Distance(near, first.botBody.Position) < 2);

            AddOre<GreenOre>(builder, 60);
            AddOre<RedOre>(builder, 10);
            PressBuyIcon(screen, 0, "Sprites/breakerbotsingle");
            // A drop 150 units away is out of range: no bot is added and the purchase is cleared.
            ReleaseLeftAt(screen, builder.botBody.Position + new Vector2(150, 0));
            Assert.Equal(2, Global.BotList.Count);
            Assert.Equal(0, Global.showTrans);
            Buy(screen, "Sprites/breakerbotsingle", builder.botBody.Position + new Vector2(0, 60));
            // The in-range purchase takes 50 green and 10 red, leaving 60→10 green and 10→0 red.
            Assert.Equal(10, Count<GreenOre>(builder));
            Assert.Equal(0, Count<RedOre>(builder));
        }

        [Theory]
        [InlineData(1, "Sprites/frame2connecticon", 22, FrameType.TwoConnect)]
        [InlineData(2, "Sprites/frame2commandicon", 24, FrameType.TwoCommand)]
        [InlineData(1, "Sprites/frame4connecticon", 25, FrameType.FourConnect)]
        public void TheBuyPanelPlacesAnUnbuiltFrameWithinRangeOnceResearched(int tab, string icon, int research, FrameType type)
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            PressBuyIcon(screen, tab, icon);
            Assert.Equal(0, Global.showTrans);

            Research(research);
            PressBuyIcon(screen, tab, icon);
            // A drop 250 units away places nothing; the drop at 90 places one frame.
            ReleaseLeftAt(screen, builder.botBody.Position + new Vector2(0, 250));
            Assert.Empty(Global.FrameList);
            PressBuyIcon(screen, tab, icon);
            ReleaseLeftAt(screen, builder.botBody.Position + new Vector2(0, 90));
            Frame frame = Assert.Single(Global.FrameList);
            Assert.Equal(type, frame.FRAME_TYPE);
            // A newly placed frame starts unbuilt, with its current build below its maximum.
            Assert.True(frame.FRAME_CURRENTBUILD < frame.FRAME_MAXBUILD);
        }

        [Fact]
        public void TheSuperweaponsTabConvertsOreAndLaunchesAProbe()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            AddOre<GreenOre>(builder, 60);
            PressBuyIcon(screen, 3, "Sprites/massenergyicon");
            // Without research, the mass-energy icon does nothing, and all 60 green ore remain.
            Assert.Equal(60, Count<GreenOre>(builder));

            Research(29, 52);
            PressBuyIcon(screen, 3, "Sprites/massenergyicon");
            // After research, the conversion turns 50 green into 50 yellow: green 60→10, yellow
            // 0→50.
            Assert.Equal(10, Count<GreenOre>(builder));
            Assert.Equal(50, Count<YellowOre>(builder));
            PressBuyIcon(screen, 3, "Sprites/probeicon");
            game.Step(2);
            Assert.IsType<Probe>(Global.BotList.Last());
        }

        /// <summary>
        /// Each row gives a bot code and its green, blue, yellow and red price.
        /// </summary>
        [Theory]
        [InlineData(1, 50, 0, 0, 10)]
        [InlineData(2, 50, 0, 50, 10)]
        [InlineData(3, 50, 100, 0, 20)]
        [InlineData(4, 50, 0, 50, 0)]
        [InlineData(5, 50, 0, 0, 0)]
        [InlineData(6, 50, 0, 0, 50)]
        [InlineData(7, 50, 50, 0, 0)]
        [InlineData(8, 50, 0, 0, 0)]
        public void EachBotCostsItsOreAndIsRefusedWithOneLess(int code, int green, int blue, int yellow, int red)
        {
            // The price is counted from the hopper alone, so any running game will do.
            game.StartSession();
            BuildBot builder = (BuildBot)Global.BotList[0];
            builder.Hopper.Clear();
            AddOre<GreenOre>(builder, green);
            AddOre<BlueOre>(builder, blue);
            AddOre<YellowOre>(builder, yellow);
            AddOre<RedOre>(builder, red);
            AddOre<CyanOre>(builder, 5);
            // With the exact price plus 5 cyan, the purchase succeeds and leaves only the 5 cyan.
            Assert.True(builder.TryToBuy(code, true));
            Assert.Equal(5, builder.Hopper.Count);

            // Removes one cyan and adds the price less one green. The refused purchase must leave
            // the hopper exactly as it was.
            builder.Hopper.RemoveAt(builder.Hopper.Count - 1);
            AddOre<GreenOre>(builder, green - 1);
            AddOre<BlueOre>(builder, blue);
            AddOre<YellowOre>(builder, yellow);
            AddOre<RedOre>(builder, red);
            int held = builder.Hopper.Count;
            Assert.False(builder.TryToBuy(code, true));
            Assert.Equal(held, builder.Hopper.Count);
        }

        [Fact]
        public void TheOrePanelCountsTheSelectedBotsOre()
        {
            (GameplayScreen screen, BuildBot builder) = NewGame();
            AddOre<GreenOre>(builder, 7);
            AddOre<RedOre>(builder, 3);
            // Within 25 steps the ore panel labels show the counts added to the selected builder:
            // 7 green and 3 red.
            game.Step(25);
            Assert.Equal("7", Global.labelG.Value);
            Assert.Equal("3", Global.labelR.Value);
            Assert.Equal("(0)", Global.labelG2.Value);
        }

    }
}

/*
 * Tests the shipyard editor through a simulated mouse. FakeMouse swaps static delegates in the SDL
 * bindings of the assembly that defines Mouse, so mouse reads return a chosen window point and
 * button state. Mouse, Click and Drag set that state and step the game, and Shipyard resizes to
 * 1280x720, starts a shipyard session and opens its panel. Choose picks combo items, using the
 * wheel to scroll long lists, and World and Screen convert between screen pixels and world units.
 * Dispose restores the real mouse, the wheel, the resolution and the static shipyard modes after
 * each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ruminate.GUI.Framework;
using Xunit;

namespace OreSome.Tests
{
    [Collection("Game")]
    public class ShipyardTests : IDisposable
    {
        readonly GameFixture game;
        /// <summary>
        /// Captured at construction so Dispose can put back the resolution that the shipyard tests
        /// change.
        /// </summary>
        readonly Point size = new Point(Global.graphics.PreferredBackBufferWidth, Global.graphics.PreferredBackBufferHeight);
        /// <summary>
        /// The wheel value before the test, written back in Dispose because FakeMouse.Wheel moves
        /// it.
        /// </summary>
        readonly int wheel = Microsoft.Xna.Framework.Input.Mouse.GetState().ScrollWheelValue;

        public ShipyardTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// xUnit calls this after each test, whether the test passed or failed.
        /// </summary>
        public void Dispose()
        {
            FakeMouse.Restore();
            typeof(Microsoft.Xna.Framework.Input.Mouse).GetField("ScrollY", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, wheel);
            // The size is restored only when it changed, and the session is left first.
            if (Global.graphics.PreferredBackBufferHeight != size.Y)
            {
                game.BackToMainMenu();
                Resize(size);
            }
            GameFixture.HoldKeys();
            // Shipyard modes are static, so they are cleared here or the next test would start in
            // them.
            ShipyardMenu.moveMode = ShipyardMenu.resizeMode = Global.emplacementMode = false;
            ShipyardMenu.companyMode = 0;
            Global.showTrans = 0;
            ShipyardMenu.comboBoxes.ForEach(c => c.expanded = false);
        }

        // The mouse as SDL reports it: where it is over the window and which buttons are down.
        static class FakeMouse
        {
            /// <summary>
            /// Types nested in the SDL class are resolved by name. If either name is absent, the
            /// result is null.
            /// </summary>
            static readonly Type sdlMouse = typeof(Mouse).Assembly.GetType("Sdl+Mouse");
            static readonly Type sdlWindow = typeof(Mouse).Assembly.GetType("Sdl+Window");
            /// <summary>
            /// A non-null realState means the fakes are installed.
            /// </summary>
            static object realState, realFlags;
            public static Point At;
            public static bool Left, Right;

            /// <summary>
            /// Each notch is 120 wheel units, and negative notches scroll down. The change is
            /// written straight into the private ScrollY field.
            /// </summary>
            public static void Wheel(int notches)
            {
                FieldInfo scroll = typeof(Mouse).GetField("ScrollY", BindingFlags.Static | BindingFlags.NonPublic);
                scroll.SetValue(null, (int)scroll.GetValue(null) + 120 * notches);
            }

            public static void Install()
            {
                // Installing again while already installed does nothing, so the original delegates
                // are saved only once.
                if (realState != null)
                    return;
                FieldInfo state = sdlMouse.GetField("GetGlobalState"), flags = sdlWindow.GetField("GetWindowFlags");
                realState = state.GetValue(null);
                realFlags = flags.GetValue(null);
                // The static delegate fields are replaced with delegates of their own field types
                // that call State and Flags below.
                state.SetValue(null, Build(state.FieldType, nameof(State)));
                flags.SetValue(null, Build(flags.FieldType, nameof(Flags)));
            }

            public static void Restore()
            {
                if (realState == null)
                    return;
                // Writes the saved delegates back and clears them, so a later Install saves
                // afresh. Releasing both buttons keeps a held button from leaking into the next
                // test.
                sdlMouse.GetField("GetGlobalState").SetValue(null, realState);
                sdlWindow.GetField("GetWindowFlags").SetValue(null, realFlags);
                realState = realFlags = null;
                Left = Right = false;
            }

            /// <summary>
            /// Compiles a delegate of the given type whose parameters mirror its Invoke signature
            /// and that calls the named private static method here. The result is converted to the
            /// delegate's return type in case the two types differ.
            /// </summary>
            static Delegate Build(Type type, string method)
            {
                MethodInfo invoke = type.GetMethod("Invoke");
                ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                Expression call = Expression.Call(typeof(FakeMouse).GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic), ps);
                return Expression.Lambda(type, Expression.Convert(call, invoke.ReturnType), ps).Compile();
            }

            static int State(out int x, out int y)
            {
                // The reported position is global, so the window's client origin is added. A point
                // At then lands At pixels inside the window.
                Rectangle window = Global.gameReference.Window.ClientBounds;
                x = window.X + At.X;
                y = window.Y + At.Y;
                // The button mask puts 1 for the left button and 4 for the right button.
                return (Left ? 1 : 0) | (Right ? 4 : 0);
            }

            static long Flags(IntPtr window)
            {
                // Keeps whatever the real function reports and ORs in 0x400.
                return Convert.ToInt64(((Delegate)realFlags).DynamicInvoke(window)) | 0x400;
            }
        }

        void Mouse(int x, int y, bool left = false, bool right = false)
        {
            // The fakes are installed on first use, and the two frames let the game sample the new
            // state.
            FakeMouse.Install();
            FakeMouse.At = new Point(x, y);
            FakeMouse.Left = left;
            FakeMouse.Right = right;
            game.Step(2);
        }

        /// <summary>
        /// Up, down, up over three calls gives the game one press and one release at the point.
        /// </summary>
        void Click(Point p, bool right = false)
        {
            Mouse(p.X, p.Y);
            Mouse(p.X, p.Y, !right, right);
            Mouse(p.X, p.Y);
        }

        /// <summary>
        /// Presses at the start point, moves there with the button still down, then releases at the
        /// end point.
        /// </summary>
        void Drag(Point from, Point to)
        {
            Mouse(from.X, from.Y);
            Mouse(from.X, from.Y, true);
            Mouse(to.X, to.Y, true);
            Mouse(to.X, to.Y);
        }

        void Resize(Point to)
        {
            Global.graphics.PreferredBackBufferWidth = to.X;
            Global.graphics.PreferredBackBufferHeight = to.Y;
            // The back-buffer preferences take effect only after ApplyChanges, and the step lets
            // the game see the new size.
            Global.graphics.ApplyChanges();
            game.Step(2);
        }

        // The panel ends at y 520 and its lowest list at y 720, so the shipyard runs at the Options' 1280x720.
        GameplayScreen Shipyard()
        {
            Resize(new Point(1280, 720));
            // The click at (15, 215) opens the shipyard panel, as the assert confirms.
            GameplayScreen screen = game.StartSession(shipyard: true, fresh: true);
            Click(new Point(15, 215));
            Assert.True(Global.showShipyardPanel && Global.shipyardPanel.Visible);
            return screen;
        }

        /// <summary>
        /// The shipyard's six combo boxes are the last six in the list. In these tests index 0
        /// picks suns, 1 planetoids, 2 debris, 3 mobs, 4 plans and 5 custom images.
        /// </summary>
        ComboBox Combo(int index) => ShipyardMenu.comboBoxes[ShipyardMenu.comboBoxes.Count - 6 + index];

        void Choose(int combo, string label)
        {
            ComboBox box = Combo(combo);
            Click(Centre(box));
            Assert.True(box.expanded);
            Element item = ShipyardMenu.comboScroll.ChildList.First(e => e is ComboBoxItem i && i.Label == label);
            // The mouse is moved over the list so that the wheel scrolls it. Up to 20 notches are
            // used, until the item's bottom is no lower than the list's clip.
            Mouse(Centre(ShipyardMenu.comboScroll).X, Centre(ShipyardMenu.comboScroll).Y);
            for (int i = 0; i < 20 && item.LocationComponent.RenderBounds.Bottom > ShipyardMenu.comboScroll.ChildClip.Bottom; i++)
            {
                FakeMouse.Wheel(-1);
                game.Step(2);
            }
            // The wheel zooms the view as well, 0.01 a frame, so the zoom is left to settle.
            game.Step(30);
            Click(Centre(item));
            Assert.False(box.expanded);
            Assert.Equal(label, box.Label);
        }

        static Point Centre(Element e) => e.LocationComponent.RenderBounds.Center;

        /// <summary>
        /// Divides by the zoom and subtracts twice the camera position, truncating to whole units.
        /// For example, at zoom 0.5 with the camera at (100, 0), the screen point (1000, 150) maps
        /// to (1800, 300). Screen applies the inverse.
        /// </summary>
        static Vector2 World(Point screen) => new Vector2((int)(screen.X / Global.zoom - 2 * Global.cameraPosition.X), (int)(screen.Y / Global.zoom - 2 * Global.cameraPosition.Y));

        static Point Screen(Vector2 world) => new Point((int)((world.X + 2 * Global.cameraPosition.X) * Global.zoom), (int)((world.Y + 2 * Global.cameraPosition.Y) * Global.zoom));

        /// <summary>
        /// A depth-first search that tests each child before its own children. It returns null when
        /// nothing matches.
        /// </summary>
        static T Descendant<T>(Element root, Func<T, bool> match) where T : Element
        {
            foreach (Element e in root.ChildList)
            {
                if (e is T t && match(t))
                    return t;
                T found = Descendant(e, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        // Presses a panel tool and releases it over the world, as a player drags it.
        Vector2 Place(ImageButton tool, Point drop)
        {
            // The world point is computed before the drag, while zoom and camera are as the caller
            // saw them.
            Vector2 world = World(drop);
            Drag(Centre(tool), drop);
            return world;
        }

        [Fact]
        public void MoveModeDragsTheBodyUnderTheMouse()
        {
            Shipyard();
            Click(Centre(ShipyardMenu.moveButton));
            Assert.True(ShipyardMenu.moveMode && !ShipyardMenu.resizeMode);
            Place(ShipyardMenu.planetButton, new Point(1000, 150));
            Planetoid planet = Global.PlanetoidList.Last();

            // In move mode, dragging from the planet's position carries it to within 5 units of
            // the drop point.
            Drag(new Point(1000, 150), new Point(1000, 600));
            Assert.InRange(Vector2.Distance(World(new Point(1000, 600)), planet.circleBody.Position), 0, 5);
        }

        [Fact]
        public void ResizeModeRebuildsAStarOrPlanetoidToTheDraggedRadiusWithAFloor()
        {
            Shipyard();
            Click(Centre(ShipyardMenu.resizeButton));
            Assert.True(ShipyardMenu.resizeMode && !ShipyardMenu.moveMode);
            Choose(0, "Red Sun");
            Vector2 at = Place(ShipyardMenu.sunButton, new Point(1000, 150));
            // Dragging 120 pixels from the centre gives a screen radius of 120, so the diameter is
            // 240 / zoom in world units, give or take 6.
            Drag(new Point(1000, 150), new Point(1000 - 120, 150));
            Star star = Global.StarList.Single();
            Assert.InRange(star.diameter, 240 / Global.zoom - 6, 240 / Global.zoom + 6);
            Assert.Equal(StarColour.Red, star.colour);
            Assert.InRange(Vector2.Distance(at, star.circleBody.Position), 0, 5);

            Choose(1, "Meteor");
            Place(ShipyardMenu.planetButton, new Point(1000, 600));
            // A 5-pixel drag asks for a tiny radius, so the meteor ends at the floor diameter of
            // 100.
            Drag(new Point(1000, 600), new Point(1005, 600));
            Planetoid rock = Global.PlanetoidList.Last();
            Assert.Equal((100, PlanetoidType.Meteor), (rock.diameter, rock.type));
        }

        [Fact]
        public void CompanySquareCyclesTheOwnerOfPlacedPlans()
        {
            Shipyard();
            Click(Centre(ShipyardMenu.companyButton));
            // One click moves the owner mode from 0 to 1 and shows the brown square. Plans placed
            // in this mode belong to OreQward.
            Assert.Equal((1, "Sprites/brownsquare"), (ShipyardMenu.companyMode, ShipyardMenu.companyButton.texture.Name));
            Choose(4, "Miner");
            int before = Global.FrameList.Count;
            Place(ShipyardMenu.planButton, new Point(250, 60));
            Assert.Equal(2, Global.FrameList.Count - before);
            Assert.All(Global.FrameList.Skip(before), f => Assert.Equal(BotOwner.OreQward, f.frameOwner));

            // Three more clicks bring the mode back to 0, so the cycle has four modes.
            for (int i = 0; i < 3; i++)
                Click(Centre(ShipyardMenu.companyButton));
            Assert.Equal((0, "Sprites/greysquare"), (ShipyardMenu.companyMode, ShipyardMenu.companyButton.texture.Name));
        }

        [Fact]
        public void EmplacementModeGivesPlacedBotsTheEmplacementTask()
        {
            GameplayScreen screen = Shipyard();
            // A right-click on the company square switches emplacement mode on and leaves the
            // owner mode at 0.
            Click(Centre(ShipyardMenu.companyButton), right: true);
            Assert.True(Global.emplacementMode);
            Assert.Equal(0, ShipyardMenu.companyMode);

            ImageButton buyButton = (ImageButton)typeof(GameplayScreen).GetField("buyPanelButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
            Click(Centre(buyButton));
            ImageButton breaker = Descendant<ImageButton>(BuyMenu.panel, b => b.texture.Name == "Sprites/breakerbotsingle");
            // The breaker is dropped 70 units below the player's bot. Clicking the buy button
            // again closes the panel.
            Place(breaker, Screen(Global.BotList[0].botBody.Position + new Vector2(0, 70)));
            Click(Centre(buyButton));

            BreakerBot placed = Assert.IsType<BreakerBot>(Global.BotList.Last());
            Assert.Equal(BotTask.Emplacement, placed.task);
        }

        [Fact]
        public void DeleteRemovesAStarAndDamagesAnythingElse()
        {
            Shipyard();
            Place(ShipyardMenu.sunButton, new Point(1000, 150));
            Place(ShipyardMenu.mobButton, new Point(1000, 600));
            Mob spiker = Assert.IsType<SpikerMob>(Global.MobList.Single());
            int health = spiker.MOB_HEALTH;

            // Deleting over the star removes it. Deleting over the mob costs it at least 10000
            // health or removes it.
            Place(ShipyardMenu.destructButton, new Point(1000, 150));
            Assert.Empty(Global.StarList);
            Place(ShipyardMenu.destructButton, new Point(1000, 600));
            Assert.True(spiker.MOB_HEALTH <= health - 10000 || !Global.MobList.Contains(spiker));
        }

        [Fact]
        public void TheSunComboChoosesTheStarThatIsPlaced()
        {
            Shipyard();
            var stars = new (string, StarType, StarColour, int)[]
            {
                ("Yellow Sun", StarType.Star, StarColour.Yellow, 300), ("Red Sun", StarType.Star, StarColour.Red, 300),
                ("Blue Sun", StarType.Star, StarColour.Blue, 300), ("White Dwarf", StarType.Star, StarColour.Green, 200),
                ("Cyan Pulsar", StarType.Pulsar, StarColour.Blue, 300), ("Pink Quasar", StarType.Pulsar, StarColour.Red, 300),
                ("Black Hole", StarType.BlackHole, StarColour.Yellow, 300),
            };
            // Each star is deleted after its check, so StarList.Single sees only the next one.
            foreach (var (label, type, colour, diameter) in stars)
            {
                Choose(0, label);
                Place(ShipyardMenu.sunButton, new Point(1000, 150));
                Star star = Global.StarList.Single();
                Assert.Equal((type, colour, diameter), (star.type, star.colour, star.diameter));
                Place(ShipyardMenu.destructButton, new Point(1000, 150));
            }
        }

        [Fact]
        public void ThePlanetComboChoosesThePlanetoidThatIsPlaced()
        {
            Shipyard();
            int x = 250;
            foreach (var (label, type, diameter) in new[] { ("Planetoid", PlanetoidType.Planet, 200), ("Meteor", PlanetoidType.Meteor, 200), ("Comet", PlanetoidType.Comet, 200), ("Asteroid", PlanetoidType.Asteroid, 100) })
            {
                Choose(1, label);
                // Each planetoid is placed 100 pixels right of the one before, so none overlaps.
                Place(ShipyardMenu.planetButton, new Point(x += 100, 60));
                Planetoid p = Global.PlanetoidList.Last();
                Assert.Equal((type, diameter), (p.type, p.diameter));
            }
        }

        [Fact]
        public void TheDebrisComboListsSettlementsThenDebrisAndPlacesTheChosenOne()
        {
            Shipyard();
            // The combo lists the settlements folder first and the debris folder second, by file
            // name without extension.
            string[] names = Directory.GetFiles("Content/Settlements").Concat(Directory.GetFiles("Content/Debris")).Select(Path.GetFileNameWithoutExtension).ToArray();
            Assert.Equal(names, Combo(2).items);
            int x = 300;
            foreach (string asset in new[] { "Settlements/frametown1", "Debris/blasterbotdamage2" })
            {
                Choose(2, asset.Split('/')[1]);
                Place(ShipyardMenu.debrisButton, new Point(x += 200, 80));
                Planetoid p = Global.PlanetoidList.Last();
                // Debris takes its diameter from its sprite's width.
                Assert.Equal((PlanetoidType.Debris, asset, p.circleSprite.Width), (p.type, p.assetName, p.diameter));
            }
        }

        [Fact]
        public void TheMobComboChoosesTheCreatureThatIsSpawned()
        {
            Shipyard();
            int x = 200;
            foreach (Type type in new[] { typeof(SpikerMob), typeof(BouncerMob), typeof(LatcherMob), typeof(DrifterMob), typeof(BobMob), typeof(SamMob), typeof(RayMob), typeof(StuMob), typeof(MawMob) })
            {
                Choose(3, type.Name.Replace("Mob", ""));
                Place(ShipyardMenu.mobButton, new Point(x += 60, 40));
                Mob mob = Global.MobList.Last();
                Assert.IsType(type, mob);
                // Each spawned mob is active, going by its public "Active" field.
                Assert.True((bool)type.GetField("Active").GetValue(mob));
            }
            // Leaves the session, since it now holds nine mobs.
            game.BackToMainMenu();
        }

        [Fact]
        public void ThePlanComboStampsASavedPlanFromPlansOrPlansBases()
        {
            Shipyard();
            string plans = Path.Combine(AppContext.BaseDirectory, "Plans");
            // The Bases subfolder comes before the top-level plans, listed by file name with
            // extension.
            string[] names = Directory.GetFiles(Path.Combine(plans, "Bases")).Concat(Directory.GetFiles(plans)).Select(Path.GetFileName).ToArray();
            Assert.Equal(names, Combo(4).items);

            Choose(4, "Miner");
            int frames = Global.FrameList.Count, bots = Global.BotList.Count;
            Place(ShipyardMenu.planButton, new Point(250, 40));
            // With owner mode 0, the Miner plan adds two frames and two bots, all owned by the
            // player.
            Assert.Equal((2, 2), (Global.FrameList.Count - frames, Global.BotList.Count - bots));
            Assert.All(Global.FrameList.Skip(frames), f => Assert.Equal(Global.currentPlayer, f.frameOwner));

            Choose(4, "BaseAsteroid");
            frames = Global.FrameList.Count;
            Place(ShipyardMenu.planButton, new Point(250, 300));
            Assert.True(Global.FrameList.Count > frames);
        }

        [Fact]
        public void TheCustomComboPlacesAnImageFromTheCustomFolderAsDebris()
        {
            Shipyard();
            Assert.Contains("redball.png", Combo(5).items);
            Choose(5, "redball.png");
            Vector2 at = Place(ShipyardMenu.customButton, new Point(1000, 150));
            Planetoid p = Global.PlanetoidList.Last();
            Assert.Equal((PlanetoidType.Debris, 100, 100), (p.type, p.diameter, p.circleSprite.Width));
            Assert.InRange(Vector2.Distance(at, p.circleBody.Position), 0, 5);
            Assert.EndsWith("/Custom/redball.png", p.assetName);

            // A saved game keeps it: loading rebuilds the image from its file.
            SaveLoad.Save("ShipyardCustomImage");
            game.BackToMainMenu();
            Global.gScreen = new GameplayScreen(false, "ShipyardCustomImage", false, false);
            GameStateManagement.LoadingScreen.Load(game.Screens, true, null, Global.gScreen);
            game.StepUntil(() => game.Top == Global.gScreen && Global.gScreen.ScreenState == GameStateManagement.ScreenState.Active);
            Planetoid loaded = Global.PlanetoidList.Single(l => l.assetName == p.assetName);
            Assert.Equal((PlanetoidType.Debris, 100), (loaded.type, loaded.circleSprite.Width));
        }

        [Fact]
        public void OnlyOneComboListOpensAtATimeAndClosingThePanelCollapsesIt()
        {
            Shipyard();
            Click(Centre(Combo(3)));
            Assert.True(Combo(3).expanded);
            // The mob list opens with 9 items and a height of 240.
            Assert.Equal((9, 240), (ShipyardMenu.comboScroll.ChildList.OfType<ComboBoxItem>().Count(), (int)ShipyardMenu.comboScroll.LocationComponent.Size.Y));

            // Clicking another combo while a list is open closes both and detaches the list from
            // the GUI.
            Click(Centre(Combo(0)));
            Assert.False(Combo(0).expanded || Combo(3).expanded);
            Assert.Null(ShipyardMenu.comboScroll.Gui);
            Click(Centre(Combo(0)));
            Assert.True(Combo(0).expanded);
            Assert.Equal((7, 210), (ShipyardMenu.comboScroll.ChildList.OfType<ComboBoxItem>().Count(), (int)ShipyardMenu.comboScroll.LocationComponent.Size.Y));

            // The click at (215, 215) closes the shipyard panel and the open list with it.
            Click(new Point(215, 215));
            Assert.False(Global.showShipyardPanel || Combo(0).expanded);
            Assert.Null(ShipyardMenu.comboScroll.Gui);
        }

        [Fact]
        public void DebugKeysToggleDevModeAndItsCheats()
        {
            GameplayScreen screen = game.StartSession(fresh: true);
            FieldInfo devMode = typeof(GameplayScreen).GetField("devMode", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo debugOn = typeof(GameplayScreen).GetField("debugOn", BindingFlags.Instance | BindingFlags.NonPublic);
            ImageButton spanner = (ImageButton)typeof(GameplayScreen).GetField("shipyardButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
            bool ai = Global.AIon, invul = Global.InvulCheat;

            // Before dev mode, F3 changes neither the mode nor the research points.
            Tap(Keys.F3);
            Assert.False((bool)devMode.GetValue(screen) || spanner.Visible);
            Assert.NotEqual(10000, ResearchList.resPoints[0]);
            Tap(Keys.F1);
            Assert.True((bool)devMode.GetValue(screen) && spanner.Visible);

            // F2 held switches debugOn on. The next Tap replaces the held keys, so F2 is released
            // and debugOn goes off.
            GameFixture.HoldKeys(Keys.F2);
            game.Step(2);
            Assert.True((bool)debugOn.GetValue(screen));
            Tap(Keys.F3, Keys.F4, Keys.F5);
            Assert.False((bool)debugOn.GetValue(screen));
            // F3 to F5 set the first nine research point counts to 10000, research every entry and
            // light every canister beacon.
            Assert.All(ResearchList.resPoints.Take(9), p => Assert.Equal(10000, p));
            Assert.All(ResearchList.resList, r => Assert.True(r.isResearched));
            Assert.All(Global.CanList, c => Assert.True(c.beaconOn));

            int ore = Global.BotList[0].Hopper.Count;
            // Holding F6 with F7 for one frame adds ore to the BuildBot's hopper in multiples of
            // 45 and leaves Global.AIon unchanged.
            GameFixture.HoldKeys(Keys.F6, Keys.F7);
            game.Step(1);
            int added = Global.BotList[0].Hopper.Count - ore;
            Assert.True(added > 0 && added % 45 == 0 && Global.AIon == ai);
            // F7 alone toggles the AI and F8 toggles invulnerability. Tapping each again restores
            // the values saved at the start.
            Tap(Keys.F7);
            Tap(Keys.F8);
            Assert.Equal((!ai, !invul), (Global.AIon, Global.InvulCheat));
            Tap(Keys.F7);
            Tap(Keys.F8);
            Assert.Equal((ai, invul), (Global.AIon, Global.InvulCheat));

            Tap(Keys.F1);
            Assert.False((bool)devMode.GetValue(screen) || spanner.Visible);
            game.BackToMainMenu();
        }

        /// <summary>
        /// Holds the keys for two frames and then releases everything for two, so the game sees one
        /// press of the given keys.
        /// </summary>
        void Tap(params Keys[] keys)
        {
            GameFixture.HoldKeys(keys);
            game.Step(2);
            GameFixture.HoldKeys();
            game.Step(2);
        }
    }
}

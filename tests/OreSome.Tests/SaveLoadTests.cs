/*
 * Checks that options, controls, saved sessions and ship plans come back from their files
 * unchanged. Most tests build state in the running game, copy it into plain values, write it, load
 * it back through the same LoadingScreen path the Load menu uses, and compare. Ships and Ore turn
 * frames, bots and hoppers into strings, so objects rebuilt by a load can be compared with the
 * ones saved. Slot files live under the local application data folder, and plan files under the
 * temporary folder are deleted by the test that made them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace OreSome.Tests
{
    [Collection("Game")]
    public class SaveLoadTests
    {
        readonly GameFixture game;

        public SaveLoadTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Builds LocalApplicationData/OreSome/&lt;containerName&gt;/&lt;name&gt;, the place the
        /// File.Exists checks expect SaveLoad to write to.
        /// </summary>
        internal static string SaveFile(string name) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OreSome", Global.containerName, name);

        /// <summary>
        /// Groups the hopper by block type name, sorts the names and writes each one's first letter
        /// and count, so three RedOre give "R3" and an empty hopper gives "".
        /// </summary>
        static string Ore(List<Block> hopper) => string.Join("", hopper.GroupBy(b => b.GetType().Name).OrderBy(g => g.Key).Select(g => g.Key[0] + g.Count().ToString()));

        /// <summary>What a round trip must keep of the frames and bots: kinds, owners, ore, joints and docks.</summary>
        static List<string> Ships(BotOwner owner)
        {
            List<Frame> frames = Global.FrameList.Where(f => f.frameOwner == owner).ToList();
            // A joint is written as the other frame's index in this owner's frame list, then the
            // hardpoint's index on that frame, for example "1:2", and "-" when unjoined. Indexes
            // survive a reload where object references do not.
            List<string> ships = frames.Select(f => f.FRAME_TYPE + " " + f.frameOwner + " " + Ore(f.Hopper)
                + " joined " + string.Join(",", f.Hardpoints.Select(h => h.joined == null ? "-" : frames.IndexOf(h.joined.parentFrame) + ":" + h.joined.parentFrame.Hardpoints.IndexOf(h.joined)))).ToList();
            // Bots follow the frames, and each dock is encoded with the same frame:hardpoint
            // indexes.
            ships.AddRange(Global.BotList.Where(b => b.owner == owner).Select(b => b.GetType().Name + " " + b.owner + " " + Ore(b.Hopper)
                + " dock " + (b.dock == null ? "-" : frames.IndexOf(b.dock.parentFrame) + ":" + b.dock.parentFrame.Hardpoints.IndexOf(b.dock))));
            return ships;
        }

        // Loads a session as the Load menu does; unless asked to wait for it to run, it stops as soon as the load is done,
        // before the world has moved on.
        void Open(GameplayScreen screen, bool active = true)
        {
            game.BackToMainMenu();
            Global.gScreen = screen;
            LoadingScreen.Load(game.Screens, true, null, screen);
            // With active false this returns as soon as the screen is on top, while it may still
            // be transitioning, so the compared state has not been stepped further.
            game.StepUntil(() => game.Top == screen && (!active || screen.ScreenState == ScreenState.Active));
        }

        [Fact]
        public void OptionsAndControlsAreReadBackAsAtStartUp()
        {
            // The real settings are kept here and written back in finally, so later runs and the
            // game itself start from them again.
            int music = Music.MusicVolume, effects = SoundEffects.EffectVolume;
            bool low = Global.lowQuality;
            Keys forward = KeyControls.forwardThrust, map = KeyControls.map;
            try
            {
                Music.MusicVolume = 2;
                SoundEffects.EffectVolume = 9;
                Global.lowQuality = !low;
                KeyControls.forwardThrust = Keys.I;
                KeyControls.map = Keys.P;
                SaveLoad.SaveOptions();
                SaveLoad.SaveControls();
                Assert.True(File.Exists(SaveFile(Global.fileName_options)) && File.Exists(SaveFile(Global.fileName_controls)));

                // Every value is set to something other than what was saved, so the asserts pass
                // only if the loads read the files.
                Music.MusicVolume = 5;
                SoundEffects.EffectVolume = 5;
                Global.lowQuality = low;
                KeyControls.forwardThrust = forward;
                KeyControls.map = map;
                SaveLoad.LoadOptions();
                SaveLoad.LoadControls();

                Assert.Equal((2, 9, !low), (Music.MusicVolume, SoundEffects.EffectVolume, Global.lowQuality));
                Assert.Equal((Keys.I, Keys.P), (KeyControls.forwardThrust, KeyControls.map));
            }
            finally
            {
                Music.MusicVolume = music;
                SoundEffects.EffectVolume = effects;
                Global.lowQuality = low;
                KeyControls.forwardThrust = forward;
                KeyControls.map = map;
                SaveLoad.SaveOptions();
                SaveLoad.SaveControls();
            }
        }

        [Fact]
        public void AGameSavedToASlotLoadsBackToTheSameState()
        {
            game.StartSession(fresh: true);
            // Lets the fresh session run 30 frames before anything is added to it.
            game.Step(30);
            SaveLoad.LoadBattleship("Miner", Global.currentPlayer, new Vector2(400, 300), false);
            for (int i = 0; i < 3; i++)
            {
                RedOre ore = new RedOre();
                ore.LoadContent(Global.content, 0, 0);
                // The first bot receives three RedOre, which Ore reports in its ship string.
                Global.BotList[0].Hopper.Add(ore);
            }
            // Research, research points, the journal and map discovery are each changed, so every
            // one of those parts must go through the save.
            ResearchList.resList[5].isResearched = true;
            ResearchList.resPoints[2] = 77;
            Global.JournalList.Add(new JournalEntry { title = "Saved", entryText = "kept" });
            MapMenu.terrainDiscovery[3][4] = 1;
            game.Step(5);

            List<string> ships = Ships(Global.currentPlayer);
            // Takes the first bot's position, then every frame's position, in list order. The same
            // order is taken after the load.
            Vector2[] places = Global.BotList.Take(1).Select(b => b.botBody.Position).Concat(Global.FrameList.Select(f => f.frameBody.Position)).ToArray();
            bool[] research = ResearchList.resList.Select(r => r.isResearched).ToArray();
            int[] points = (int[])ResearchList.resPoints.Clone();
            string[] journal = Global.JournalList.Select(j => j.title).ToArray();
            int[][] discovery = MapMenu.terrainDiscovery.Select(r => (int[])r.Clone()).ToArray();
            int[] world = { Global.PlanetoidList.Count, Global.StarList.Count, Global.NebulaeList.Count, Global.CanList.Count };
            int[] blocks = Global.PlanetoidList.Select(p => p.Blocks.Count).ToArray();
            // The slot is deleted first, so the Exists check below proves this Save wrote it.
            File.Delete(SaveFile(Global.fileName_save1));

            SaveLoad.Save(Global.fileName_save1);
            Assert.True(File.Exists(SaveFile(Global.fileName_save1)));
            Open(new GameplayScreen(false, Global.fileName_save1, false), active: false);

            // After a load the player's BuildBot must be first in BotList.
            Assert.IsType<BuildBot>(Global.BotList[0]);
            Assert.Equal(ships, Ships(Global.currentPlayer));
            Vector2[] now = Global.BotList.Take(1).Select(b => b.botBody.Position).Concat(Global.FrameList.Select(f => f.frameBody.Position)).ToArray();
            // Positions may drift by up to 20 units between the saved bodies and the reloaded
            // ones.
            Assert.All(places.Zip(now), p => Assert.InRange(Vector2.Distance(p.First, p.Second), 0, 20));
            Assert.Equal(research, ResearchList.resList.Select(r => r.isResearched).ToArray());
            Assert.Equal(points, ResearchList.resPoints);
            Assert.Equal(journal, Global.JournalList.Select(j => j.title).ToArray());
            Assert.Equal(discovery, MapMenu.terrainDiscovery);
            Assert.Equal(world, new[] { Global.PlanetoidList.Count, Global.StarList.Count, Global.NebulaeList.Count, Global.CanList.Count });
            Assert.Equal(blocks, Global.PlanetoidList.Select(p => p.Blocks.Count).ToArray());
        }

        [Fact]
        public void APlanSavedInTheShipyardOpensAgainAsThePlayersShip()
        {
            game.StartSession(shipyard: true, fresh: true);
            SaveLoad.LoadBattleship("Bases/BaseNuke", Global.currentPlayer, new Vector2(300, 300), false);
            SaveLoad.LoadBattleship("Miner", Global.currentPlayer, new Vector2(300, 800), false);
            game.Step(5);
            List<string> ships = Ships(Global.currentPlayer);
            // A Guid in the name keeps each run's plan file apart from the others.
            string path = Path.Combine(Path.GetTempPath(), "OreSome plan " + Guid.NewGuid());
            try
            {
                SaveLoad.SaveBattleship(path);
                Open(new GameplayScreen(false, path, true, true));

                // Opening the plan must put the game into shipyard mode.
                Assert.True(Global.shipyard);
                Assert.IsType<BuildBot>(Global.BotList[0]);
                Assert.Equal(ships, Ships(Global.currentPlayer));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AMissingOrUnreadableFileLoadsNothing()
        {
            // Slot 2 is absent and slot 3 holds text that is not a save, which covers both failure
            // cases.
            File.Delete(SaveFile(Global.fileName_save2));
            File.WriteAllText(SaveFile(Global.fileName_save3), "not a saved game");
            // A slot with no game in it leaves no BuildBot, so the game ends back at the main menu.
            foreach (string slot in new[] { Global.fileName_save2, Global.fileName_save3 })
            {
                game.BackToMainMenu();
                GameplayScreen screen = Global.gScreen = new GameplayScreen(false, slot, false);
                LoadingScreen.Load(game.Screens, true, null, screen);
                // The test first waits for the screen to join the stack. Without that, the next
                // wait would pass at once, because the main menu is already on top.
                game.StepUntil(() => game.Screens.GetScreens().Contains(screen));
                game.StepUntil(() => game.Top is MainMenuScreen && !game.Screens.GetScreens().Contains(screen));
            }

            // A plan that can't be read opens an empty shipyard with the player's BuildBot.
            string path = Path.Combine(Path.GetTempPath(), "OreSome plan " + Guid.NewGuid());
            // The false pass opens a plan path with no file, and the true pass opens a truncated
            // XML plan.
            foreach (bool exists in new[] { false, true })
            {
                if (exists)
                    File.WriteAllText(path, "<Plan><Frames><FrameData>");
                Open(new GameplayScreen(false, path, true, true));
                Assert.Single(Global.BotList);
                Assert.IsType<BuildBot>(Global.BotList[0]);
                Assert.Empty(Global.FrameList);
            }
            File.Delete(path);
        }

        /// <summary>
        /// Names are relative to the Plans folder beside the test binaries, with bases under
        /// Bases/.
        /// </summary>
        static readonly string[] ShippedPlans = { "Bases/BaseSilo", "Bases/BaseNuke", "Bases/BaseSolar", "Bases/BaseResearch", "Bases/BaseRing",
            "Bases/BaseFence", "Bases/BaseAsteroid", "Bases/BaseMine", "Bases/BaseSuperSolar", "Miner", "Flamer", "Beam", "BindRam", "Beast", "BeamTank" };

        [Fact]
        public void EveryShippedPlanLoadsItsFramesBotsJointsAndDocks()
        {
            game.StartSession(shipyard: true, fresh: true);
            int x = 0;
            foreach (string name in ShippedPlans)
            {
                SaveLoad.Plan plan;
                // The expected frames, joints and bots come from deserializing the plan file
                // directly, independent of LoadBattleship.
                using (FileStream stream = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Plans", name)))
                    plan = (SaveLoad.Plan)new System.Xml.Serialization.XmlSerializer(typeof(SaveLoad.Plan)).Deserialize(stream);
                int frames = Global.FrameList.Count, bots = Global.BotList.Count;
                // Each plan is placed 3000 units further along x, starting at 3000, so the ships
                // do not overlap.
                SaveLoad.LoadBattleship(name, BotOwner.OreQward, new Vector2(x += 3000, 5000), false);

                // Skip with the counts taken before the load isolates what this plan added.
                List<Frame> placed = Global.FrameList.Skip(frames).ToList();
                Assert.Equal(plan.Frames.Select(f => f.Type), placed.Select(f => f.FRAME_TYPE));
                // Every placed frame must be fully built and owned by OreQward.
                Assert.All(placed, f => Assert.Equal((BotOwner.OreQward, f.FRAME_MAXBUILD), (f.frameOwner, f.FRAME_CURRENTBUILD)));
                // Each joint must link hardpoint PointA of FrameA to hardpoint PointB of FrameB,
                // as listed in the plan.
                Assert.All(plan.Joints, j => Assert.Same(placed[j.FrameB].Hardpoints[j.PointB], placed[j.FrameA].Hardpoints[j.PointA].joined));
                List<Bot> crew = Global.BotList.Skip(bots).ToList();
                Assert.Equal(plan.Bots.Select(b => b.Type), crew.Select(b => b.GetType().Name));
                Assert.All(crew, b => Assert.Equal(BotOwner.OreQward, b.owner));
                // A negative DockFrame means the bot is undocked, so its dock must be null.
                Assert.Equal(plan.Bots.Select(b => b.DockFrame < 0 ? null : placed[b.DockFrame].Hardpoints[b.DockPoint]), crew.Select(b => b.dock));
            }
            // Stepping the world with all the plans in place lets any failure in simulating them
            // surface.
            game.Step(10);
        }

        [Fact]
        public void BadlandsRegionsOfANewGameSpawnBattleships()
        {
            game.StartSession(fresh: true);
            int frames = Global.FrameList.Count;
            // Each Badlands region gets 0 to 2 battleships.
            for (int i = 1; i <= 6 && !Global.FrameList.Skip(frames).Any(); i++)
                RegionGenerator.GenerateRegion(i * 10000, -50000, RegionGenerator.RegionType.Badlands);
            game.Step(10);

            List<Frame> spawned = Global.FrameList.Skip(frames).ToList();
            Assert.NotEmpty(spawned);
            Assert.All(spawned, f => Assert.Equal(BotOwner.OreQward, f.frameOwner));
            // At least one OreQward bot must be docked on a spawned frame.
            Assert.Contains(Global.BotList, b => b.owner == BotOwner.OreQward && b.dock != null && spawned.Contains(b.dock.parentFrame));
        }

        [Fact]
        public void TheShipyardListsTheShippedPlansAndAClickStampsTheChosenOne()
        {
            GameplayScreen screen = game.StartSession(shipyard: true, fresh: true);
            // The combo shows file names without the Bases/ folder, plus "Freighter".
            Assert.Subset(new HashSet<string>(ShipyardMenu.planCombo.items), new HashSet<string>(ShippedPlans.Select(Path.GetFileName).Append("Freighter")));
            // mPreviousMouseState is private, so reflection is used to write it.
            FieldInfo previous = typeof(GameplayScreen).GetField("mPreviousMouseState", BindingFlags.Instance | BindingFlags.NonPublic);
            Mouse.SetPosition(700, 500);
            foreach (string name in new[] { "BaseRing", "Miner" })
            {
                int frames = Global.FrameList.Count;
                ShipyardMenu.planCombo.Label = name;
                ShipyardMenu.planButton.MouseDownEvent(ShipyardMenu.planButton);
                // With the left button recorded as pressed at the cursor, the next update sees it
                // go from pressed to released there.
                previous.SetValue(screen, new MouseState(700, 500, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
                game.Step(1);

                Assert.Equal(0, Global.showTrans);
                // The expected count is the number of "<FrameData>" tags, because Split returns
                // one more piece than there are matches. A file with two tags splits into three.
                Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Plans", name == "Miner" ? name : "Bases/" + name)).Split("<FrameData>").Length - 1,
                    Global.FrameList.Count - frames);
                Assert.All(Global.FrameList.Skip(frames), f => Assert.Equal(Global.currentPlayer, f.frameOwner));
            }
        }
    }
}

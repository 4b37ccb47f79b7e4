/*
 * Checks in-session features by driving a fresh session through the shared GameFixture: side
 * panels, the research, journal and map screens, binder and control bots, hardpoints, power
 * frames, mobs, canisters, enemy plans, nebulae and music. Input reaches the game in one of two
 * ways: keys held across fixture steps, or button and clickable events fired directly through
 * reflection. The tests then read the results from the static Global, menu and list classes.
 * AddBot and AddMob register entities the way the game does, so the next game.Step updates them.
 * Tests that change shared statics, such as research flags or Global.AIon, set them back before
 * they end.
 */
using System;
using System.Linq;
using System.Reflection;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;
using Xunit;

namespace OreSome.Tests
{
    /// <summary>
    /// xUnit runs the classes of the "Game" collection one after another rather than in parallel,
    /// which matters because every test here reads and writes the same static Global state.
    /// </summary>
    [Collection("Game")]
    public class SessionJobTestsB
    {
        readonly GameFixture game;

        public SessionJobTestsB(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Covers private and static members as well as public ones, so Field and Raise can reach
        /// the screen's private buttons and the Button's event backing fields.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Looks the field up on the runtime type of o. A misspelt name makes GetField return null,
        /// so the call fails here with a NullReferenceException rather than giving a default value.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>Raises one of a game Button's events (OnClick, OnRightClick...) as its mouse handling would.</summary>
        static void Raise(Button b, string ev) => ((Delegate)typeof(Button).GetField(ev, Any).GetValue(b))?.DynamicInvoke(b);

        /// <summary>
        /// Fires the button's click handler with the button itself as sender, with no mouse input
        /// or hit-testing involved.
        /// </summary>
        static void Click(ImageButton b) => b.ClickEvent(b);

        /// <summary>
        /// Holds the keys for two frames and then releases everything for two frames, so the game
        /// sees the keys go down and come back up. Tapping the same key twice therefore toggles a
        /// feature on and then off.
        /// </summary>
        static void Tap(GameFixture game, params Keys[] keys)
        {
            GameFixture.HoldKeys(keys);
            game.Step(2);
            GameFixture.HoldKeys();
            game.Step(2);
        }

        /// <summary>
        /// Read on every access, so it follows the bot as it moves. In a fresh session BotList[0]
        /// is the player's BuildBot.
        /// </summary>
        static Vector2 Home => Global.BotList[0].botBody.Position;

        /// <summary>Adds a player bot as the game does when one is bought.</summary>
        static T AddBot<T>(Vector2 at) where T : Bot
        {
            // Activator picks the constructor that takes (int, int), so any fractional part of the
            // position is truncated. A bot type without such a constructor throws here.
            T bot = (T)Activator.CreateInstance(typeof(T), (int)at.X, (int)at.Y);
            bot.owner = Global.currentPlayer;
            bot.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
            // These are the shared Clickable handlers, so raising OnClick or OnRightClick on the
            // new bot runs the same selection and binding code as a bought bot.
            bot.clickable.OnClick += Clickable.clickable_OnClick;
            bot.clickable.OnRightClick += Clickable.clickable_OnRightClick;
            bot.clickable.OnRightHeld += Clickable.clickable_OnRightHeld;
            // Being in Global.BotList is what makes the game update and draw the bot on later
            // steps.
            Global.BotList.Add(bot);
            return bot;
        }

        static T AddMob<T>(Vector2 at) where T : Mob
        {
            T mob = (T)Activator.CreateInstance(typeof(T), (int)at.X, (int)at.Y);
            // Sets the public field "Active" by name, the same flag that the mob-combo test reads
            // back after a spawn.
            mob.GetType().GetField("Active").SetValue(mob, true);
            mob.LoadContent(Global.content, Global.world);
            Global.MobList.Add(mob);
            return mob;
        }

        [Fact]
        public void SidePanelsOpenAndCloseFromTheirButtons()
        {
            GameplayScreen screen = game.StartSession(fresh: true);
            Assert.False(Field<ImageButton>(screen, "botPanelButton").Visible);
            Assert.False(Field<ImageButton>(screen, "shipyardButton").Visible);

            // Each pair holds the private field name of a toggle button and a getter for its
            // panel. The getter is evaluated only after each click, so it reads whichever panel
            // object the static or field holds at that moment.
            var panels = new (string button, Func<Element> panel)[]
            {
                ("botPanelButton", () => Global.botPanel),
                ("mapPanelButton", () => Field<Element>(screen, "mapPanel")),
                ("buyPanelButton", () => BuyMenu.mainPanel),
                ("orePanelButton", () => OreMenu.panel),
            };
            foreach (var (button, panel) in panels)
            {
                // Clicking toggles the panel. The two frames let the screen's update apply the
                // visibility change, and the button name serves as the assert message that
                // identifies a failing pair.
                Click(Field<ImageButton>(screen, button));
                game.Step(2);
                Assert.True(panel().Visible, button);
                Click(Field<ImageButton>(screen, button));
                game.Step(2);
                Assert.False(panel().Visible, button);
            }

            // The bot list's button shows once "Bot Menu" is researched; the shipyard's in dev mode (F1).
            ResearchList.resList[1].isResearched = true;
            // F1 enters dev mode, and the same update reveals the bot-list button because the
            // research flag was set just before.
            Tap(game, Keys.F1);
            Assert.True(Field<ImageButton>(screen, "botPanelButton").Visible);
            Assert.True(Field<ImageButton>(screen, "shipyardButton").Visible);
            Click(Field<ImageButton>(screen, "shipyardButton"));
            game.Step(2);
            Assert.True(Global.shipyardPanel.Visible);
            Click(Field<ImageButton>(screen, "shipyardButton"));
            // The second shipyard click and leaving dev mode with F1 together leave the shipyard
            // panel hidden.
            Tap(game, Keys.F1);
            Assert.False(Global.shipyardPanel.Visible);
            // Resets the research flag so later tests in the collection start with it
            // unresearched.
            ResearchList.resList[1].isResearched = false;
        }

        [Fact]
        public void ResearchScreenOpensWithRAndResearchesOnlyUnlockedEntries()
        {
            game.StartSession(fresh: true);
            // 4 green points (as from kills) unlock green rows 1 and 2, not row 3; blue has none.
            ResearchList.resPoints[0] = 4;
            // Holding R pushes the research screen on top, and Global.draw turns false so the
            // world stops drawing behind it.
            GameFixture.HoldKeys(Keys.R);
            game.Step(2);
            Assert.IsType<ResearchScreen>(game.Top);
            Assert.False(Global.draw);

            // Entry 10 lies in the colour that has no points, so it stays unresearched. Entry 2 is
            // affordable, and entry 4 sits in the row those points do not reach.
            Click(ResearchList.resList[10].resButton);
            Assert.False(ResearchList.resList[10].isResearched);
            Click(ResearchList.resList[2].resButton);
            Click(ResearchList.resList[4].resButton);
            Assert.True(ResearchList.resList[2].isResearched);
            Assert.False(ResearchList.resList[4].isResearched);

            // Released, then R again closes it; the world draws again once R is up.
            GameFixture.HoldKeys();
            // R has to be up for a frame first, because a key that stays held is not a fresh press
            // and would not close the screen.
            game.Step(2);
            GameFixture.HoldKeys(Keys.R);
            game.Step(3);
            GameFixture.HoldKeys();
            // The screen may take several frames to leave, so the test waits until gameplay is on
            // top and then steps twice more before Global.draw is checked.
            game.StepUntil(() => game.Top is GameplayScreen);
            game.Step(2);
            Assert.True(Global.draw);
        }

        [Fact]
        public void JournalShowsWhileTabIsHeldWithTheStartingMessages()
        {
            game.StartSession(fresh: true);
            GameFixture.HoldKeys(Keys.Tab);
            game.Step(2);
            // The journal stays on top only while Tab is held, so the key remains down through the
            // checks below.
            JournalScreen journal = Assert.IsType<JournalScreen>(game.Top);
            string[] titles = JournalMenu.titlePanel.Children.OfType<Label>().Select(l => l.Value).ToArray();
            Assert.Contains("Greetings!", titles);
            Assert.Contains("Spam! Spam! Spam!", titles);

            // Right moves Global.journalMode from 0 to 1, and Left moves it back to 0.
            GameFixture.Press(journal, Keys.Right);
            Assert.Equal(1, Global.journalMode);
            GameFixture.Press(journal, Keys.Left);
            Assert.Equal(0, Global.journalMode);

            GameFixture.HoldKeys();
            game.StepUntil(() => game.Top is GameplayScreen);
            game.Step(2);
            Assert.True(Global.draw);
            // Closing the journal must detach its panel from the GUI's private element list, not
            // merely hide it.
            Assert.DoesNotContain(JournalMenu.journalPanel, Field<System.Collections.Generic.List<Element>>(Global.gui, "_elements"));
        }

        [Fact]
        public void MapShowsWhileMIsHeldWithTheDiscoveredSectors()
        {
            game.StartSession(fresh: true);
            // Five frames let the bot's update mark the starting cell (13, 13) discovered, which
            // is the centre of the 27 by 27 grid.
            game.Step(5);
            Assert.Equal(1, MapMenu.terrainDiscovery[13][13]);
            GameFixture.HoldKeys(Keys.M);
            game.Step(2);
            Assert.IsType<MapScreen>(game.Top);
            Texture2DCount(out int discovered, out int unknown);
            // Only cells with nonzero terrain are drawn as squares. Summing terrainDiscovery
            // matches the coloured-square count when each entry is 0 or 1.
            int cells = 0, known = 0;
            for (int i = 0; i < 27; i++)
                for (int j = 0; j < 27; j++)
                    if (MapMenu.terrain[i][j] != 0) { cells++; known += MapMenu.terrainDiscovery[i][j]; }
            Assert.Equal(known, discovered);
            Assert.Equal(cells - known, unknown);

            GameFixture.HoldKeys();
            game.StepUntil(() => game.Top is GameplayScreen);
            game.Step(2);
            // Leaving the map screen sets the static panel back to null.
            Assert.Null(MapMenu.mapPanel);

            // Past the west rim the selected bot's cell index is negative: no sector, and the rim's name.
            Bot builder = Global.BotList[0];
            (Vector2 home, bool selected) = (builder.botBody.Position, builder.isSelected);
            builder.isSelected = true;
            // An x of -150000 lies west of the generated sectors, so the selected bot's cell index
            // goes negative.
            builder.botBody.Position = new Vector2(-150000, 0);
            game.Step(2);
            Assert.Equal("Beyond the Outer Rim", Global.sector);
            (builder.botBody.Position, builder.isSelected) = (home, selected);
            game.Step(2);
        }

        [Fact]
        public void SelectedBinderBotBindsAndUnbindsARightClickedBotInRange()
        {
            game.StartSession(fresh: true);
            BuildBot home = (BuildBot)Global.BotList[0];
            // The binder sits 40 units from home and the other binder 160 units from the first one
            // (40 + 120), so only home is within reach, as the asserts expect.
            BinderBot binder = AddBot<BinderBot>(Home + new Vector2(40, 0));
            BinderBot far = AddBot<BinderBot>(Home + new Vector2(-120, 0));
            game.Step(2);
            // Selects the binder first, because a right-click binds only while a binder bot is
            // selected.
            Raise(binder.clickable, "OnClick");
            Assert.True(binder.isSelected);

            Raise(home.clickable, "OnRightClick");
            Raise(far.clickable, "OnRightClick");
            Assert.Equal(new Bot[] { home }, binder.boundBots);
            // The binding is a physics DistanceJoint from the binder's body to home's body,
            // registered in the world's joint list.
            Assert.Contains(Global.world.JointList, j => j is DistanceJoint && j.BodyA == binder.botBody && j.BodyB == home.botBody);
            // After 30 frames the binding has to persist rather than break on its own.
            game.Step(30);
            Assert.Equal(new Bot[] { home }, binder.boundBots);

            // Right-clicking an already bound bot unbinds it, and the step lets its joint leave
            // the world.
            Raise(home.clickable, "OnRightClick");
            game.Step(1);
            Assert.Empty(binder.boundBots);
            Assert.DoesNotContain(Global.world.JointList, j => j.BodyA == binder.botBody && j.BodyB == home.botBody);
        }

        /// <summary>Puts the Miner plan (a Command frame with a docked BuildBot, joined to a Mining frame) below the player.</summary>
        static (Frame command, Frame mining, BuildBot pilot, Bot breaker) LoadMiner()
        {
            // Counting the lists before loading means the new frames and bots are found at these
            // indices. This relies on the plan appending the command frame before the mining frame
            // and the pilot before the breaker.
            int frames = Global.FrameList.Count, bots = Global.BotList.Count;
            SaveLoad.LoadBattleship("Miner", Global.currentPlayer, Home + new Vector2(-200, 150), false);
            return (Global.FrameList[frames], Global.FrameList[frames + 1], (BuildBot)Global.BotList[bots], Global.BotList[bots + 1]);
        }

        [Fact]
        public void ControlModeTogglesWithTAndNumberKeysPickTheFiringChannel()
        {
            game.StartSession(fresh: true);
            var (command, _, pilot, breaker) = LoadMiner();
            game.Step(2);
            // With no docked bot selected there is no control point, so T leaves control mode off.
            Tap(game, Keys.T);
            Assert.False(Global.controlMode);

            // Clicking the docked pilot makes its dock the control point, and that dock belongs to
            // the command frame.
            Raise(pilot.clickable, "OnClick");
            game.Step(2);
            Assert.Same(pilot.dock, Global.controlPoint);
            Assert.Same(command, pilot.dock.parentFrame);
            Tap(game, Keys.T);
            Assert.True(Global.controlMode);
            // Entering control mode also deselects the BuildBot.
            Assert.False(Global.BotList[0].isSelected);

            // Number keys set the control point's channel. While control mode is on,
            // right-clicking a bot hands it the current channel (3 here).
            Tap(game, Keys.D3);
            Assert.Equal(3, Global.controlPoint.currentChannel);
            Raise(breaker.clickable, "OnRightClick");
            Assert.Equal(3, breaker.Channel);
            Tap(game, Keys.D0);
            Assert.Equal(0, Global.controlPoint.currentChannel);

            Tap(game, Keys.T);
            Assert.False(Global.controlMode);
        }

        [Fact]
        public void HardpointClicksWeldWithResearchAndUnjoin()
        {
            game.StartSession(fresh: true);
            var (command, mining, _, _) = LoadMiner();
            game.Step(2);
            // At load, the command frame's first hardpoint is already linked to the mining frame's
            // first hardpoint.
            Hardpoint point = command.Hardpoints[0];
            Assert.Same(mining.Hardpoints[0], point.joined);

            // The right-click does nothing until research entry 11 is researched. After that, the
            // same click switches the hardpoint's mode and welds the pair with a WeldJoint.
            Raise(point.clickImage, "OnRightClick");
            Assert.False(point.isMode);
            ResearchList.resList[11].isResearched = true;
            Raise(point.clickImage, "OnRightClick");
            Assert.True(point.isMode);
            Assert.IsType<WeldJoint>(point.hardpointJoint);
            game.Step(2);

            // Global.selectBotCountdown is zeroed before the left click, as the following asserts
            // need the click to take effect. The click then unjoins the pair, so both sides lose
            // their joint and the link.
            Global.selectBotCountdown = 0;
            Raise(point.clickImage, "OnClick");
            Assert.Null(point.joined);
            Assert.Null(point.hardpointJoint);
            Assert.Null(mining.Hardpoints[0].hardpointJoint);
        }

        [Fact]
        public void RightClickingAPowerFrameCyclesItsSwitchMode()
        {
            game.StartSession(fresh: true);
            // A Power frame placed 150 units right of the player.
            Frame power = new Frame((int)Home.X + 150, (int)Home.Y, FrameType.Power);
            power.setOwner(Global.currentPlayer);
            power.LoadContent(Global.content, Global.world, 0f);
            Global.FrameList.Add(power);
            // Setting the build level to its maximum makes the frame count as finished.
            power.FRAME_CURRENTBUILD = power.FRAME_MAXBUILD;
            game.Step(2);

            // Three right-clicks record 1, 2 and then 0, so the mode goes up from 0 and wraps back
            // after 2.
            int[] modes = new int[3];
            for (int i = 0; i < 3; i++)
            {
                Raise(power.clickable, "OnRightClick");
                modes[i] = power.switchMode;
            }
            Assert.Equal(new[] { 1, 2, 0 }, modes);
        }

        [Fact]
        public void MobsSpawnAroundThePlayerInTheCentralSector()
        {
            game.StartSession(fresh: true);
            int mobs = Global.MobList.Count;
            // Mobs spawn on their own, so the test waits up to 5000 frames for the first new one.
            // It then checks that the mob is one of four types and lies between 900 and 2200 units
            // from the player.
            game.StepUntil(() => Global.MobList.Count > mobs, 5000);
            Mob mob = Global.MobList[mobs];
            Assert.Contains(mob.GetType(), new[] { typeof(DrifterMob), typeof(BouncerMob), typeof(LatcherMob), typeof(SpikerMob) });
            Assert.InRange(Vector2.Distance(mob.mobBody.Position, Home), 900, 2200);
        }

        [Fact]
        public void MobsAndTheirSpikesDamageThePlayersBot()
        {
            game.StartSession(fresh: true);
            Bot home = Global.BotList[0];
            BouncerMob bouncer = AddMob<BouncerMob>(Home + new Vector2(-60, 0));
            // AddMob does not hook collision handlers, so the bouncer's handler is attached here.
            // The bouncer starts 60 units left of home and moves right at 100 so that it hits
            // home.
            bouncer.mobBody.OnCollision += Collision.bouncer_OnCollision;
            bouncer.mobBody.LinearVelocity = new Vector2(100, 0);
            game.StepUntil(() => home.BOT_CURRENTHEALTH < home.BOT_MAXHEALTH, 120);

            int health = home.BOT_CURRENTHEALTH;
            // The spike starts 60 units below home and moves up at 200. It has to take at least 14
            // health, for example from 100 down to 86.
            SpikeProj spike = new SpikeProj((int)Home.X, (int)Home.Y + 60, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
            spike.LoadContent(Global.content, Global.world);
            spike.projBody.OnCollision += Collision.spike_OnCollision;
            spike.projBody.LinearVelocity = new Vector2(0, -200);
            Global.ProjList.Add(spike);
            game.StepUntil(() => home.BOT_CURRENTHEALTH <= health - 14, 120);
        }

        [Fact]
        public void KillingAMobNearTheBuildBotEarnsAResearchPointOfItsColour()
        {
            game.StartSession(fresh: true);
            // Turning the AI off keeps mobs from acting or spawning while the two kills are
            // processed.
            Global.AIon = false;
            SpikerMob near = AddMob<SpikerMob>(Home + new Vector2(300, 0));
            DrifterMob far = AddMob<DrifterMob>(Home + new Vector2(2000, 0));
            // Dealing damage equal to each mob's health kills it. The near spiker is 300 units
            // from home and the drifter is 2000 away.
            Damage.DamageBody(near.mobBody, near.MOB_HEALTH, BotOwner.Mob);
            Damage.DamageBody(far.mobBody, far.MOB_HEALTH, BotOwner.Mob);
            game.Step(2);
            Global.AIon = true;
            Assert.DoesNotContain(near, Global.MobList);
            Assert.DoesNotContain(far, Global.MobList);
            // Only the near kill scores, so index 0 rises to 1 and index 3 stays at 0.
            Assert.Equal(1, ResearchList.resPoints[0]);
            Assert.Equal(0, ResearchList.resPoints[3]);
        }

        [Fact]
        public void TouchingAMessageCanisterFilesItsJournalEntryAndTeachesItsResearch()
        {
            game.StartSession(fresh: true);
            // Single fails unless exactly one canister carries this title.
            Canister can = Global.CanList.Single(c => c.CAN_TITLE == "Bot Menu");
            // Lit beforehand, no canister nearby lights up (and takes the alert) in the frame of the touch.
            Global.CanList.ForEach(c => c.beaconOn = true);
            // The canister comes to the bot: where it lay, a star or red nebula of the random world may be near.
            can.canBody.Position = Home + new Vector2(30, 0);
            // The bot is pushed at 100 toward the canister 30 units to its right, and the loop
            // waits up to 200 frames for the canister to be removed on touch.
            Global.BotList[0].botBody.LinearVelocity = new Vector2(100, 0);
            game.StepUntil(() => !Global.CanList.Contains(can), 200);

            Assert.Contains(Global.JournalList, e => e.title == "Bot Menu");
            // Research entry 1 is the same "Bot Menu" entry that the side-panel test sets by hand.
            Assert.True(ResearchList.resList[1].isResearched);
            Assert.Equal("Research Canister Found: Bot Menu", Global.alertMessage);
        }

        [Fact]
        public void EnemyBattleshipsAndBasesAreBuiltFromTheirPlans()
        {
            game.StartSession(fresh: true);
            foreach (BattleshipType type in Enum.GetValues(typeof(BattleshipType)))
            {
                int frames = Global.FrameList.Count;
                // Each plan goes at x 40000, with y stepped 5000 apart per enum value so the plans
                // do not overlap. Each one must add frames, all of them owned by OreQward.
                new Battleship().Load(BotOwner.OreQward, 40000, 40000 + 5000 * (int)type, type);
                Assert.True(Global.FrameList.Count > frames, type.ToString());
                Assert.All(Global.FrameList.Skip(frames), f => Assert.Equal(BotOwner.OreQward, f.frameOwner));
            }
            game.Step(5);
            // After a few frames at least one OreQward bot is docked in a frame.
            Assert.Contains(Global.BotList, b => b.owner == BotOwner.OreQward && b.dock != null);
        }

        [Fact]
        public void StarsAndNebulaeSurroundTheStartAndARedNebulaHurtsBots()
        {
            game.StartSession(fresh: true);
            Assert.NotEmpty(Global.StarList);
            Assert.NotEmpty(Global.PlanetoidList);

            Bot home = Global.BotList[0];
            // A red nebula centred 200 units right of and below home, with 400 as its size
            // argument, which puts the bot inside it.
            Nebulae red = new Nebulae((int)Home.X + 200, (int)Home.Y + 200, 400, NebulaeType.Red);
            red.LoadContent();
            Global.NebulaeList.Add(red);
            game.StepUntil(() => home.BOT_CURRENTHEALTH < home.BOT_MAXHEALTH - 2, 120);
        }

        [Fact]
        public void MusicPlaysFromTheStartAndTheGameOverTuneWhenTheBuildBotDies()
        {
            game.StartSession(fresh: true);
            game.Step(2);
            // Background music plays at half of MusicVolume / 8, for example 0.5 × 8 / 8 = 0.5
            // when MusicVolume is 8.
            Assert.Equal(0.5f * Music.MusicVolume / 8f, Music.backgroundSongInstance.Volume);

            // Damage this large destroys the BuildBot, which ends the session and brings back the
            // main menu with the game-over tune at 0.75 of the same scale.
            Damage.DamageBody(Global.BotList[0].botBody, 1000000, BotOwner.Mob);
            game.StepUntil(() => game.Top is MainMenuScreen);
            Assert.Equal(0.75f * Music.MusicVolume / 8f, Music.gameoverSongInstance.Volume);
        }

        /// <summary>Counts the map's sector squares, coloured (discovered) and grey, less the legend's one of each.</summary>
        static void Texture2DCount(out int discovered, out int unknown)
        {
            // The selection square is dropped before anything is counted.
            var images = MapMenu.mapPanel.Children.OfType<Image>().Where(i => i.Texture.Name != "Sprites/selectsquare").ToList();
            // Subtracting one leaves out the legend's grey square.
            unknown = images.Count(i => i.Texture.Name == "Sprites/greysquare") - 1;
            // The remaining squares, minus the legend's coloured one and five more images, are the
            // discovered sectors. For example, 30 images of which 11 are grey give unknown = 10
            // and discovered = 30 − 10 − 1 − 5 = 14.
            discovered = images.Count - unknown - 1 - 5;
        }
    }
}

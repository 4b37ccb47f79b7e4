/*
 * Integration tests that run against one live game shared through GameFixture. Each test starts a
 * session, builds game objects (ore blocks, frames, mobs, claw callbacks) with the game's own
 * LoadContent calls, steps the simulation and then checks the world and global state. The "Game"
 * collection makes xUnit run these tests one at a time with one shared fixture, so what a test
 * leaves in Global, MapMenu or a hopper can reach later tests. For that reason, tests that add
 * frames or mobs return to the main menu in a finally block, and the ore test puts the hopper back
 * as it found it. ClearSpot and Catchable search the current random world for open space and for
 * planetoid or star fixtures at a point.
 */
using System;
using System.Linq;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace OreSome.Tests
{
    [Collection("Game")]
    public class OwnClassTests
    {
        /// <summary>
        /// Holds the single game for the whole collection; every test drives it through
        /// StartSession, Step and the other fixture calls.
        /// </summary>
        readonly GameFixture game;

        public OwnClassTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void MapMenuGetRegionFindsTheSectorOfAPositionAsTheBotGeneratesIt()
        {
            game.StartSession(fresh: true);
            game.Step(5);
            Vector2 start = Global.BotList[0].botBody.Position;
            // Five steps after a fresh start, sector [13][13] of the generated-terrain grid must
            // be marked 1, and the bot's starting position must be in the Central region.
            Assert.Equal(1, MapMenu.terrainGenerated[13][13]);
            Assert.Equal(RegionGenerator.RegionType.Central, MapMenu.GetRegion(start));

            // These points test the region bands in world units. (4999, -5001) is still Central
            // and (15001, 15001) is Badlands. Far points such as (130000, 130000) or (-135001, 0)
            // lie outside every region and give None.
            Assert.Equal(RegionGenerator.RegionType.Central, MapMenu.GetRegion(new Vector2(4999, -5001)));
            Assert.Equal(RegionGenerator.RegionType.Badlands, MapMenu.GetRegion(new Vector2(15001, 15001)));
            Assert.Equal(RegionGenerator.RegionType.Uncharted, MapMenu.GetRegion(new Vector2(50000, 0)));
            Assert.Equal(RegionGenerator.RegionType.Endgame, MapMenu.GetRegion(new Vector2(0, -100000)));
            Assert.Equal(RegionGenerator.RegionType.PortalWorld, MapMenu.GetRegion(new Vector2(130000, 0)));
            Assert.Equal(RegionGenerator.RegionType.None, MapMenu.GetRegion(new Vector2(130000, 130000)));
            Assert.Equal(RegionGenerator.RegionType.None, MapMenu.GetRegion(new Vector2(-135001, 0)));
        }

        [Fact]
        public void EachOreKindTakesItsHealthPlusOneDrillContactsAndIsSizedByItsTexture()
        {
            game.StartSession();
            BuildBot bot = Assert.IsType<BuildBot>(Global.BotList[0]);
            // Each entry has a factory for a freshly loaded ore block, an optional texture asset
            // whose size the block should match, and the ore's health. Only green ore carries an
            // asset to compare against.
            var kinds = new (Func<Block> make, string asset, int health)[]
            {
                (() => { var b = new GreenOre(); b.LoadContent(Global.content, 0, 0); return b; }, "Sprites/greenblock", 0),
                (() => { var b = new RedOre(); b.LoadContent(Global.content, 0, 0); return b; }, null, 0),
                (() => { var b = new CyanOre(); b.LoadContent(Global.content, 0, 0); return b; }, null, 1),
                (() => { var b = new PurpleOre(); b.LoadContent(Global.content, 0, 0); return b; }, null, 3),
                (() => { var b = new WhiteOre(); b.LoadContent(Global.content, 0, 0); return b; }, null, 10),
            };
            // Copy of the hopper so the finally block can restore it for later tests in the shared
            // session.
            var hopper = bot.Hopper.ToList();
            try
            {
                foreach (var kind in kinds)
                {
                    // Cleared for each kind so that Assert.Single sees only the block drilled in
                    // this pass.
                    bot.Hopper.Clear();
                    Block block = kind.make();
                    int contacts = 0;
                    // The cap of 20 contacts stops a block that never breaks from looping forever;
                    // the count check then fails instead.
                    while (!block.isDestroyed && contacts < 20)
                    {
                        bot.Collide(block);
                        contacts++;
                    }
                    // A block with health h needs h + 1 Collide calls. For example, white ore with
                    // health 10 is destroyed on the 11th call, so contacts is 11.
                    Assert.Equal(kind.health + 1, contacts);
                    // The destroyed block itself, not a copy, must be the one item in the hopper.
                    Assert.Same(block, Assert.Single(bot.Hopper));
                    if (kind.asset != null)
                    {
                        Texture2D tex = Global.content.Load<Texture2D>(kind.asset);
                        Assert.Equal(new Rectangle(0, 0, tex.Width, tex.Height), block.Size);
                    }
                }
            }
            finally
            {
                bot.Hopper.Clear();
                bot.Hopper.AddRange(hopper);
            }
        }

        [Fact]
        public void ActiveBattleFrameTurretTurnsToAMobInRangeAndFiresAtIt()
        {
            game.StartSession(fresh: true);
            try
            {
                // In open space, so no planetoid of the random world blocks the shot and no other mob is nearer.
                Body home = Global.BotList[0].botBody;
                // This ClearSpot keeps 1000 units beyond each planetoid's radius and 1500 from
                // stars and mobs, so the frame and the mob fit with nothing in the way.
                home.Position = ClearSpot();
                home.LinearVelocity = Vector2.Zero;
                game.Step(3);
                // The Battle frame is built 400 units below the bot.
                Vector2 at = home.Position + new Vector2(0, 400);
                Frame frame = new Frame((int)at.X, (int)at.Y, FrameType.Battle);
                frame.setOwner(Global.currentPlayer);
                frame.LoadContent(Global.content, Global.world, 0);
                Global.FrameList.Add(frame);
                Turret turret = frame.turretList[0];
                // As Hardpoint.JoinBot does when a bot docks at the Battle frame's control point.
                foreach (Turret t in frame.turretList)
                {
                    t.active = true;
                    t.owner = Global.currentPlayer;
                }

                // The mob is put 250 units to the left of the first turret and made static, so it
                // cannot drift out of range while the turrets track it.
                DrifterMob mob = new DrifterMob(0, 0);
                mob.Active = true;
                mob.LoadContent(Global.content, Global.world);
                mob.mobBody.Position = turret.turretBody.Position + new Vector2(-250, 0);
                mob.mobBody.BodyType = BodyType.Static;
                Global.MobList.Add(mob);
                // Health before firing, so that a hit can be seen as a lower value afterwards.
                int health = mob.MOB_HEALTH;

                // Whichever of the frame's turrets fires first (another may kill the mob before the first one shoots).
                Turret shooter = null;
                // Steps up to 120 times and stops at the first turret that has any green-laser
                // emitter with live particles.
                for (int i = 0; i < 120 && shooter == null; i++)
                {
                    game.Step();
                    shooter = frame.turretList.FirstOrDefault(t => t.greenLaser.Any(e => e.ActiveParticlesCount > 0));
                }
                Assert.NotNull(shooter);
                Vector2 to = mob.mobBody.Position - shooter.turretBody.Position;
                // The angle from the shooter to the mob minus the turret's rotation, wrapped into
                // [-π, π], must be within 0.2 rad. For the mob straight to the left, Atan2 gives
                // π, so the rotation must be near ±π.
                Assert.InRange(MathHelper.WrapAngle((float)Math.Atan2(to.Y, to.X) - shooter.turretBody.Rotation), -0.2f, 0.2f);
                // Either the shot hurt the mob or it killed it, which removes it from MobList.
                Assert.True(mob.MOB_HEALTH < health || !Global.MobList.Contains(mob));
            }
            finally
            {
                // Leaving the session drops the added frame and mob, so the next test does not
                // start with them.
                game.BackToMainMenu();
            }
        }

        [Fact]
        public void TheYConnectorBodyCoversItsWholeOutline()
        {
            game.StartSession(fresh: true);
            Frame frame = new Frame(0, 0, FrameType.YConnect);
            frame.LoadContent(Global.content, Global.world, 0);
            // A 15 x 92 bar and a 41 x 42 stem at density 1, made ten times heavier.
            Assert.Equal(10 * (15 * 92 + 41 * 42), frame.frameBody.Mass, 1);
            // The frame was never put in FrameList, so removing its body is enough to keep it out
            // of the shared world.
            Global.world.RemoveBody(frame.frameBody);
        }

        [Fact]
        public void StorySetupPlacesItsCanistersAroundTheStartOnlyOnce()
        {
            game.StartSession(fresh: true);
            game.Step(5);
            // The eight story canisters that setup is expected to place.
            string[] titles = { "Getting Around", "Ore Is Money", "Research", "The Map", "Bot Menu", "Beacon Capsule", "Lost Delivery", "Delivery Found" };
            Canister[] story = Global.CanList.Where(c => titles.Contains(c.CAN_TITLE)).ToArray();
            Assert.Equal(titles.Length, story.Length);
            // Each one lies between 290 and 4510 units from the world origin.
            Assert.All(story, c => Assert.InRange(c.canBody.Position.Length(), 290f, 4510f));

            // Running setup again must not add more copies, so the count of titled canisters stays
            // at eight.
            Story.Setup(12345);
            Assert.Equal(titles.Length, Global.CanList.Count(c => titles.Contains(c.CAN_TITLE)));
        }

        [Fact]
        public void ClawCallbackTiesEachPlanetoidInItsBoxToTheClawOnce()
        {
            game.StartSession();
            try
            {
                Vector2 at = Global.BotList[0].botBody.Position + new Vector2(400, 0);
                Frame claw = new Frame((int)at.X, (int)at.Y, FrameType.Claw);
                claw.setOwner(Global.currentPlayer);
                claw.LoadContent(Global.content, Global.world, 0);
                Global.FrameList.Add(claw);

                // As the claw part of Frame.Update lays out its search.
                aRayCastCallback callback = new aRayCastCallback();
                // A negative h puts the search origin behind the frame. At rotation 0, sin(π) is 0
                // and -cos(π) × -290 is -290, so init is the frame's position plus (0, -290).
                callback.h = -290;
                Body f = claw.frameBody;
                callback.init = f.Position + new Vector2((float)Math.Sin(f.Rotation + Math.PI) * callback.h, -(float)Math.Cos(f.Rotation + Math.PI) * callback.h);

                // Off-screen bodies are disabled and out of queries: enable every planetoid and star, as if in view,
                // and take planetoids each alone in its box.
                foreach (Body b in Global.PlanetoidList.Select(p => p.circleBody).Concat(Global.StarList.Select(s => s.circleBody)))
                    b.Enabled = true;
                // Takes two planetoids whose 2-unit box catches only themselves, so each query
                // below meets exactly one planetoid. planets[1] is kept for the second callback.
                Body[] planets = Global.PlanetoidList.Select(p => p.circleBody).Where(b => Catchable(b).SequenceEqual(new[] { b })).Take(2).ToArray();
                Body planet = planets[0];
                Body bot = Global.BotList[0].botBody;
                // The planetoid is queried twice to show that a second hit adds no second joint.
                // The bot query shows that a bot is not tied.
                foreach (Body body in new[] { planet, planet, bot })
                {
                    Vector2 lo = body.Position - Vector2.One, hi = body.Position + Vector2.One;
                    AABB box = new AABB(ref lo, ref hi);
                    Global.world.QueryAABB(callback.rclb, ref box);
                }
                // The bot isn't tied, only a planetoid or star whose box reaches over it (a random world has some).
                Body[] tied = new[] { planet }.Concat(Catchable(bot)).Distinct().ToArray();
                // Each joint's BodyB is compared in order against the expected bodies.
                Assert.Equal(tied, claw.boundBodies.Select(j => j.BodyB));

                // A second callback whose origin is 500 units further along X. Querying another
                // planetoid through it must leave this claw's joint count unchanged.
                aRayCastCallback elsewhere = new aRayCastCallback { h = -290, init = callback.init + new Vector2(500, 0) };
                Body other = planets[1];
                Vector2 lo2 = other.Position - Vector2.One, hi2 = other.Position + Vector2.One;
                AABB box2 = new AABB(ref lo2, ref hi2);
                Global.world.QueryAABB(elsewhere.rclb, ref box2);
                Assert.Equal(tied.Length, claw.boundBodies.Count);
            }
            finally
            {
                game.BackToMainMenu();
            }
        }

        static Vector2 ClearSpot()
        {
            // Searches outward in rings every 150 units, trying angles 0 to 6.0 in 0.5 rad steps
            // (13 per ring), and returns the first point clear of everything. The loop has no
            // other exit.
            for (int r = 0; ; r += 150)
                for (double a = 0; a < 2 * Math.PI; a += 0.5)
                {
                    Vector2 c = new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
                    // Required clearance: the planetoid's radius plus 1000, and 1500 from every
                    // star and mob.
                    if (Global.PlanetoidList.All(p => Vector2.Distance(p.circleBody.Position, c) > p.diameter / 2 + 1000)
                        && Global.StarList.All(s => Vector2.Distance(s.circleBody.Position, c) > 1500)
                        && Global.MobList.All(m => Vector2.Distance(m.mobBody.Position, c) > 1500))
                        return c;
                }
        }

        // The planetoids and stars (what a claw takes) whose fixtures reach into a 2-unit box at the body.
        static Body[] Catchable(Body at)
        {
            var found = new System.Collections.Generic.List<Body>();
            Vector2 lo = at.Position - Vector2.One, hi = at.Position + Vector2.One;
            AABB box = new AABB(ref lo, ref hi);
            Global.world.QueryAABB(f =>
            {
                // Only fixtures whose category is exactly Cat3 or Cat10 count. Each body is added
                // once even if several of its fixtures overlap the box, and returning true lets
                // the query continue.
                if ((f.CollisionCategories == Category.Cat3 || f.CollisionCategories == Category.Cat10) && !found.Contains(f.Body))
                    found.Add(f.Body);
                return true;
            }, ref box);
            return found.ToArray();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void JournalAndMapScreensCloseWhenTheirKeyIsReleased(bool journal)
        {
            // Both cases share one flow: hold the key, wait for the overlay to open, then release
            // the key and wait for the gameplay screen.
            GameplayScreen screen = game.StartSession();
            Microsoft.Xna.Framework.Input.Keys key = journal ? KeyControls.journal : KeyControls.map;
            try
            {
                GameFixture.HoldKeys(key);
                // Waits up to 30 steps for the overlay to reach the top; the three extra steps
                // check that it stays open while the key is held.
                game.StepUntil(() => journal ? game.Top is JournalScreen : game.Top is MapScreen, 30);
                game.Step(3);
                Assert.True(journal ? game.Top is JournalScreen : game.Top is MapScreen);
                // Gameplay drawing is switched off while the journal or map is up.
                Assert.False(Global.draw);
                if (!journal)
                    Assert.NotNull(MapMenu.mapPanel);
            }
            finally
            {
                // All keys are released in finally so that a failed assertion cannot leave a key
                // held for later tests.
                GameFixture.HoldKeys();
            }
            // After release, the gameplay screen must be back on top with drawing on, and the map
            // panel must be cleared.
            game.StepUntil(() => game.Top == screen && Global.draw, 30);
            Assert.Null(MapMenu.mapPanel);
        }
    }
}

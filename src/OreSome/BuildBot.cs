/*
 * Implements a builder bot that drills ore out of planetoids, stores it in its hopper, spends it
 * to pay for new bots, and has several active abilities: rockets, a push pulse, stasis, probe and
 * asteroid spawning, and a healing field. LoadContent has to run before Update or Draw, because
 * both use the particle effects and textures it loads without checking them. Drilling runs as a
 * cycle. Bore creates a separate drill body and keeps driving it forward. Update tests that body
 * against planetoid blocks and passes each contact to Collide, which either collects the block or
 * wears it down and ends the drill through StopBore. The bore timer, drillDelay, regenCountdown
 * and the isDrilling/drillBody pair are the per-bot state carried between frames, while BlowRadius
 * shares two static raycast result fields with its callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Windows.Forms;
using ProjectMercury;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;

namespace OreSome
{
    /// <summary>
    /// Builder variant of Bot. It turns on every ore colour flag so it can collect any ore, and it
    /// adds drilling, ability and purchase state on top of the base bot.
    /// </summary>
    class BuildBot : Bot
    {
        /// <summary>
        /// Sprites that Draw switches between: drill while isDrilling is true, normal otherwise.
        /// LoadContent picks both according to the bot's owner.
        /// </summary>
        Texture2D normal, drill;

        /// <summary>
        /// Also used as the base distance for rocket spawn offsets: 50 * 1.3 gives 65 units for
        /// single rockets, and 50 * 1.2 gives 60 units for the rocket spread.
        /// </summary>
        public static int BUILDERBOT_SIZE = 50;
        public static string BUILDERBOT_ASSETNAME = "Sprites/buildbot";
        /// <summary>
        /// Each Fire method copies this value into BUILDERBOT_CURRENTCOOLDOWN after launching its
        /// projectiles.
        /// </summary>
        public static int BUILDERBOT_MAXCOOLDOWN = 30;
        //ACTUAL ABILITIES!!
        public int BUILDERBOT_DRILLSIZE = 10;
        public static int BUILDERBOT_HOPPERSIZE = 5000;
        /// <summary>
        /// Number of Update ticks a bore lasts before Update calls StopBore, unless research entry
        /// 31 selects the longer value below.
        /// </summary>
        public int BUILDERBOT_MAXBORETIME = 50;
        /// <summary>
        /// Bore length in ticks once research entry 31 is researched, twice the normal 50.
        /// </summary>
        public int BUILDERBOT_MAXBORETIMELONG = 100;
        /// <summary>
        /// Remaining bore ticks. Bore sets it, Update decrements it once per call, and when it
        /// reaches exactly zero Update calls StopBore.
        /// </summary>
        public int BUILDERBOT_BORETIME = 0;
        /// <summary>
        /// Set to BUILDERBOT_MAXCOOLDOWN by each successful rocket launch.
        /// </summary>
        public int BUILDERBOT_CURRENTCOOLDOWN = 0;
        public int BUILDERBOT_MAXHEALTH = 100;
        public int BUILDERBOT_CURRENTHEALTH = 100;
        public int BUILDERBOT_GUNPOWER = 5;

        /// <summary>
        /// Number of Update calls the healing field stays active. RegenField sets it to 50, and
        /// each Update decrements it while healing nearby bots.
        /// </summary>
        public int regenCountdown = 0;

        /// <summary>
        /// Per-bot copies of the bore, teleport and pulse effects. LoadContent creates them and
        /// Update advances them by the elapsed seconds each frame.
        /// </summary>
        public ParticleEffect redbore, redteleport, pushPulse;
        /// <summary>
        /// Drill physics body, present only while a bore is running. Bore sets it together with
        /// isDrilling, and StopBore clears both, so Draw and StopBore can use drillBody whenever
        /// isDrilling is true.
        /// </summary>
        public Body drillBody;
        public bool isDrilling = false;

        /// <summary>
        /// Delay before another bore can start, counted in Bore calls rather than frames. StopBore
        /// sets it to 30, and Bore only creates a new drill once it is back to 0.
        /// </summary>
        public int drillDelay = 0;

        Texture2D dropCircle;

        /// <summary>
        /// Content manager kept from LoadContent so the Fire methods can load projectile content
        /// later.
        /// </summary>
        ContentManager conMan;


        /// <summary>
        /// Creates a builder bot at world position (x, y) with all ore types enabled, a 200 ore
        /// reach, a 5000 block hopper, speed 1000 and 100 health.
        /// </summary>
        public BuildBot(int x, int y)
            : base()
        {
            //global bot booleans
            ORE_GREEN = true;
            ORE_BLUE = true;
            ORE_YELLOW = true;
            ORE_RED = true;
            ORE_CYAN = true;
            ORE_PINK = true;
            ORE_ORANGE = true;
            ORE_PURPLE = true;
            ORE_WHITE = true;

            // These base fields must be assigned before Setup is called below, so that Setup sees
            // the builder's values rather than the base defaults.
            BOT_OREDISTANCE = 200;
            BOT_HOPPERSIZE = 5000;

            BOT_ASSETNAME = BUILDERBOT_ASSETNAME;
            BOT_SPEED = 1000;
            BOT_SIZE = BUILDERBOT_SIZE;

            BOT_MAXHEALTH = BUILDERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BUILDERBOT_CURRENTHEALTH;

            // Called last so every BOT_ field set above is already in place when it runs.
            Setup(x, y);
        }

        /// <summary>
        /// Loads the owner-specific sprites, the three particle effects and the drop circle
        /// texture, then hands off to the base loader. The owner must already be set when this
        /// runs, because it decides which sprite set is loaded.
        /// </summary>
        public void LoadContent(ContentManager theContentManager, World w, int menuX, int cameraPositionX, int cameraPositionY)
        {
            // This one texture is loaded through Global.content rather than through the content
            // manager that was passed in.
            singleTex = Global.content.Load<Texture2D>("Sprites/buildbotsingle");
            // Each known owner gets its own normal/drill sprite pair. Any other owner value falls
            // through to the plain buildbot sprites.
            if (owner == BotOwner.OreQward)
            {
                normal = theContentManager.Load<Texture2D>("Sprites/buildbotqward");
                drill = theContentManager.Load<Texture2D>("Sprites/buildbotdrillqward");
            }
            else if (owner == BotOwner.OreStruck)
            {
                normal = theContentManager.Load<Texture2D>("Sprites/buildbotstruck");
                drill = theContentManager.Load<Texture2D>("Sprites/buildbotdrillstruck");
            }
            else if (owner == BotOwner.OreFull)
            {
                normal = theContentManager.Load<Texture2D>("Sprites/buildbotfull");
                drill = theContentManager.Load<Texture2D>("Sprites/buildbotdrillfull");
            }
            else
            {
                normal = theContentManager.Load<Texture2D>("Sprites/buildbot");
                drill = theContentManager.Load<Texture2D>("Sprites/buildbotdrill");
            }

            redbore = new ParticleEffect();
            // ContentManager returns the same cached asset for repeated loads, so the effect is
            // deep-copied. That way each bot triggers and updates its own instance instead of
            // sharing one between all builder bots.
            redbore = theContentManager.Load<ParticleEffect>("Particles/redborer").DeepCopy();
            redbore.LoadContent(theContentManager);
            redbore.Initialise();

            redteleport = new ParticleEffect();
            redteleport = theContentManager.Load<ParticleEffect>("Particles/redteleport").DeepCopy();
            redteleport.LoadContent(theContentManager);
            redteleport.Initialise();

            pushPulse = new ParticleEffect();
            pushPulse = theContentManager.Load<ParticleEffect>("Particles/blowpulsering").DeepCopy();
            pushPulse.LoadContent(theContentManager);
            pushPulse.Initialise();

            // Kept for the rocket methods, which load their projectiles with this manager.
            conMan = theContentManager;
            dropCircle = theContentManager.Load<Texture2D>("Sprites/circle2");

            // Runs after the builder's own assets are loaded.
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Fraction along the last raycast at which the accepted hit lies. It is static, so it is
        /// shared by every BuildBot, and BlowRadius resets it to 0 before each cast.
        /// </summary>
        private static float hitFrac = 0.0f;

        /// <summary>
        /// Body accepted by the last raycast callback. It is static and shared like hitFrac, and
        /// BlowRadius sets it to null before each cast.
        /// </summary>
        public static Body hitBody;

        /// <summary>
        /// The callback is stored once as a delegate so each raycast in BlowRadius reuses it.
        /// </summary>
        internal static RayCastCallback _BeamCallback = BeamHitCallback;
        static Func<Fixture, bool> so;

        /// <summary>
        /// Farseer raycast callback. Returning the hit fraction clips the ray at that point, so
        /// later reports can only be nearer, and the final hitBody is the closest accepted body.
        /// Returning -1 makes the raycast ignore the fixture and carry on.
        /// </summary>
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint,
            Vector2 intersectionNormal, float fraction)
        {
            // Only the first fixture of the hit body decides its category. Bodies whose first
            // fixture is Cat1 are skipped entirely, so they neither block the ray nor get pushed.
            if (hitFixture.Body.FixtureList[0].CollisionCategories != Category.Cat1)
            {
                hitBody = hitFixture.Body;
                hitFrac = fraction;
                return fraction;
            }
            else
            {
                // -1 tells the raycast to ignore this fixture and continue past it.
                return -1;
            }

        }



        /// <summary>
        /// Pushes each world body near (x, y) away from that point. For each body within 1000 units
        /// it casts rays outward in a circle of the given radius until one ray's nearest hit is
        /// that body, then applies one outward impulse and moves on to the next body.
        /// </summary>
        public void BlowRadius(int x, int y, int radius, float power)
        {
            for (int i = 0; i < Global.world.BodyList.Count; i++)
            {
                float currentX = x - Global.world.BodyList[i].Position.X;
                float currentY = y - Global.world.BodyList[i].Position.Y;
                double currentDist = Math.Sqrt((currentX * currentX) + (currentY * currentY));
                // Coarse distance gate measured from the body's origin. Bodies beyond 1000 units
                // cast no rays at all, whatever the radius.
                if (currentDist < 1000)
                {
                    // A 2 degree step in radians, giving about 180 rays around the full circle.
                    double step = 2 * Math.PI / 180;

                    for (int k = 0; k < (int)(2 * Math.PI / step); k++)
                    {
                        // Ray end point at the given radius. Angle 0 points toward negative y, and
                        // increasing angles sweep round through positive x.
                        Vector2 end = new Vector2(x + (float)Math.Sin(step * k) * radius, y - (float)Math.Cos(step * k) * radius);
                        // The shared results are cleared before each cast so a hit left over from
                        // an earlier ray or body is not mistaken for this one.
                        hitBody = null;
                        hitFrac = 0;
                        Global.world.RayCast(_BeamCallback, new Vector2(x, y), end);
                        // Only counts when the nearest accepted hit along this ray is the body
                        // currently being processed. A hit at fraction exactly 0 is treated as no
                        // hit.
                        if (hitFrac != 0 && hitBody == Global.world.BodyList[i])
                        {
                            // Converts the hit fraction into a distance on a fixed 1000 unit
                            // scale. For PushPulse's radius of 200 the limit below is 2000, which
                            // any fraction from 0 to 1 satisfies.
                            float rayDist = 1000 * hitFrac;
                            if (rayDist < (radius * 10))
                            {
                                // Impulse scale falls off with distance from the centre and is
                                // truncated to an int. For example, with radius 200, power 0.01
                                // and a body 150 units away, r = (int)(50 / 0.01) = 5000. A body
                                // 250 units away gives a negative value, which is clamped to 0.
                                int r = (int)((radius - currentDist) / power);
                                if (r < 0)
                                {
                                    r = 0;
                                }
                                // Direction runs from the centre to the body's position, so the
                                // push is outward. The vector is not normalised, so farther bodies
                                // get a longer vector before scaling by r.
                                Vector2 v = (hitBody.Position - new Vector2(x, y)) * r;
                                hitBody.ApplyLinearImpulse(v);
                                // Stops casting rays for this body after its first qualifying hit,
                                // so each body receives at most one impulse per call.
                                break;
                            }
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Plays the pulse effect at the bot's screen position (world position plus camera offset),
        /// then pushes nearby bodies outward from the bot's centre with radius 200 and power 0.01.
        /// </summary>
        public void PushPulse()
        {
            Vector2 hold = new Vector2(botBody.Position.X + cameraPositionX, botBody.Position.Y + cameraPositionY);
            ExtendedParticleEffect.Trigger(pushPulse, ref hold, BOT_SIZE / 2, botBody.Rotation + (float)Math.PI, 0, Vector2.Zero, false);
            BlowRadius((int)botBody.Position.X, (int)botBody.Position.Y, 200, .01f);
        }

        /// <summary>
        /// Puts into stasis every frame whose body has a Cat8 fixture inside a 1600 by 1600 box
        /// centred on the bot.
        /// </summary>
        public void Stasis()
        {
            Vector2 lowerBound = Position + new Vector2(-800, -800);
            Vector2 upperBound = Position + new Vector2(800, 800);
            AABB bounds = new AABB(ref lowerBound, ref upperBound);
            Global.world.QueryAABB(fixture =>
            {
                // Only Cat8 fixtures are matched, and the owning frame is found by a linear search
                // of Global.FrameList for the fixture's body.
                if (fixture.CollisionCategories == Category.Cat8)
                {
                    for (int i = 0; i < Global.FrameList.Count; i++)
                    {
                        if (Global.FrameList[i].frameBody == fixture.Body)
                        {
                            // Every matching frame gets a 1000 countdown together with the stasis
                            // flag. A body with several Cat8 fixtures just sets the same values
                            // again.
                            Global.FrameList[i].stasisCountdown = 1000;
                            Global.FrameList[i].stasis = true;
                        }
                    }
                }

                // Returning true keeps the AABB query running, so every fixture in the box is
                // visited.
                return true;
            }, ref bounds);

        }

        /// <summary>
        /// Spawns a Probe bot 40 units to the side of the builder, wires up its click handlers and
        /// adds it to the global bot list. When controlMode is off it then selects the new probe
        /// and can move the camera onto it.
        /// </summary>
        public void Probe()
        {
            SoundEffects.PlayEffect(SoundEffects.drop, botBody.Position);
            Vector2 spawnPosition = botBody.Position;
            float p = 40;
            // Since sin(r + π/2) = cos r and -cos(r + π/2) = sin r, the offset is (cos r, sin r) *
            // 40. At rotation 0 the probe appears 40 units along positive x.
            Vector2 spawnModifier = new Vector2((float)Math.Sin(botBody.Rotation + (1.5707963267948966)) * p, -(float)Math.Cos(botBody.Rotation + (1.5707963267948966)) * p);
            spawnPosition = spawnPosition + spawnModifier;
            Probe k = new Probe((int)spawnPosition.X, (int)spawnPosition.Y);
            k.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
            k.clickable.OnClick += Clickable.clickable_OnClick;
            k.clickable.OnRightClick += Clickable.clickable_OnRightClick;
            k.clickable.OnRightHeld += Clickable.clickable_OnRightHeld;
            // The probe is assigned to the current player, not to this bot's owner.
            k.owner = Global.currentPlayer;
            k.botBody.Rotation = botBody.Rotation;
            Global.BotList.Add(k);
            // The newly added probe is the last entry in BotList. The loop selects only that entry
            // and clears the selection flag on every other bot.
            if (!Global.controlMode)
            {
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (i == (Global.BotList.Count - 1))
                    {
                        Global.BotList[i].isSelected = true;
                        if (Global.botCamLock)
                        {
                            Global.selectedBot = Global.BotList[i];
                            // Centres the camera on the new bot. For a bot at x = 1000 with an 800
                            // pixel wide viewport, cameraPosition.X = -((1000 - 400) / 2) = -300.
                            Global.cameraPosition.X = -((Global.BotList[i].botBody.Position.X - Global.gScreen.ScreenManager.GraphicsDevice.Viewport.Width / 2) / 2);
                            Global.cameraPosition.Y = -((Global.BotList[i].botBody.Position.Y - Global.gScreen.ScreenManager.GraphicsDevice.Viewport.Height / 2) / 2);
                        }
                    }
                    else
                    {
                        Global.BotList[i].isSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Turns on the healing field for the next 50 Update calls. Calling it again restarts the
        /// count at 50 rather than adding to it.
        /// </summary>
        public void RegenField()
        {
            regenCountdown = 50;
        }



        /// <summary>
        /// Creates an asteroid field 530 units off the bot's side and launches every asteroid in it
        /// along that same direction.
        /// </summary>
        public void Asteroid()
        {
            Vector2 spawnPosition = botBody.Position;
            float p = 530;
            // Same (cos r, sin r) direction as in Probe, scaled to 530 units, so spawnModifier has
            // length 530.
            Vector2 spawnModifier = new Vector2((float)Math.Sin(botBody.Rotation + (1.5707963267948966)) * p, -(float)Math.Cos(botBody.Rotation + (1.5707963267948966)) * p);
            // A new Random is created on each call and seeded from the clock, so calls made very
            // close together can produce the same rotations.
            Random rand = new Random();
            Vector2 realModifier = spawnPosition + spawnModifier;
            List<Planetoid> pList = new List<Planetoid>();
            // Generates a field of size 600 centred on the spawn point into a fresh list. Only the
            // planetoids returned here are loaded and added to the game.
            pList = RegionGenerator.AddAsteroidField(pList, (int)realModifier.X, (int)realModifier.Y, 600, RegionGenerator.RegionType.Central, null);
            for (int i = 0; i < pList.Count; i++)
            {
                // Stored on each planetoid for its own use, scaled up 800 times from the spawn
                // offset.
                pList[i].asteroidImpulse = spawnModifier * 800;
                pList[i].LoadContent(Global.content, Global.world);
                float r = (float)(Math.PI * 2 * rand.NextDouble());
                pList[i].circleBody.Rotation = r;
                // An impulse of spawnModifier times the mass changes velocity by exactly
                // spawnModifier. Every asteroid therefore gains the same 530 units per second in
                // the facing direction, whatever its size.
                pList[i].circleBody.ApplyLinearImpulse(spawnModifier * pList[i].circleBody.Mass);
                Global.PlanetoidList.Add(pList[i]);
            }

        }

        #region Firing Rockets

        /// <summary>
        /// Fires a star rocket
        /// </summary>
        public void FireStarRocket()
        {
            // Bots not controlled by the current player can always fire. The current player's bot
            // needs research entry 78 first.
            if (owner != Global.currentPlayer || ResearchList.resList[78].isResearched)
            {
                // -sin(r - π/2) = cos r and cos(r - π/2) = sin r, so the projectile starts 65
                // units (50 * 1.3) in front of the bot along (cos r, sin r). Each term is
                // truncated to an int separately.
                StarProj k = new StarProj(-(int)(Math.Sin(botBody.Rotation - (1.5707963267948966)) * BUILDERBOT_SIZE * 1.3) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - (1.5707963267948966)) * BUILDERBOT_SIZE * 1.3) + (int)botBody.Position.Y, cameraPositionX, cameraPositionY, owner);
                k.LoadContent(conMan, Global.world);
                k.projBody.Rotation = (float)(botBody.Rotation);
                // Projectile impacts are handled by the shared rocket collision handler.
                k.projBody.OnCollision += Collision.rocket_OnCollision;

                Global.ProjList.Add(k);
                // Restarts the cooldown only when a projectile was actually fired.
                BUILDERBOT_CURRENTCOOLDOWN = BUILDERBOT_MAXCOOLDOWN;
            }
        }

        /// <summary>
        /// Fires a nebula rocket
        /// </summary>
        public void FireNebRocket()
        {
            // Same spawn and gating as FireStarRocket, but gated on research entry 69.
            if (owner != Global.currentPlayer || ResearchList.resList[69].isResearched)
            {
                NebProj k = new NebProj(-(int)(Math.Sin(botBody.Rotation - (1.5707963267948966)) * BUILDERBOT_SIZE * 1.3) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - (1.5707963267948966)) * BUILDERBOT_SIZE * 1.3) + (int)botBody.Position.Y, cameraPositionX, cameraPositionY, owner);
                k.LoadContent(conMan, Global.world);
                k.projBody.Rotation = (float)(botBody.Rotation);
                k.projBody.OnCollision += Collision.rocket_OnCollision;

                Global.ProjList.Add(k);
                BUILDERBOT_CURRENTCOOLDOWN = BUILDERBOT_MAXCOOLDOWN;
            }
        }

        /// <summary>
        /// Fires a planet rocket
        /// </summary>
        public void FirePlanetRocket()
        {
            // Same spawn and gating as FireStarRocket, but gated on research entry 28.
            if (owner != Global.currentPlayer || ResearchList.resList[28].isResearched)
            {
                PlanetProj k = new PlanetProj(-(int)(Math.Sin(botBody.Rotation - (1.5707963267948966)) * BUILDERBOT_SIZE * 1.3) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - (1.5707963267948966)) * BUILDERBOT_SIZE * 1.3) + (int)botBody.Position.Y, cameraPositionX, cameraPositionY, owner);
                k.LoadContent(conMan, Global.world);
                k.projBody.Rotation = (float)(botBody.Rotation);
                k.projBody.OnCollision += Collision.rocket_OnCollision;

                Global.ProjList.Add(k);
                BUILDERBOT_CURRENTCOOLDOWN = BUILDERBOT_MAXCOOLDOWN;
            }
        }

        /// <summary>
        /// Fires a spread of five rockets.
        /// </summary>
        public void FireRocket()
        {
            // Same ownership rule as the other rockets, gated on research entry 33. All five
            // rockets are launched in one call and share a single cooldown reset.
            if (owner != Global.currentPlayer || ResearchList.resList[33].isResearched)
            {
                // Spawn angles are offset by +0.5, -0.5, +0.25, -0.25 and 0 radians. x uses a
                // distance of 60 (50 * 1.2) and y uses 54 ((50 - 5) * 1.2), so the spawn points
                // lie on a slightly flattened arc in front of the bot.
                RocketProj k = new RocketProj(-(int)(Math.Sin(botBody.Rotation - (1.5707963267948966) + .5) * BUILDERBOT_SIZE * 1.2) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - (1.5707963267948966) + .5) * (BUILDERBOT_SIZE - 5) * 1.2) + (int)botBody.Position.Y, cameraPositionX, cameraPositionY, owner);
                k.LoadContent(conMan, Global.world);
                // Headings fan out by +1, -1, +0.5, -0.5 and 0 radians, twice the spawn angle
                // offsets, so the outer rockets diverge more steeply.
                k.projBody.Rotation = (float)(botBody.Rotation + 1);
                k.projBody.OnCollision += Collision.rocket_OnCollision;

                Global.ProjList.Add(k);

                RocketProj m = new RocketProj(-(int)(Math.Sin(botBody.Rotation - (1.5707963267948966) - .5) * BUILDERBOT_SIZE * 1.2) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - (1.5707963267948966) - .5) * (BUILDERBOT_SIZE - 5) * 1.2) + (int)botBody.Position.Y, cameraPositionX, cameraPositionY, owner);
                m.LoadContent(conMan, Global.world);
                m.projBody.Rotation = (float)(botBody.Rotation - 1);
                m.projBody.OnCollision += Collision.rocket_OnCollision;

                Global.ProjList.Add(m);

                RocketProj o = new RocketProj(-(int)(Math.Sin(botBody.Rotation - (1.5707963267948966) + .25) * BUILDERBOT_SIZE * 1.2) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - (1.5707963267948966) + .25) * (BUILDERBOT_SIZE - 5) * 1.2) + (int)botBody.Position.Y, cameraPositionX, cameraPositionY, owner);
                o.LoadContent(conMan, Global.world);
                o.projBody.Rotation = (float)(botBody.Rotation + .5);
                o.projBody.OnCollision += Collision.rocket_OnCollision;

                Global.ProjList.Add(o);

                RocketProj i = new RocketProj(-(int)(Math.Sin(botBody.Rotation - (1.5707963267948966) - .25) * BUILDERBOT_SIZE * 1.2) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - (1.5707963267948966) - .25) * (BUILDERBOT_SIZE - 5) * 1.2) + (int)botBody.Position.Y, cameraPositionX, cameraPositionY, owner);
                i.LoadContent(conMan, Global.world);
                i.projBody.Rotation = (float)(botBody.Rotation - .5);
                i.projBody.OnCollision += Collision.rocket_OnCollision;

                Global.ProjList.Add(i);

                RocketProj n = new RocketProj(-(int)(Math.Sin(botBody.Rotation - (1.5707963267948966)) * BUILDERBOT_SIZE * 1.2) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - (1.5707963267948966)) * (BUILDERBOT_SIZE - 5) * 1.2) + (int)botBody.Position.Y, cameraPositionX, cameraPositionY, owner);
                n.LoadContent(conMan, Global.world);
                n.projBody.Rotation = (float)(botBody.Rotation);
                n.projBody.OnCollision += Collision.rocket_OnCollision;

                Global.ProjList.Add(n);
                // One cooldown reset covers the whole volley of five.
                BUILDERBOT_CURRENTCOOLDOWN = BUILDERBOT_MAXCOOLDOWN;
            }
        }

        #endregion

        #region Drill Breaking Stuff
        /// <summary>
        /// Bores a hole into the terrain for this bot.
        /// </summary>
        public void Bore()
        {
            // A new drill starts only when none exists and the post-bore delay has run out.
            // Otherwise the call just counts the delay down.
            if (drillBody == null && drillDelay == 0)
            {
                isDrilling = true;
                int boreTime = BUILDERBOT_MAXBORETIME;
                // Research entry 31 doubles the bore from 50 to 100 ticks.
                if (ResearchList.resList[31].isResearched)
                {
                    boreTime = BUILDERBOT_MAXBORETIMELONG;
                }
                BUILDERBOT_BORETIME = boreTime;
                drillBody = new Body();
                int drillForwardDistance = 40;
                // The drill appears 40 units ahead of the bot's centre along (cos r, sin r), the
                // same forward axis the rockets use.
                Vector2 drillSpawn = new Vector2(-(int)(Math.Sin(botBody.Rotation - 1.5707963267948966) * drillForwardDistance) + (int)botBody.Position.X, (int)(Math.Cos(botBody.Rotation - 1.5707963267948966) * drillForwardDistance) + (int)botBody.Position.Y);
                // Square drill body BUILDERBOT_DRILLSIZE units on a side with density 1, added
                // directly to the shared world.
                drillBody = BodyFactory.CreateRectangle(Global.world, BUILDERBOT_DRILLSIZE, BUILDERBOT_DRILLSIZE, 1f, drillSpawn);
                drillBody.OnCollision += Collision.drillBody_OnCollision;
                drillBody.BodyType = BodyType.Dynamic;
                drillBody.Restitution = 0.3f;
                drillBody.LinearDamping = .2f;
                drillBody.AngularDamping = .8f;
                drillBody.Friction = .5f;
                drillBody.Rotation = botBody.Rotation;
                drillBody.CollisionCategories = Category.Cat2;
                // The drill is Cat2 and collides with Cat1, 2, 4–8, 10 and 11, which leaves out
                // Cat3 and Cat9. Contacts are reported through Collision.drillBody_OnCollision.
                drillBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat4|Category.Cat5|Category.Cat6|Category.Cat7|Category.Cat8|Category.Cat10|Category.Cat11;
                AllStop();
            }
            else
            {
                // This branch is also reached while a drill already exists, but drillDelay is 0
                // then, since it only becomes positive in StopBore after the drill is removed.
                if (drillDelay > 0)
                {
                    drillDelay--;
                }
            }
            // Runs on every call while a drill exists, not only on the call that created it.
            if (drillBody != null)
            {
                int ao = 180;
                Vector2 s2 = new Vector2((float)Math.Sin(drillBody.Rotation + (1.5707963267948966)) * ao, -(float)Math.Cos(drillBody.Rotation + (1.5707963267948966)) * ao);
                // Resets the drill's velocity to 180 units per second along its own heading on
                // each call, so damping and impacts between calls do not slow or turn its course.
                drillBody.LinearVelocity = s2;
            }
        }

        /// <summary>
        /// Stops boring into the planet
        /// </summary>
        public void StopBore(bool force = true)
        {
            // Only acts while a drill is running. With force left at its default of true, any
            // caller stops the drill. Passing force false limits the stop to the current player's
            // bot.
            if (isDrilling && (owner == Global.currentPlayer || force))
            {
                // Blocks the next 30 Bore calls from starting a new drill.
                drillDelay = 30;
                // The teleport effect is placed at the drill's screen position, which is why it is
                // triggered before the body is removed.
                Vector2 hold = new Vector2(drillBody.Position.X + cameraPositionX, drillBody.Position.Y + cameraPositionY);
                ExtendedParticleEffect.Trigger(redteleport, ref hold, BOT_SIZE / 2, drillBody.Rotation + (float)Math.PI, 0, Vector2.Zero, false);
                isDrilling = false;
                // Collision filtering is cleared, then the body is removed and the field is
                // nulled. This restores the rule that drillBody is null whenever isDrilling is
                // false.
                drillBody.CollisionCategories = Category.None;
                drillBody.CollidesWith = Category.None;
                Global.world.RemoveBody(drillBody);
                drillBody = null;
            }
        }
        #endregion
        #region Collision Stuff

        /// <summary>
        /// Handles the drill touching something. With hopper space, a block at zero health is
        /// collected; otherwise its health is lowered by one and the bore ends. With a full hopper
        /// the block goes to AttemptDrop, and the bore ends if that fails. Anything that is not a
        /// direct Block subclass ends the bore at once.
        /// </summary>
        public override void Collide(object collided)
        {
            // Compares the immediate base type, so only classes deriving directly from Block count
            // as ore here.
            if (collided.GetType().BaseType.Equals(typeof(Block)) && Hopper.Count < BOT_HOPPERSIZE)
            {
                // Each block touch either collects or damages. For example, a block with
                // ORE_HEALTH 2 takes two bores, each ending at the first contact, and is collected
                // on a third touch.
                if (((Block)collided).ORE_HEALTH == 0)
                {
                    SoundEffects.PlayEffect(SoundEffects.oreTone, ((Block)collided).Position);
                    // The block goes into the hopper and is flagged destroyed, which stops Update
                    // from testing it against the drill again.
                    Hopper.Add((Block)collided);
                    ((Block)collided).isDestroyed = true;
                }
                else
                {
                    ((Block)collided).ORE_HEALTH--;
                    // Any damaging contact ends the current bore, so one bore removes at most one
                    // health point from a block before stopping.
                    StopBore();
                }
            }
            else if (collided.GetType().BaseType.Equals(typeof(Block)) && Hopper.Count >= BOT_HOPPERSIZE)
            {
                // AttemptDrop decides what happens to a block when the hopper is full. The bore
                // continues only if it returns true.
                if (!AttemptDrop((Block)collided))
                {
                    StopBore();
                }
            }
            else
            {
                StopBore();
            }
        }

        #endregion

        /// <summary>
        /// Advances this bot's particle effects. While drilling, tests the drill box against every
        /// planetoid's blocks, then counts down the bore timer and the healing field before running
        /// the base update.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            float elapsed = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            redbore.Update(elapsed);
            redteleport.Update(elapsed);
            pushPulse.Update(elapsed);
            if (isDrilling)//this is the drill part
            {
                if (drillBody != null)
                {
                    // Drill test box reaching BUILDERBOT_DRILLSIZE (10) units each way from the
                    // drill centre, so 20 by 20 in total.
                    BoundingBox temp = new BoundingBox(new Vector3(drillBody.Position.X - BUILDERBOT_DRILLSIZE, drillBody.Position.Y - BUILDERBOT_DRILLSIZE, 0),
                    new Vector3(drillBody.Position.X + BUILDERBOT_DRILLSIZE, drillBody.Position.Y + BUILDERBOT_DRILLSIZE, 0));
                    // The drillBody check stops the scan of further planetoids once a Collide call
                    // has ended the bore through StopBore.
                    for (int i = 0; i < Global.PlanetoidList.Count && drillBody != null; i++)
                    {
                        // Coarse box around the planetoid, from its centre minus half the diameter
                        // to its centre plus the full diameter. It is checked before the per-block
                        // tests.
                        BoundingBox planet = new BoundingBox(new Vector3(Global.PlanetoidList[i].circleBody.Position.X - Global.PlanetoidList[i].diameter / 2, Global.PlanetoidList[i].circleBody.Position.Y - Global.PlanetoidList[i].diameter / 2, 0),
                            new Vector3(Global.PlanetoidList[i].circleBody.Position.X + Global.PlanetoidList[i].diameter, Global.PlanetoidList[i].circleBody.Position.Y + Global.PlanetoidList[i].diameter, 0));
                        if (temp.Intersects(planet))
                        {
                            float x = drillBody.Position.X - Global.PlanetoidList[i].circleBody.Position.X;
                            float y = drillBody.Position.Y - Global.PlanetoidList[i].circleBody.Position.Y;
                            double dist = Math.Sqrt(x * x + y * y);
                            // The tunnel effect plays only when the drill is more than 10 units
                            // inside the rim and the planetoid is neither Debris nor an Asteroid.
                            // For example, with diameter 400 (radius 200), a drill 185 units out
                            // triggers it (195 < 200), but one 195 units out does not.
                            if (dist + 10 < Global.PlanetoidList[i].diameter / 2 && Global.PlanetoidList[i].type != PlanetoidType.Debris && Global.PlanetoidList[i].type != PlanetoidType.Asteroid)
                            {
                                Vector2 emithold = new Vector2(drillBody.Position.X + cameraPositionX, drillBody.Position.Y + cameraPositionY);
                                ExtendedParticleEffect.Trigger(Global.PlanetoidList[i].tunnel, ref emithold, BOT_SIZE / 2, drillBody.Rotation + (float)Math.PI, 0, Vector2.Zero, false);
                            }
                            for (int j = 0; j < Global.PlanetoidList[i].Blocks.Count; j++)
                            {
                                // Block boxes run from Position to Position plus Size, so Position
                                // is taken as a block's top-left corner.
                                BoundingBox block = new BoundingBox(new Vector3(Global.PlanetoidList[i].Blocks[j].Position.X, Global.PlanetoidList[i].Blocks[j].Position.Y, 0),
                                    new Vector3(Global.PlanetoidList[i].Blocks[j].Position.X + Global.PlanetoidList[i].Blocks[j].Size.Width, Global.PlanetoidList[i].Blocks[j].Position.Y + Global.PlanetoidList[i].Blocks[j].Size.Height, 0));
                                // Destroyed blocks are skipped, so a block already collected is
                                // not handed to Collide again.
                                if (temp.Intersects(block) && !Global.PlanetoidList[i].Blocks[j].isDestroyed)
                                {
                                    // Marks the planetoid as having been drilled before the block
                                    // is handled.
                                    Global.PlanetoidList[i].isUntouched = false;
                                    Collide(Global.PlanetoidList[i].Blocks[j]);
                                }
                            }
                        }
                    }
                }
            }

            // The timer counts down even after the drill has stopped some other way. In that case
            // the StopBore call at zero finds isDrilling false and does nothing.
            if (BUILDERBOT_BORETIME > 0)
            {
                BUILDERBOT_BORETIME--;
                if (BUILDERBOT_BORETIME == 0)
                {
                    StopBore();
                }
            }

            // Each Update while the field is active heals every other bot within 300 units of this
            // one.
            if (regenCountdown > 0)
            {
                regenCountdown--;

                for (int j = 0; j < Global.BotList.Count; j++)
                {
                    float x = botBody.Position.X - Global.BotList[j].botBody.Position.X;
                    float y = botBody.Position.Y - Global.BotList[j].botBody.Position.Y;
                    double dist = Math.Sqrt(x * x + y * y);
                    if (dist < 300 && Global.BotList[j] != this)
                    {
                        // Particle position at the target bot's screen location. The sin and cos
                        // terms are cast to int before use, so they add at most one unit.
                        Vector2 emithold = new Vector2((float)(-(int)System.Math.Sin(Global.BotList[j].botBody.Rotation - (1.5707963267948966)) + (int)Global.BotList[j].botBody.Position.X + cameraPositionX), (float)((int)System.Math.Cos(Global.BotList[j].botBody.Rotation - (1.5707963267948966)) + (int)Global.BotList[j].botBody.Position.Y + cameraPositionY));
                        ExtendedParticleEffect.Trigger(Global.BotList[j].buff, ref emithold, 150, Global.BotList[j].botBody.Rotation + (float)Math.PI * 3 / 2, 34);
                        // Up to 100 single-point increments, stopping as soon as health equals the
                        // maximum. Each active tick therefore restores at most 100 health, and
                        // never past the maximum from below.
                        for (int f = 0; f < 100; f++)
                        {
                            if (Global.BotList[j].BOT_CURRENTHEALTH != Global.BotList[j].BOT_MAXHEALTH)
                                Global.BotList[j].BOT_CURRENTHEALTH++;
                        }
                    }
                }
            }

            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Chooses which sprite base.Draw uses and, while drilling, emits bore particles just ahead
        /// of the drill.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (isDrilling)
            {
                // This relies on drillBody being non-null whenever isDrilling is true, as kept by
                // Bore and StopBore.
                Vector2 emithold = new Vector2(drillBody.Position.X + cameraPositionX, drillBody.Position.Y + cameraPositionY);
                int p = 10;
                // A point 10 units along the drill's forward axis, in screen coordinates, where
                // the bore particles are emitted.
                Vector2 spawnModifier = new Vector2((float)System.Math.Sin(drillBody.Rotation + (1.5707963267948966)) * p, -(float)System.Math.Cos(drillBody.Rotation + (1.5707963267948966)) * p) + emithold;

                ExtendedParticleEffect.Trigger(redbore, ref spawnModifier, 50, drillBody.Rotation + (float)Math.PI, 9);
                // tex is set before base.Draw runs, so the sprite swap takes effect in this same
                // frame.
                tex = drill;
            }
            else
            {
                tex = normal;
            }

            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Tries to pay for the given bot with ore from the hopper.
        /// </summary>
        /// <param name="botNum">The bot to pay for.</param>
        /// <param name="isBots">Whether the purchase has to be paid for.</param>
        /// <returns>True if the bot was paid for.</returns>
        public bool TryToBuy(int botNum, bool isBots)
        {
            // Holds the hopper indices of ore matched so far. They are removed only once the whole
            // recipe is covered, so a failed purchase leaves the hopper untouched.
            List<int> toRemove = new List<int>();
            // Each botNum has a fixed recipe of exact ore types. Matching uses the exact runtime
            // type, so subclasses of an ore class do not count. Ore beyond what a recipe needs is
            // left in the hopper.
            if (botNum == 1)
            {
                if (!isBots)
                {
                    return true;
                }
                // Recipe 1 is 50 green and 10 red. For example, with 60 green and 10 red in the
                // hopper, the first 50 green and all 10 red are marked, and the method returns
                // true as soon as the last needed piece is marked.
                int green = 50, red = 10;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(RedOre)))
                    {
                        if (red > 0)
                        {
                            toRemove.Add(i);
                            red--;
                        }
                    }
                    // Checked after each item, so the scan stops as soon as the recipe is met and
                    // later ore is never looked at.
                    if (green <= 0 && red <= 0)
                    {
                        // Indices are removed from last to first, so removing one entry does not
                        // shift the positions of the entries still to be removed.
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                // The scan ran out before the recipe was met, including when the hopper is empty.
                // Nothing has been removed.
                return false;
            }
            else if (botNum == 2)
            {
                // Recipe 2 is 50 green, 50 yellow and 10 red. Unlike recipe 1, it has no isBots
                // shortcut and is always charged.
                int green = 50, yellow = 50, red = 10;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(RedOre)))
                    {
                        if (red > 0)
                        {
                            toRemove.Add(i);
                            red--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(YellowOre)))
                    {
                        if (yellow > 0)
                        {
                            toRemove.Add(i);
                            yellow--;
                        }
                    }
                    if (green <= 0 && red <= 0 && yellow <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 3)
            {
                // Recipe 3 is 50 green, 20 red and 100 blue, with no isBots shortcut.
                int green = 50, red = 20, blue = 100;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(RedOre)))
                    {
                        if (red > 0)
                        {
                            toRemove.Add(i);
                            red--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(BlueOre)))
                    {
                        if (blue > 0)
                        {
                            toRemove.Add(i);
                            blue--;
                        }
                    }
                    if (green <= 0 && red <= 0 && blue <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 4)
            {
                // Red and blue start at zero, so they are never taken and the recipe is
                // effectively 50 green and 50 yellow.
                int green = 50, red = 0, blue = 0, yellow = 50;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(RedOre)))
                    {
                        if (red > 0)
                        {
                            toRemove.Add(i);
                            red--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(BlueOre)))
                    {
                        if (blue > 0)
                        {
                            toRemove.Add(i);
                            blue--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(YellowOre)))
                    {
                        if (yellow > 0)
                        {
                            toRemove.Add(i);
                            yellow--;
                        }
                    }
                    if (green <= 0 && red <= 0 && blue <= 0 && yellow <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 5)
            {
                // Recipe 5 needs only 50 green and is always charged.
                int green = 50;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    if (green <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 6)
            {
                // When isBots is false this type is free and the hopper is not touched. Otherwise
                // it costs 50 green and 50 red.
                if (!isBots)
                {
                    return true;
                }
                int green = 50, red = 50;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(RedOre)))
                    {
                        if (red > 0)
                        {
                            toRemove.Add(i);
                            red--;
                        }
                    }
                    if (green <= 0 && red <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 7)
            {
                if (!isBots)
                {
                    return true;
                }
                // Free when isBots is false. Otherwise it costs 50 green and 50 blue.
                int green = 50, blue = 50;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(BlueOre)))
                    {
                        if (blue > 0)
                        {
                            toRemove.Add(i);
                            blue--;
                        }
                    }
                    if (green <= 0 && blue <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 8)
            {
                if (!isBots)
                {
                    return true;
                }
                // Blue starts at zero, so only 50 green is taken. Recipes 9, 10 and 11 below work
                // the same way.
                int green = 50, blue = 0;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(BlueOre)))
                    {
                        if (blue > 0)
                        {
                            toRemove.Add(i);
                            blue--;
                        }
                    }
                    if (green <= 0 && blue <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 9)
            {
                if (!isBots)
                {
                    return true;
                }
                // Same as recipe 8: free when isBots is false, otherwise 50 green.
                int green = 50, blue = 0;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(BlueOre)))
                    {
                        if (blue > 0)
                        {
                            toRemove.Add(i);
                            blue--;
                        }
                    }
                    if (green <= 0 && blue <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 10)
            {
                if (!isBots)
                {
                    return true;
                }
                // Same as recipe 8: free when isBots is false, otherwise 50 green.
                int green = 50, blue = 0;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(BlueOre)))
                    {
                        if (blue > 0)
                        {
                            toRemove.Add(i);
                            blue--;
                        }
                    }
                    if (green <= 0 && blue <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (botNum == 11)
            {
                if (!isBots)
                {
                    return true;
                }
                // Same as recipe 8: free when isBots is false, otherwise 50 green.
                int green = 50, blue = 0;
                for (int i = 0; i < Hopper.Count; i++)
                {
                    if (Hopper[i].GetType().Equals(typeof(GreenOre)))
                    {
                        if (green > 0)
                        {
                            toRemove.Add(i);
                            green--;
                        }
                    }
                    else if (Hopper[i].GetType().Equals(typeof(BlueOre)))
                    {
                        if (blue > 0)
                        {
                            toRemove.Add(i);
                            blue--;
                        }
                    }
                    if (green <= 0 && blue <= 0)
                    {
                        for (int j = toRemove.Count - 1; j >= 0; j--)
                        {
                            Hopper.RemoveAt(toRemove[j]);
                        }
                        return true;
                    }
                }
                return false;
            }
            else
            {
                // Any botNum outside 1–11 cannot be bought, and the hopper is left unchanged.
                return false;
            }
        }
    }
}

/*
 * Drives a spiky enemy mob whose Update runs only while Global.AIon is set and infected is null.
 * It has three modes: a spike-mode charge counted down by spikeModeCounter that ends by splitting
 * off new spikers, a timed four-spike volley outside three regions, and otherwise a 151-tick roam
 * cycle that scans for nearby bots and fires at them. Every spawned mob and projectile is loaded,
 * given a Collision handler and added to a shared Global list.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;

namespace OreSome
{
    class SpikerMob : Mob
    {
        /// <summary>
        /// Public mutable defaults copied into the inherited fields by the constructor, so changes
        /// reach only spikers built afterwards; SPIKERMOB_SIZE is also read directly for spike
        /// offsets in Update.
        /// </summary>
        public static int SPIKERMOB_HEALTH = 20;
        public static int SPIKERMOB_SIZE = 20;
        public static string SPIKERMOB_SPIKE = "Sprites/bigspike";
        public static string SPIKERMOB_ASSETNAME = "Sprites/virusspike";
        public static string SPIKERMOB_SPAWNERASSETNAME = "Sprites/spawnergreen";

        /// <summary>
        /// Impulse components redrawn at count 15 of each roam cycle and applied on the next
        /// cycle's ticks 1 to 14; both start at 0, so the first cycle pushes nothing.
        /// </summary>
        private int xVel;
        private int yVel;


        /// <summary>
        /// Set to true once a roam scan finds a bot not owned as OreFull, and never cleared here;
        /// spawned children start with it false.
        /// </summary>
        public bool Active = false;

        /// <summary>
        /// Position in the roam cycle; reset to -1 at 150 so the increment brings it straight back
        /// to 0.
        /// </summary>
        private int count = 0;
        private Random rand = new Random((int)DateTime.Now.Ticks);

        public int stunnedCounter = 0;

        /// <summary>
        /// Remaining spike-mode ticks; Update only counts it down, and the tick where it equals 1
        /// performs the split.
        /// </summary>
        public int spikeModeCounter = 0;

        /// <summary>
        /// The inherited Mob settings are filled in before Setup is called, so they are already in
        /// place when it runs; speed is a fixed 1500 rather than a static.
        /// </summary>
        public SpikerMob(int x, int y)
        {
            MOB_SPAWNERASSETNAME = SPIKERMOB_SPAWNERASSETNAME;
            MOB_ASSETNAME = SPIKERMOB_ASSETNAME;
            MOB_SIZE = SPIKERMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = SPIKERMOB_HEALTH;
            Setup(x, y);
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            {
                if (Global.AIon && infected == null)
                {
                    if (spikeModeCounter > 0)
                    {
                        // Every spike-mode tick reloads the spike texture, sets MOB_SIZE to 40 and
                        // resizes backgroundRectangle, until the final tick restores them.
                        tex = Global.content.Load<Texture2D>(SPIKERMOB_SPIKE);
                        MOB_SIZE = 40;
                        backgroundRectangle = new Rectangle((int)Position.X, (int)Position.Y, tex.Width, tex.Height);
                        int charge = 100;
                        // Since sin(r+π/2) = cos r and -cos(r+π/2) = sin r, this pushes with
                        // magnitude 100 along (cos r, sin r); at rotation 0 the impulse is (100,
                        // 0).
                        mobBody.ApplyLinearImpulse(new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * charge,
                                                  -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * charge));

                        if (spikeModeCounter == 1)
                        {
                            System.Random rand = new System.Random();
                            // A local generator, separate from the rand field, picks the child
                            // count; Next(2, 6) excludes 6, so each split makes 2 to 5 children.
                            int num = rand.Next(2, 6);
                            for (int i = 0; i < num; i++)
                            {
                                Vector2 pos = RegionGenerator.GetRandomPosition((int)mobBody.Position.X, (int)mobBody.Position.Y, 50, 1, 3);
                                SpikerMob temp = new SpikerMob((int)pos.X, (int)pos.Y);
                                temp.Active = false;
                                // Each child's body is used only after LoadContent: it then gets
                                // the spiker collision handler, joins Global.MobList and copies
                                // the parent's linear velocity.
                                temp.LoadContent(Global.content, Global.world);
                                temp.mobBody.OnCollision += new OnCollisionEventHandler(Collision.spiker_OnCollision);


                                Global.MobList.Add(temp);

                                temp.mobBody.LinearVelocity = mobBody.LinearVelocity;
                            }
                            tex = Global.content.Load<Texture2D>(SPIKERMOB_ASSETNAME);
                            backgroundRectangle = new Rectangle((int)Position.X, (int)Position.Y, tex.Width, tex.Height);
                            MOB_SIZE = 20;

                            // The effect is placed at the body position shifted by
                            // Global.cameraPosition and aimed opposite the rotation by adding π.
                            Vector2 v = new Vector2(mobBody.Position.X + Global.cameraPosition.X, mobBody.Position.Y + Global.cameraPosition.Y);
                            ExtendedParticleEffect.Trigger(teleport, ref v, MOB_SIZE * 10, mobBody.Rotation + 3.1415927f, 40, Vector2.Zero, false, 1);
                        }

                        // Decrementing after the split check means a counter of N gives N charge
                        // ticks and exactly one split.
                        spikeModeCounter--;
                    }
                    else
                    {
                        RegionGenerator.RegionType reg = MapMenu.GetRegion(mobBody.Position);

                        // The timed spike volley only runs outside the Central, Badlands and
                        // Uncharted regions; inside them a countdown in the volley window runs down.
                        if (!(reg == RegionGenerator.RegionType.Central ||
                            reg == RegionGenerator.RegionType.Badlands ||
                            reg == RegionGenerator.RegionType.Uncharted))
                        {
                            // A countdown of 0 starts a new cycle at 800: while it stays at 300 or
                            // above the mob roams, and from 299 down to 1 it holds the volley
                            // window.
                            if (specialCountdown == 0)
                            {
                                specialCountdown = 800;
                            }
                            else
                            {
                                // Volleys fire at multiples of 24 below 300 (288, 264, ... 24), so
                                // up to 12 per window while the mob stays outside the excluded
                                // regions.
                                if (specialCountdown < 300 && specialCountdown % 24 == 0)
                                {
                                    mobBody.AngularVelocity = 5;
                                    float s = 1.7f;

                                    // Each spike's offset uses one angle: x is -sin(angle) times
                                    // SPIKERMOB_SIZE, y is cos(angle) times SPIKERMOB_SIZE - 5,
                                    // both scaled by s and truncated; at rotation 0, s = 1.7,
                                    // proj1 gets x offset 34 and proj3 gets y offset (int)25.5 =
                                    // 25.
                                    SpikeProj proj1 = new SpikeProj((int)(-System.Math.Sin(mobBody.Rotation - Math.PI / 2) * (SPIKERMOB_SIZE) * s) + (int)(mobBody.Position.X), (int)(System.Math.Cos(mobBody.Rotation - Math.PI / 2) * (SPIKERMOB_SIZE - 5) * s) + (int)mobBody.Position.Y,
                                                                    cameraPositionX, cameraPositionY);
                                    proj1.LoadContent(Global.content, Global.world);
                                    // The four offsets lie a quarter turn apart, and each
                                    // projectile body gets its own rotation: rot, rot+π, rot+π/2
                                    // and rot-π/2 for proj1 to proj4.
                                    proj1.projBody.Rotation = (float)mobBody.Rotation;
                                    proj1.projBody.OnCollision += new OnCollisionEventHandler(Collision.spike_OnCollision);
                                    Global.ProjList.Add(proj1);
                                    SpikeProj proj2 = new SpikeProj((int)(-System.Math.Sin(mobBody.Rotation + Math.PI / 2) * (SPIKERMOB_SIZE) * s) + (int)(mobBody.Position.X), (int)(System.Math.Cos(mobBody.Rotation + Math.PI / 2) * (SPIKERMOB_SIZE - 5) * s) + (int)mobBody.Position.Y,
                                                                    cameraPositionX, cameraPositionY);
                                    proj2.LoadContent(Global.content, Global.world);
                                    proj2.projBody.Rotation = (float)(mobBody.Rotation + Math.PI);
                                    proj2.projBody.OnCollision += new OnCollisionEventHandler(Collision.spike_OnCollision);
                                    Global.ProjList.Add(proj2);
                                    SpikeProj proj3 = new SpikeProj((int)(-System.Math.Sin(mobBody.Rotation) * SPIKERMOB_SIZE * s) + (int)(mobBody.Position.X), (int)(System.Math.Cos(mobBody.Rotation) * (SPIKERMOB_SIZE - 5) * s) + (int)mobBody.Position.Y,
                                                                    cameraPositionX, cameraPositionY);
                                    proj3.LoadContent(Global.content, Global.world);
                                    proj3.projBody.Rotation = (float)(mobBody.Rotation + Math.PI / 2);
                                    proj3.projBody.OnCollision += new OnCollisionEventHandler(Collision.spike_OnCollision);
                                    Global.ProjList.Add(proj3);
                                    SpikeProj proj4 = new SpikeProj((int)(-System.Math.Sin(mobBody.Rotation + Math.PI) * SPIKERMOB_SIZE * s) + (int)(mobBody.Position.X), (int)(System.Math.Cos(mobBody.Rotation + Math.PI) * (SPIKERMOB_SIZE - 5) * s) + (int)mobBody.Position.Y,
                                                                    cameraPositionX, cameraPositionY);
                                    proj4.LoadContent(Global.content, Global.world);
                                    proj4.projBody.Rotation = (float)(mobBody.Rotation - Math.PI / 2);
                                    proj4.projBody.OnCollision += new OnCollisionEventHandler(Collision.spike_OnCollision);
                                    Global.ProjList.Add(proj4);
                                }
                                // This decrement runs on every nonzero tick outside the excluded
                                // regions, including those at 300 and above, so after the window
                                // it reaches 0 and restarts at 800 on the next such tick.
                                specialCountdown--;
                            }
                        }
                        else if (specialCountdown > 0 && specialCountdown < 300)
                        {
                            // At 0 or 300 and above the countdown is frozen inside an excluded
                            // region, so its roaming phase lasts until the mob leaves.
                            specialCountdown--;
                        }

                        // Normal roaming is paused during the volley window (countdown 1 to 299).
                        // If the mob enters an excluded region while the countdown is in that
                        // window, the countdown runs down without volleys.
                        if (specialCountdown >= 300 || specialCountdown == 0)
                        {

                            // At count 15 the mob scans a 1000-by-1000 box centred on its body,
                            // rolls the next cycle's impulse and, if a target was found, fires
                            // four spikes.
                            if (count == 15)
                            {
                                {
                                    Vector2 center = mobBody.Position + new Vector2(-500, -500);
                                    Vector2 center2 = mobBody.Position + new Vector2(500, 500);

                                    FarseerPhysics.Collision.AABB collisionBounds = new FarseerPhysics.Collision.AABB(ref center, ref center2);
                                    bool found = false;
                                    // The callback returns true for every fixture so all are
                                    // visited; only Cat1 fixtures whose body belongs to a
                                    // Global.BotList entry not owned as OreFull count as targets.
                                    w.QueryAABB(fixture =>
                                    {
                                        if (fixture.Body != mobBody)
                                        {
                                            if (fixture.CollisionCategories == FarseerPhysics.Dynamics.Category.Cat1 || fixture.CollisionCategories == FarseerPhysics.Dynamics.Category.Cat2)
                                            {
                                                if (fixture.CollisionCategories == FarseerPhysics.Dynamics.Category.Cat1)
                                                {
                                                    for (int i = 0; i < Global.BotList.Count; i++)
                                                    {
                                                        if (fixture.Body == Global.BotList[i].botBody)
                                                        {
                                                            if (Global.BotList[i].owner == BotOwner.OreFull)
                                                            {
                                                            }
                                                            else
                                                            {
                                                                found = true;
                                                                Active = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                        return true;

                                    }, ref collisionBounds);

                                    // Next(-5000, 5000) yields -5000 to 4999 on each axis.
                                    xVel = rand.Next(-5000, 5000);
                                    yVel = rand.Next(-5000, 5000);

                                    if (found)
                                    {
                                        // Same four-way volley as the timed one, with offsets
                                        // scaled by 1.5; at rotation 0 proj1's x offset is 30.
                                        float s = 1.5f;
                                        SpikeProj proj1 = new SpikeProj((int)(-System.Math.Sin(mobBody.Rotation - Math.PI / 2) * (SPIKERMOB_SIZE) * s) + (int)(mobBody.Position.X), (int)(System.Math.Cos(mobBody.Rotation - Math.PI / 2) * (SPIKERMOB_SIZE - 5) * s) + (int)mobBody.Position.Y,
                                                                        cameraPositionX, cameraPositionY);
                                        proj1.LoadContent(Global.content, Global.world);
                                        proj1.projBody.Rotation = (float)mobBody.Rotation;
                                        proj1.projBody.OnCollision += new OnCollisionEventHandler(Collision.spike_OnCollision);
                                        Global.ProjList.Add(proj1);
                                        SpikeProj proj2 = new SpikeProj((int)(-System.Math.Sin(mobBody.Rotation + Math.PI / 2) * (SPIKERMOB_SIZE) * s) + (int)(mobBody.Position.X), (int)(System.Math.Cos(mobBody.Rotation + Math.PI / 2) * (SPIKERMOB_SIZE - 5) * s) + (int)mobBody.Position.Y,
                                                                        cameraPositionX, cameraPositionY);
                                        proj2.LoadContent(Global.content, Global.world);
                                        proj2.projBody.Rotation = (float)(mobBody.Rotation + Math.PI);
                                        proj2.projBody.OnCollision += new OnCollisionEventHandler(Collision.spike_OnCollision);
                                        Global.ProjList.Add(proj2);
                                        SpikeProj proj3 = new SpikeProj((int)(-System.Math.Sin(mobBody.Rotation) * SPIKERMOB_SIZE * s) + (int)(mobBody.Position.X), (int)(System.Math.Cos(mobBody.Rotation) * (SPIKERMOB_SIZE - 5) * s) + (int)mobBody.Position.Y,
                                                                        cameraPositionX, cameraPositionY);
                                        proj3.LoadContent(Global.content, Global.world);
                                        proj3.projBody.Rotation = (float)(mobBody.Rotation + Math.PI / 2);
                                        proj3.projBody.OnCollision += new OnCollisionEventHandler(Collision.spike_OnCollision);
                                        Global.ProjList.Add(proj3);
                                        SpikeProj proj4 = new SpikeProj((int)(-System.Math.Sin(mobBody.Rotation + Math.PI) * SPIKERMOB_SIZE * s) + (int)(mobBody.Position.X), (int)(System.Math.Cos(mobBody.Rotation + Math.PI) * (SPIKERMOB_SIZE - 5) * s) + (int)mobBody.Position.Y,
                                                                        cameraPositionX, cameraPositionY);
                                        proj4.LoadContent(Global.content, Global.world);
                                        proj4.projBody.Rotation = (float)(mobBody.Rotation - Math.PI / 2);
                                        proj4.projBody.OnCollision += new OnCollisionEventHandler(Collision.spike_OnCollision);
                                        Global.ProjList.Add(proj4);
                                    }
                                }
                            }
                            // Ticks 0 to 14 spin the mob at 20 and push it with an impulse that
                            // grows with count: count 10 with xVel 2000 gives an x impulse of
                            // 20000, while tick 0 pushes nothing.
                            if (count < 15)
                            {
                                mobBody.AngularVelocity = 20;
                                mobBody.ApplyLinearImpulse(new Vector2(xVel, yVel) * count);
                            }
                            else if (count == 150)
                            {
                                // The count++ below lifts -1 to 0, so one cycle spans counts 0 to
                                // 150, 151 ticks.
                                count = -1;
                            }
                            else
                            {
                                // Ticks 15 to 149 hold the mob still by zeroing both velocities
                                // every tick.
                                mobBody.AngularVelocity = 0;
                                mobBody.LinearVelocity = Vector2.Zero;
                            }
                            count++;
                        }
                    }
                }

            }

            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }

        /// <summary>
        /// Only forwards to Mob.LoadContent; Update loads each spawned child before touching its
        /// mobBody.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w)
        {
            base.LoadContent(theContentManager, w);
        }
    }
}

/*
 * Drives a hopping, bot-chasing enemy on top of the Mob base class. The constructor fills the base
 * MOB_* settings and then calls Setup, so those values must be set before it. Each Update, while
 * AI is on and the mob is not infected, it runs one of two modes. The first is a hop phase, held
 * in the countdown, that moves the body toward random nearby points. The second is a cycle, kept
 * in count, that chases a nearby bot or wanders in random bursts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using OreSome;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using System;
using FarseerPhysics.Collision;

namespace OreSome
{
    class BouncerMob : Mob
    {
        /// <summary>
        /// Defaults copied into the base settings by the constructor, so changing them affects only
        /// mobs built afterwards.
        /// </summary>
        public static int BOUNCERMOB_HEALTH = 20;
        public static int BOUNCERMOB_SIZE = 20;
        public static string BOUNCERMOB_ASSETNAME = "Sprites/spikesmall";
        public static string BOUNCERMOB_SPAWNERASSETNAME = "Sprites/spawnerblue";
        /// <summary>
        /// Wander impulse components, picked at count 15 and applied during counts 0 to 14 of the
        /// next cycle.
        /// </summary>
        private int xVel;
        private int yVel;
        public bool Active = false;
        /// <summary>
        /// Phase of the wander cycle, which runs from 0 to 50 and then wraps back to 0.
        /// </summary>
        private int count = 0;
        private Random rand = new Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// While above zero, this blocks the bot search but not wandering; it counts down only
        /// outside the hop phase.
        /// </summary>
        public int stunnedCounter = 0;

        
        
        public BouncerMob(int x, int y)
        {
            MOB_SPAWNERASSETNAME = BOUNCERMOB_SPAWNERASSETNAME;
            MOB_ASSETNAME = BOUNCERMOB_ASSETNAME;
            MOB_SIZE = BOUNCERMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = BOUNCERMOB_HEALTH;
            Setup(x, y);
        }

        /// <summary>
        /// The base Update runs on every call, even when the AI is off or the mob is infected.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            
            if (Global.AIon && infected == null)
            {
                // The hop cycle runs only outside these three regions. Elsewhere a countdown left in
                // the hop phase keeps falling without hops; any other value is kept.
                if (MapMenu.GetRegion(mobBody.Position) != RegionGenerator.RegionType.Central &&
                   MapMenu.GetRegion(mobBody.Position) != RegionGenerator.RegionType.Badlands &&
                   MapMenu.GetRegion(mobBody.Position) != RegionGenerator.RegionType.Uncharted)
                {
                    // A countdown of 0 starts a new cycle at 400. From 399 down to 100 nothing
                    // hops, and then hops fire at 80, 60, 40 and 20, four in all.
                    if (specialCountdown == 0)
                    {
                        mobBody.LinearVelocity = Vector2.Zero;
                        specialCountdown = 100 * 4;
                    }
                    else
                    {
                        if (specialCountdown < 100 && specialCountdown % 20 == 0)
                        {
                            mobBody.LinearVelocity = Vector2.Zero;
                            // The impulse is scaled by the raw offset, so farther targets get
                            // proportionally stronger hops.
                            Vector2 diff = RegionGenerator.GetRandomPosition((int)mobBody.Position.X, (int)mobBody.Position.Y, 100, 1.0, 1.3) - mobBody.Position;
                            mobBody.ApplyLinearImpulse(diff * 6000f);
                        }
                        specialCountdown--;
                    }
                }
                else if (specialCountdown > 0 && specialCountdown < 100)
                {
                    specialCountdown--;
                }
                
                // The chase or wander logic runs only outside the hop window of 1 to 99.
                if (specialCountdown >= 100 || specialCountdown == 0)
                {
                    bool foundTarget = false;
                    // The search runs only at counts 16 to 50. Finding a target skips the
                    // increment below, so the count stays there and the search repeats every
                    // frame.
                    if (count > 15 && stunnedCounter == 0)
                    {
                        // The query box is 500 by 500 and centred on the mob.
                        Vector2 botleft = mobBody.Position + new Vector2(-250, -250);
                        Vector2 topright = mobBody.Position + new Vector2(250, 250);
                        AABB aabb = new AABB(ref botleft, ref topright);
                        w.QueryAABB(
                            fixture =>
                            {
                                if (fixture.Body != this.mobBody )
                                    if (fixture.CollisionCategories == Category.Cat1 || fixture.CollisionCategories == (Category.Cat2))
                                    {
                                        // Only Cat1 fixtures that belong to a listed bot not in
                                        // the OreFull state are chased. Cat2 passes the outer test
                                        // but triggers nothing.
                                        if (fixture.CollisionCategories == Category.Cat1)
                                        {
                                            for (int i = 0; i < Global.BotList.Count; i++)
                                            {
                                                if (fixture.Body == Global.BotList[i].botBody && Global.BotList[i].owner != BotOwner.OreFull)
                                                {
                                                    Vector2 diff = fixture.Body.Position - mobBody.Position;
                                                    diff.Normalize();
                                                    // The velocity is fixed at 400 toward the bot. Since
                                                    // the callback returns true, a later match
                                                    // overwrites an earlier one.
                                                    diff *= 400;
                                                    foundTarget = true;
                                                    mobBody.LinearVelocity = diff;
                                                    this.Active = true;
                                                }
                                            }
                                        }

                                    
                                    }
                                return true;
                            }
                            , ref aabb);
                    }
                    


                    if (!foundTarget)
                    {
                        if (count == 15)
                        {
                            xVel = rand.Next(-3000, 3000);
                            yVel = rand.Next(-3000, 3000);
                        }
                        // Impulses ramp with count, so count 14 pushes fourteen times as hard as
                        // count 1. Counts 15 to 49 hold the mob still, and at 50 the count is set
                        // to -1, so the increment wraps it to 0.
                        if (count < 15)
                            mobBody.ApplyLinearImpulse(new Vector2(xVel, yVel) * (float)count);
                        else if (count == 50)
                            count = -1;
                        else
                            mobBody.LinearVelocity = Vector2.Zero;

                        count++;
                    }
                    if (stunnedCounter > 0)
                    {
                        stunnedCounter--;
                    }
                }
                
            }
            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }
        /// <summary>
        /// Adds nothing beyond the base loading.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, FarseerPhysics.Dynamics.World w)
        {
            base.LoadContent(theContentManager, w);
        }
    }
}

/*
 * Drives a mob that, while AI is on and it is not deployed, spreads copies of itself and steers
 * toward nearby targets found through physics area queries. Outside three region types it attempts
 * a spawn on a countdown, and each spawned copy has its content loaded, gets a collision handler
 * and is added to the global mob list. When not latched, it pushes toward Cat1 bots not owned as
 * OreFull within 200 units. When latched, it pushes toward the nearest Cat10 fixture within 2000
 * units.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;

using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;



namespace OreSome
{
    class LatcherMob : Mob
    {
        public static int LATCHERMOB_HEALTH = 20;
        public static int LATCHERMOB_SIZE = 20;
        public static string LATCHERMOB_ASSETNAME = "Sprites/virusgrab";
        public static string LATCHERMOB_SPAWNERASSETNAME = "Sprites/spawneryellow";

        public Joint latchJoint;

        public bool Active = false;
        public bool latched;

        public LatcherMob(int x, int y)
        {
            // These latcher values are copied into the inherited fields before Setup runs.
            MOB_SPAWNERASSETNAME = LATCHERMOB_SPAWNERASSETNAME;
            MOB_ASSETNAME = LATCHERMOB_ASSETNAME;
            MOB_SIZE = LATCHERMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = LATCHERMOB_HEALTH;

            Setup(x, y);
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // When AI is off or the mob is deployed, all of the steering is skipped, but
            // base.Update still runs.
            if (Global.AIon && isDeployed == false)
            {
                switch (MapMenu.GetRegion(mobBody.Position))
                {
                    case RegionGenerator.RegionType.Central:
                    case RegionGenerator.RegionType.Badlands:
                    case RegionGenerator.RegionType.Uncharted:
                        break;
                    default:
                        //Create expands
                        if (specialCountdown == 0)
                        {
                            Random r = new Random();
                            int chance = r.Next(0, 8);

                            if (chance == 0)
                            {
                                Vector2 v = mobBody.Position;

                                v = RegionGenerator.GetRandomPosition((int)v.X, (int)v.Y, 25, 1, 4);

                                LatcherMob mob = new LatcherMob((int)v.X, (int)v.Y);
                                // A spawned copy starts inactive, and it does not jitter until it
                                // finds a target of its own.
                                mob.Active = false;
                                mob.LoadContent(Global.content, Global.world);
                                mob.mobBody.OnCollision += new OnCollisionEventHandler(Collision.latcher_OnCollision);
                                Global.MobList.Add(mob);

                                // Each component is drawn from -100 to 99 and then scaled by 500,
                                // so a draw of (40, -20) becomes an impulse of (20000, -10000).
                                Vector2 impulse = new Vector2(r.Next(-100, 100), r.Next(-100, 100));
                                mob.mobBody.ApplyLinearImpulse(impulse * 500);
                            }

                            specialCountdown = 400;
                        }
                        else
                        {
                            specialCountdown--;
                        }
                        break;
                }
                if (latched == false)
                {
                    Vector2 min = mobBody.Position + new Vector2(-200, -200);
                    Vector2 max = mobBody.Position + new Vector2(200, 200);
                    AABB aabb = new AABB(ref min, ref max);

                    // The callback returns true so the query keeps visiting every fixture in the
                    // box, not just the first one it finds.
                    w.QueryAABB(fixture =>
                    {
                        if (fixture.Body != mobBody && (fixture.CollisionCategories == Category.Cat1 || fixture.CollisionCategories == Category.Cat2))
                        {
                            if (fixture.CollisionCategories == Category.Cat1)
                            {
                                // The fixture body is matched against every bot. Each matching bot
                                // that is in range adds its own impulse of strength 850, along the
                                // unit vector toward that bot.
                                for (int i = 0; i < Global.BotList.Count; i++)
                                {
                                    if (fixture.Body == Global.BotList[i].botBody && Global.BotList[i].owner != BotOwner.OreFull)
                                    {
                                        Vector2 impulse = fixture.Body.Position - mobBody.Position;
                                        impulse.Normalize();
                                        impulse *= 850;
                                        mobBody.ApplyLinearImpulse(ref impulse);
                                        // Once set, Active stays true, because nothing in this
                                        // class sets it back to false.
                                        Active = true;
                                    }
                                }
                            }
                        }
                        return true;
                    }, ref aabb);

                    // An active mob gets a fresh random impulse on every frame, with each
                    // component from -300 to 299, and its spin is held at 1.
                    if (Active == true)
                    {

                        Random r = new Random((int)DateTime.Now.Ticks);

                        int impulseX = r.Next(-300, 300);
                        int impulseY = r.Next(-300, 300);

                        mobBody.ApplyLinearImpulse(new Vector2(impulseX, impulseY));
                        mobBody.AngularVelocity = 1;

                    }
                }
                else
                {
                    Vector2 min = mobBody.Position + new Vector2(-2000, -2000);
                    Vector2 max = mobBody.Position + new Vector2(2000, 2000);
                    AABB aabb = new AABB(ref min, ref max);

                    // Because the distance starts at MaxValue, the first Cat10 fixture is always
                    // taken, and later ones replace it only when strictly closer. For example,
                    // with fixtures at distances 500 and then 300, the one at 300 is kept.
                    double currentH = double.MaxValue;

                    Fixture fix = null;

                    w.QueryAABB(fixture =>
                    {
                        if (fixture.Body != mobBody && fixture.CollisionCategories == Category.Cat10)
                        {
                            float xd = fixture.Body.Position.X - mobBody.Position.X;
                            float yd = fixture.Body.Position.Y - mobBody.Position.Y;
                            double h = Math.Sqrt(xd * xd + yd * yd);
                            if (h < currentH)
                            {
                                currentH = h;
                                fix = fixture;
                            }
                        }
                        return true;
                    }, ref aabb);
                    // If no Cat10 fixture lies inside the box, no impulse is applied, and Active
                    // keeps its previous value.
                    if (fix != null)
                    {
                        Vector2 impulse = fix.Body.Position - mobBody.Position;
                        impulse.Normalize();
                        impulse *= 800;
                        mobBody.ApplyLinearImpulse(ref impulse);
                        Active = true;
                    }
                }
            }

            // The base update runs on every frame, after any impulses from this method have been
            // applied.
            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }

        public override void LoadContent(ContentManager theContentManager, World w)
        {
            // Loading is left entirely to the base class.
            base.LoadContent(theContentManager, w);
        }
    }
}

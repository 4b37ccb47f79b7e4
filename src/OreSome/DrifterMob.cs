/*
 * A mob that drifts toward nearby bots and explodes in a chain reaction. Each Update, while AI is
 * on and the mob is not infected, it scans a 400-unit box around itself. It pulls itself toward
 * any bot found there that is not in the OreFull state. After that first pull it also jitters at
 * random every update. Detonate runs once per mob: outside three region types it first detonates
 * any other DrifterMob within a 900-unit box. It then damages and pushes every body within a
 * 600-unit box, and finally damages itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;

namespace OreSome
{
    class DrifterMob : Mob
    {
        //the values for this mob
        public static int DRIFTERMOB_HEALTH = 20;
        public static int DRIFTERMOB_SIZE = 20;
        public static String DRIFTERMOB_ASSETNAME = "Sprites/virussmall";
        public static String DRIFTERMOB_SPAWNERASSETNAME = "Sprites/spawnerred";
        /// <summary>
        /// Set once a bot is found in range; nothing in this class clears it, so the random jitter
        /// continues from then on.
        /// </summary>
        public Boolean Active = false;

        public DrifterMob(int x, int y)
        {
            //set the health and speed
            MOB_SPAWNERASSETNAME = DRIFTERMOB_SPAWNERASSETNAME;
            MOB_ASSETNAME = DRIFTERMOB_ASSETNAME;
            MOB_SIZE = DRIFTERMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = DRIFTERMOB_HEALTH;
            //setup the body and sprite
            Setup(x, y);
            
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // AI steering is skipped while infected, but base.Update below still runs every frame.
            if (Global.AIon && infected == null){
                Vector2 lowerBound = mobBody.Position + new Vector2(-200, -200);
                Vector2 upperBound = mobBody.Position + new Vector2(200, 200);
                AABB aabb = new AABB(ref lowerBound, ref upperBound);

                w.QueryAABB(fixture =>
                {
                    // Fixtures of both categories pass this test, but only Cat1 fixtures are
                    // matched against the bot list below.
                    if (fixture.Body != this.mobBody && (fixture.CollisionCategories == Category.Cat1 || fixture.CollisionCategories == Category.Cat2))
                    {
                        if (fixture.CollisionCategories == Category.Cat1)
                        {
                            for (int i = 0; i < Global.BotList.Count; i++)
                            {
                                // Each matching non-OreFull bot adds its own impulse, so two bots
                                // in range pull the mob twice as hard.
                                if (fixture.Body == Global.BotList[i].botBody && Global.BotList[i].owner != BotOwner.OreFull)
                                {
                                    Vector2 vel = (fixture.Body.Position) - (mobBody.Position);
                                    vel.Normalize();
                                    // A unit direction scaled to 400 gives a fixed-strength pull
                                    // whatever the distance to the bot.
                                    vel = vel * 400;
                                    mobBody.ApplyLinearImpulse(ref vel);
                                    Active = true;
                                }
                            }
                        }
                    }
                    
                    return true;
                }, ref aabb);

                if(Active){
                    Random rnd = new Random((int)DateTime.Now.Ticks);
                    // Next excludes the upper bound, so each component falls in -300..299.
                    int randomX = rnd.Next(-300, 300);
                    int randomY = rnd.Next(-300, 300);
                    mobBody.ApplyLinearImpulse(new Vector2(randomX, randomY));
                }
            }
            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);           
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager theContentManager, World w)
        {
            base.LoadContent(theContentManager, w);
        }

        public Boolean isDetonated = false;
        public void Detonate(World w){
            if (!isDetonated)
            {
                Vector2 lowerBound = mobBody.Position + new Vector2(-450, -450);
                Vector2 upperBound = mobBody.Position + new Vector2(450, 450);
                // The flag is set before the chain query so a neighbour detonating this mob back
                // returns at once instead of recursing forever.
                isDetonated = true;

                // In Central, Badlands and Uncharted regions no chain reaction is started, though
                // this mob's own blast still happens.
                if (!(MapMenu.GetRegion(mobBody.Position) == RegionGenerator.RegionType.Central ||
                    MapMenu.GetRegion(mobBody.Position) == RegionGenerator.RegionType.Badlands ||
                    MapMenu.GetRegion(mobBody.Position) == RegionGenerator.RegionType.Uncharted))
                {
                    AABB aabb = new AABB(ref lowerBound, ref upperBound);

                    w.QueryAABB(fixture =>
                    {
                        if (fixture.Body != this.mobBody
                            && fixture.CollisionCategories == Category.Cat4)
                        {
                            for (int i = 0; i < Global.MobList.Count; i++)
                            {
                                // Each nearby drifter recurses through Detonate with Global.world
                                // rather than the w passed in here.
                                if (fixture.Body == Global.MobList[i].mobBody && Global.MobList[i].GetType() == typeof(DrifterMob))
                                {
                                    ((DrifterMob)Global.MobList[i]).Detonate(Global.world);
                                }
                            }
                        }
                        return true;
                    }, ref aabb);
                }

                lowerBound = mobBody.Position + new Vector2(-300, -300);
                upperBound = mobBody.Position + new Vector2(300, 300);
                AABB aabb2 = new AABB(ref lowerBound, ref upperBound);

                w.QueryAABB(fixture =>
                {
                    // There is no category filter, so bots, other mobs and any other bodies in the
                    // box are all hit.
                    if (fixture.Body != this.mobBody)
                    {
                        Vector2 vel = (fixture.Body.Position) - (this.mobBody.Position);
                        vel.Normalize();
                        vel = vel * 1000000;

                        // The vector's length is always 1,000,000 after normalizing, so damage is
                        // 1,000,000 / 10000 * 0.7 = 70 for every body, regardless of its distance.
                        int damage = (int)(Math.Sqrt(((vel.X * vel.X) + (vel.Y * vel.Y))) / 10000 * 0.7);
                        Damage.DamageBody(fixture.Body, damage, BotOwner.Mob);
                        // The same 1,000,000 vector is used as the push, sending each body
                        // directly away from the blast centre.
                        fixture.Body.ApplyLinearImpulse(ref vel);
                    }

                    return true;
                }, ref aabb2);

                // 100 damage exceeds the default health of 20, and the damage is credited to
                // BotOwner.World rather than to a bot.
                Damage.DamageBody(this.mobBody, 100, BotOwner.World);
            }
        }
    }
}

/*
 * Models a nebula area that emits a particle cloud and, on a timer, applies a type-dependent
 * effect to physics bodies inside a square region. LoadContent must be called before Update or
 * UpdateEffect, since both advance neb, which LoadContent creates. Each Update steps a counter,
 * and on every tenth count it queries Global.world for fixtures in the region. It matches them
 * against Global.BotList or Global.FrameList to damage, heal, slow, blast or detach them, then
 * triggers and advances the particles at the region's centre shifted by Global.cameraPosition.
 * isOnScreen is a separate visibility test against the camera and screen size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using ProjectMercury;

namespace OreSome
{
    public class Nebulae
    {
        public ParticleEffect neb;
        public NebulaeType type;
        public Vector2 Position;
        /// <summary>
        /// counter runs 1, 2, …, 1000, 0, 1, …, so one cycle is 1001 updates. Update uses it to
        /// pace the effects on bodies.
        /// </summary>
        int counter = 0;
        public int size = 0;

        public Nebulae(int x, int y, int siz, NebulaeType nt)
        {
            type = nt;
            Position.X = x;
            Position.Y = y;
            size = siz;
        }

        public void LoadContent()
        {
            neb = new ParticleEffect();

            // Each type loads its own effect asset and deep-copies it so instances do not share
            // particles. For any other type value, the blank effect created above is what gets
            // loaded and initialised.
            if (type == NebulaeType.Red)
            {
                neb = Global.content.Load<ParticleEffect>("Particles/nebulae1").DeepCopy();
            }
            else if (type == NebulaeType.Blue)
            {
                neb = Global.content.Load<ParticleEffect>("Particles/nebulae2").DeepCopy();
            }
            else if (type == NebulaeType.Green)
            {
                neb = Global.content.Load<ParticleEffect>("Particles/nebulae3").DeepCopy();
            }
            else if (type == NebulaeType.Purple)
            {
                neb = Global.content.Load<ParticleEffect>("Particles/nebulae4").DeepCopy();
            }
            else if (type == NebulaeType.Yellow)
            {
                neb = Global.content.Load<ParticleEffect>("Particles/nebulae5").DeepCopy();
            }
            else if (type == NebulaeType.Cyan)
            {
                neb = Global.content.Load<ParticleEffect>("Particles/nebulae6").DeepCopy();
            }

            neb.LoadContent(Global.content);
            neb.Initialise();
        }

        public virtual void Update(GameTime theGameTime)
        {

            if (counter == 1000)
            {
                counter = 0;
            }
            else
            {
                counter++;
            }


            // The counts 0, 10, …, 1000 pass this test, so the query runs 101 times per cycle.
            if (counter % 10 == 0)
            {
                // With integer halves, the box runs from Position - size to Position, with
                // Position as its maximum corner. For size 200, min is Position - (200, 200) and
                // max is Position; size 201 gives the same box because 201 / 2 is 100.
                Vector2 aabbMin = this.Position + new Vector2(-(this.size / 2), -(this.size / 2)) + new Vector2(-(this.size / 2), -(this.size / 2));
                Vector2 aabbMax = this.Position + new Vector2(-(this.size /2), -(this.size / 2)) + new Vector2((this.size / 2), (this.size / 2));
                AABB aabb = new AABB(ref aabbMin, ref aabbMax);
                Global.world.QueryAABB(fixture =>
                {


                    // Category checks use ==, so only fixtures whose category is exactly Cat1 (or
                    // exactly Cat11 for green) match. A fixture in several categories at once is
                    // skipped.
                    if (this.type == NebulaeType.Red && fixture.CollisionCategories == Category.Cat1)
                    {

                        Damage.DamageBody(fixture.Body, 1, BotOwner.World);
                    }


                    else if (this.type == NebulaeType.Green && fixture.CollisionCategories == Category.Cat11)
                    {
                        Damage.DamageBody(fixture.Body, 1, BotOwner.World);
                    }


                    else if (this.type == NebulaeType.Cyan && fixture.CollisionCategories == Category.Cat1)
                    {
                        // Cyan heals one point per matching query and stops at BOT_MAXHEALTH,
                        // because the check comes before the increment.
                        for (int i = 0; i < Global.BotList.Count; i++)
                        {
                            if (Global.BotList[i].botBody.Equals(fixture.Body))
                            {
                                if (Global.BotList[i].BOT_CURRENTHEALTH < Global.BotList[i].BOT_MAXHEALTH)
                                {
                                    Global.BotList[i].BOT_CURRENTHEALTH += 1;
                                }
                                
                            }
                        }

                    }

                    else if (this.type == NebulaeType.Yellow)
                    {
                        // Yellow has no category filter. It only fires when counter is 0, 300, 600
                        // or 900 at a query, which is four times per cycle, and only for bots with
                        // activeAbilityOn.
                        for (int i = 0; i < Global.BotList.Count; i++)
                        {
                            if (Global.BotList[i].botBody.Equals(fixture.Body))
                            {
                                if (this.counter % 300 == 0)
                                {
                                    if (Global.BotList[i].activeAbilityOn)
                                    {
                                        // The blast adds an Explosion to Global.ExpList and
                                        // queries a 90 by 90 box around the bot. Other bodies are
                                        // pushed 1000 directly away from the bot. The bot itself,
                                        // whose offset from itself is zero and cannot be
                                        // normalised, is pushed 1000 along the normalised (100,
                                        // 100) diagonal. Every fixture in the box, the bot's own
                                        // included, takes 10 damage credited to BotOwner.World.
                                        Explosion e = new Explosion(Global.BotList[i].botBody.Position, 20);
                                        Global.ExpList.Add(e);

                                        Vector2 aabbMin1 = Global.BotList[i].botBody.Position + new Vector2(-45, -45);
                                        Vector2 aabbMax1 = Global.BotList[i].botBody.Position + new Vector2(45, 45);
                                        AABB aabb1 = new AABB(ref aabbMin1, ref aabbMax1);

                                        Global.world.QueryAABB(fixture2 =>
                                        {

                                            if (fixture2.Body != Global.BotList[i].botBody)
                                            {
                                                Vector2 direction = fixture2.Body.Position - Global.BotList[i].botBody.Position;
                                                direction.Normalize();
                                                direction *= 1000;
                                                fixture2.Body.ApplyLinearImpulse(ref direction);
                                            }
                                            else
                                            {
                                                Vector2 direction = new Vector2(100, 100);
                                                direction.Normalize();
                                                direction *= 1000;
                                                fixture2.Body.ApplyLinearImpulse(ref direction);
                                            }

                                            int damage = 10;
                                            Damage.DamageBody(fixture2.Body, damage, BotOwner.World);

                                            return true;
                                        }, ref aabb1);
                                    }


                                }
                            }
                        }
                    }

                    else if (this.type == NebulaeType.Blue)
                    {
                        // Blue acts on fixtures of any category. A BinderBot whose body is in the
                        // region is undeployed from Global.world, and a frame whose body is in the
                        // region has Unjoint(false) called on each of its hardpoints.
                        for (int i = 0; i < Global.BotList.Count; i++)
                        {
                            if (Global.BotList[i].botBody.Equals(fixture.Body) && Global.BotList[i].GetType() == typeof(OreSome.BinderBot))
                            {
                                ((BinderBot)Global.BotList[i]).UnDeploy(Global.world);

                            }


                        }

                        for (int i = 0; i < Global.FrameList.Count; i++)
                        {
                            if (Global.FrameList[i].frameBody.Equals(fixture.Body))
                            {
                                for (int j = 0; j < Global.FrameList[i].Hardpoints.Count; j++)
                                {
                                    Global.FrameList[i].Hardpoints[j].Unjoint(false);
                                }
                            }
                        }
                    }
                    else if (this.type == NebulaeType.Purple && fixture.CollisionCategories == Category.Cat1)
                    {
                        for (int i = 0; i < Global.BotList.Count; i++)
                        {
                            if (Global.BotList[i].botBody.Equals(fixture.Body))
                            {                                
                                // Purple calls Slow on each Cat1 bot in the region at every query,
                                // so the call repeats every ten updates while the bot stays
                                // inside.
                                Global.BotList[i].Slow();   
                            }
                        }
                    }
                    // Returning true tells QueryAABB to keep reporting fixtures.
                    return true;
                }, ref aabb);
            }

            // The emitter is placed at Position - size / 2, the centre of the query box, shifted
            // by the camera.
            Vector2 pos = new Vector2(this.Position.X + Global.cameraPosition.X - (this.size / 2), this.Position.Y + Global.cameraPosition.Y - (this.size / 2));
            ExtendedParticleEffect.Trigger(this.neb, ref pos,
                size, 0, 8, Vector2.Zero, false, 1.0f);
            
            float i = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            this.neb.Update(i);



        }

        /// <summary>
        /// Advances particles already emitted, without triggering new ones or touching any bodies.
        /// </summary>
        public void UpdateEffect(GameTime theGameTime)
        {
            float i = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            this.neb.Update(i);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        public bool isOnScreen(int cameraPositionX, int cameraPositionY, int gWidth, int gHeight)
        {
            // The camera offset is added to Position and also negated on the other side of each
            // comparison, so the test is effectively Position.X + 2 × cameraPositionX lying
            // between -1.5 × size and gWidth + 1.5 × size, and likewise for Y. For example, camera
            // X -100, width 800 and size 100 accept X strictly between 50 and 1150.
            if (this.Position.X + cameraPositionX + (this.size) * 1.5 > -cameraPositionX && this.Position.X + cameraPositionX - (this.size) * 1.5 < -cameraPositionX + gWidth &&
                this.Position.Y + cameraPositionY + (this.size) * 1.5 > -cameraPositionY && this.Position.Y + cameraPositionY - (this.size) * 1.5 < -cameraPositionY + gHeight)
            {

                return true;
            }
            return false;
        }
    }
}

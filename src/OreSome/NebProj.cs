/*
 * Defines a rocket projectile that is pushed forward by a physics impulse on every update, trails
 * its own engine particle effect, and can detonate to damage and shove every nearby body. The
 * constructor must run before LoadContent, because LoadContent loads the texture named by
 * PROJ_ASSETNAME, which the constructor sets. LoadContent places the body at Position minus
 * Global.cameraPosition. Update applies thrust, emits and advances the engine particles, then
 * hands off to the base Projectile update. Detonate is called separately and only acts the first
 * time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using ProjectMercury;

namespace OreSome
{
    class NebProj : Projectile
    {
        static public int ROCKETPROJ_SIZE = 10;
        static public int ROCKETPROJ_SPEED = 1000;
        public ParticleEffect engine;
        public bool Active = false;
        static public string ROCKETPROJ_ASSETNAME = "Sprites/orangerocket";

        private int planetCountdown = 50;


        /// <summary>
        /// PROJ_SIZE is 30 while Setup runs and then drops to ROCKETPROJ_SIZE (10), so Setup works
        /// with 30 but the particle trigger in Update later receives 10 / 2 = 5. Draw still cuts a
        /// 30 by 30 source rectangle.
        /// </summary>
        public NebProj(int x, int y, int cameraPositionX, int cameraPositionY, BotOwner own)
        {
            this.owner = own;
            PROJ_ASSETNAME = ROCKETPROJ_ASSETNAME;
            PROJ_SIZE = 30;
            PROJ_SPEED = ROCKETPROJ_SPEED;
            Setup(x, y, cameraPositionX, cameraPositionY);
            PROJ_SIZE = ROCKETPROJ_SIZE;
        }

        public override void LoadContent(ContentManager theContentManager, FarseerPhysics.Dynamics.World w)
        {
            engine = new ParticleEffect();
            // DeepCopy gives this rocket its own effect instance, since the content manager hands
            // the same loaded asset to every caller. Without it, all rockets would share one set
            // of particles.
            engine = theContentManager.Load<ParticleEffect>("Particles/engineburn3").DeepCopy();
            engine.LoadContent(theContentManager);

            engine.Initialise();

            this.projBody = BodyFactory.CreateRectangle(w, 25, 5, 1f, this.Position - Global.cameraPosition);
            this.projBody.BodyType = BodyType.Dynamic;
            this.projBody.Restitution = 0.3f;
            this.projBody.LinearDamping = 0.2f;
            this.projBody.Friction = 0.5f;
            this.projBody.CollisionCategories = Category.Cat7;
            this.projBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
            // IsBullet turns on Farseer's continuous collision for this fast body, so it is less
            // likely to pass through thin bodies between steps.
            this.projBody.IsBullet = true;
            // LoadContent does not call base.LoadContent, so the texture and the background
            // rectangle position are set here instead.
            this.tex = theContentManager.Load<Texture2D>(this.PROJ_ASSETNAME);
            backgroundRectangle.X = (int)this.Position.X;
            backgroundRectangle.Y = (int)this.Position.Y;
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // Thrust is reapplied every update along (sin(r + π/2), -cos(r + π/2)). At rotation 0
            // this gives (1, 0) × 1000, a push toward positive X.
            projBody.ApplyLinearImpulse(new Vector2((float)(Math.Sin(projBody.Rotation + (Math.PI / 2)) * PROJ_SPEED), -1 * (float)(Math.Cos(projBody.Rotation + (Math.PI / 2)) * PROJ_SPEED)));

            int distance = -5;
            // The emitter sits 5 units behind the body. At rotation 0 the X term is
            // -(int)(sin(-π/2) × -5) = -5 and the Y term is 0, and then the body position and the
            // camera offset are added.
            Vector2 isoCenter = new Vector2(-1 * (Int32)(Math.Sin(projBody.Rotation - (Math.PI / 2)) * distance) + (Int32)projBody.Position.X + cameraPositionX, (Int32)(Math.Cos(projBody.Rotation - (Math.PI / 2)) * distance) + (Int32)projBody.Position.Y + cameraPositionY);
            ExtendedParticleEffect.Trigger(engine, ref isoCenter, PROJ_SIZE / 2, projBody.Rotation + 3 * (float)Math.PI / 2, 1, Vector2.Zero, false, 1.0f);

            float i = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            this.engine.Update(i);

            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, 30, 30), Color.White,
               projBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), SpriteEffects.None, 0.0f);
            
        }

        /// <summary>
        /// isDetonated makes repeat calls do nothing. The 150 by 150 box around the rocket catches
        /// each overlapping fixture. Each fixture not on the rocket's own body takes 10 damage
        /// credited to the owner and an impulse of 1000 pointing away from the rocket, and
        /// returning true keeps the query going.
        /// </summary>
        public void Detonate(World w, Body b)
        {
            if (!isDetonated)
            {
                isDetonated = true;
                Vector2 aabbMin = this.projBody.Position + new Vector2(-75, -75);
                Vector2 aabbMax = this.projBody.Position + (new Vector2(75, 75));
                AABB aabb = new AABB(ref aabbMin, ref aabbMax);
                w.QueryAABB(fixture =>
                {


                    if (fixture.Body != this.projBody)
                    {
                        Vector2 direction = fixture.Body.Position - this.projBody.Position;
                        direction.Normalize();
                        direction *= 1000;
                        int damage = 10;
                        Damage.DamageBody(fixture.Body, damage, this.owner);
                        fixture.Body.ApplyLinearImpulse(ref direction);
                    }
                    return true;
                }, ref aabb);


            }
        }


    }
}

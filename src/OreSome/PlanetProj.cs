/*
 * Planet-seeding missile: each update it is pushed forward along its rotation and leaves an engine
 * trail, and on its 50th update it marks itself detonated and adds a randomly sized planetoid near
 * its position to Global.PlanetoidList. LoadContent builds its own physics body instead of calling
 * the base loader, so it must run before Update, Draw or Detonate use projBody. Detonate is a
 * separate, once-only blast around the body.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace OreSome
{
    class PlanetProj : Projectile
    {
        public static int ROCKETPROJ_SIZE = 10;
        public static int ROCKETPROJ_SPEED = 1000;
        public static string ROCKETPROJ_ASSETNAME = "Sprites/planetmissile";
        public ParticleEffect engine;
        /// <summary>
        /// Counts down once per Update, and the planet spawns only when it is exactly 0, so it
        /// spawns a single time and the count then goes negative.
        /// </summary>
        private int planetCountdown = 50;
        public bool Active = false;

        public PlanetProj(int x, int y, int cameraPositionX, int cameraPositionY, BotOwner own)
        {
            owner = own;
            PROJ_ASSETNAME = ROCKETPROJ_ASSETNAME;
            // Setup runs while the size is 30; afterwards PROJ_SIZE is 10, so the engine trail
            // later uses 10 / 2 = 5.
            PROJ_SIZE = 30;
            PROJ_SPEED = ROCKETPROJ_SPEED;
            Setup(x, y, cameraPositionX, cameraPositionY);
            PROJ_SIZE = ROCKETPROJ_SIZE;
        }

        public override void LoadContent(ContentManager theContentManager, World w)
        {
            engine = new ParticleEffect();
            engine = theContentManager.Load<ParticleEffect>("Particles/engineburn3").DeepCopy();
            engine.LoadContent(theContentManager);
            engine.Initialise();

            // A 25 by 5 box placed at the position minus the camera offset; as a Cat7 bullet body
            // it uses continuous collision against Cat1 to Cat11.
            projBody = BodyFactory.CreateRectangle(w, 25f, 5f, 1f, Position - Global.cameraPosition);
            projBody.BodyType = BodyType.Dynamic;
            projBody.Restitution = 0.3f;
            projBody.LinearDamping = 0.2f;
            projBody.Friction = 0.5f;
            projBody.CollisionCategories = Category.Cat7;
            projBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
            projBody.IsBullet = true;

            tex = theContentManager.Load<Texture2D>(PROJ_ASSETNAME);
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            planetCountdown--;
            if (planetCountdown == 0)
            {
                isDetonated = true;
                Damage.DeathCheck();
                int max_planet_size = 500;
                int min_planet_size = 100;
                int scale = 300;
                Random r = new Random();
                // Next(100, 500) yields 100 to 499 and Next(0, 300) subtracts 0 to 299, so the raw
                // size spans -199 to 499; the clamp lifts low results, e.g. 250 - 180 = 70 becomes
                // 100.
                int size = r.Next(min_planet_size, max_planet_size);

                size -= r.Next(0, scale);
                if (size < min_planet_size)
                    size = min_planet_size;
                else if (size > max_planet_size)
                    size = max_planet_size;

                Vector2 ranPos = RegionGenerator.GetRandomPosition((int)Position.X, (int)Position.Y, 1, 1, 1);

                // The random position is shifted by the camera offset, and the planetoid loads
                // into the shared world before it joins the global list.
                Planetoid p = new Planetoid((int)ranPos.X - cameraPositionX, (int)ranPos.Y - cameraPositionY, size, PlanetoidType.Planet, RegionGenerator.RegionType.Badlands);
                p.LoadContent(Global.content, Global.world);

                Global.PlanetoidList.Add(p);
            }

            // Since sin(r + pi/2) = cos r and -cos(r + pi/2) = sin r, every update adds an impulse
            // of PROJ_SPEED (1000) along (cos r, sin r); at r = 0 that is (1000, 0).
            projBody.ApplyLinearImpulse(new Vector2((float)Math.Sin(projBody.Rotation + (MathHelper.PiOver2)) * PROJ_SPEED,
                                               (float)-Math.Cos(projBody.Rotation + (MathHelper.PiOver2)) * PROJ_SPEED));

            int burnOffset = -5;
            // With sin(r - pi/2) = -cos r and cos(r - pi/2) = sin r, the burn point sits 5 units
            // behind the body along its heading, truncated to ints and shifted by the camera; at r
            // = 0 it is (x - 5 + camX, y + camY).
            Vector2 burnPos = new Vector2((float)(-(int)(Math.Sin(projBody.Rotation - (MathHelper.PiOver2)) * burnOffset) + (int)projBody.Position.X + cameraPositionX), (float)((int)(Math.Cos(projBody.Rotation - (MathHelper.PiOver2)) * burnOffset) + (int)projBody.Position.Y + cameraPositionY));
            ExtendedParticleEffect.Trigger(engine, ref burnPos, PROJ_SIZE / 2, projBody.Rotation + MathHelper.ToRadians(270), 1, new Vector2(), false, 1.0f);
            float elapsed = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            engine.Update(elapsed);

            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {

            spriteBatch.Draw(tex,
                            backgroundRectangle,
                            new Rectangle(0, 0, 30, 30),
                            Color.White,
                            projBody.Rotation,
                            new Vector2(Size.Width / 2, Size.Height / 2),
                            SpriteEffects.None,
                            0);
        }

        public void Detonate(FarseerPhysics.Dynamics.World w, Body b)
        {
            if (!isDetonated)
            {
                isDetonated = true;
                // Queries a 150 by 150 box centred on the body; the callback runs per overlapping
                // fixture, so a body with several fixtures there is damaged and pushed once per
                // fixture.
                Vector2 lowerBound = projBody.Position + new Vector2(-75, -75);
                Vector2 upperBound = projBody.Position + new Vector2(75, 75);
                FarseerPhysics.Collision.AABB aabb = new FarseerPhysics.Collision.AABB(ref lowerBound, ref upperBound);

                w.QueryAABB(delegate(Fixture fixture)
                {
                    if (fixture.Body != projBody)
                    {
                        Vector2 normal = fixture.Body.Position - projBody.Position;
                        normal.Normalize();
                        normal *= 1000;

                        int force = 10;
                        Damage.DamageBody(fixture.Body, force, owner);
                        fixture.Body.ApplyLinearImpulse(ref normal);
                    }
                    return true;
                }, ref aabb);
            }
        }
    }
}

namespace OreSome
{
    using System;
    using FarseerPhysics.Collision;
    using FarseerPhysics.Dynamics;
    using FarseerPhysics.Factories;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using ProjectMercury;

    /// <summary>
    ///  StarProj handles the logic and effects of the star projectiles.
    /// </summary>
    internal class StarProj : Projectile
    {
        /// <summary>
        /// The engine Particle effect.
        /// </summary>
        public ParticleEffect engine;

        public static int ROCKETPROJ_SIZE = 5;

        public static int ROCKETPROJ_SPEED = 1000;

        public static string ROCKETPROJ_ASSETNAME = "Sprites/purplerocket";

        private int planetCountdown = 50;
        public bool Active = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="StarProj" /> class.
        /// </summary>
        /// <param name="x">X location of the bot that fired it.</param>
        /// <param name="y">Y location of the bot that fired it.</param>
        /// <param name="cameraPositionX">X location of camera.</param>
        /// <param name="cameraPositionY">Y location of camera.</param>
        public StarProj(int x, int y, int cameraPositionX, int cameraPositionY, BotOwner own)
        {
            owner = own;
            this.PROJ_ASSETNAME = ROCKETPROJ_ASSETNAME;
            this.PROJ_SIZE = 10;
            this.PROJ_SPEED = ROCKETPROJ_SPEED;
            this.Setup(x, y, cameraPositionX, cameraPositionY);
            this.PROJ_SIZE = ROCKETPROJ_SIZE;
        }

        /// <summary>
        /// Loads the content.
        /// </summary>
        /// <param name="theContentManager">The content manager.</param>
        public override void LoadContent(ContentManager theContentManager, World w)
        {
            // The loaded effect is deep-copied so each projectile owns its own emitter state
            // instead of sharing the cached content instance.
            this.engine = new ParticleEffect();
            this.engine = theContentManager.Load<ParticleEffect>("Particles/engineburn3").DeepCopy();
            this.engine.LoadContent(theContentManager);
            this.engine.Initialise();

            // The body is placed at the screen position minus the camera offset, turning screen
            // coordinates into world coordinates.
            this.projBody = BodyFactory.CreateRectangle(w, 10f, 10f, 1f, this.Position - Global.cameraPosition);
            this.projBody.BodyType = BodyType.Dynamic;
            this.projBody.Restitution = 0.3f;
            this.projBody.LinearDamping = 0.2f;
            this.projBody.Friction = 0.5f;
            this.projBody.CollisionCategories = Category.Cat7;
            this.projBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
            // Marked as a bullet so the fast body gets continuous collision and does not tunnel
            // through thin bodies between steps.
            this.projBody.IsBullet = true;
            this.tex = theContentManager.Load<Texture2D>(this.PROJ_ASSETNAME);
            this.backgroundRectangle.X = (int)this.Position.X;
            this.backgroundRectangle.Y = (int)this.Position.Y;
        }

        /// <summary>
        /// Applies StarProj control logic on the frame.
        /// </summary>
        /// <param name="theGameTime">Time passed since last call to Update.</param>
        /// <param name="cameraPositionX">New X location of camera.</param>
        /// <param name="cameraPositionY">New Y location of camera.</param>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            //  Vars to update and draw the Particle engine of the rocket
            float theParticleStartAngle;          //  Angle at which the Particles start 
            Vector2 theParticleStartLocation;     //  x,y location of the Particles
            float theParticleDistanceFromMid;     //  Distance from the middle of rocket to the particles start

            // Thrust is applied again every frame along the facing; sin(r + pi/2) and -cos(r +
            // pi/2) give the forward unit vector, so at rotation 0 the push is (1000, 0).
            this.projBody.ApplyLinearImpulse(new Vector2((float)Math.Sin(this.projBody.Rotation + (Math.PI / 2)) * this.PROJ_SPEED, -(float)Math.Cos(this.projBody.Rotation + (Math.PI / 2)) * this.PROJ_SPEED));

            // A negative offset puts the trail emitter 5 units behind the centre, at the tail.
            theParticleDistanceFromMid = -5;
            theParticleStartLocation = new Vector2((int)(-Math.Sin(this.projBody.Rotation - (Math.PI / 2)) * theParticleDistanceFromMid) + (int)this.projBody.Position.X + cameraPositionX, (int)(Math.Cos(this.projBody.Rotation - (Math.PI / 2)) * theParticleDistanceFromMid) + (int)this.projBody.Position.Y + cameraPositionY);
            // Particles are emitted facing rotation + 1.5 pi, opposite the thrust, so the trail
            // streams backward.
            ExtendedParticleEffect.Trigger(this.engine, ref theParticleStartLocation, this.PROJ_SIZE / 2, this.projBody.Rotation + (float)Math.PI * 1.5f, 1, new Vector2(), false, 1);

            float theParticleTime = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            // Particles advance by the real frame time so the trail stays steady if the frame rate
            // varies.
            this.engine.Update(theParticleTime);

            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }

        /// <summary>
        /// Applies StarProj draw logic on the frame.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch to draw with.</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(this.tex, this.backgroundRectangle, new Rectangle(0, 0, 10, 10), Color.White, this.projBody.Rotation, new Vector2((int)this.Size.Width / 2, (int)this.Size.Height / 2), SpriteEffects.None, 0.0f);
        }

        public void Detonate(World w,Body b)
        {
            // The flag makes detonation happen once even if several contacts report the impact.
            if (!isDetonated)
            {
                isDetonated = true;
                // The blast covers a 150 by 150 box centred on the projectile; the box corners
                // reach farther than a circle of radius 75 would.
                Vector2 vLow = this.projBody.Position + new Vector2(-75, -75);
                Vector2 vHigh = this.projBody.Position + new Vector2(75, 75);

                AABB aabb = new AABB(ref vLow, ref vHigh);
                w.QueryAABB(fixture =>
                {
                    // The projectile itself is skipped so it does not damage or push itself.
                    if (fixture.Body != this.projBody)
                    {
                        Vector2 dir = fixture.Body.Position - this.projBody.Position;
                        // The direction is made unit length so every hit body gets the same 1000
                        // impulse whatever its distance; a body exactly at the centre gives a zero
                        // vector to normalise.
                        dir.Normalize();
                        dir *= 1000;

                        int damage = 10;
                        Damage.DamageBody(fixture.Body, damage, owner);
                        fixture.Body.ApplyLinearImpulse(ref dir);
                    }
                    // Returning true keeps the query going so every fixture in the box is handled;
                    // a body with several fixtures is hit once per fixture.
                    return true;
                }, ref aabb);
            }
        }
    }
}

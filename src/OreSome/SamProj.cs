/*
 * Defines a homing surface-to-air missile. For its first 50 updates it flies straight at speed 35.
 * After that, each update drops the speed to 20, searches a 1600-unit box around itself for a Cat1
 * fixture and turns toward it. If none is found, it marks itself detonated. Every update it sets
 * the velocity along its heading, adds an impulse, emits engine particles from its tail, and hands
 * off to the base projectile update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using ProjectMercury.Emitters;
using ProjectMercury;
using ProjectMercury.Controllers;
using System;

namespace OreSome
{
    class SamProj : Projectile
    {
        public static int SAMPROJ_SIZE = 25;
        public static int SAMPROJ_SPEED = 35;
        public static String SAMPROJ_ASSETNAME = "Sprites/sammissile";
    
        public int fireCount = 0;
        public ParticleEffect engine;
        public bool Active = false;

        public SamProj(int x, int y, int cameraPositionX, int cameraPositionY)
        {
            this.PROJ_ASSETNAME = SAMPROJ_ASSETNAME;
            this.PROJ_SIZE = SAMPROJ_SIZE;
            this.PROJ_SPEED = SAMPROJ_SPEED;
            this.Setup(x, y, cameraPositionX, cameraPositionY);
        }

        public override void LoadContent(ContentManager theContentManager, World w)
        {
            engine = new ParticleEffect();
            // DeepCopy gives each missile its own engine emitter rather than the content manager's
            // shared instance.
            engine = theContentManager.Load<ParticleEffect>("Particles/samengineburn").DeepCopy();
            engine.LoadContent(theContentManager);
            engine.Initialise();
            base.LoadContent(theContentManager, w);
            
            // The mass is set after the base load returns, so it is applied to projBody as it
            // stands once loading is done.
            projBody.Mass = 0.1f;
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // fireCount counts Update calls. Homing starts on the 51st.
            fireCount++;
            bool found = false;
            if (fireCount > 50)
            {
                PROJ_SPEED = 20;
                // The search box spans ±800 units around the missile, 1600 on each side.
                Vector2 ll = projBody.Position + new Vector2(-800, -800);
                Vector2 ur = projBody.Position + new Vector2(800, 800);
                AABB aabb = new AABB(ref ll, ref ur);
                w.QueryAABB((fixture) =>
                {
                    //found our target; StAH! StAH!
                    if (fixture.Body != this.projBody && fixture.CollisionCategories == Category.Cat1)
                    {
                        found = true;
                        TurnTowards(fixture.Body.Position, false);
                        Active = true;
                    }
                    // Returning true keeps the query going, so every match calls TurnTowards and
                    // the last one reported wins.
                    return true;
                }, ref aabb);
                // Once homing has begun, any update that finds no target ends the missile.
                if (!found) //self deconstruct nao BAMBAM
                    this.isDetonated = true;
            }
            
            
            // sin(θ+π/2) is cos θ and -cos(θ+π/2) is sin θ, so the missile moves along its
            // rotation angle. At θ = 0 it heads along +X at PROJ_SPEED. The velocity is
            // overwritten each update, and the impulse is then added on top.
            projBody.LinearVelocity = new Vector2((float)Math.Sin((double)projBody.Rotation + (Math.PI / 2)) * PROJ_SPEED, -(float)Math.Cos((double)projBody.Rotation + (Math.PI / 2)) * PROJ_SPEED) * 1.0f;
            projBody.ApplyLinearImpulse(new Vector2((float)Math.Sin((double)projBody.Rotation + (Math.PI / 2)) * PROJ_SPEED, -(float)Math.Cos((double)projBody.Rotation + (Math.PI / 2)) * PROJ_SPEED));

            int tempAsteriskForPointyness = -5;
            // These terms come to (-5·cos θ, -5·sin θ), truncated to int: a point 5 units behind
            // the missile's heading. At θ = 0 the offset is (-5, 0).
            Vector2 particleStart = new Vector2((float)(-(int)(Math.Sin((double)projBody.Rotation - (Math.PI / 2)) * (tempAsteriskForPointyness)) + (int)projBody.Position.X + cameraPositionX),
                                        (float)((int)(Math.Cos((double)projBody.Rotation - (Math.PI / 2)) * (tempAsteriskForPointyness)) + (int)projBody.Position.Y + cameraPositionY));
            // Particle size is PROJ_SIZE / 2 in integer arithmetic, so 12.
            ExtendedParticleEffect.Trigger(engine, ref particleStart, PROJ_SIZE / 2, (float)projBody.Rotation + (float)(Math.PI * 3.0 / 2.0), 1);
            
            float dt = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            engine.Update(dt);
            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }
    }
}

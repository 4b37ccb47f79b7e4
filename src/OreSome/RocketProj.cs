/*
 * Homing rocket: for its first 20 updates it flies straight along its rotation, then on each
 * update it points itself at the nearest mob or non-owned bot within 800 units. Every update adds
 * a constant forward impulse and an engine particle trail before base.Update runs. LoadContent
 * prepares the trail and then defers to base.LoadContent for the body. Detonate applies a
 * once-only blast of damage and push to other fixtures within 75 units.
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
    class RocketProj : Projectile
    {
        public static int ROCKETPROJ_SIZE = 10;
        public static int ROCKETPROJ_SPEED = 1000;
        public static string ROCKETPROJ_ASSETNAME = "Sprites/redrocket";
        public ParticleEffect engine;
        public bool Active = false;
        /// <summary>
        /// Updates left before homing starts; it decrements to 0 and stays there, after which
        /// targeting runs on every update.
        /// </summary>
        private int armCountdown = 20;

        public RocketProj(int x, int y, int cameraPositionX, int cameraPositionY, BotOwner own)
        {
            owner = own;
            PROJ_ASSETNAME = ROCKETPROJ_ASSETNAME;
            PROJ_SIZE = ROCKETPROJ_SIZE;
            PROJ_SPEED = ROCKETPROJ_SPEED;
            Setup(x, y, cameraPositionX, cameraPositionY);

        }

        public override void LoadContent(ContentManager theContentManager, World w)
        {
            engine = new ParticleEffect();
            engine = theContentManager.Load<ParticleEffect>("Particles/engineburn3").DeepCopy();
            engine.LoadContent(theContentManager);
            engine.Initialise();

            base.LoadContent(theContentManager, w);
        }


        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            if (armCountdown == 0)
            {
                // smallestDist starts at 2000, so a candidate counts only if it is nearer than
                // 2000 and nearer than every earlier one, and it becomes the target only under
                // 800; the result is the nearest candidate within 800, or none.
                double smallestDist = 2000.0f;
                int maxTurnDist = 800;
                Body target = null;
                // Mobs are candidates whatever their owner.
                for (int i = 0; i < Global.MobList.Count; i++)
                {
                    float x = projBody.Position.X - Global.MobList[i].mobBody.Position.X;
                    float y = projBody.Position.Y - Global.MobList[i].mobBody.Position.Y;
                    double dist = Math.Sqrt(x * x + y * y);
                    if (smallestDist > dist)
                    {
                        smallestDist = dist;
                        if (dist < maxTurnDist)
                        {
                            target = Global.MobList[i].mobBody;
                        }
                    }
                }
                // Bots owned by the rocket's owner are skipped. A bot wins only if it is nearer
                // than every mob already checked.
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (Global.BotList[i].owner != owner)
                    {
                        float x = projBody.Position.X - Global.BotList[i].botBody.Position.X;
                        float y = projBody.Position.Y - Global.BotList[i].botBody.Position.Y;
                        double dist = Math.Sqrt(x * x + y * y);
                        if (smallestDist > dist)
                        {
                            smallestDist = dist;
                            if (dist < maxTurnDist)
                            {
                                target = Global.BotList[i].botBody;
                            }
                        }
                    }
                }
                // With no candidate under 800 the heading is left unchanged this update.
                if (target != null)
                {
                    TurnTowards(target.Position, false);
                }
            }
            else
            {
                armCountdown--;
            }

            // Impulse of PROJ_SPEED along (cos r, sin r), since sin(r + pi/2) = cos r and -cos(r +
            // pi/2) = sin r.
            projBody.ApplyLinearImpulse(new Vector2((float)Math.Sin(projBody.Rotation + (MathHelper.PiOver2)) * PROJ_SPEED,
                                                   (float)-Math.Cos(projBody.Rotation + (MathHelper.PiOver2)) * PROJ_SPEED));

            int burnOffset = -5;
            // Burn point 5 units behind the nose along the heading, truncated to ints and shifted
            // into screen space by the camera offset.
            Vector2 burnPos = new Vector2((float)(-(int)(Math.Sin(projBody.Rotation - (MathHelper.PiOver2)) * burnOffset) + (int)projBody.Position.X + cameraPositionX), (float)((int)(Math.Cos(projBody.Rotation - (MathHelper.PiOver2)) * burnOffset) + (int)projBody.Position.Y + cameraPositionY));
            // The trail is triggered at that point with PROJ_SIZE / 2 = 5 and the rotation plus
            // 270 degrees.
            ExtendedParticleEffect.Trigger(engine, ref burnPos, PROJ_SIZE / 2, projBody.Rotation + MathHelper.ToRadians(270), 1, new Vector2(), false, 1.0f);
            float elapsed = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            engine.Update(elapsed);

            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }

        /// <summary>
        /// Sets the rotation so the heading (cos r, sin r) points at vec, and returns true only if
        /// the difference was already within 0.05 radians and not exactly zero; Update passes flee
        /// as false.
        /// </summary>
        public bool TurnTowards(Vector2 vec, bool flee)
        {
            double xdist = 0;
            xdist = projBody.Position.X - vec.X;

            double ydist = 0;
            ydist = projBody.Position.Y - vec.Y;

            double distanceTarget = xdist / ydist;
            // atan2 of the vector from target to rocket, normalised to 0..2pi and then mirrored;
            // e.g. rocket (0,0) and target (0,10) give atan2(0, -10) = pi, mirrored pi, rotation
            // pi - pi/2 = pi/2, heading (0, 1) toward the target.
            double angleTarget = Math.Atan2(xdist, ydist);
            double angle = (projBody.Rotation - MathHelper.PiOver2) % MathHelper.TwoPi; //rotation you have now
            if (flee == true)
            {
                angle = (projBody.Rotation + MathHelper.PiOver2) % MathHelper.TwoPi;
            }
            if (angle < 0)
            {
                angle = MathHelper.TwoPi + angle;
            }
            if (angleTarget < 0)
            {
                angleTarget = MathHelper.TwoPi + angleTarget;
            }
            angleTarget = MathHelper.TwoPi - angleTarget;
            bool wrapped = false;
            if (angleTarget > angle)
            {
                // wrapped marks that the shorter way round crosses the 0/2pi wrap.
                if ((angleTarget - angle) > MathHelper.Pi)
                {
                    wrapped = true;
                }
            }
            else
            {
                if ((angle - angleTarget) > MathHelper.Pi)
                {
                    wrapped = true;
                }
            }
            double angleCur = (projBody.Rotation + MathHelper.PiOver2) % MathHelper.TwoPi; //multiply by     180/pi to get degrees
            if (angleCur < 0)
            {
                angleCur = MathHelper.TwoPi + angleCur;
            }
            double difference = angleTarget - angleCur;
            // When fleeing, the difference is shifted by pi toward zero so it is measured against
            // the opposite heading.
            if (flee == true && difference < 0)
            {
                difference += MathHelper.Pi;
            }
            else if (flee == true && difference > 0)
            {
                difference -= MathHelper.Pi;
            }
            bool done = false;
            // Near-alignment test on both sides of zero; a difference of exactly 0 fails both
            // halves.
            if ((difference < 0 && difference > -0.05) || (difference > 0 && difference < 0.05))
            {
                done = true;
                projBody.Rotation = (float)(angleTarget - MathHelper.PiOver2);
            }
            if ((difference < 0 && difference > -0.05) || (difference > 0 && difference < 0.05))
            {
            }
            else
            {
                // Both branches, like the near-alignment case, assign angleTarget - pi/2, so the
                // turn completes in one call and wrapped only selects the branch.
                if ((angleTarget > angle && !wrapped) || (angleTarget < angle && wrapped))
                {
                    projBody.Rotation = (float)(angleTarget - MathHelper.PiOver2);
                }
                else
                {
                    projBody.Rotation = (float)(angleTarget - MathHelper.PiOver2);
                }
            }
            return done;
        }

        public void Detonate(FarseerPhysics.Dynamics.World w, Body b)
        {
            if (!isDetonated)
            {
                isDetonated = true;
                // A 150 by 150 box centred on the rocket; each overlapping fixture other than the
                // rocket's own body takes 10 damage credited to owner and a 1000 impulse away from
                // the blast, once per fixture.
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
                    // Returning true keeps the query going through all overlapping fixtures.
                    return true;
                }, ref aabb);
            }
        }
    }
}

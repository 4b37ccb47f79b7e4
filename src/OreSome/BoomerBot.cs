/*
 * Drives a red-ore bomber bot. When it is not selected, it turns in place until a forward ray
 * finds an enemy bot or mob, thrusts toward it, and detonates once an enemy bot or a category 5
 * fixture enters an 80-unit box. Both ray casts report through static callbacks that leave the
 * nearest hit in shared static fields, so each caller clears those fields, casts, and reads them
 * straight away. BlowCone pushes bodies with fans of rays and backs Wall, which fires two cones
 * beside a docking frame on a cooldown.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Storage;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Collision;

#endregion

namespace OreSome
{
    class BoomerBot : Bot
    {
        public static int BOOMERBOT_SIZE = 20;
        public static string BOOMERBOT_ASSETNAME = "Sprites/bomberbot";
        public static float BOMBERBOT_AFTERBURNMULTIPLIER = 5f;
        /// <summary>
        /// Instance health cap; the constructor copies it into BOT_MAXHEALTH, and Detonate
        /// multiplies it by 10 for the self-damage.
        /// </summary>
        public int BOOMERBOT_MAXHEALTH = 50;
        public int BOOMERBOT_CURRENTHEALTH = 50;

        public static int BOOMERBOT_HOPPERSIZE = 100;

        public Bot repliBot = null;

        /// <summary>
        /// Counts down once per Wall call; Wall only fires while this is below 20.
        /// </summary>
        private int wallCooldown = 0;
        /// <summary>
        /// Latches on the first Detonate so repeated triggers from Update cannot deal the blast
        /// twice.
        /// </summary>
        private bool detonated = false;

        /// <summary>
        /// Fills in the base Bot tuning values first, so they are already in place when Setup runs
        /// with the spawn coordinates.
        /// </summary>
        public BoomerBot(int x, int y)
        {
            this.BOT_MAXSPEED = 50;
            this.ORE_RED = true;
            this.BOT_MAXHEALTH = this.BOOMERBOT_MAXHEALTH;
            this.BOT_CURRENTHEALTH = this.BOOMERBOT_CURRENTHEALTH;
            this.BOT_ASSETNAME = BOOMERBOT_ASSETNAME;
            this.BOT_SIZE = BOOMERBOT_SIZE;
            this.BOT_SPEED = 100;

            this.Setup(x, y);
        }

        internal static RayCastCallback _BeamCallback = new RayCastCallback(BoomerBot.BeamHitCallback);
        /// <summary>
        /// Shared by both callbacks and every BoomerBot instance; callers reset them to null and 0
        /// before each RayCast, and a fraction of 0 is read as no hit.
        /// </summary>
        private static Body hitBody = null;
        private static float hitFrac = 0;
        /// <summary>
        /// Returning the reported fraction clips the ray at this hit, so later reports can only be
        /// nearer and the fields end up holding the closest fixture.
        /// </summary>
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            hitBody = hitFixture.Body;
            hitFrac = fraction;

            return fraction;
        }

        /// <summary>
        /// Returns a random point near the bot for a new copy, or Vector2.Zero when no copy should
        /// be made.
        /// </summary>
        public Vector2 Replicate()
        {
            // A copy that has left Global.BotList no longer blocks a new one.
            if (!Global.BotList.Contains(repliBot))
            {
                repliBot = null;
            }
            // A position is only offered when no live copy exists, research entry 35 is done and
            // this bot belongs to the current player.
            if (repliBot == null && ResearchList.resList[35].isResearched && owner == Global.currentPlayer)
            {
                return RegionGenerator.GetRandomPosition((int)this.botBody.Position.X, (int)this.botBody.Position.Y, 100, 1.0, 1.1);
            }
            return Vector2.Zero;
        }
        internal static RayCastCallback _BeamCallbackBlow = new RayCastCallback(BoomerBot.BeamHitCallbackBlow);

        private static float BeamHitCallbackBlow(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            hitBody = hitFixture.Body;
            hitFrac = fraction;

            return fraction;
        }
        public void BlowCone(int x, int y, float angle, int radius, float coneAngle, BotOwner owner, float powerMultipler)
        {
            float coneResolution = MathHelper.ToRadians(20);

            // Normalizes the heading and removes the quarter turn that Wall adds; for angle =
            // PiOver4 the subtraction gives -PiOver4, which wraps to 7 * PiOver4.
            angle = angle % MathHelper.TwoPi;
            angle -= MathHelper.PiOver2;

            if (angle < 0)
            {
                angle = MathHelper.TwoPi + angle;
            }

            // Each world body is tested on its own, so the whole ray fan may be cast once for
            // every body in range.
            for (int i = 0; i < Global.world.BodyList.Count;i++ )
            {
                float distx = (x - Global.world.BodyList[i].Position.X);
                float disty = (y - Global.world.BodyList[i].Position.Y);
                double dist = Math.Sqrt(distx * distx + disty * disty);
                // Only bodies whose centre lies within 180 units of the cone origin are
                // considered, whatever radius is passed.
                if (dist < 180)
                {
                    // Ray count is the cone width over 20 degrees, truncated: coneAngle 1.2 gives
                    // 1.2 / 0.349 = 3.4, so 3 rays at -0.6, -0.25 and +0.1 radians from the
                    // heading; a cone under 20 degrees casts none.
                    for (int f = 0; f < ((int)(coneAngle / coneResolution)); f++)
                    {
                        // Heading 0 points toward negative y, since the end point adds sin to x
                        // and subtracts cos from y.
                        Vector2 targetLocation = new Vector2((int)x + (float)(Math.Sin(angle - (coneAngle / 2) + coneResolution * f) * (int)radius), (int)y - (float)(Math.Cos(angle - (coneAngle / 2) + coneResolution * f) * (int)radius));

                        hitBody = null;
                        hitFrac = 0;

                        Global.world.RayCast(_BeamCallbackBlow, new Vector2((int)x, (int)y), targetLocation);

                        // Counts only when the nearest hit on this ray is the body being tested.
                        if (hitFrac != 0 && hitBody == Global.world.BodyList[i])
                        {
                            // The fraction is multiplied by 1000 and compared with radius, so with
                            // radius 400 only hits closer than 0.4 of the ray pass.
                            float finalDist = 1000f * hitFrac;
                            if (finalDist < (int)radius)
                            {
                                if (hitBody != botBody)
                                {
                                    bool applyImpulse = false;
                                    // On a catapult frame carrying a special bot, the frame body
                                    // and its four pieces are never pushed.
                                    if (dock != null && dock.parentFrame.FRAME_TYPE == FrameType.Catapult && dock.specialBotType != null)
                                    {
                                        if (hitBody != dock.parentFrame.frameBody && hitBody != dock.parentFrame.piece1 && hitBody != dock.parentFrame.piece2 && hitBody != dock.parentFrame.piece3 && hitBody != dock.parentFrame.piece4)
                                            applyImpulse = true;
                                    }
                                    else
                                    {
                                        applyImpulse = true;
                                    }
                                    if (applyImpulse)
                                    {
                                        // The push points from this bot's body, not from the cone
                                        // origin, and scales with (int)(200 - dist): a body 50
                                        // units from the origin gets factor 150, and near the 180
                                        // limit about 20.
                                        Vector2 vectrest = (hitBody.Position - botBody.Position) * ((int)(200 - dist));
                                        vectrest *= powerMultipler;

                                        hitBody.ApplyLinearImpulse(vectrest);
                                        // Leaves the ray loop, so each body receives at most one
                                        // impulse per call.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Needs dock and its parentFrame set. Starting from 0, the first call fires and resets the
        /// cooldown to 120. After that, 101 calls only count down to 19, then the next 19 calls
        /// fire, and the last of these reaches 0 and resets to 120.
        /// </summary>
        public void Wall()
        {
            if (wallCooldown < 20)
            {
                float yOffset = -20; // 20 forward = neg

                // Frame position plus this bot's camera offsets, moved 20 units forward, since
                // sin(r + Pi) * -20 equals 20 * sin(r) and -cos(r + Pi) * -20 equals -20 * cos(r).
                Vector2 pos = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation + MathHelper.Pi) * yOffset, -(float)Math.Cos(dock.parentFrame.frameBody.Rotation + MathHelper.Pi) * yOffset);

                float xOffset = -96; // 100 right = pos

                // Then steps 96 units along the frame's sideways axis to the left emitter point.
                pos = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * xOffset, (float)Math.Sin(dock.parentFrame.frameBody.Rotation) * xOffset) + pos;

                // The particle effect gets the camera-shifted point; Global.cameraPosition is
                // removed before the same point feeds the push and damage calls.
                ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect2, ref pos, 10f, (dock.parentFrame.frameBody.Rotation - MathHelper.PiOver2), 49);
                pos = pos - Global.cameraPosition;

                // Adding PiOver2 cancels the quarter turn BlowCone subtracts, so the cone faces
                // the frame's forward direction: radius 400, width 1.2 radians (three rays), power
                // 3.
                BlowCone((int)pos.X, (int)pos.Y,
                    dock.parentFrame.frameBody.Rotation + MathHelper.PiOver2, 400, 1.2f, this.owner, 3);
                Damage.DamageCone((int)pos.X, (int)pos.Y,
                    dock.parentFrame.frameBody.Rotation + MathHelper.PiOver2, 360, 1, MathHelper.PiOver2, this.owner);

                yOffset = -20; // 20 forward = neg

                // Recomputed from the frame position because pos was moved by the left-side steps.
                pos = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation + MathHelper.Pi) * yOffset, -(float)Math.Cos(dock.parentFrame.frameBody.Rotation + MathHelper.Pi) * yOffset);

                xOffset = 97; // 100 right = pos

                // Steps 97 units the other way to the right emitter point.
                pos = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * xOffset, (float)Math.Sin(dock.parentFrame.frameBody.Rotation) * xOffset) + pos;

                ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect2, ref pos, 10f, (dock.parentFrame.frameBody.Rotation - MathHelper.PiOver2), 49);
                pos = pos - Global.cameraPosition;

                BlowCone((int)pos.X, (int)pos.Y,
                    dock.parentFrame.frameBody.Rotation + MathHelper.PiOver2, 400, 1.2f, this.owner, 3);
                Damage.DamageCone((int)pos.X, (int)pos.Y,
                    dock.parentFrame.frameBody.Rotation + MathHelper.PiOver2, 360, 2, MathHelper.PiOver2, this.owner);

            
                // Firing also counts down; only the call that reaches 0 or below starts the next
                // 120-step wait.
                wallCooldown--;
                if (wallCooldown <= 0)
                {
                    wallCooldown = 120;
                }
            }
            else
            {
                wallCooldown--;
            }
        }

        /// <summary>
        /// singleTex always uses the default bomber sprite; only BOT_ASSETNAME follows the owner
        /// and is set before the base call.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            singleTex = Global.content.Load<Texture2D>(@"Sprites/bomberbot");

            if (this.owner == BotOwner.OreQward)
            {
                this.BOT_ASSETNAME = "Sprites/bomberbotqward";
            }
            else if (this.owner == BotOwner.OreStruck)
            {
                this.BOT_ASSETNAME = "Sprites/bomberbotstruck";
            }
            else if (this.owner == BotOwner.OreFull)
            {
                this.BOT_ASSETNAME = "Sprites/bomberbotfull";
            }
            else
            {
                this.BOT_ASSETNAME = "Sprites/bomberbot";
            }
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            // Autonomous behaviour runs only while unselected; base.Update runs in both cases.
            if (!this.isSelected)
            {
                // Looks 400 units along rotation + PiOver2, which under the sin/-cos convention is
                // (cos r, sin r) * 400 from the body.
                var targetLocation = new Vector2(botBody.Position.X + (float)(Math.Sin(botBody.Rotation + MathHelper.PiOver2) * 400), botBody.Position.Y - (float)(Math.Cos(botBody.Rotation + MathHelper.PiOver2) * 400));

                hitBody = null;
                hitFrac = 0;

                Global.world.RayCast(_BeamCallback, botBody.Position, targetLocation);

                bool botEnemy = false;


                // A hit counts as a target if it is a bot body with a different owner or any mob
                // body, with no owner check for mobs.
                if (hitBody != null && hitBody != botBody)
                {
                    for (int f = 0; f < Global.BotList.Count; f++)
                    {
                        if (Global.BotList[f].owner != this.owner && Global.BotList[f].botBody == hitBody)
                        {
                            botEnemy = true;
                        }
                    }

                    for (int e = 0; e < Global.MobList.Count; e++)
                    {
                        if (Global.MobList[e].mobBody == hitBody)
                        {
                            botEnemy = true;
                        }
                    }
                
                    if (botEnemy)
                    {
                        this.ApplyThrust(new Vector2((float)(Math.Sin(botBody.Rotation + (float)(MathHelper.PiOver2)) * BOT_SPEED), (float)(-Math.Cos(botBody.Rotation + (float)(MathHelper.PiOver2)) * BOT_SPEED)), 0);
                    }
                }

                // With no target in line, the bot turns by -0.09 each update, sweeping the ray
                // until it finds one.
                if (!botEnemy)
                {
                    this.ApplyRotation(-0.09f);
                }

                Vector2 aabbMin = botBody.Position + new Vector2(-80, -80);
                Vector2 aabbMax = botBody.Position + new Vector2(80, 80);
                AABB aabb = new AABB(ref aabbMin, ref aabbMax);

                bool found = false;
                // Cleared so the ray result does not carry into the proximity test.
                botEnemy = false;
                // The callback returns true to keep the query going; found stops further checks
                // once Detonate has been called.
                Global.world.QueryAABB(delegate(Fixture fixture)
                {
                    if (!found && fixture.Body != this.botBody)
                    {
                        // Category 5 fixtures trigger whoever owns them; category 1 fixtures
                        // trigger only when they belong to a bot of another owner.
                        if ((fixture.CollisionCategories == Category.Cat5) || (fixture.CollisionCategories == Category.Cat1))
                        {
                            if (fixture.CollisionCategories == Category.Cat1)
                            {
                                for (int j = 0; j < Global.BotList.Count; j++)
                                {
                                    if (Global.BotList[j].owner != this.owner && Global.BotList[j].botBody == fixture.Body)
                                    {
                                        botEnemy = true;
                                    }
                                }
                            }
                            if ((fixture.CollisionCategories == Category.Cat5) || botEnemy)
                            {
                                found = true;
                                this.Detonate();
                            }
                        }
                    }

                    return true;
                }, ref aabb);
            }
            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        public void Detonate()
        {
            if (!detonated)
            {
                detonated = true;
                List<Type> availableOre = new List<Type>();
                availableOre.Add(typeof(RedOre));
                // The third argument grows by 2 per red-ore entry from GetAvailableOre: with 10
                // entries it is 420.
                Damage.DamageRadius((int)botBody.Position.X, (int)botBody.Position.Y, 400 + (2 * GetAvailableOre(availableOre).Count), 50, this.owner);
                // Removes ten times the max health, e.g. 50 - 500 = -450 from full health, before
                // DeathCheck runs.
                BOT_CURRENTHEALTH -= BOOMERBOT_MAXHEALTH * 10;
                Damage.DeathCheck();
            }
        }
    }
}

/*
 * BlowerBot is a Bot whose attack shoves physics bodies away with a cone of rays instead of
 * damaging them. Each Update calls FindTarget, which turns the bot toward an enemy body found in a
 * box query, then AttemptFire, which casts a forward ray. AttemptFire then blows every call while
 * fireBeam is set, or fires a cooldown-limited pulse when the ray's nearest hit is the tracked
 * target. While docked in a catapult frame after Catapult launches, AttemptFire also brakes the
 * frame and blows three cones from it. The raycast callbacks write static fields shared by every
 * BlowerBot, so each caller resets them right before casting and reads them right after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Collision;
using Ruminate.GUI.Framework;

using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using Microsoft.Xna.Framework.Content;

namespace OreSome
{
    class BlowerBot : Bot
    {
        public static int BLOWERBOT_SIZE = 20;
        public static string BLOWERBOT_ASSETNAME = "Sprites/blowerbot";

        public static float BLOWERBOT_AFTERBURNMULTIPLIER = 5;

        public static int BLOWERBOT_HOPPERSIZE = 100;

        /// <summary>
        /// Per-instance health values that the constructor copies into the inherited Bot fields;
        /// being ints, later changes here do not reach the bot.
        /// </summary>
        public int BLOWERBOT_MAXHEALTH = 50;
        public int BLOWERBOT_CURRENTHEALTH = 50;

        public ParticleEffect synergyEffect;
        public ParticleEffect blow;
        public ParticleEffect blowPulse;

        /// <summary>
        /// Filled only by BeamHitCallback2, which adds one entry per distinct body, so index i of
        /// hitBodies, hitFracs, hitFracPlus and hitVSource all describe the same hit.
        /// </summary>
        private static List<Body> hitBodies = new List<Body>();
        private static List<float> hitFracs = new List<float>();
        private static List<float> hitFracPlus = new List<float>();

        /// <summary>
        /// Each entry is a copy of currentVSource taken at the moment its body was first recorded.
        /// </summary>
        private static List<Vector2> hitVSource = new List<Vector2>();
        private static Vector2 currentVSource;

        /// <summary>
        /// Number of AttemptFire calls during which the catapult blowers keep running; Catapult
        /// sets it to 100 and AttemptFire lowers it by one per call.
        /// </summary>
        public int catCooldown = 0;
        /// <summary>
        /// State for toggling IsStatic on catapult pieces 3 and 4: at 0 Catapult toggles them and
        /// parks at -1, which no branch changes; a launch sets 30, counting down to 1 toggles them
        /// back and returns to 0.
        /// </summary>
        private int antiLockCooldown = 0;
        //attack vars
        private bool detectEnemy;
        private Body targetBody;
        /// <summary>
        /// Written by BeamHitCallback and static, so AttemptFire and BlowCone on any BlowerBot
        /// overwrite each other's result; reset to null before every cast.
        /// </summary>
        public static Body hitBody;
        /// <summary>
        /// Fraction along the last ray of the nearest hit; 0 after a reset means nothing was hit.
        /// </summary>
        private static float hitFrac = 0;

        /// <summary>
        /// Set to BOT_MAXCOOLDOWN by a pulse shot and lowered once per Update, giving one pulse
        /// every 50 updates.
        /// </summary>
        private int BOT_CURRENTCOOLDOWN = 0;
        private int BOT_MAXCOOLDOWN = 50;
        /// <summary>
        /// When true, AttemptFire blows on every call with no cooldown and no target check.
        /// </summary>
        public bool fireBeam = false;

        /// <summary>
        /// Doubles the blow strength of the continuous beam and the catapult blowers; the pulse
        /// always uses 100.
        /// </summary>
        private bool synergy = false;
        
        /// <summary>
        /// Fills the inherited Bot fields with this bot's values, then calls Setup; the assignments
        /// come first so they are in place when Setup runs.
        /// </summary>
        public BlowerBot(int x, int y)
        {
            ORE_ORANGE = true;
            BOT_MAXSPEED = 80;
            BOT_MAXHEALTH = BLOWERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BLOWERBOT_CURRENTHEALTH;
            BOT_ASSETNAME = BLOWERBOT_ASSETNAME;
            BOT_SIZE = BLOWERBOT_SIZE;
            BOT_SPEED = 400;
            BOT_RANGE = 200;
            Setup(x, y);

        }

        /// <summary>
        /// Picks the sprite name by owner before base.LoadContent runs, then loads three particle
        /// effects.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            singleTex = Global.content.Load<Texture2D>("Sprites/blowerbotsingle");

            if (owner == BotOwner.OreQward)
            {
                BOT_ASSETNAME = "Sprites/blowerbotqward";
            }
            else if (owner == BotOwner.OreStruck)
            {
                BOT_ASSETNAME = "Sprites/blowerbotstruck";
            }
            else if (owner == BotOwner.OreFull)
            {
                BOT_ASSETNAME = "Sprites/blowerbotfull";
            }
            else
            {
                BOT_ASSETNAME = "Sprites/blowerbot";
            }

            synergyEffect = new ParticleEffect();
            // ContentManager returns the same cached instance for a repeated asset name, so
            // DeepCopy gives this bot its own effect instead of sharing particles with every other
            // BlowerBot.
            synergyEffect = theContentManager.Load<ParticleEffect>("Particles/synergy").DeepCopy();
            synergyEffect.LoadContent(theContentManager);
            synergyEffect.Initialise();

            blow = new ParticleEffect();
            blow = theContentManager.Load<ParticleEffect>("Particles/blow").DeepCopy();
            blow.LoadContent(theContentManager);
            blow.Initialise();

            blowPulse = new ParticleEffect();
            blowPulse = theContentManager.Load<ParticleEffect>("Particles/blowpulse").DeepCopy();
            blowPulse.LoadContent(theContentManager);
            blowPulse.Initialise();

            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        internal static RayCastCallback _BeamCallback2 = new RayCastCallback(BeamHitCallback2);
        /// <summary>
        /// Records each distinct body the ray passes through; returning -1 tells Farseer to ignore
        /// this fixture and keep going, so the ray reports every fixture along its full length.
        /// </summary>
        private static float BeamHitCallback2(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            //calculate frac modifier
            if (!hitBodies.Contains(hitFixture.Body))
            {
                hitBodies.Add(hitFixture.Body);
                // pX works out to the vertical offset yDif: with xDif 3 and yDif 4, hypotenuse is
                // 5, angle is -atan2(3, 4), its cosine is 0.8 and pX is 4.
                double xDif = intersectionPoint.X - hitFixture.Body.Position.X;
                double yDif = intersectionPoint.Y - hitFixture.Body.Position.Y;
                double hypotenuse = Math.Sqrt(xDif * xDif + yDif * yDif);
                double angle = -Math.Atan2(xDif, yDif);
                double pX = hypotenuse * Math.Cos(angle);
                hitFracPlus.Add((float)pX);
                hitFracs.Add(fraction);
                hitVSource.Add(currentVSource);
            }

            return -1;
        }

        /// <summary>
        /// Expects dock and its parentFrame to be set, since every branch reaches through them;
        /// call it once per step while the catapult is in use.
        /// </summary>
        public void Catapult()
        {
            if (antiLockCooldown == 0)
            {
                //turn off static to allow catapult and botbody to rotate freely
                //piece 4 and 3
                dock.parentFrame.piece4.IsStatic = !dock.parentFrame.piece4.IsStatic;
                dock.parentFrame.piece3.IsStatic = !dock.parentFrame.piece3.IsStatic;
                antiLockCooldown = -1;
            }
            else if (antiLockCooldown == 1)
            {
                //turn on static again to keep catapult from forced rotation
                dock.parentFrame.piece4.IsStatic = !dock.parentFrame.piece4.IsStatic;
                dock.parentFrame.piece3.IsStatic = !dock.parentFrame.piece3.IsStatic;
                antiLockCooldown--;
            }
            else if (antiLockCooldown > 0)
            {
                antiLockCooldown--;
            }

            if (catCooldown == 0)
            {
                // Adds 0.8 times the frame's current velocity as an impulse, boosting it along its
                // current motion.
                dock.parentFrame.frameBody.ApplyLinearImpulse(dock.parentFrame.frameBody.LinearVelocity * 0.8f);
                float xDif = dock.parentFrame.piece3.Position.X - dock.parentFrame.Position.X;
                float yDif = dock.parentFrame.piece3.Position.Y - dock.parentFrame.Position.Y;
                double distance = Math.Sqrt(xDif * xDif + yDif * yDif);
                xDif = dock.parentFrame.piece4.Position.X - dock.parentFrame.Position.X;
                yDif = dock.parentFrame.piece4.Position.Y - dock.parentFrame.Position.Y;
                double distance2 = Math.Sqrt(xDif * xDif + yDif * yDif);
                // Both pieces more than 45 units from the frame means the arm is drawn: launch
                // both pieces forward, then start catCooldown so AttemptFire runs the blowers and
                // antiLockCooldown so the static toggle waits 30 calls.
                if (distance > 45 && distance2 > 45)
                {
                    int rtimes = 500000;
                    dock.parentFrame.piece4.IsStatic = false;
                    dock.parentFrame.piece3.IsStatic = false;

                    // p points opposite the frame's forward offset used in AttemptFire: at
                    // rotation 0, p is (0, rtimes) and -p is (0, -rtimes), matching the forward
                    // offset (0, -dis).
                    Vector2 p = new Vector2(-(float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * rtimes), (float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * rtimes));

                    dock.parentFrame.piece3.ApplyLinearImpulse(-(p));
                    dock.parentFrame.piece4.ApplyLinearImpulse(-(p));
                    catCooldown = 100;
                    antiLockCooldown = 30;
                }
                else if (distance > 45)
                {
                    int rtimes = 300;

                    Vector2 p = new Vector2(-(float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * rtimes), (float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * rtimes));

                    dock.parentFrame.piece3.ApplyLinearImpulse(p);
                }
                else if (distance2 > 45)
                {
                    int rtimes = 300;
                    Vector2 p = new Vector2(-(float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * rtimes), (float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * rtimes));
                    dock.parentFrame.piece4.ApplyLinearImpulse(-(p));
                }
                else
                {
                    // Neither piece is out: free both, push them backward and push the frame the
                    // other way to draw the arm.
                    int rtimes = 300;
                    Vector2 p = new Vector2(-(float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * rtimes), (float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * rtimes));
                    dock.parentFrame.piece4.IsStatic = false;
                    dock.parentFrame.piece3.IsStatic = false;
                    dock.parentFrame.piece3.ApplyLinearImpulse(p);
                    dock.parentFrame.piece4.ApplyLinearImpulse(p);
                    dock.parentFrame.frameBody.ApplyLinearImpulse(-(p));
                }
            }
        }


        /// <summary>
        /// Skipped while the bot is selected or belongs to someone else, unless force is set; in
        /// that case detectEnemy keeps its old value.
        /// </summary>
        public void FindTarget(bool force)
        {
            if (!isSelected && (owner == Global.currentPlayer || force))
            {
                bool found = false;
                // Searches only when the bot is deployed, or docked with either no control point
                // or a control point on another channel that the dock's hardpoints connect to;
                // otherwise found stays false and detectEnemy is cleared.
                if (isDeployed || (dock != null && (Global.controlPoint == null || (Channel != Global.controlPoint.currentChannel && dock.GetConnectedHardpointsNonControl().Contains(Global.controlPoint)))))
                {
                    // A 240 by 240 box centred on the bot.
                    Vector2 aabbUp = botBody.Position + new Vector2(-120, -120);
                    Vector2 aabbDown = botBody.Position + new Vector2(120, 120);

                    AABB aabb = new AABB(ref aabbUp, ref aabbDown);
                    Global.world.QueryAABB(
                    delegate(Fixture fixture)
                    {
                        if (fixture.Body != this.botBody && (fixture.CollisionCategories == Category.Cat5 ||
                            fixture.CollisionCategories == Category.Cat1))
                        {
                            //body is an enemy bot or enemy catapult
                            bool oreCat = false;
                            // A Cat1 body counts only if it is the botBody of a bot with a
                            // different owner; Cat5 bodies are taken with no owner check.
                            if (fixture.CollisionCategories == Category.Cat1)
                            {
                                //search for it in the list
                                for (int k = 0; k < Global.BotList.Count; k++)
                                {
                                    if (Global.BotList[k].owner != owner)
                                    {
                                        if (Global.BotList[k].botBody == fixture.Body)
                                        {
                                            oreCat = true;
                                        }
                                    }
                                }
                            }
                            if (fixture.CollisionCategories == Category.Cat5 || oreCat)
                            {
                                // Each accepted fixture overwrites targetBody and turns the bot
                                // again, so the last one the query reports is the target.
                                targetBody = fixture.Body;
                                TurnTowards(fixture.Body.Position, false);
                                found = true;
                            }
                        }
                        // Returning true keeps the query going over every fixture in the box.
                        return true;
                    }, ref aabb);
                }
                detectEnemy = found;
            }
        }

        /// <summary>
        /// Call after FindTarget so detectEnemy and targetBody are fresh; force fires a pulse
        /// regardless of target and selection state except cooldown and isSelected.
        /// </summary>
        public void AttemptFire(bool force)
        {
            //create raycast fixture for laser to follow
            Vector2 AntennaTip = new Vector2((float)(botBody.Position.X + Math.Sin(botBody.Rotation + Math.PI / 2) * BOT_RANGE), (float)(botBody.Position.Y - Math.Cos(botBody.Rotation + Math.PI / 2) * BOT_RANGE));
            hitBody = null;
            hitFrac = 0;
            // BeamHitCallback clips the ray to each hit, so any later report is closer and the
            // final hitBody is the nearest fixture.
            Global.world.RayCast(_BeamCallback, botBody.Position, AntennaTip);
            if (fireBeam)
            {
                Vector2 pos = new Vector2(botBody.Position.X + cameraPositionX, botBody.Position.Y + cameraPositionY);
                float mod = 1f;
                if (synergy)
                {
                    mod *= 2;
                }
                // BlowCone subtracts pi/2 from rotation plus pi, so its rays run along (cos r, sin
                // r), the same line as the antenna ray.
                BlowCone((int)botBody.Position.X, (int)botBody.Position.Y, botBody.Rotation + (float)Math.PI, 400, 1.2f, owner, mod);
                ExtendedParticleEffect.Trigger(blow, ref pos, BOT_SIZE / 2, botBody.Rotation, 3, new Vector2(), false, 1f);
            }
            else if (force || (detectEnemy && hitBody != null))
            {
                // The pulse needs a cleared cooldown and, unless forced, the nearest hit to be the
                // body FindTarget chose.
                if (!isSelected && (BOT_CURRENTCOOLDOWN == 0 && (force || targetBody == hitBody)))
                {
                    // Distance to the hit plus 5, used as the pulse effect's size: hitFrac 0.5
                    // with range 200 gives 105; a forced shot with no hit gives 5.
                    float dis = BOT_RANGE * hitFrac + 5;

                    BOT_CURRENTCOOLDOWN = BOT_MAXCOOLDOWN;

                    //Emit an explosion particle effect from the AntennaTip
                    Vector2 exPos = new Vector2((botBody.Position.X + cameraPositionX), (botBody.Position.Y + cameraPositionY));
                    float mod = 100f;
                    BlowCone((int)botBody.Position.X, (int)botBody.Position.Y, botBody.Rotation + (float)Math.PI, 400, 1.2f, owner, mod);
                    ExtendedParticleEffect.Trigger(blowPulse, ref exPos, dis, botBody.Rotation, 0, new Vector2(), false, 1f);

                }
            }
            // Catapult blowers run only while docked in a catapult frame with a special bot type
            // and while catCooldown is above 0.
            if (dock != null && dock.parentFrame.FRAME_TYPE == FrameType.Catapult && dock.specialBotType != null)
            {
                if (catCooldown > 0)
                {
                    float mod = 45f;
                    if (synergy)
                    {
                        mod *= 2;
                    }
                    // An impulse of -1.5 times velocity on the frame and all four pieces works
                    // against their current motion each call.
                    dock.parentFrame.frameBody.ApplyLinearImpulse(-3 * dock.parentFrame.frameBody.LinearVelocity / 2);
                    dock.parentFrame.piece1.ApplyLinearImpulse(-3 * dock.parentFrame.piece1.LinearVelocity / 2);
                    dock.parentFrame.piece2.ApplyLinearImpulse(-3 * dock.parentFrame.piece2.LinearVelocity / 2);
                    dock.parentFrame.piece3.ApplyLinearImpulse(-3 * dock.parentFrame.piece3.LinearVelocity / 2);
                    dock.parentFrame.piece4.ApplyLinearImpulse(-3 * dock.parentFrame.piece4.LinearVelocity / 2);
                    // pos carries the camera offset for drawing the particles, while pos2 below is
                    // the same point in world space for BlowCone.
                    Vector2 pos = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);
                    float dis = 35f;
                    // Centre blower sits 35 units ahead of the frame with no side offset.
                    Vector2 forwardOffset = new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis), (float)-(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis));
                    pos = forwardOffset + pos;

                    dis = 0f;
                    Vector2 sideOffset = new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis));
                    pos = sideOffset + pos;

                    Vector2 pos2 = new Vector2(dock.parentFrame.frameBody.Position.X, dock.parentFrame.frameBody.Position.Y);
                    dis = 35f;
                    forwardOffset = new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis), (float)-(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis));
                    pos2 = forwardOffset + pos2;

                    dis = 0f;
                    sideOffset = new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis));
                    pos2 = sideOffset + pos2;

                    // Frame rotation plus pi/2 becomes plain rotation inside BlowCone, so these
                    // cones point along the frame's forward offset.
                    BlowCone((int)pos2.X, (int)pos2.Y, dock.parentFrame.frameBody.Rotation + (float)Math.PI / 2, 500, 1f, owner, mod);
                    ExtendedParticleEffect.Trigger(blow, ref pos, 30f, dock.parentFrame.frameBody.Rotation - ((float)Math.PI / 2), 3, new Vector2(), false, 1f);

                    Vector2 pos3 = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);
                    // Side blowers sit 65 units ahead and 70 units to either side of the frame.
                    dis = 65f;
                    forwardOffset = new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis), (float)-(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis));
                    pos3 = forwardOffset + pos3;

                    dis = -70f;
                    sideOffset = new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis));
                    pos3 = sideOffset + pos3;

                    Vector2 pos2a = new Vector2(dock.parentFrame.frameBody.Position.X, dock.parentFrame.frameBody.Position.Y);
                    dis = 65f;
                    forwardOffset = new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis), (float)-(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis));
                    pos2a = forwardOffset + pos2a;

                    dis = -70f;
                    sideOffset = new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis));
                    pos2a = sideOffset + pos2a;

                    BlowCone((int)pos2a.X, (int)pos2a.Y, dock.parentFrame.frameBody.Rotation + (float)Math.PI / 2, 500, 1f, owner, mod);
                    ExtendedParticleEffect.Trigger(blow, ref pos3, 30f, dock.parentFrame.frameBody.Rotation - ((float)Math.PI / 2), 3, new Vector2(), false, 1f);

                    Vector2 pos4 = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);
                    dis = 65f;
                    forwardOffset = new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis), (float)-(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis));
                    pos4 = forwardOffset + pos4;

                    dis = 70f;
                    sideOffset = new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis));
                    pos4 = sideOffset + pos4;

                    Vector2 pos2b = new Vector2(dock.parentFrame.frameBody.Position.X, dock.parentFrame.frameBody.Position.Y);
                    dis = 65f;
                    forwardOffset = new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis), (float)-(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis));
                    pos2b = forwardOffset + pos2b;

                    dis = 70f;
                    sideOffset = new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * dis), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dis));
                    pos2b = sideOffset + pos2b;

                    BlowCone((int)pos2b.X, (int)pos2b.Y, dock.parentFrame.frameBody.Rotation + (float)Math.PI / 2, 500, 1f, owner, mod);
                    ExtendedParticleEffect.Trigger(blow, ref pos4, 30f, dock.parentFrame.frameBody.Rotation - ((float)Math.PI / 2), 3, new Vector2(), false, 1f);

                    // After the blowers, frame, piece1 and piece2 keep three quarters of their
                    // velocity.
                    catCooldown--;
                    dock.parentFrame.frameBody.LinearVelocity = (dock.parentFrame.frameBody.LinearVelocity*3) / 4;
                    dock.parentFrame.piece1.LinearVelocity = (dock.parentFrame.piece1.LinearVelocity * 3) / 4;
                    dock.parentFrame.piece2.LinearVelocity = (dock.parentFrame.piece2.LinearVelocity * 3) / 4;
                }
            }
        }

        /// <summary>
        /// FindTarget must run before AttemptFire so the shot uses this update's target; the
        /// cooldown is lowered after firing, so a pulse set to 50 fires again on the 50th update
        /// after.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            FindTarget(false);
            AttemptFire(false);
            if (BOT_CURRENTCOOLDOWN > 0)
            {
                BOT_CURRENTCOOLDOWN--;
            }
            //synergy stuff

            if (ResearchList.resList[65].isResearched)
            {
                //check for nearby stars
                bool found = false;
                // A 400 by 400 box centred on the bot.
                Vector2 aabbUp = botBody.Position + new Vector2(-200, -200);
                Vector2 aabbDown = botBody.Position + new Vector2(200, 200);

                AABB aabb = new AABB(ref aabbUp, ref aabbDown);
                Global.world.QueryAABB(
                    delegate(Fixture fixture)
                    {
                        if (fixture.Body != this.botBody && fixture.CollisionCategories == Category.Cat10)
                        {
                            //find body reference in list
                            for (int k = 0; k < Global.StarList.Count; k++)
                            {
                                // A Cat10 fixture counts only if it belongs to a star in StarList
                                // that is not a black hole; the effect is triggered once per
                                // matching star each update.
                                if (fixture.Body == Global.StarList[k].circleBody)
                                {
                                    if (Global.StarList[k].type != StarType.BlackHole)
                                    {
                                        found = true;

                                        Vector2 pos = botBody.Position + Global.cameraPosition;
                                        ExtendedParticleEffect.Trigger(synergyEffect, ref pos, 200f, botBody.Rotation, 0, new Vector2(), false, 1f);
                                    }
                                }
                            }
                        }
                        return true;
                    }, ref aabb);

                synergy = found;
            }
            //update synergy effect
            float seconds = (float)(theGameTime.ElapsedGameTime.TotalSeconds);
            synergyEffect.Update(seconds);

            blow.Update(seconds);
            blowPulse.Update(seconds);

            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        internal static RayCastCallback _BeamCallback = new RayCastCallback(BeamHitCallback);
        /// <summary>
        /// Returning the fraction clips the ray at this hit so only closer fixtures are reported
        /// afterward.
        /// </summary>
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            hitBody = hitFixture.Body;
            hitFrac = fraction;
            return fraction;
        }

        /// <summary>
        /// For every world body within 180 units of (x, y), casts a fan of rays and pushes the body
        /// once if a ray's nearest hit is that body; rays are cast again for each nearby body.
        /// </summary>
        public void BlowCone(int x, int y, float angle, int radius, float coneAngle, BotOwner owner, float powerMultipler)
        {
            // Wraps the angle and subtracts pi/2 so the rays below, using (sin, -cos), end up
            // pointing the way the caller's angle minus pi/2 faces; a negative result gets 2 pi
            // added once.
            angle = (float)(angle % (Math.PI * 2));
            angle -= (float)(Math.PI / 2);
            if (angle < 0)
            {
                angle = (float)(Math.PI * 2) + angle;
            }
            for (int k = 0; k < Global.world.BodyList.Count; k++)
            {
                float xGap = x - Global.world.BodyList[k].Position.X;
                float yGap = y - Global.world.BodyList[k].Position.Y;
                double dis = Math.Sqrt(xGap * xGap + yGap * yGap);
                // The 180 limit is fixed and does not change with radius.
                if (dis < 180)
                {
                    // Rays are 20 degrees apart: coneAngle 1.2 gives 3 rays at -0.6, -0.25 and
                    // +0.10 rad from centre; coneAngle 1.0 gives 2.
                    double step = ((20 / 360.0) * (Math.PI * 2));
                    for (int j = 0; j < (int)(coneAngle / step); j++)
                    {
                        Vector2 pt2 = new Vector2((float)(x + Math.Sin(angle - coneAngle / 2 + step * j) * radius), (float)(y - Math.Cos(angle - coneAngle / 2 + step * j) * radius));
                        hitBody = null;
                        hitFrac = 0;
                        Global.world.RayCast(_BeamCallback, new Vector2(x, y), pt2);
                        if (hitFrac != 0)
                        {
                            //if our laser hit the curent body in the list
                            if (hitBody == Global.world.BodyList[k])
                            {
                                // hitFrac is a fraction of a ray of length radius, so with radius
                                // 400 only hits under 0.4 pass (160 units); with 500, under 0.5
                                // (250 units).
                                float dist = 1000 * hitFrac;
                                if (dist < radius)
                                {
                                    if (hitBody != botBody)
                                    {
                                        // Own body is never pushed; when docked in a catapult, the
                                        // frame and its four pieces are also left alone.
                                        bool allowed = false;
                                        if (dock != null && dock.parentFrame.FRAME_TYPE == FrameType.Catapult && dock.specialBotType != null)
                                        {
                                            //dont push on catapult
                                            if (hitBody != dock.parentFrame.frameBody && hitBody != dock.parentFrame.piece1 && hitBody != dock.parentFrame.piece2 && hitBody != dock.parentFrame.piece3 && hitBody != dock.parentFrame.piece4)
                                            {
                                                allowed = true;
                                            }
                                        }
                                        else
                                        {
                                            allowed = true;
                                        }
                                        if (allowed)
                                        {
                                            // Direction runs from the bot's body, not the cone
                                            // origin, and is not normalised; a body 100 units off
                                            // gets a vector of length 100 times 100, then times
                                            // powerMultipler.
                                            Vector2 directionFromBotToBody = hitBody.Position - botBody.Position;
                                            directionFromBotToBody *= (float)(int)(200 - dis);
                                            directionFromBotToBody *= powerMultipler;
                                            hitBody.ApplyLinearImpulse(directionFromBotToBody);
                                            // Stops casting further rays for this body, so each
                                            // body gets at most one push per call.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the deploy joint only while deployed, so calling it again does nothing.
        /// </summary>
        public void UnDeploy(World world)
        {
            if (isDeployed == true)
            {
                world.RemoveJoint(deployJoint);
                isDeployed = false;
            }
        }
    }
}

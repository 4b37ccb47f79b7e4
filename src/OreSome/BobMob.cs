/*
 * Runs a large physics-driven enemy with four jointed tentacles, each a chain of capsule segments
 * ending in a fist. LoadContent builds the body, the fists and the four chains in the shared
 * Global.world and joins them, so it must run before Update or DrawTentacles touch fist1..fist4 or
 * the segment lists. Each Update with AI on picks the nearest eligible bot, moves the body toward
 * it and pulls nearby fists toward it. Within range it also drives the nearest living fist through
 * a timed punch gated by a ray cast. It then steps the particle effects and tears down any
 * tentacle whose health has reached zero. Draw animates the fist frame, pulses the body scale and
 * emits eight eye effects, and DrawTentacles draws chains and fists with that frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Ruminate.GUI.Framework;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using FarseerPhysics.Factories;
using FarseerPhysics.SamplesFramework;

using System;
using System.Collections.Generic;

namespace OreSome
{
    /// <summary>
    /// Tentacle state is kept as parallel sets of fields (fistN, bodiesN, tentNDead, TENTN_HEALTH)
    /// that must stay in step, with the plain bodies list serving tentacle 1; index N refers to the
    /// same tentacle in every set.
    /// </summary>
    class BobMob : Mob
    {
        /// <summary>
        /// Copied into MOB_HEALTH by the constructor; as a static field, a change here affects
        /// every BobMob built afterwards.
        /// </summary>
        public static int BOBMOB_HEALTH = 2000;
        /// <summary>
        /// Copied into MOB_SIZE; it matches the 328-pixel width of the source cell Draw uses for
        /// the body sprite.
        /// </summary>
        public static int BOBMOB_SIZE = 328;
        public static String BOBMOB_ASSETNAME = "Sprites/bob";

        /// <summary>
        /// Each fist is welded to the last segment of its chain: fist1 to bodies, fist2 to bodies2,
        /// fist3 to bodies3 and fist4 to bodies4.
        /// </summary>
        public Body fist1, fist2, fist3, fist4;
        /// <summary>
        /// Sprite sheet drawn for all four fists, cut into 95x113 cells; the fists' collision
        /// outline comes from a different texture loaded in LoadContent.
        /// </summary>
        public Texture2D fisttex;
        public Texture2D tenttex;
        public bool Active = false;
        /// <summary>
        /// Fist chosen by the last Punch call; Update drives it only while punchCooldown is above
        /// 110, which can only happen after Punch has set it.
        /// </summary>
        Body punchingFist;
        /// <summary>
        /// Segments in the order their path runs: index 0 is jointed to mobBody and the last index
        /// is welded to the fist.
        /// </summary>
        public List<Body> bodies;
        public List<Body> bodies2;
        public List<Body> bodies3;
        public List<Body> bodies4;
        public Rectangle tentRectangle;

        /// <summary>
        /// Gates the tentacle pull in Update; starting at 100 means the first frame with a target
        /// only decrements it, and after that every frame with a target pulls nearby fists.
        /// </summary>
        private int tentMoveCountdown = 100;
        /// <summary>
        /// Set once the ray from the punching fist first reports a hit that passes the check; it
        /// then stays set for the rest of that punch, so later frames keep driving the fist even
        /// when the ray is blocked. Cleared whenever a new fist is chosen.
        /// </summary>
        private bool lineofSight = false;
        private int count = 0;
        /// <summary>
        /// Frames left in the current punch: Punch sets 200, the fist is driven while the value is
        /// above 110, and a new punch can start only at 0. It counts down only while a target is
        /// within 600 units.
        /// </summary>
        private int punchCooldown = 0;
        /// <summary>
        /// Source cell of the fist sheet, chosen by Draw and read by DrawTentacles.
        /// </summary>
        private Rectangle frameIm;
        /// <summary>
        /// Set the first time the matching TENT health is at or below zero, so the teardown in
        /// Update runs once; it also removes that fist from punch selection.
        /// </summary>
        private bool tent1Dead = false;
        private bool tent2Dead = false;
        private bool tent3Dead = false;
        private bool tent4Dead = false;

        /// <summary>
        /// Previous screen positions of the eight eye effects, passed to
        /// ExtendedParticleEffect.Trigger with each new position and then overwritten.
        /// </summary>
        Vector2 eye1Last = Vector2.Zero;
        Vector2 eye2Last = Vector2.Zero;
        Vector2 eye3Last = Vector2.Zero;
        Vector2 eye4Last = Vector2.Zero;
        Vector2 eye5Last = Vector2.Zero;
        Vector2 eye6Last = Vector2.Zero;
        Vector2 eye7Last = Vector2.Zero;
        Vector2 eye8Last = Vector2.Zero;

        /// <summary>
        /// Body sprite scale swept by Draw between about 0.95 and 1.05; scaleReverse holds the
        /// direction of the sweep.
        /// </summary>
        float scale = 0.95f;
        bool scaleReverse = false;

        /// <summary>
        /// ticker counts Draw calls up to 3, frCount is the current fist frame from 0 to 7, and
        /// forwards is its direction of travel.
        /// </summary>
        int ticker = 0;
        bool forwards = true;
        int frCount = 0;

        public BobMob(int x, int y)
            : base()
        {
            TENT1_HEALTH = 400;
            TENT2_HEALTH = 400;
            TENT3_HEALTH = 400;
            TENT4_HEALTH = 400;
            MOB_ASSETNAME = BobMob.BOBMOB_ASSETNAME;
            MOB_SIZE = BobMob.BOBMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = BobMob.BOBMOB_HEALTH;
            // The MOB_ fields are filled in before this call, so those values are already in place
            // when Setup runs.
            this.Setup(x, y);
            // Draw uses the X and Y of backgroundRectangle as the body sprite's screen position.
            backgroundRectangle = new Rectangle(x, y, 328, 245);
            tentRectangle = new Rectangle(x, y, 24, 76);
            fisttex = Global.content.Load<Texture2D>("Sprites/bobfist");
            tenttex = Global.content.Load<Texture2D>("Sprites/bobtentseg");
            vein = new ParticleEffect();
            vein = Global.content.Load<ParticleEffect>("Particles/vein3").DeepCopy();
            vein.LoadContent(Global.content);
            vein.Initialise();
            mobeffect1 = new ParticleEffect();
            // All eight eye effects load the same asset and go through the same
            // load-and-initialise sequence; Update steps each one and Draw triggers each at its
            // own point on the body.
            mobeffect1 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect1.LoadContent(Global.content);
            mobeffect1.Initialise();
            mobeffect2 = new ParticleEffect();
            mobeffect2 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect2.LoadContent(Global.content);
            mobeffect2.Initialise();
            mobeffect3 = new ParticleEffect();
            mobeffect3 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect3.LoadContent(Global.content);
            mobeffect3.Initialise();
            mobeffect4 = new ParticleEffect();
            mobeffect4 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect4.LoadContent(Global.content);
            mobeffect4.Initialise();
            mobeffect5 = new ParticleEffect();
            mobeffect5 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect5.LoadContent(Global.content);
            mobeffect5.Initialise();
            mobeffect6 = new ParticleEffect();
            mobeffect6 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect6.LoadContent(Global.content);
            mobeffect6.Initialise();
            mobeffect7 = new ParticleEffect();
            mobeffect7 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect7.LoadContent(Global.content);
            mobeffect7.Initialise();
            mobeffect8 = new ParticleEffect();
            mobeffect8 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect8.LoadContent(Global.content);
            mobeffect8.Initialise();
            attack = new ParticleEffect();
            // Triggered at the punching fist on every frame that fist is driven.
            attack = Global.content.Load<ParticleEffect>("Particles/fist").DeepCopy();
            attack.LoadContent(Global.content);
            attack.Initialise();
        }

        #region Raycast Stuff
        /// <summary>
        /// Callback for Global.world.RayCast. Its result and hit fraction are kept in static
        /// fields, so they are shared by every BobMob and must be reset before each cast.
        /// </summary>
        internal static RayCastCallback _BeamCallback = new RayCastCallback(BeamHitCallback);
        private static Body hitBody = new Body();
        private static float hitFrac = 0;
        /// <summary>
        /// Returning the hit fraction clips the ray there, so later callbacks report only nearer
        /// fixtures. After the cast, hitBody is the body of the nearest fixture, or null when that
        /// fixture's category is exactly Cat5 (this mob's parts) or None. Categories are compared
        /// by equality, so a fixture in Cat5 plus another flag counts as a hit.
        /// </summary>
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            if (hitFixture.CollisionCategories != Category.Cat5 && hitFixture.CollisionCategories != Category.None)
            {
                hitBody = hitFixture.Body;
                hitFrac = fraction;
                return hitFrac;
            }
            else if (hitFixture.CollisionCategories != Category.Cat6 && hitFixture.CollisionCategories != Category.Cat10)
            {
                hitBody = null;
                hitFrac = fraction;
                return hitFrac;
            }
            else return -1;
        }
        #endregion

        /// <summary>
        /// Order per frame: targeting and motion when AI is on, then particle and base updates,
        /// then tentacle teardown.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // With AI off the mob neither seeks nor punches, but effects, the base update and
            // tentacle teardown still run below.
            if (Global.AIon)
            {
                Body target = null;
                #region Where's Player?
                // The box reaches 1500 units each way, so its corners are about 2121 away, but
                // closest starts at 2000, so only bots nearer than that can be chosen.
                Vector2 lower = mobBody.Position + new Vector2(-1500, -1500);
                Vector2 upper = mobBody.Position + new Vector2(1500, 1500);
                AABB box = new AABB(ref lower, ref upper);
                bool truth = false;
                double closest = 2000;
                // Returning true keeps the query going over every fixture in the box. A fixture
                // qualifies only if its category is exactly Cat1, it is not on mobBody, and its
                // body is a listed bot whose owner is not OreFull. The strict comparison keeps the
                // first of equally distant candidates.
                w.QueryAABB(fixture =>
                    {
                        if (fixture.Body != this.mobBody && fixture.CollisionCategories == Category.Cat1)
                        {
                            if (fixture.CollisionCategories == Category.Cat1)
                            {
                                for (int i = 0; i < Global.BotList.Count; i++)
                                {
                                    if (fixture.Body == Global.BotList[i].botBody && Global.BotList[i].owner != BotOwner.OreFull)
                                    {
                                        float dx = mobBody.Position.X - (fixture.Body).Position.X;
                                        float dy = mobBody.Position.Y - (fixture.Body).Position.Y;
                                        double distance = Math.Sqrt(dx * dx + dy * dy);
                                        if (distance < closest)
                                        {
                                            target = fixture.Body;
                                            closest = distance;
                                        }
                                    }
                                }
                            }
                        }
                        return true; ;
                    }, ref box);
                #endregion
                if (target != null)
                {
                    #region Angles
                    // These differences run from target to mob. Atan2 takes x first, so theta is
                    // measured from the y axis: sin(theta) and cos(theta) are the x and y parts of
                    // the unit vector from target to mob.
                    double xdifference = 0;
                    xdifference = -target.Position.X + mobBody.Position.X;
                    double ydifference = 0;
                    ydifference = -target.Position.Y + mobBody.Position.Y;
                    double slope = xdifference / ydifference;
                    double theta = Math.Atan2(xdifference, ydifference);
                    float dx = mobBody.Position.X - (target).Position.X;
                    float dy = mobBody.Position.Y - (target).Position.Y;
                    double distance2 = Math.Sqrt(dx * dx + dy * dy);
                    #endregion
                    #region Punching
                    // Punch logic runs only inside 600 units. Outside that range punchCooldown
                    // does not count down, so a punch in progress pauses until the target comes
                    // back.
                    if (distance2 < 600)
                    {
                        // Selection needs one strictly nearest live fist, and dead fists count as
                        // MaxValue. If two fists tie, or all four are dead, no branch matches:
                        // nothing punches and selection is retried next frame with the cooldown
                        // still at 0.
                        if (punchCooldown == 0)
                        {
                            lineofSight = false;
                            double distancetent1 = tent1Dead ? double.MaxValue : Math.Sqrt((fist1.Position.X - target.Position.X) * (fist1.Position.X - target.Position.X) + (fist1.Position.Y - target.Position.Y) * (fist1.Position.Y - target.Position.Y));
                            double distancetent2 = tent2Dead ? double.MaxValue : Math.Sqrt((fist2.Position.X - target.Position.X) * (fist2.Position.X - target.Position.X) + (fist2.Position.Y - target.Position.Y) * (fist2.Position.Y - target.Position.Y));
                            double distancetent3 = tent3Dead ? double.MaxValue : Math.Sqrt((fist3.Position.X - target.Position.X) * (fist3.Position.X - target.Position.X) + (fist3.Position.Y - target.Position.Y) * (fist3.Position.Y - target.Position.Y));
                            double distancetent4 = tent4Dead ? double.MaxValue : Math.Sqrt((fist4.Position.X - target.Position.X) * (fist4.Position.X - target.Position.X) + (fist4.Position.Y - target.Position.Y) * (fist4.Position.Y - target.Position.Y));
                            if (distancetent1 < distancetent2 && distancetent1 < distancetent3 && distancetent1 < distancetent4)
                            {
                                Punch(target, fist1);
                            }
                            else if (distancetent2 < distancetent1 && distancetent2 < distancetent3 && distancetent2 < distancetent4)
                            {
                                Punch(target, fist2);
                            }
                            else if (distancetent3 < distancetent1 && distancetent3 < distancetent2 && distancetent3 < distancetent4)
                            {
                                Punch(target, fist3);
                            }
                            else if (distancetent4 < distancetent1 && distancetent4 < distancetent2 && distancetent4 < distancetent3)
                            {
                                Punch(target, fist4);
                            }
                        }
                        else
                        {
                            punchCooldown--;
                            // The fist is driven while the cooldown runs from 199 down to 111,
                            // which is 89 frames after Punch sets 200. The frames left down to 0
                            // are a rest period, with damping starting below 20.
                            if (punchCooldown > 110)
                            {
                                // Unlike theta, these differences run from fist to target.
                                double xdifference2 = 0;
                                xdifference2 = target.Position.X - punchingFist.Position.X;
                                double ydifference2 = 0;
                                ydifference2 = target.Position.Y - punchingFist.Position.Y;
                                double slope2 = xdifference2 / ydifference2;
                                double theta2 = Math.Atan2(xdifference2, ydifference2);

                                int a = 3800;
                                // Each axis is clamped to ±100, so the impulse below is at most
                                // 30000 per axis. A target at offset (250, -40) from the fist
                                // gives (100, -40) and an impulse of (30000, -12000).
                                if (xdifference2 > 100)
                                {
                                    xdifference2 = 100;
                                }
                                if (xdifference2 < -100)
                                {
                                    xdifference2 = -100;
                                }
                                if (ydifference2 > 100)
                                {
                                    ydifference2 = 100;
                                }
                                if (ydifference2 < -100)
                                {
                                    ydifference2 = -100;
                                }
                                // Resetting the shared static results keeps a hit left over from
                                // an earlier cast, by this or another BobMob, from passing the
                                // check.
                                hitBody = null;
                                hitFrac = 0;
                                Vector2 input1 = target.Position;
                                Vector2 input2 = punchingFist.Position;
                                // The ray runs from the fist to the target.
                                Global.world.RayCast(_BeamCallback, input2, input1);
                                // && binds tighter than ||, so this reads as lineofSight OR (a
                                // non-null hit that is not mobBody). The callback nulls hitBody
                                // for Cat5 fixtures, so a segment or fist of this mob in the way
                                // holds the punch back until line of sight is first found.
                                if (lineofSight || (hitBody != null) && (hitBody != mobBody))
                                {
                                    // Only a fist whose tentacle is still alive is driven, because
                                    // dead fists have already been removed from the world.
                                    if (punchingFist == fist1 && !tent1Dead || punchingFist == fist2 && !tent2Dead || punchingFist == fist3 && !tent3Dead || punchingFist == fist4 && !tent4Dead)
                                    {
                                        lineofSight = true;
                                        Vector2 force = new Vector2((float)xdifference2, (float)ydifference2) * 300f;
                                        // This is an impulse, not a set velocity, so the fist
                                        // keeps momentum between frames and still tugs on its
                                        // chain.
                                        punchingFist.ApplyLinearImpulse(force);
                                        // Rotation is written directly every frame, overriding the
                                        // physics rotation.
                                        punchingFist.Rotation = (float)-theta2;
                                        // Particle positions are in screen space, which is why the
                                        // camera offsets are added.
                                        Vector2 effectpos = new Vector2(punchingFist.Position.X + cameraPositionX, punchingFist.Position.Y + cameraPositionY);
                                        ExtendedParticleEffect.Trigger(attack, ref effectpos, 5, punchingFist.Rotation, 10, new Vector2(), false, 1f);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region Movement
                    // Velocity is set directly, with magnitude 30 toward the target. For a target
                    // 100 units to the right, theta = atan2(-100, 0) = -π/2, which gives (30, 0).
                    // Components are truncated to int, so a diagonal 21.2 becomes 21.
                    int speed = -30;
                    Vector2 force2 = new Vector2((int)(Math.Sin(theta) * speed), (int)(Math.Cos(theta) * speed));
                    mobBody.LinearVelocity = force2;
                    double xdifferencetent = 0;
                    xdifferencetent = target.Position.X - mobBody.Position.X;
                    double ydifferencetent = 0;
                    ydifferencetent = target.Position.Y - mobBody.Position.Y;
                    double slopetent = xdifferencetent / ydifferencetent;
                    double thetatent = Math.Atan2(xdifferencetent, ydifferencetent);
                    // The pull is a tenth of the mob-to-target offset, and each fist gets 100
                    // times that as an impulse: a target 300 units to the right gives (3000, 0).
                    Vector2 forcetent = new Vector2((float)xdifferencetent, (float)ydifferencetent) / 10;
                    if (tentMoveCountdown < 100)
                    {
                        // Only fists within 500 units of the body are pulled. Each one first gets
                        // an impulse against half its velocity, then the pull.
                        float tent1deltax = fist1.Position.X - mobBody.Position.X;
                        float tent1deltay = fist1.Position.Y - mobBody.Position.Y;
                        double tent1dist = Math.Sqrt(tent1deltax * tent1deltax + tent1deltay * tent1deltay);
                        if (tent1dist < 500)
                        {
                            fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2);
                            fist1.ApplyLinearImpulse(forcetent * 100);
                        }

                        tent1deltax = fist2.Position.X - mobBody.Position.X;
                        tent1deltay = fist2.Position.Y - mobBody.Position.Y;
                        tent1dist = Math.Sqrt(tent1deltax * tent1deltax + tent1deltay * tent1deltay);
                        if (tent1dist < 500)
                        {
                            fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2);
                            fist2.ApplyLinearImpulse(forcetent * 100);
                        }

                        tent1deltax = fist3.Position.X - mobBody.Position.X;
                        tent1deltay = fist3.Position.Y - mobBody.Position.Y;
                        tent1dist = Math.Sqrt(tent1deltax * tent1deltax + tent1deltay * tent1deltay);
                        if (tent1dist < 500)
                        {
                            fist3.ApplyLinearImpulse(-fist3.LinearVelocity / 2);
                            fist3.ApplyLinearImpulse(forcetent * 100);
                        }

                        tent1deltax = fist4.Position.X - mobBody.Position.X;
                        tent1deltay = fist4.Position.Y - mobBody.Position.Y;
                        tent1dist = Math.Sqrt(tent1deltax * tent1deltax + tent1deltay * tent1deltay);
                        if (tent1dist < 500)
                        {
                            fist4.ApplyLinearImpulse(-fist4.LinearVelocity / 2);
                            fist4.ApplyLinearImpulse(forcetent * 100);
                        }
                        tentMoveCountdown--;
                    }
                    else if (tentMoveCountdown == 0)
                    {
                        tentMoveCountdown = 200;
                    }
                    else
                    {
                        tentMoveCountdown--;
                    }
                    #endregion
                    TurnTowards(target.Position, false, 1f);
                }
                // This runs with or without a target. With no punch pending the cooldown is 0, so
                // idle fists are slowed every frame. Each impulse changes velocity by the impulse
                // divided by the fist's mass, so it slows the fist rather than halving its speed.
                if (punchCooldown < 20)
                {
                    fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2);
                    fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2);
                    fist3.ApplyLinearImpulse(-fist3.LinearVelocity / 2);
                    fist4.ApplyLinearImpulse(-fist4.LinearVelocity / 2);
                }
                // With no target the body stops at once instead of drifting.
                if (target == null)
                {
                    mobBody.LinearVelocity = Vector2.Zero;
                }
            }
            // Effects are stepped even with AI off, so their particles keep advancing.
            float seconds = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            mobeffect1.Update(seconds);
            mobeffect2.Update(seconds);
            mobeffect3.Update(seconds);
            mobeffect4.Update(seconds);
            mobeffect5.Update(seconds);
            mobeffect6.Update(seconds);
            mobeffect7.Update(seconds);
            mobeffect8.Update(seconds);
            attack.Update(seconds);
            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);

            // Placed after base.Update so it follows the position that update leaves.
            tentRectangle.X = (int)Position.X + cameraPositionX;
            tentRectangle.Y = (int)Position.Y + cameraPositionY;
            // Each tentacle is torn down once: the flag stops repeats, and every segment and then
            // the fist get an explosion and are removed from Global.world. All four loops use
            // bodies.Count, which fits every list because each chain was built with the same count
            // of 18 segments.
            if (TENT1_HEALTH <= 0 && !tent1Dead)
            {
                tent1Dead = true;
                for (int i = 0; i < bodies.Count; i++)
                {
                    Explosion exp = new Explosion(bodies[i].Position, 20);
                    Global.ExpList.Add(exp);
                    Global.world.RemoveBody(bodies[i]);
                }
                Explosion exp2 = new Explosion(fist1.Position, 20);
                Global.ExpList.Add(exp2);
                Global.world.RemoveBody(fist1);
            }
            if (TENT2_HEALTH <= 0 && !tent2Dead)
            {
                tent2Dead = true;
                for (int i = 0; i < bodies.Count; i++)
                {
                    Explosion exp = new Explosion(bodies2[i].Position, 20);
                    Global.ExpList.Add(exp);
                    Global.world.RemoveBody(bodies2[i]);
                }
                Explosion exp2 = new Explosion(fist2.Position, 20);
                Global.ExpList.Add(exp2);
                Global.world.RemoveBody(fist2);
            }
            if (TENT3_HEALTH <= 0 && !tent3Dead)
            {
                tent3Dead = true;
                for (int i = 0; i < bodies.Count; i++)
                {
                    Explosion exp = new Explosion(bodies3[i].Position, 20);
                    Global.ExpList.Add(exp);
                    Global.world.RemoveBody(bodies3[i]);
                }
                Explosion exp2 = new Explosion(fist3.Position, 20);
                Global.ExpList.Add(exp2);
                Global.world.RemoveBody(fist3);
            }
            if (TENT4_HEALTH <= 0 && !tent4Dead)
            {
                tent4Dead = true;
                for (int i = 0; i < bodies.Count; i++)
                {
                    Explosion exp = new Explosion(bodies4[i].Position, 20);
                    Global.ExpList.Add(exp);
                    Global.world.RemoveBody(bodies4[i]);
                }
                Explosion exp2 = new Explosion(fist4.Position, 20);
                Global.ExpList.Add(exp2);
                Global.world.RemoveBody(fist4);
            }
        }

        /// <summary>
        /// Records the fist and starts the 200-frame cooldown; Update drives that fist toward its
        /// current target on later frames.
        /// </summary>
        public void Punch(Body b, Body fist)
        {
            punchingFist = fist;
            punchCooldown = 200;
        }

        public override void LoadContent(ContentManager theContentManager, World w)
        {
            tex = theContentManager.Load<Texture2D>(MOB_ASSETNAME);
            // Five-point outline of the body. The Bayazit partition splits it into convex pieces,
            // since Farseer polygon fixtures must be convex.
            Vertices bodyTempVerts = new Vertices();
            bodyTempVerts.Add(new Vector2(-170, -20));
            bodyTempVerts.Add(new Vector2(-120, -100));
            bodyTempVerts.Add(new Vector2(120, -100));
            bodyTempVerts.Add(new Vector2(170, -20));
            bodyTempVerts.Add(new Vector2(0, 130));
            List<Vertices> bodyVertList = FarseerPhysics.Common.Decomposition.BayazitDecomposer.ConvexPartition(bodyTempVerts);
            Vector2 bodyVerCentroid = bodyTempVerts.GetCentroid();

            mobBody = BodyFactory.CreateCompoundPolygon(Global.world, bodyVertList, 1f, new Vector2(Position.X, Position.Y));
            mobBody.BodyType = BodyType.Dynamic;
            mobBody.Restitution = 0.2f;

            // Damp any linear movement
            mobBody.LinearDamping = 0.5f;
            mobBody.AngularDamping = 0.5f;
            mobBody.Friction = 0.5f;
            // The body's mass of 1000 is twice that of each fist.
            mobBody.Mass = 1000;
            // Cat5 marks this mob's parts; the ray-cast callback treats a Cat5 fixture as blocking
            // rather than as a hit.
            mobBody.CollisionCategories = Category.Cat5;
            mobBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;

            // Each path is two world-space points offset from the body, with 18 segments spread
            // along it. The upper paths run 400 units straight in y from x = ±100, and the lower
            // ones run diagonally from x = ±200 to ±350 over 200 in y.
            Path upperLeftPath = new Path();
            upperLeftPath.Add(new Vector2(-100, 0) + mobBody.Position);
            upperLeftPath.Add(new Vector2(-100, 400) + mobBody.Position);
            upperLeftPath.Closed = false;

            Path upperRightPath = new Path();
            upperRightPath.Add(new Vector2(100, 0) + mobBody.Position);
            upperRightPath.Add(new Vector2(100, 400) + mobBody.Position);
            upperRightPath.Closed = false;

            Path lowerLeftPath = new Path();
            lowerLeftPath.Add(new Vector2(-200, 0) + mobBody.Position);
            lowerLeftPath.Add(new Vector2(-350, 200) + mobBody.Position);
            lowerLeftPath.Closed = false;

            Path lowerRightPath = new Path();
            lowerRightPath.Add(new Vector2(200, 0) + mobBody.Position);
            lowerRightPath.Add(new Vector2(350, 200) + mobBody.Position);
            lowerRightPath.Closed = false;

            // Create a list of shapes out of the polygon
            List<FarseerPhysics.Collision.Shapes.Shape> shapeSet = new List<FarseerPhysics.Collision.Shapes.Shape>(1);
            // One capsule shape with density 1 serves as the template for every segment.
            shapeSet.Add(new FarseerPhysics.Collision.Shapes.PolygonShape(PolygonTools.CreateCapsule(20, 8, 3), 1));
            // This local hides the fisttex field: the physics outline comes from bobfistold, while
            // DrawTentacles draws the bobfist sheet loaded in the constructor.
            Texture2D fisttex = theContentManager.Load<Texture2D>("Sprites/bobfistold");
            // Fist offsets are taken from mobBody.Position, so mobBody must be created before
            // these calls.
            fist1 = CreateBodyFromTex(fisttex, -325, 220);
            fist2 = CreateBodyFromTex(fisttex, 325, 220);
            fist3 = CreateBodyFromTex(fisttex, -200, -150);
            fist4 = CreateBodyFromTex(fisttex, 200, -150);
            bodies = PathManager.EvenlyDistributeShapesAlongPath(Global.world, upperLeftPath, shapeSet, BodyType.Dynamic, 18, 1);
            bodies2 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, upperRightPath, shapeSet, BodyType.Dynamic, 18, 1);
            bodies3 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, lowerLeftPath, shapeSet, BodyType.Dynamic, 18, 1);
            bodies4 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, lowerRightPath, shapeSet, BodyType.Dynamic, 18, 1);
            // All four lists have the same count, so one index walks them together. Segments
            // ignore collisions with the body and with their own fist, both of which they are
            // jointed to, but they still collide with the other chains and fists.
            for (int i = 0; i < bodies.Count; i++)
            {
                bodies[i].CollisionCategories = Category.Cat5;
                bodies[i].CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
                bodies2[i].CollisionCategories = Category.Cat5;
                bodies2[i].CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
                bodies3[i].CollisionCategories = Category.Cat5;
                bodies3[i].CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
                bodies4[i].CollisionCategories = Category.Cat5;
                bodies4[i].CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
                bodies[i].IgnoreCollisionWith(mobBody);
                bodies2[i].IgnoreCollisionWith(mobBody);
                bodies3[i].IgnoreCollisionWith(mobBody);
                bodies4[i].IgnoreCollisionWith(mobBody);
                bodies[i].IgnoreCollisionWith(fist1);
                bodies2[i].IgnoreCollisionWith(fist2);
                bodies3[i].IgnoreCollisionWith(fist3);
                bodies4[i].IgnoreCollisionWith(fist4);
            }
            // All four fists share the handler Collision.fist_OnCollision.
            fist1.OnCollision += new OnCollisionEventHandler(Collision.fist_OnCollision);
            fist2.OnCollision += new OnCollisionEventHandler(Collision.fist_OnCollision);
            fist3.OnCollision += new OnCollisionEventHandler(Collision.fist_OnCollision);
            fist4.OnCollision += new OnCollisionEventHandler(Collision.fist_OnCollision);
            // The anchors are local: the first on mobBody, the second at the centre of the chain's
            // first segment, pinning each chain's root to a point on the body.
            FarseerPhysics.Dynamics.Joints.RevoluteJoint rjoint = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(mobBody, bodies[0], new Vector2(-108, 15), Vector2.Zero);
            Global.world.AddJoint(rjoint);
            FarseerPhysics.Dynamics.Joints.RevoluteJoint rjoint2 = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(mobBody, bodies2[0], new Vector2(103, 18), Vector2.Zero);
            Global.world.AddJoint(rjoint2);
            FarseerPhysics.Dynamics.Joints.RevoluteJoint rjoint3 = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(mobBody, bodies3[0], new Vector2(-130, -45), Vector2.Zero);
            Global.world.AddJoint(rjoint3);
            FarseerPhysics.Dynamics.Joints.RevoluteJoint rjoint4 = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(mobBody, bodies4[0], new Vector2(137, -43), Vector2.Zero);
            Global.world.AddJoint(rjoint4);

            // Weld joints fix each fist rigidly to the last segment of its chain, with both
            // anchors at the bodies' centres.
            FarseerPhysics.Dynamics.Joints.WeldJoint wjoint = new FarseerPhysics.Dynamics.Joints.WeldJoint(fist1, bodies[bodies.Count - 1], Vector2.Zero, Vector2.Zero);
            Global.world.AddJoint(wjoint);
            FarseerPhysics.Dynamics.Joints.WeldJoint wjoint2 = new FarseerPhysics.Dynamics.Joints.WeldJoint(fist2, bodies2[bodies2.Count - 1], Vector2.Zero, Vector2.Zero);
            Global.world.AddJoint(wjoint2);
            FarseerPhysics.Dynamics.Joints.WeldJoint wjoint3 = new FarseerPhysics.Dynamics.Joints.WeldJoint(fist3, bodies3[bodies3.Count - 1], Vector2.Zero, Vector2.Zero);
            Global.world.AddJoint(wjoint3);
            FarseerPhysics.Dynamics.Joints.WeldJoint wjoint4 = new FarseerPhysics.Dynamics.Joints.WeldJoint(fist4, bodies4[bodies4.Count - 1], Vector2.Zero, Vector2.Zero);
            Global.world.AddJoint(wjoint4);

            // Joins each pair of neighbouring segments from (0,10) on one to (0,-10) on the next.
            // false leaves the chain open rather than looping last to first, and true lets joined
            // segments still collide.
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies, new Vector2(0, 10), new Vector2(0, -10), false, true);
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies2, new Vector2(0, 10), new Vector2(0, -10), false, true);
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies3, new Vector2(0, 10), new Vector2(0, -10), false, true);
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies4, new Vector2(0, 10), new Vector2(0, -10), false, true);
        }

        /// <summary>
        /// Builds a dynamic compound body from the outline traced from a texture's pixels, scaled
        /// to the texture's width and placed at mobBody.Position plus (x, y).
        /// </summary>
        public Body CreateBodyFromTex(Texture2D t, int x, int y)
        {
            uint[] data = new uint[t.Width * t.Height];
            t.GetData(data);

            Vertices verts = PolygonTools.CreatePolygon(data, t.Width, true);

            // The scale t.Width / box width is used on both axes, so the outline keeps its shape
            // and its width matches the texture. A 95-pixel texture whose traced box is 80 wide
            // gets 1.1875.
            Vector2 ratio = verts.GetCollisionBox().UpperBound - verts.GetCollisionBox().LowerBound;
            Vector2 scale = new Vector2(t.Width / ratio.X, t.Width / ratio.X);
            verts.Scale(ref scale);

            // Shifts the outline by half its box size on each axis, which centres it on the body
            // origin when the box starts at (0,0).
            Vector2 trans = verts.GetCollisionBox().UpperBound - verts.GetCollisionBox().LowerBound;
            verts.Translate(new Vector2(-(trans.X / 2), -(trans.Y / 2)));

            // The loop runs backwards so RemoveAt does not shift indices still to be visited.
            // Indices divisible by 2 or 3 are dropped, which keeps those that are 1 or 5 mod 6,
            // about a third: of 0..11 only 1, 5, 7 and 11 remain. This coarsens the outline before
            // partitioning.
            for (int i = verts.Count - 1; i >= 0; i--)
            {
                if (i % 2 == 0 || i % 3 == 0) verts.RemoveAt(i);
            }

            List<Vertices> vertS = FarseerPhysics.Common.Decomposition.BayazitDecomposer.ConvexPartition(verts);
            Vector2 verCentroid = verts.GetCentroid();

            // Damping, friction and collision setup match the main body; only the mass differs, at
            // 500.
            Body newBod = BodyFactory.CreateCompoundPolygon(Global.world, vertS, 1f, new Vector2(x + mobBody.Position.X, y + mobBody.Position.Y));
            newBod.BodyType = BodyType.Dynamic;
            newBod.Restitution = 0.2f;

            // Damp any linear movement
            newBod.LinearDamping = 0.5f;
            newBod.AngularDamping = 0.5f;
            newBod.Friction = 0.5f;
            newBod.Mass = 500;
            newBod.CollisionCategories = Category.Cat5;
            newBod.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
            return newBod;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The fist frame advances once every three Draw calls and bounces 0..7..0, so a full
            // cycle is 14 steps or 42 calls. Because it counts Draw calls, the animation speed
            // follows the draw rate.
            ticker++;
            if (forwards && ticker == 3)
            {
                frCount++;
                if (frCount == 7)
                {
                    forwards = false;
                }
                ticker = 0;
            }
            if (!forwards && ticker == 3)
            {
                frCount--;
                if (frCount == 0)
                {
                    forwards = true;
                }
                ticker = 0;
            }
            // The cell x is 95 * frCount, so frame 7 starts at x = 665 in the sheet.
            frameIm = new Rectangle(95 * frCount, 0, 95, 113);
            float leftness = 45f;
            float forwardness = 40f;

            // Eye position in screen space. For body rotation r, the first term is
            // (-forwardness·cos r, -forwardness·sin r) and the second is (-leftness·sin r,
            // leftness·cos r). At r = 0, eye 1 sits at (-40, 45) from the body centre.
            Vector2 position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * forwardness, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * forwardness) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * leftness, -(float)Math.Cos(mobBody.Rotation + Math.PI) * leftness);
            ExtendedParticleEffect.Trigger(mobeffect1, ref position, 12, mobBody.Rotation, 29, eye1Last, false, 1f);
            eye1Last = position;
            // rightness takes the place of forwardness in the first term, so eye 2 sits 30 the
            // other way along that axis: (30, 45) at r = 0.
            float rightness = -30;
            Vector2 eye2Position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * rightness, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * rightness) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * leftness, -(float)Math.Cos(mobBody.Rotation + Math.PI) * leftness);
            ExtendedParticleEffect.Trigger(mobeffect2, ref eye2Position, 12, mobBody.Rotation, 29, eye2Last, false, 1f);
            // The body uses the 328x245 source cell and rotates about Size/2 with the current
            // pulsing scale.
            spriteBatch.Draw(tex, new Vector2(backgroundRectangle.X, backgroundRectangle.Y), new Rectangle(0, 0, 328, 245), Color.White, mobBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), scale, SpriteEffects.None, 0);
            // Scale rises by 0.0007 per Draw until it reaches 1.05, then falls until it is back at
            // 0.95; each leg is about 143 calls.
            if (scale < 1.05f && !scaleReverse)
            {
                scale += 0.0007f;
            }
            else
            {
                scaleReverse = true;
                scale -= 0.0007f;
            }
            if (scale <= 0.95f)
            {
                scaleReverse = false;
            }
            eye2Last = eye2Position;
            // The remaining pairs use the same formula: eyes 3 and 4 at lateral 10 with 55 and -45
            // on the first axis, eyes 5 and 6 at 10 with 25 and -15, and eyes 7 and 8 at 25 with
            // 40 and -30.
            leftness = 10f;
            forwardness = 55f;
            Vector2 eye3Position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * forwardness, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * forwardness) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * leftness, -(float)Math.Cos(mobBody.Rotation + Math.PI) * leftness);
            ExtendedParticleEffect.Trigger(mobeffect3, ref eye3Position, 10, mobBody.Rotation, 29, eye3Last, false, 1f);
            eye3Last = eye3Position;
            rightness = -45;
            Vector2 eye4Position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * rightness, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * rightness) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * leftness, -(float)Math.Cos(mobBody.Rotation + Math.PI) * leftness);
            ExtendedParticleEffect.Trigger(mobeffect4, ref eye4Position, 10, mobBody.Rotation, 29, eye4Last, false, 1f);
            eye4Last = eye4Position;
            leftness = 10f;
            forwardness = 25f;
            Vector2 eye5Position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * forwardness, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * forwardness) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * leftness, -(float)Math.Cos(mobBody.Rotation + Math.PI) * leftness);
            ExtendedParticleEffect.Trigger(mobeffect5, ref eye5Position, 10, mobBody.Rotation, 29, eye5Last, false, 1f);
            eye5Last = eye5Position;
            rightness = -15;
            Vector2 eye6Position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * rightness, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * rightness) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * leftness, -(float)Math.Cos(mobBody.Rotation + Math.PI) * leftness);
            ExtendedParticleEffect.Trigger(mobeffect6, ref eye6Position, 10, mobBody.Rotation, 29, eye6Last, false, 1f);
            eye6Last = eye6Position;
            leftness = 25f;
            forwardness = 40f;
            Vector2 eye7Position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * forwardness, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * forwardness) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * leftness, -(float)Math.Cos(mobBody.Rotation + Math.PI) * leftness);
            ExtendedParticleEffect.Trigger(mobeffect7, ref eye7Position, 10, mobBody.Rotation, 29, eye7Last, false, 1f);
            eye7Last = eye7Position;
            rightness = -30f;
            Vector2 eye8Position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * rightness, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * rightness) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * leftness, -(float)Math.Cos(mobBody.Rotation + Math.PI) * leftness);
            ExtendedParticleEffect.Trigger(mobeffect8, ref eye8Position, 10, mobBody.Rotation, 29, eye8Last, false, 1f);
            eye8Last = eye8Position;
        }

        /// <summary>
        /// Each segment is drawn 20x28 about its centre (10,14) at its body's screen position, and
        /// is skipped once its tentacle's health is no longer positive. One loop bound serves all
        /// four lists because they share a count.
        /// </summary>
        public override void DrawTentacles(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < bodies.Count; i++)
            {
                if (TENT1_HEALTH > 0) spriteBatch.Draw(tenttex, new Rectangle((int)bodies[i].Position.X + cameraPositionX, (int)bodies[i].Position.Y + cameraPositionY, 20, 28),
                   new Rectangle(0, 0, 20, 28), Color.White, bodies[i].Rotation,
                   new Vector2(10, 14), SpriteEffects.None, 0);
                if (TENT2_HEALTH > 0) spriteBatch.Draw(tenttex, new Rectangle((int)bodies2[i].Position.X + cameraPositionX, (int)bodies2[i].Position.Y + cameraPositionY, 20, 28),
                   new Rectangle(0, 0, 20, 28), Color.White, bodies2[i].Rotation,
                   new Vector2(10, 14), SpriteEffects.None, 0);
                if (TENT3_HEALTH > 0) spriteBatch.Draw(tenttex, new Rectangle((int)bodies3[i].Position.X + cameraPositionX, (int)bodies3[i].Position.Y + cameraPositionY, 20, 28),
                   new Rectangle(0, 0, 20, 28), Color.White, bodies3[i].Rotation,
                   new Vector2(10, 14), SpriteEffects.None, 0);
                if (TENT4_HEALTH > 0) spriteBatch.Draw(tenttex, new Rectangle((int)bodies4[i].Position.X + cameraPositionX, (int)bodies4[i].Position.Y + cameraPositionY, 20, 28),
                   new Rectangle(0, 0, 20, 28), Color.White, bodies4[i].Rotation,
                   new Vector2(10, 14), SpriteEffects.None, 0);
            }
            // All fists use the frame Draw last chose in frameIm, so they animate in step; the
            // origin (47,56) is about the centre of a 95x113 cell.
            if (TENT1_HEALTH > 0) spriteBatch.Draw(fisttex, new Rectangle((int)fist1.Position.X + cameraPositionX, (int)fist1.Position.Y + cameraPositionY, 95, 113),
                new Rectangle?(frameIm), Color.White, fist1.Rotation,
                new Vector2(47, 56), SpriteEffects.None, 0);
            if (TENT2_HEALTH > 0) spriteBatch.Draw(fisttex, new Rectangle((int)fist2.Position.X + cameraPositionX, (int)fist2.Position.Y + cameraPositionY, 95, 113),
                new Rectangle?(frameIm), Color.White, fist2.Rotation,
                new Vector2(47, 56), SpriteEffects.None, 0);
            if (TENT3_HEALTH > 0) spriteBatch.Draw(fisttex, new Rectangle((int)fist3.Position.X + cameraPositionX, (int)fist3.Position.Y + cameraPositionY, 95, 113),
                new Rectangle?(frameIm), Color.White, fist3.Rotation,
                new Vector2(47, 56), SpriteEffects.None, 0);
            if (TENT4_HEALTH > 0) spriteBatch.Draw(fisttex, new Rectangle((int)fist4.Position.X + cameraPositionX, (int)fist4.Position.Y + cameraPositionY, 95, 113),
                new Rectangle?(frameIm), Color.White, fist4.Rotation,
                new Vector2(47, 56), SpriteEffects.None, 0);
        }

    }
}

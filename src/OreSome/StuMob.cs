/*
 * A boss enemy built from a concave physics body and two chains of capsule segments, each chain
 * ending in a fist body, with particle effects for eyes, punches and beams. The constructor loads
 * textures and effects, and LoadContent builds the bodies and joints; Update, Draw and
 * DrawTentacles all read those bodies, so LoadContent must run before them. Every eleventh Update,
 * health is drained from anything near two points on the body and the same amount is given back to
 * this mob. When AI is on, Update also chases the nearest eligible bot, punches with the closer
 * free fist, and drags held bodies toward those two points. The static hitBody and hitFrac fields
 * carry the ray-cast result from BeamHitCallback back into Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using ProjectMercury.Renderers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Common.Decomposition;

namespace OreSome
{
    /// <summary>
    /// Base-class fields (health, size, speed, asset name, tentacle health) are assigned in the
    /// constructor before Setup is called with the spawn point.
    /// </summary>
    class StuMob : Mob
    {
        /// <summary>
        /// Serves both as the starting MOB_HEALTH and as the cap for the drain-heal in Update;
        /// because it is static and not const, changing it affects every instance.
        /// </summary>
        public static int STUMOB_HEALTH = 2000;
        public static int STUMOB_SIZE = 305;
        public static string STUMOB_ASSETNAME = "Sprites/stu";

        /// <summary>
        /// All three textures load in the constructor; fisttex must be loaded before LoadContent
        /// because CreateBodyFromTex traces its pixels to shape the fist collision polygon.
        /// </summary>
        public Texture2D fisttex;
        public Texture2D tenttex;
        public Texture2D backtex;

        /// <summary>
        /// Repositioned at the end of every Update to this mob's position plus the camera offset;
        /// 22x34 matches a tentacle segment sprite.
        /// </summary>
        public Rectangle tentRectangle;
        private int count = 0;
        /// <summary>
        /// Created in LoadContent and welded to the last segment of each chain; when a tentacle
        /// dies its fist is removed from the world, but these fields keep the reference.
        /// </summary>
        public Body fist1;
        public Body fist2;

        /// <summary>
        /// Set only by Punch. Update reads it only while punchCooldown is above 110, which can only
        /// happen after Punch has run, so it is never read while still null.
        /// </summary>
        private Body punchingFist;

        public bool Active = false;

        /// <summary>
        /// Punch sets this to 200. It counts down one step per Update, but only while a target is
        /// within 700; frames at values 199 down to 111 (89 frames) are the push window, and a new
        /// punch can start only at 0.
        /// </summary>
        private int punchCooldown = 0;
        private int beamCooldown = 0;

        /// <summary>
        /// Cleared when a punch starts, then latched true on the first frame the ray finds a
        /// non-Cat5 body other than the mob; after that, pushing continues without rechecking the
        /// ray.
        /// </summary>
        private bool lineofSight = false;
        /// <summary>
        /// Pulsed by Draw between about 0.95 and 1.05 in steps of 0.0007, roughly 143 draws each
        /// way; scaleReverse holds the current direction.
        /// </summary>
        float scale = 0.95f;
        bool scaleReverse = false;

        /// <summary>
        /// Stored once in a static field so each RayCast call receives the same delegate instance.
        /// </summary>
        internal static RayCastCallback _BeamCallback =
            new RayCastCallback(BeamHitCallback);

        /// <summary>
        /// Shared by every instance: BeamHitCallback writes these fields, and Update resets them
        /// before each ray cast and reads them after it.
        /// </summary>
        static Body hitBody = new Body();
        static float hitFrac = 0;

        /// <summary>
        /// Segments of the left chain (x -100) and the right chain (x +100). The first segment of
        /// each is pinned to the body and the last is welded to a fist. The code indexes bodies2
        /// with bodies.Count, so both lists must keep the same length.
        /// </summary>
        public List<Body> bodies;
        public List<Body> bodies2;
        /// <summary>
        /// Recomputed at the start of every Update from the world joint list; true while that fist
        /// is jointed to a body whose first fixture is Cat1.
        /// </summary>
        public bool fist1Attach = false;
        public bool fist2Attach = false;

        /// <summary>
        /// Counts 10 down to 0; the drain pulse runs on the frame it reaches 0 and then resets it,
        /// which gives one pulse every 11 frames.
        /// </summary>
        private int stewCountdown = 10;

        /// <summary>
        /// Latches that make the explosion and body removal run once per tentacle; Update also
        /// treats a dead tentacle's fist distance as double.MaxValue so it is never picked to
        /// punch.
        /// </summary>
        private bool tent1Dead = false;
        private bool tent2Dead = false;

        private bool firing = false;

        /// <summary>
        /// Screen positions from the previous Draw for each eye effect, passed to Trigger on the
        /// next call; they start at zero, so the first Trigger of each eye receives Vector2.Zero.
        /// </summary>
        private Vector2 eye1Last = Vector2.Zero;
        private Vector2 eye2Last = Vector2.Zero;
        private Vector2 eye3Last = Vector2.Zero;
        private Vector2 eye4Last = Vector2.Zero;
        private Vector2 eye5Last = Vector2.Zero;
        private Vector2 eye6Last = Vector2.Zero;

        /// <summary>
        /// Mask of Cat1 through Cat11, assigned to CollidesWith on every body created in this
        /// class.
        /// </summary>
        private const Category AllCategories = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;

        /// <summary>
        /// ContentManager caches assets by name, so each particle effect is replaced by a DeepCopy
        /// of the loaded asset; this gives the six eye effects their own particle state instead of
        /// one shared instance.
        /// </summary>
        public StuMob(int x, int y) 
        {
            TENT1_HEALTH = 200;
            TENT2_HEALTH = 200;
            MOB_ASSETNAME = STUMOB_ASSETNAME;
            MOB_SIZE = STUMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = STUMOB_HEALTH;
            this.Setup(x, y);
            // 305x278 matches the source rectangle used when Draw renders the main sprite.
            this.backgroundRectangle = new Rectangle(x, y, 305, 278);
            this.tentRectangle = new Rectangle(x, y, 22, 34);
            backtex = Global.content.Load<Texture2D>("Sprites/stuback");
            fisttex = Global.content.Load<Texture2D>("Sprites/whipstu");
            tenttex = Global.content.Load<Texture2D>("Sprites/stutentseg");
            vein = new ParticleEffect();
            vein = Global.content.Load<ParticleEffect>("Particles/vein3").DeepCopy();
            vein.LoadContent(Global.content);
            vein.Initialise();

            mobeffect1 = new ParticleEffect();
            mobeffect1 = Global.content.Load<ParticleEffect>("Particles/stueye").DeepCopy();
            mobeffect1.LoadContent(Global.content);
            mobeffect1.Initialise();
            mobeffect2 = new ParticleEffect();
            mobeffect2 = Global.content.Load<ParticleEffect>("Particles/stueye").DeepCopy();
            mobeffect2.LoadContent(Global.content);
            mobeffect2.Initialise();
            mobeffect3 = new ParticleEffect();
            mobeffect3 = Global.content.Load<ParticleEffect>("Particles/stueye").DeepCopy();
            mobeffect3.LoadContent(Global.content);
            mobeffect3.Initialise();
            mobeffect4 = new ParticleEffect();
            mobeffect4 = Global.content.Load<ParticleEffect>("Particles/stueye").DeepCopy();
            mobeffect4.LoadContent(Global.content);
            mobeffect4.Initialise();
            mobeffect5 = new ParticleEffect();
            mobeffect5 = Global.content.Load<ParticleEffect>("Particles/stueye").DeepCopy();
            mobeffect5.LoadContent(Global.content);
            mobeffect5.Initialise();
            mobeffect6 = new ParticleEffect();
            mobeffect6 = Global.content.Load<ParticleEffect>("Particles/stueye").DeepCopy();
            mobeffect6.LoadContent(Global.content);
            mobeffect6.Initialise();
            attack = new ParticleEffect();
            attack = Global.content.Load<ParticleEffect>("Particles/stufist").DeepCopy();
            attack.LoadContent(Global.content);
            attack.Initialise();
            rayBeam = new ParticleEffect();
            rayBeam = Global.content.Load<ParticleEffect>("Particles/stueffect").DeepCopy();
            rayBeam.LoadContent(Global.content);
            rayBeam.Initialise();

        }

        /// <summary>
        /// In Farseer, returning the fraction clips the ray at that hit, so only hits nearer than
        /// it are reported afterwards. Both branches here clip, which means the last fixture
        /// reported is the nearest along the ray: hitBody ends as that fixture's body, or null if
        /// it is Cat5 or None. Example: a Cat5 tentacle segment at fraction 0.3 in front of a
        /// target at 1.0 leaves hitBody null.
        /// </summary>
        static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            // The comparison is for exact equality, so a fixture whose categories combine Cat5
            // with another flag counts as a hit here.
            if (hitFixture.CollisionCategories != Category.Cat5 &&
                hitFixture.CollisionCategories != Category.None)
            {
                hitBody = hitFixture.Body;
                hitFrac = fraction;
                return hitFrac;
            }
            else if (hitFixture.CollisionCategories != Category.Cat6 &&
                     hitFixture.CollisionCategories != Category.Cat10)
            {
                hitBody = null;
                hitFrac = fraction;
                return hitFrac;
            }
            return -1;
        }

        /// <summary>
        /// Runs in order: drain pulse, attachment scan, AI (targeting, punching, chasing, fist
        /// control, reeling in), tentacle death, then particle updates, the base Update and
        /// tentRectangle. AI steps run only while Global.AIon is set.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            int s = -28;
            int c = 110;

            // The offset is c along the body's rotated x axis and s along its rotated y axis. It
            // works out to (-cos r, -sin r)*c + (-sin r, cos r)*s, so at rotation 0 with c=110 and
            // s=-28 the point is center + (-110, -28), the spot where Draw places mobeffect5.
            Vector2 pos = new Vector2(mobBody.Position.X, mobBody.Position.Y) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);
            // An 80x80 box centered on that point is the area drained by the pulse.
            Vector2 lower = pos + new Vector2(-40, -40);
            Vector2 upper = pos + new Vector2(40, 40);

            if (stewCountdown == 0)
            {
                AABB aabb = new AABB(ref lower, ref upper);
                // QueryAABB reports each fixture whose bounding box overlaps the box, so a body
                // with several fixtures there is damaged once per fixture. Healing adds 1 per hit
                // only while below STUMOB_HEALTH, so it never passes the cap; returning true keeps
                // the query going.
                w.QueryAABB(fixture =>
                {
                    // Every body this class creates is Cat5, so the mob never drains its own body,
                    // segments or fists.
                    if (fixture.CollisionCategories != Category.Cat5)
                    {
                        Damage.DamageBody(fixture.Body, 1, BotOwner.Mob);
                        if (MOB_HEALTH < STUMOB_HEALTH)
                        {
                            MOB_HEALTH += 1;
                        }
                    }
                    return true;
                }, ref aabb);

                // Mirrors the point to the other side: at rotation 0 it becomes center + (110,
                // -28), where mobeffect6 is drawn.
                c = -110;
                pos = new Vector2(mobBody.Position.X, mobBody.Position.Y) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);
                lower = pos + new Vector2(-40, -40);
                upper = pos + new Vector2(40, 40);

                aabb = new AABB(ref lower, ref upper);
                w.QueryAABB(fixture =>
                {
                    if (fixture.CollisionCategories != Category.Cat5)
                    {
                        Damage.DamageBody(fixture.Body, 1, BotOwner.Mob);
                        if (MOB_HEALTH < STUMOB_HEALTH)
                        {
                            MOB_HEALTH += 1;
                        }

                    }
                    return true;
                }, ref aabb);
                stewCountdown = 10;
            }
            else
            {
                stewCountdown--;
            }

            // Both flags and held bodies are rebuilt from scratch each frame, so a joint that was
            // removed stops counting right away.
            fist1Attach = false;
            fist2Attach = false;
            Body attach1 = null;
            Body attach2 = null;

            // The welds and revolute joints between fists and segments link Cat5 bodies and are
            // not counted; only a joint to a body whose first fixture is Cat1 counts. If a fist
            // has several such joints, the last one in the list sets the held body.
            for (int i = 0; i < Global.world.JointList.Count; i++)
            {
                if ((Global.world.JointList[i].BodyA == fist1 && Global.world.JointList[i].BodyB.FixtureList[0].CollisionCategories == Category.Cat1) || (Global.world.JointList[i].BodyB == fist1 && Global.world.JointList[i].BodyA.FixtureList[0].CollisionCategories == Category.Cat1))
                {
                    if (Global.world.JointList[i].BodyA == fist1)
                    {
                        attach1 = Global.world.JointList[i].BodyB;
                    }
                    else
                    {
                        attach1 = Global.world.JointList[i].BodyA;
                    }
                    fist1Attach = true;
                }
                else if ((Global.world.JointList[i].BodyA == fist2 && Global.world.JointList[i].BodyB.FixtureList[0].CollisionCategories == Category.Cat1) || (Global.world.JointList[i].BodyB == fist2 && Global.world.JointList[i].BodyA.FixtureList[0].CollisionCategories == Category.Cat1))
                {
                    if (Global.world.JointList[i].BodyA == fist2)
                    {
                        attach2 = Global.world.JointList[i].BodyB;
                    }
                    else
                    {
                        attach2 = Global.world.JointList[i].BodyA;
                    }
                    fist2Attach = true;
                }
            }

            if (Global.AIon)
            {

                // The query covers a 3000x3000 square, but closest starts at 2000, so a bot in a
                // corner of the square (about 2121 away) is never chosen.
                Vector2 ll = mobBody.Position + new Vector2(-1500f, -1500f);
                Vector2 lu = mobBody.Position + new Vector2(1500f, 1500f);
                AABB ab = new AABB(ref ll, ref lu);
                bool foundTarget = false;
                double closest = 2000;
                Body target = null;
                w.QueryAABB(fixture =>
                {
                    if (fixture.Body != this.mobBody)
                    {
                        if (fixture.CollisionCategories == Category.Cat1)
                        {
                            //Bots the enemy can attack
                           
                            if (fixture.CollisionCategories == Category.Cat1)
                            {
                                //Bots the enemy can attack
                                for (int i = 0; i < Global.BotList.Count; i++)
                                {
                                    // Bots held by either fist and bots owned by OreFull are
                                    // skipped. For each Cat1 fixture, the loop scans BotList to
                                    // find the bot whose body it belongs to.
                                    if (Global.BotList[i].botBody != attach1 && Global.BotList[i].botBody != attach2)
                                    {
                                        if (fixture.Body == Global.BotList[i].botBody && Global.BotList[i].owner != BotOwner.OreFull)
                                        {
                                            float distx2 = this.mobBody.Position.X - fixture.Body.Position.X;
                                            float disty2 = this.mobBody.Position.Y - fixture.Body.Position.Y;
                                            double dist2 = Math.Sqrt((distx2 * distx2) + (disty2 * disty2));
                                            if (dist2 < closest)
                                            {
                                                target = fixture.Body;
                                                closest = dist2;
                                            }
                                        }
                                    }
                                } 
                            }
                        }
                    }
                    return true;

                }, ref ab);
                if (target != null)
                {
                    double xDist;
                    xDist = 0;
                    // Mob minus target with Atan2(x, y) measures the angle from the +Y axis.
                    // Example: a target 100 to the right gives xDist=-100, yDist=0, theta=-π/2,
                    // and then MoveVec = (sin, cos)*-30 = (30, 0), toward the target.
                    xDist = -target.Position.X + mobBody.Position.X;
                    double yDist;
                    yDist = 0;
                    yDist = -target.Position.Y + mobBody.Position.Y;
                    // thexSlope is not used. It is also unsafe when yDist is 0, where the result
                    // is infinite or NaN. The angle comes from Atan2, which handles that case.
                    double thexSlope = xDist / yDist;
                    double theta = Math.Atan2(xDist, yDist);

                    float xdist = this.mobBody.Position.X - target.Position.X;
                    float ydist = this.mobBody.Position.Y - target.Position.Y;
                    double dist = Math.Sqrt((xdist * xdist) + (ydist * ydist));

                    // Punching engages only within 700. punchCooldown is decremented only inside
                    // this branch, so it freezes while no target is this close.
                    if (dist < 700)
                    {
                        if (punchCooldown == 0)
                        {
                            lineofSight = false;
                            xdist = fist1.Position.X - target.Position.X;
                            ydist = fist1.Position.Y - target.Position.Y;
                            // A punch starts only if one fist is strictly closer and not holding
                            // anything. On a tie, including both tentacles dead (both MaxValue),
                            // nothing happens and the cooldown stays 0, so the choice is retried
                            // next frame.
                            double dist1f = tent1Dead ? double.MaxValue : Math.Sqrt((xdist * xdist) + (ydist * ydist));
                            xdist = fist2.Position.X - target.Position.X;
                            ydist = fist2.Position.Y - target.Position.Y;
                            double dist2f = tent2Dead ? double.MaxValue : Math.Sqrt((xdist * xdist) + (ydist * ydist));
                            if (dist1f < dist2f && !fist1Attach)
                            {
                                Punch(target, fist1);
                            }
                            else if (dist2f < dist1f && !fist2Attach)
                            {
                                Punch(target, fist2);
                            }
                        }
                        else
                        {
                            punchCooldown--;
                            // Push window. The direction runs from the punching fist to the
                            // target, and punchTheta from Atan2(x, y) is negated to set the fist's
                            // rotation.
                            if (punchCooldown > 110)
                            {
                                xDist = 0;
                                xDist = target.Position.X - punchingFist.Position.X;
                                yDist = 0;
                                yDist = target.Position.Y - punchingFist.Position.Y;
                                thexSlope = xDist / yDist;
                                double punchTheta = Math.Atan2(xDist, yDist);
                                 int speed = 3800;

                                 // Each axis is clamped on its own rather than normalized, so the
                                 // push direction stays exact only while both offsets are within
                                 // 100.
                                 if (xDist > 100)
                                 {
                                     xDist = 100;
                                 }
                                 if (xDist < -100)
                                 {
                                     xDist = -100;
                                 }
                                 if (yDist > 100)
                                 {
                                     yDist = 100;
                                 }
                                 if (yDist < -100)
                                 {
                                     yDist = -100;
                                 }

                                 // The shared statics are cleared before casting, so a stale
                                 // result is never read; if the cast is skipped, hitBody stays
                                 // null and this frame cannot start the push.
                                 hitBody = null;
                                 hitFrac = 0f;
                                 Vector2 p1 = target.Position;
                                 Vector2 p2 = punchingFist.Position;

                                 // A ray from a point to the same point has no length, so the cast
                                 // is skipped when the fist sits exactly on the target.
                                 if (p2 != p1)
                                 {
                                     Global.world.RayCast(_BeamCallback, p2, p1);
                                 }
                                 // The push requires the punching fist's tentacle to be alive,
                                 // plus either an earlier sighting or the nearest ray hit being a
                                 // non-Cat5 body. A segment of this mob blocking the line
                                 // therefore delays the first push.
                                 if ((fist1 == punchingFist && !tent1Dead || fist2 == punchingFist && !tent2Dead) && (lineofSight || (hitBody != null && hitBody != this.mobBody)))
                                 {
                                     //Firing
                                     lineofSight = true;
                                     // The direction was clamped to ±100 per axis, so the impulse
                                     // is at most 20000 per axis. For example, a target 300 right
                                     // and 50 down gives (100, 50) * 200 = (20000, 10000).
                                     Vector2 slope = new Vector2((float)xDist, (float)yDist) * 200;
                                     punchingFist.ApplyLinearImpulse(slope);
                                     punchingFist.Rotation = (float)(-punchTheta);

                                     // Particle effects are placed in screen space: world position
                                     // plus camera offset.
                                     Vector2 efp = new Vector2(punchingFist.Position.X + cameraPositionX, punchingFist.Position.Y + cameraPositionY);
                                     ExtendedParticleEffect.Trigger(attack, ref efp, 5f, punchingFist.Rotation, 10, new Vector2(), false, 1f);
                                 }
                            }
                        }
                    }
                    // Velocity is set directly every frame, replacing whatever the physics step
                    // produced. Each component is truncated to int, so a diagonal chase gives
                    // 30*0.707 = 21.2, stored as 21.
                    int speed2 = -30;
                    Vector2 MoveVec = new Vector2((int)(Math.Sin(theta) * speed2), (int)(Math.Cos(theta) * speed2));

                    mobBody.LinearVelocity = MoveVec;

                    double yDist2;
                    yDist2 = 0;
                    // Here yDist2 holds the x difference and xDist2 the y difference, both target
                    // minus mob. fistForce therefore points toward the target: a target 500 to the
                    // right gives (50, 0), and after the ×100 below that is an impulse of 5000.
                    yDist2 = target.Position.X - mobBody.Position.X;
                    double xDist2;
                    xDist2 = 0;
                    xDist2 = target.Position.Y - mobBody.Position.Y;
                    double thexSlope2 = yDist2 / xDist2;
                    double theta2 = Math.Atan2(yDist2, xDist2);

                    Vector2 fistForce = new Vector2((float)yDist2, (float)xDist2) / 10f;
                    double xdist2 = fist1.Position.X - mobBody.Position.X;
                    double ydist2 = fist1.Position.Y - mobBody.Position.Y;
                    double dist2 = Math.Sqrt((xdist2 * xdist2) + (ydist2 * ydist2));



                    // Free fists within 500 of the body have half their velocity removed and are
                    // then pushed toward the target every frame, on top of any punch push.
                    if (dist2 < 500 && !fist1Attach)
                    {
                        fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2f);
                        fist1.ApplyLinearImpulse(fistForce * 100);
                    }
                    xdist2 = fist2.Position.X - mobBody.Position.X;
                    ydist2 = fist2.Position.Y - mobBody.Position.Y;
                    dist2 = Math.Sqrt((xdist2 * xdist2) + (ydist2 * ydist2));



                    if (dist2 < 500 && !fist2Attach)
                    {
                        fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2f);
                        fist2.ApplyLinearImpulse(fistForce * 100);
                    }

                    TurnTowards(target.Position, false, 1f);
                }



                // Runs whether or not there is a target: while the cooldown is below 20 (including
                // idle at 0), free fists lose half their velocity each frame.
                if (punchCooldown < 20)
                {
                    if (!fist1Attach)
                    {
                        fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2f);
                    }
                    if (!fist2Attach)
                    {
                        fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2f);
                    }
                }

                // Without a target the body stops dead, because velocity is set rather than
                // damped.
                if (target == null)
                {
                    mobBody.LinearVelocity = Vector2.Zero;
                }

                // A holding fist is pulled toward the same point the drain pulse uses (c=110,
                // s=-28), which drags the held body into the drain box. Clamping to ±100 per axis
                // and multiplying by 100 caps the impulse at 10000 per axis.
                if (fist1Attach)
                {
                    s = -28;
                    c = 110;

                    Vector2 shootpos = new Vector2(mobBody.Position.X, mobBody.Position.Y) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);

                    double xDi;
                    xDi = 0;
                    xDi = shootpos.X - fist1.Position.X;
                    double yDi;
                    yDi = 0;
                    yDi = shootpos.Y - fist1.Position.Y;

                    double thexSlop = xDi / yDi;
                    double thet = Math.Atan2(xDi, yDi);

                    if (xDi > 100)
                    {
                        xDi = 100;
                    }
                    if (xDi < -100)
                    {
                        xDi = -100;
                    }
                    if (yDi > 100)
                    {
                        yDi = 100;
                    }
                    if (yDi < -100)
                    {
                        yDi = -100;
                    }
                    Vector2 slope = new Vector2((float)xDi, (float)yDi) * 100;
                    fist1.ApplyLinearImpulse(slope);
                }

                // Same reel-in for the second fist, aimed at the mirrored pulse point (c=-110).
                if (fist2Attach)
                {
                    s = -28;
                    c = -110;

                    Vector2 shootpos = new Vector2(mobBody.Position.X, mobBody.Position.Y) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);

                    double xDi;
                    xDi = 0;
                    xDi = shootpos.X - fist2.Position.X;
                    double yDi;
                    yDi = 0;
                    yDi = shootpos.Y - fist2.Position.Y;

                    double thexSlop = xDi / yDi;
                    double thet = Math.Atan2(xDi, yDi);

                    if (xDi > 100)
                    {
                        xDi = 100;
                    }
                    if (xDi < -100)
                    {
                        xDi = -100;
                    }
                    if (yDi > 100)
                    {
                        yDi = 100;
                    }
                    if (yDi < -100)
                    {
                        yDi = -100;
                    }
                    Vector2 slope = new Vector2((float)xDi, (float)yDi) * 100;
                    fist2.ApplyLinearImpulse(slope);
                }
            }

            // Runs once, guarded by tent1Dead: an explosion is queued at each segment and at the
            // fist, and each body is removed from the world as it goes.
            if (TENT1_HEALTH <= 0 && !tent1Dead)
            {
                tent1Dead = true;
                for (int i = 0; i < bodies.Count; i++)
                {
                    Explosion e = new Explosion(bodies[i].Position, 20);

                    Global.ExpList.Add(e);

                    Global.world.RemoveBody(bodies[i]);
                }
                Explosion e2 = new Explosion(fist1.Position, 20);

                Global.ExpList.Add(e2);

                Global.world.RemoveBody(fist1);

            }
            // The loop bound is bodies.Count while it indexes bodies2, relying on the two chains
            // having equal length.
            if (TENT2_HEALTH <= 0 && !tent2Dead)
            {
                tent2Dead = true;
                for (int i = 0; i < bodies.Count; i++)
                {
                    Explosion e = new Explosion(bodies2[i].Position, 20);

                    Global.ExpList.Add(e);

                    Global.world.RemoveBody(bodies2[i]);
                }

                Explosion e2 = new Explosion(fist2.Position, 20);

                Global.ExpList.Add(e2);

                Global.world.RemoveBody(fist2);

            }

            // Effects advance by real elapsed seconds, unlike the per-frame counters above.
            float mst = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            mobeffect1.Update(mst);
            mobeffect2.Update(mst);
            mobeffect3.Update(mst);
            mobeffect4.Update(mst);
            mobeffect5.Update(mst);
            mobeffect6.Update(mst);
            attack.Update(mst);
            rayBeam.Update(mst);

            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
            tentRectangle.X = (int)this.Position.X + cameraPositionX;
            tentRectangle.Y = (int)this.Position.Y + cameraPositionY;
        }
        /// <summary>
        /// Only records the fist and starts the 200-frame cooldown; the actual motion happens in
        /// the push window of later Update calls.
        /// </summary>
        public void Punch(Body b, Body fist)
        {
            punchingFist = fist;
            punchCooldown = 200;
        }

        /// <summary>
        /// Order matters: mobBody must exist before CreateBodyFromTex reads its position, the fists
        /// must exist before segments ignore them, and the segments must exist before the joints
        /// reference them.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w)
        {

            tex = theContentManager.Load<Texture2D>(this.MOB_ASSETNAME);

            // This outline is concave, with notches at (-50,-20) and (50,-20). Farseer polygon
            // shapes must be convex, so BayazitDecomposer splits it into convex pieces, which are
            // combined into one compound body.
            Vertices body = new Vertices();
            body.Add(new Vector2(-50, -20));
            body.Add(new Vector2(-150, -110));
            body.Add(new Vector2(150, -110));
            body.Add(new Vector2(50, -20));
            body.Add(new Vector2(120, 50));
            body.Add(new Vector2(0, 130));
            body.Add(new Vector2(-120, 50));

            List<Vertices> list2 =
              FarseerPhysics.Common.Decomposition.BayazitDecomposer.ConvexPartition(body);


            Vector2 centroid2 = body.GetCentroid();

            // The body is created with density 1, then its Mass is set to 1000 directly.
            mobBody = BodyFactory.CreateCompoundPolygon(Global.world, list2, 1f, new Vector2(this.Position.X, this.Position.Y));
            mobBody.BodyType = BodyType.Dynamic;
            mobBody.Restitution = 0.2f;
            mobBody.LinearDamping = 0.5f;
            mobBody.AngularDamping = 0.5f;
            mobBody.Friction = 0.5f;
            mobBody.Mass = 1000f;
            // Cat5 marks every part of this mob; the drain query and the ray callback both treat
            // Cat5 specially.
            mobBody.CollisionCategories = Category.Cat5;
            mobBody.CollidesWith = AllCategories;


            // Two open vertical paths, 400 long and starting at the body center level, at x -100
            // and x +100; the segments of each chain are spread along them.
            Path path = new Path();
            path.Add(new Vector2(-100 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path.Add(new Vector2(-100 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path.Closed = false;

            Path path2 = new Path();
            path2.Add(new Vector2(100 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path2.Add(new Vector2(100 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path2.Closed = false;

            List<Shape> shapes = new List<Shape>(1);
            // Every segment is a copy of this one capsule shape: height 20, end radius 8, 3 edges
            // per end, density 1.
            shapes.Add(new PolygonShape(PolygonTools.CreateCapsule(20, 8, 3), 1));

            // Fists spawn 325 to each side and 220 below the body center.
            fist1 = CreateBodyFromTex(fisttex, -325, 220);
            fist2 = CreateBodyFromTex(fisttex, 325, 220);

            bodies = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path, shapes, BodyType.Dynamic, 25, 1);
            bodies2 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path2, shapes, BodyType.Dynamic, 25, 1);
            
            // Segments ignore collisions with the mob body and with their own chain's fist, so the
            // chain does not push against what it is jointed to.
            for (int i = 0; i < bodies.Count; i++)
            {
                bodies[i].CollisionCategories = Category.Cat5;
                bodies[i].CollidesWith = AllCategories;
                bodies2[i].CollisionCategories = Category.Cat5;
                bodies2[i].CollidesWith = AllCategories;
                bodies[i].IgnoreCollisionWith(this.mobBody);
                bodies2[i].IgnoreCollisionWith(this.mobBody);
                bodies[i].IgnoreCollisionWith(fist1);
                bodies2[i].IgnoreCollisionWith(fist2);
            }

            fist1.OnCollision += new OnCollisionEventHandler(Collision.hook_OnCollision);
            fist2.OnCollision += new OnCollisionEventHandler(Collision.hook_OnCollision);



            // The top segment of each chain is pinned at local (-140,-90) or (140,-90), near the
            // upper corners (±150,-110) of the body outline.
            FarseerPhysics.Dynamics.Joints.RevoluteJoint rj2 = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(mobBody, bodies[0], new Vector2(-140, -90), Vector2.Zero);
            Global.world.AddJoint(rj2);

            FarseerPhysics.Dynamics.Joints.RevoluteJoint rj3 = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(mobBody, bodies2[0], new Vector2(140, -90), Vector2.Zero);
            Global.world.AddJoint(rj3);

            // The fists are flipped 180° before welding, so each weld keeps that relative angle to
            // its segment.
            fist1.Rotation = (float)Math.PI;
            fist2.Rotation = (float)Math.PI;

            // The weld anchor is 30 units up in the last segment's local frame, with the fist's
            // origin as its own anchor.
            FarseerPhysics.Dynamics.Joints.WeldJoint rj4 = new FarseerPhysics.Dynamics.Joints.WeldJoint(fist1, bodies[bodies.Count - 1], Vector2.Zero, new Vector2(0, -30));
            Global.world.AddJoint(rj4);

            FarseerPhysics.Dynamics.Joints.WeldJoint rj5 = new FarseerPhysics.Dynamics.Joints.WeldJoint(fist2, bodies2[bodies2.Count - 1], Vector2.Zero, new Vector2(0, -30));
            Global.world.AddJoint(rj5);

            // Each pair of neighbouring segments is joined at local (0,10) and (0,-10); false
            // leaves the chain open (first and last not joined), and true lets joined segments
            // collide.
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies, new Vector2(0, 10), new Vector2(0, -10), false, true);
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies2, new Vector2(0, 10), new Vector2(0, -10), false, true);
        }

        /// <summary>
        /// Traces the texture's opaque outline into a polygon, scales it so its height equals the
        /// texture height in pixels, shifts it, splits it into convex pieces, and creates a body
        /// offset from mobBody's position.
        /// </summary>
        public Body CreateBodyFromTex(Texture2D t, int x, int y)
        {
            

            uint[] data = new uint[t.Width * t.Height];
            t.GetData(data);

            Vertices body = PolygonTools.CreatePolygon(data, t.Width, true);
            Vector2 size = body.GetCollisionBox().UpperBound - body.GetCollisionBox().LowerBound;

            // The scale comes from height only and is applied to both axes: an outline 40 tall
            // traced from a 51-pixel texture gives 1.275 for x and y.
            Vector2 scale = new Vector2(t.Height / size.Y, t.Height / size.Y);

            body.Scale(ref scale);

            Vector2 size2 = body.GetCollisionBox().UpperBound - body.GetCollisionBox().LowerBound;
            // Shifts by half the extent, which centers the outline on the body origin when its
            // bounding box starts at the origin.
            body.Translate(new Vector2(-(size2.X / 2), -(size2.Y / 2)));
            List<Vertices> list =
             FarseerPhysics.Common.Decomposition.BayazitDecomposer.ConvexPartition(body);


            Vector2 centroid = body.GetCentroid();

            Body fistBody = BodyFactory.CreateCompoundPolygon(Global.world, list, 1f, new Vector2(x + mobBody.Position.X, y + mobBody.Position.Y));
            fistBody.BodyType = BodyType.Dynamic;
            fistBody.Restitution = 0.2f;
            fistBody.LinearDamping = 0.5f;
            fistBody.AngularDamping = 0.5f;
            fistBody.Friction = 0.5f;
            // Mass is set directly after creation and overrides whatever density 1 produced.
            fistBody.Mass = 200f;
            fistBody.CollisionCategories = Category.Cat5;
            fistBody.CollidesWith = AllCategories;


            return fistBody;

        }

        /// <summary>
        /// Eye points use the same rotated-offset formula as Update, but in screen space; for
        /// example, at rotation 0, c=40 and s=30 give center + (-40, 30).
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            float s = 30f;
            float c = 40;
            Vector2 pos = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);
            ExtendedParticleEffect.Trigger(mobeffect1, ref pos, 10f, mobBody.Rotation, 29, eye1Last, false, 1f);
            // Saved so the next Draw can pass this frame's position as the last position for this
            // eye.
            eye1Last = pos;
            c = -35;
            pos = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);
            ExtendedParticleEffect.Trigger(mobeffect2, ref pos, 10f, mobBody.Rotation, 29, eye2Last, false, 1f);
            eye2Last = pos;

            s = 0;
            c = 18;
            pos = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);
            ExtendedParticleEffect.Trigger(mobeffect3, ref pos, 12f, mobBody.Rotation, 29, eye3Last, false, 1f);
            eye3Last = pos;
            c = -18;
            pos = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);
            ExtendedParticleEffect.Trigger(mobeffect4, ref pos, 12f, mobBody.Rotation, 29, eye4Last, false, 1f);
            eye4Last = pos;

            s = -28;
            c = 110;
            pos = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);
            ExtendedParticleEffect.Trigger(mobeffect5, ref pos, 25f, mobBody.Rotation, 29, eye5Last, false, 1f);
            eye5Last = pos;
            c = -110;
            pos = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * c, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * c) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * s, -(float)Math.Cos(mobBody.Rotation + Math.PI) * s);
            ExtendedParticleEffect.Trigger(mobeffect6, ref pos, 25f, mobBody.Rotation, 29, eye6Last, false, 1f);
            eye6Last = pos;

            // The back texture is drawn first, so it appears beneath the main sprite; the 365x187
            // source is stretched to 365x198, rotating about (182,93).
            spriteBatch.Draw(backtex, new Rectangle((int)mobBody.Position.X + this.cameraPositionX, (int)mobBody.Position.Y + this.cameraPositionY, 365, 198), new Rectangle(0, 0, 365, 187), Microsoft.Xna.Framework.Color.White, mobBody.Rotation, new Vector2(182, 93), SpriteEffects.None, 0);

            spriteBatch.Draw(tex, new Vector2(backgroundRectangle.X, backgroundRectangle.Y), new Rectangle(0, 0, 305, 278), Microsoft.Xna.Framework.Color.White, mobBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), scale, SpriteEffects.None, 0);

            // Scale grows by 0.0007 per Draw until it reaches 1.05, then shrinks until it is at or
            // below 0.95. The pulse speed follows the draw rate, not elapsed time.
            if (scale < 1.05f && !scaleReverse)
            {
                scale += .0007f;
            }
            else
            {
                scaleReverse = true;
                scale -= .0007f;
            }

            if (scale <= .95f)
            {
                scaleReverse = false;
            }

            float scale1 = 1f;
            // (sin(r+π/2), -cos(r+π/2)) equals (cos r, sin r), and the offset term equals (sin r,
            // -cos r), so at rotation 0 the two beam points are center + (110, -20) and center +
            // (-110, -20).
            Vector2 rayPos = new Vector2(mobBody.Position.X + this.cameraPositionX, mobBody.Position.Y + this.cameraPositionY);
            float size = 110;
            rayPos = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * size,
                    -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * size) + rayPos;

            float offset = 20;
            rayPos += new Vector2(
                (float)-Math.Cos((mobBody.Rotation + Math.PI / 2)) * offset,
                -(float)Math.Sin(mobBody.Rotation + Math.PI / 2) * offset);
            ExtendedParticleEffect.Trigger(rayBeam, ref rayPos, scale1, mobBody.Rotation, 12, new Vector2(), false, 1f);

            rayPos = new Vector2(mobBody.Position.X + this.cameraPositionX, mobBody.Position.Y + this.cameraPositionY);
            size = -110;
            rayPos = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * size,
                    -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * size) + rayPos;

            offset = 20;
            rayPos += new Vector2(
                (float)-Math.Cos((mobBody.Rotation + Math.PI / 2)) * offset,
                -(float)Math.Sin(mobBody.Rotation + Math.PI / 2) * offset);
            ExtendedParticleEffect.Trigger(rayBeam, ref rayPos, scale1, mobBody.Rotation, 0, new Vector2(), false, 1f);

        }

        /// <summary>
        /// Tentacles are hidden by checking health rather than the tentDead flags. The single loop
        /// uses bodies.Count for both chains, and each sprite is rotated about its center: (11,17)
        /// for segments, (21,25) for fists.
        /// </summary>
        public override void DrawTentacles(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < bodies.Count; i++)
            {
                if (TENT1_HEALTH > 0)
                {
                    spriteBatch.Draw(tenttex, new Rectangle((int)bodies[i].Position.X + this.cameraPositionX, (int)bodies[i].Position.Y + this.cameraPositionY, 22, 34), new Rectangle(0, 0, 22, 34), Microsoft.Xna.Framework.Color.White, bodies[i].Rotation, new Vector2(11, 17), SpriteEffects.None, 0);
                }
                if (TENT2_HEALTH > 0)
                {
                    spriteBatch.Draw(tenttex, new Rectangle((int)bodies2[i].Position.X + this.cameraPositionX, (int)bodies2[i].Position.Y + this.cameraPositionY, 22, 34), new Rectangle(0, 0, 22, 34), Microsoft.Xna.Framework.Color.White, bodies2[i].Rotation, new Vector2(11, 17), SpriteEffects.None, 0);
                }
            }
            if (TENT1_HEALTH > 0)
            {
                spriteBatch.Draw(fisttex, new Rectangle((int)fist1.Position.X + this.cameraPositionX, (int)fist1.Position.Y + this.cameraPositionY, 43, 51), new Rectangle(0, 0, 43, 51), Microsoft.Xna.Framework.Color.White, fist1.Rotation, new Vector2(21, 25), SpriteEffects.None, 0);
            }
            if (TENT2_HEALTH > 0)
            {
                spriteBatch.Draw(fisttex, new Rectangle((int)fist2.Position.X + this.cameraPositionX, (int)fist2.Position.Y + this.cameraPositionY, 43, 51), new Rectangle(0, 0, 43, 51), Microsoft.Xna.Framework.Color.White, fist2.Rotation, new Vector2(21, 25), SpriteEffects.None, 0);
            }

        }
    }
}

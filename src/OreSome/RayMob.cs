/*
 * Runs a ray-shaped mob made of a compound physics body, two jointed chains of capsule segments
 * each ending in a fist body, six eye particle trails and a twin beam. LoadContent must run after
 * the constructor: it traces the fist shape from the texture the constructor loads, and it places
 * the fists relative to mobBody, which it creates first. Each Update while Global.AIon picks the
 * nearest player bot not owned by OreFull, flies toward it, drives the nearer living fist at it on
 * a 200-frame punch cycle, and fires a beam along the body's facing on a 200-frame cycle. The beam
 * raycasts store their hits in static state that Draw reads to size the beam effect. A tentacle
 * whose health reaches zero has its segments and fist removed in Update, and DrawTentacles stops
 * drawing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Collision;
using ProjectMercury;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.ForceGenerators;
using FarseerPhysics.Common.PolygonManipulation;
using FarseerPhysics.Common.ConvexHull;
using FarseerPhysics.Common.Decomposition.CDT;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Joints;


namespace OreSome
{
    /// <summary>
    /// Mob subclass whose per-instance physics bodies and effects sit alongside the static raycast
    /// results below, which every RayMob instance shares.
    /// </summary>
    class RayMob : Mob
    {

        public static int RAYMOB_HEALTH = 2000; //How much damage this mob takes before dying
        public static int RAYMOB_SIZE = 395; //Width and height of the mob sprite. Short cut to using MOB_SIZE, but the width should be whatever you want this mob's logical width to be.

        public static string RAYMOB_ASSETNAME = "Sprites/ray"; //The path to the mob's sprite

        /// <summary>
        /// Delegates are built once from the static callbacks, so each RayCast call reuses the same
        /// instance. This one serves the beam rays and collects every non-Cat5 body they cross.
        /// </summary>
        internal static RayCastCallback _BeamCallback = new RayCastCallback(BeamHitCallback);
        /// <summary>
        /// Used for the fist-to-target line-of-sight ray. It clips the ray at each fixture it
        /// reports, so after the cast hitBody and hitFrac describe the nearest one.
        /// </summary>
        internal static RayCastCallback _BeamCallback2 = new RayCastCallback(BeamHitCallback2);


        public bool Active = false;


        /// <summary>
        /// Set once a punch has had a clear ray to its target. It stays true for the rest of that
        /// punch, so the fist keeps being driven, and it is cleared when the next punch starts.
        /// </summary>
        bool lineofSight = false;

        int count = 0;

        /// <summary>
        /// Set to 200 by Punch and counted down only on frames where the target is within 240. The
        /// fist is driven while the value after the decrement is above 110, and a new punch may
        /// start at 0.
        /// </summary>
        int punchCooldown = 0;
        /// <summary>
        /// Set to 200 when a beam starts and counted down every AI frame. Firing ends once it drops
        /// below 150, so a cycle is 50 firing frames followed by 150 idle ones.
        /// </summary>
        int beamCooldown = 0;

        /// <summary>
        /// Static because the raycast callbacks are static. The beam cast in Update fills it and
        /// Draw reads it, so with several RayMobs it holds the last cast made by any of them.
        /// </summary>
        static List<Body> hitBodies = new List<Body>();
        /// <summary>
        /// Fraction along the ray of the last accepted hit, written by both callbacks.
        /// </summary>
        static float hitFrac = 0f;

        /// <summary>
        /// Body of the nearest fixture from the line-of-sight cast. It is null when that fixture is
        /// one of the mob's own Cat5 parts or has category None, and Update clears it before each
        /// cast.
        /// </summary>
        static Body hitBody = new Body();

        /// <summary>
        /// Fist bodies welded to the last segment of bodies and bodies2 respectively, created in
        /// LoadContent.
        /// </summary>
        public Body fist1;
        public Body fist2;
        public Texture2D fisttex;
        public Texture2D tenttex;
        public Rectangle tentRectangle;

        /// <summary>
        /// Fist chosen by the last Punch call. Update dereferences it only while punchCooldown is
        /// above 110, which can only happen after Punch has set it.
        /// </summary>
        Body punchingFist;

        /// <summary>
        /// Ten capsule segments per tentacle: index 0 is jointed to mobBody and the last one is
        /// welded to the fist. LoadContent and DrawTentacles loop over bodies.Count for both lists,
        /// so the two must be the same length.
        /// </summary>
        public List<Body> bodies;
        public List<Body> bodies2;

        /// <summary>
        /// Latches so each tentacle's bodies are removed from the world only once; nothing shown
        /// here sets them back to false.
        /// </summary>
        bool tent1Dead = false;
        bool tent2Dead = false;
        /// <summary>
        /// True during the first 50 frames of a beam cycle. It drives both the damage raycasts in
        /// Update and the long beam effect in Draw.
        /// </summary>
        bool firing = false;

        Vector2 ray1Last = Vector2.Zero;
        Vector2 ray2Last = Vector2.Zero;

        /// <summary>
        /// Previous frame's screen position of each eye emitter, passed to the next Trigger call
        /// for that eye and then overwritten.
        /// </summary>
        Vector2 eye1Last = Vector2.Zero;
        Vector2 eye2Last = Vector2.Zero;
        Vector2 eye3Last = Vector2.Zero;
        Vector2 eye4Last = Vector2.Zero;
        Vector2 eye5Last = Vector2.Zero;
        Vector2 eye6Last = Vector2.Zero;

        /// <summary>
        /// Pulsing scale for the third sprite pass in Draw, moved by 0.0007 per Draw call between
        /// 0.95 and 1.05. scaleReverse records which way it is moving.
        /// </summary>
        float scale = 0.95f;
        Boolean scaleReverse = false;
        
        /// <summary>
        /// Construcotr. Sets variables that determine mob behavior (health, etc.). 
        /// </summary>
        /// <param name="x">X position in Farseer's meter coordinates</param>
        /// <param name="y">Y position in Farseer's meter coordinates (down is positive!)</param>
        /// 
        //Constructor
        public RayMob(int x, int y)
        {
             
             // Tentacle health is compared with zero in Update and DrawTentacles. A tentacle whose
             // value drops to zero or below loses its segments and fist.
             TENT1_HEALTH = 100;
             TENT2_HEALTH = 100;

            //Better not touch any of these variables!
            MOB_ASSETNAME = RAYMOB_ASSETNAME;
            MOB_SIZE = RAYMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = RAYMOB_HEALTH;

            Setup(x, y); //This line writes to the engine things like the mob's movespeed, asset path, size, health, and so on

            // 347x277 matches the source rectangle Draw cuts from the sprite.
            backgroundRectangle = new Rectangle(x, y, 347, 277);
            tentRectangle = new Rectangle(x, y, 24, 76);

            // LoadContent traces the fist texture's pixels into the fist body shape, so it must be
            // loaded here before LoadContent runs.
            fisttex = Global.content.Load<Texture2D>("Sprites/whipray");
            tenttex = Global.content.Load<Texture2D>("Sprites/raytentseg");

            vein = new ParticleEffect();
            // Each effect is a DeepCopy of the loaded template, so this instance's particles are
            // separate from other users of the same asset. LoadContent and Initialise then prepare
            // the copy.
            vein = Global.content.Load<ParticleEffect>("Particles/vein3").DeepCopy();
            vein.LoadContent(Global.content);
            vein.Initialise();

            mobeffect1 = new ParticleEffect();
            // Six copies of the same eye effect, one per eye emitter in Draw, since each is
            // triggered from its own position every frame.
            mobeffect1 = Global.content.Load<ParticleEffect>("Particles/rayeye").DeepCopy();
            mobeffect1.LoadContent(Global.content);
            mobeffect1.Initialise();

            mobeffect2 = new ParticleEffect();
            mobeffect2 = Global.content.Load<ParticleEffect>("Particles/rayeye").DeepCopy();
            mobeffect2.LoadContent(Global.content);
            mobeffect2.Initialise();

            mobeffect3 = new ParticleEffect();
            mobeffect3 = Global.content.Load<ParticleEffect>("Particles/rayeye").DeepCopy();
            mobeffect3.LoadContent(Global.content);
            mobeffect3.Initialise();

            mobeffect4 = new ParticleEffect();
            mobeffect4 = Global.content.Load<ParticleEffect>("Particles/rayeye").DeepCopy();
            mobeffect4.LoadContent(Global.content);
            mobeffect4.Initialise();

            mobeffect5 = new ParticleEffect();
            mobeffect5 = Global.content.Load<ParticleEffect>("Particles/rayeye").DeepCopy();
            mobeffect5.LoadContent(Global.content);
            mobeffect5.Initialise();

            mobeffect6 = new ParticleEffect();
            mobeffect6 = Global.content.Load<ParticleEffect>("Particles/rayeye").DeepCopy();
            mobeffect6.LoadContent(Global.content);
            mobeffect6.Initialise();

            rayBeam = new ParticleEffect();
            // Shared by both beam emitters in Draw.
            rayBeam = Global.content.Load<ParticleEffect>("Particles/raybeam").DeepCopy();
            rayBeam.LoadContent(Global.content);
            rayBeam.Initialise();

            attack = new ParticleEffect();
            // Triggered at the punching fist while it is being driven toward the target.
            attack = Global.content.Load<ParticleEffect>("Particles/rayfist").DeepCopy();
            attack.LoadContent(Global.content);
            attack.Initialise();
        }

        /// <summary>
        /// Beam-ray callback. It ignores fixtures whose category is exactly Cat5, which covers
        /// every part of this mob, and records each other body once. Returning -1 tells Farseer to
        /// skip the fixture and continue, so the ray is never shortened and every crossed body is
        /// collected; hitFrac ends as the fraction of the last body added.
        /// </summary>
        static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {

            if (hitFixture.CollisionCategories != Category.Cat5)
            {
                if (!hitBodies.Contains(hitFixture.Body))
                {
                    
                        hitBodies.Add(hitFixture.Body);
                        hitFrac = fraction;

                }
            }
            return -1;
        }
        /// <summary>
        /// Line-of-sight callback. Returning the fraction clips the ray there, so Farseer only goes
        /// on to report fixtures nearer than the last one accepted. hitBody is set to null when
        /// that fixture is one of the mob's own Cat5 parts or has category None, and Update treats
        /// null as no line of sight.
        /// </summary>
        static float BeamHitCallback2(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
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
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Updates the mob. Use this to govern mob behavior, life, death, firing, betrayals, and so on. 
        /// </summary>
        /// <param name="theGameTime">Global game time</param>
        /// <param name="cameraPositionX">The global x position of the game camera. Used for spawning particle effects in the appropriate, drawn place.</param>
        /// <param name="cameraPositionY">The global y position of the game camera. Used for spawning particle effects in the appropriate, drawn place.</param>
        /// <param name="w">World currently occuring.</param>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // Targeting, movement, punching and beam logic run only while Global.AIon. Tentacle
            // death, effect updates and the base update below run regardless.
            if (Global.AIon)
            {

                RayMob thisMob = this; //local copy of myself
                // The query box is 3000 wide around the body, but closest1 starts at 2000, so a
                // bot in a box corner (up to about 2121 away) is not taken. The first bot nearer
                // than 2000 becomes target, and any nearer one replaces it.
                Vector2 min = mobBody.Position + new Vector2(-1500, -1500);
                Vector2 max = mobBody.Position + new Vector2(1500, 1500);
                AABB aabb = new AABB(ref min, ref max);
                double closest1 = 2000;
                Body target = null;

                //queries the world for player bots and chooses the closest one
                w.QueryAABB(
                    delegate(FarseerPhysics.Dynamics.Fixture fixture)
                    {
                        // Skips the mob's own fixtures. Only Cat1 fixtures whose body is some
                        // bot's botBody count, and bots owned by OreFull are never targeted.
                        if (fixture.Body != thisMob.mobBody)
                        {

                            //gets all player bodies
                            if (fixture.CollisionCategories == Category.Cat1) //top-level player collider
                            {
                                for (int j = 0; j < Global.BotList.Count; j++) //checks all player bodies
                                {
                                    if (fixture.Body == Global.BotList[j].botBody)
                                    { //if match, then do stuff

                                        if (Global.BotList[j].owner != BotOwner.OreFull)
                                        {
                                            float xdist1 = thisMob.mobBody.Position.X - fixture.Body.Position.X;
                                            float ydist1 = thisMob.mobBody.Position.Y - fixture.Body.Position.Y;
                                            double targetDist = Math.Sqrt(xdist1 * xdist1 + ydist1 * ydist1);

                                            //chooses closest body
                                            if (targetDist < closest1)
                                            {
                                                target = fixture.Body;
                                                closest1 = targetDist;
                                            }
                                        }
                                    }
                                }

                            }

                        }

                        // Returning true keeps the query going over every fixture in the box.
                        return true; // for looking for all objects in an AABB
                    }
                    , ref aabb);


                //WAS THERE A TARGET THAT THIS RAY MOB COULD DETECT?
                if (target != null)
                {


                    double d = 0;

                    // d and slope are mob minus target, so the sine and cosine of Atan2(d, slope)
                    // form the unit vector from target to mob. Multiplying by the negative speed1
                    // below turns that round toward the target.
                    d = -target.Position.X + mobBody.Position.X;

                    //slope of the correct angle
                    double slope = 0;

                    slope = -target.Position.Y + mobBody.Position.Y;

                    double proportion = d / slope; //what part of the angle the x distance is... or something like that

                    // Example: a target 800 to the right on the same Y gives d = -800, slope = 0
                    // and angle = -pi/2, so the chase velocity below becomes (30, 0).
                    double angle = Math.Atan2(d, slope);


                    float xdist = mobBody.Position.X - target.Position.X;
                    float ydist = mobBody.Position.Y - target.Position.Y;
                    double dist = Math.Sqrt(xdist * xdist + ydist * ydist);

                    // Punching only happens within 240. punchCooldown is only counted down inside
                    // this block, so it pauses while the target is out of that range.
                    if (dist < 240)
                    {
                        if (punchCooldown == 0)
                        {

                            // A new punch needs a fresh clear ray before its fist is driven.
                            lineofSight = false;

                            //round 1
                            float x1 = fist1.Position.X - target.Position.X;
                            float y1 = fist1.Position.Y - target.Position.Y;
                            double xy1 = Math.Sqrt(x1 * x1 + y1 * y1);

                            //round 2
                            float x2 = fist2.Position.X - target.Position.X;
                            float y2 = fist2.Position.Y - target.Position.Y;
                            double xy2 = Math.Sqrt(x2 * x2 + y2 * y2);

                            // The live fist nearer the target punches. When both are live and the
                            // distances are exactly equal, neither branch runs and no punch starts this frame.
                            if (!tent1Dead && (xy1 < xy2 || tent2Dead))
                            {
                                Punch(target, fist1);
                            }
                            else if (!tent2Dead && (xy2 < xy1 || tent1Dead))
                            {
                                Punch(target, fist2);
                            }
                        }
                        else
                        {
                            // After Punch sets 200, the first decrement gives 199, so the fist is
                            // driven for the 89 frames with values 199 down to 111.
                            punchCooldown--;

                            if (punchCooldown > 110)
                            {
                                double punchX = 0;

                                // Fist-to-target offset. The angle is taken before clamping, so
                                // the fist's rotation follows the true direction. Each axis is
                                // then clamped to ±100, keeping the impulse below to at most 20000
                                // per axis.
                                punchX = target.Position.X - punchingFist.Position.X;

                                //slope of the correct angle
                                double punchY = 0;

                                punchY = target.Position.Y - punchingFist.Position.Y;

                                double punchProportion = punchX / punchY; //what part of the angle the x distance is... or something like that

                                double punchAngle = Math.Atan2(punchX, punchY);



                                int punchSpeed = 3800;
                                if (punchX > 100) punchX = 100;
                                if (punchX < -100) punchX = -100;
                                if (punchY > 100) punchY = 100;
                                if (punchY < -100) punchY = -100;

                                // Cleared so that a cast reporting nothing, or one skipped because
                                // fist and target share a position, leaves hitBody null rather
                                // than a stale body.
                                hitBody = null;
                                hitFrac = 0;

                                

                                Vector2 dest = target.Position;
                                Vector2 org = punchingFist.Position;

                                // The cast is skipped when both ends coincide, since a zero-length
                                // ray has no direction to follow.
                                if (org != dest)
                                    Global.world.RayCast(_BeamCallback2, org, dest);


                                // The fist is driven if it already had sight during this punch, or
                                // if the cast's nearest fixture is a body other than the mob. The
                                // tentacle check keeps a removed fist from being pushed.
                                if (lineofSight || (hitBody != null && hitBody != mobBody))
                                {
                                    if (fist1 == punchingFist && !tent1Dead || fist2 == punchingFist && !tent2Dead)
                                    {
                                        lineofSight = true;

                                        // Example: a target 300 right of and 50 below the fist
                                        // clamps to (100, 50), giving an impulse of (20000,
                                        // 10000).
                                        Vector2 Direction = new Vector2((float)punchX, (float)punchY) * 200;
                                        punchingFist.ApplyLinearImpulse(Direction);
                                        punchingFist.Rotation = (float)-punchAngle;

                                        // Physics position plus the camera offset gives the screen
                                        // point used for particle effects.
                                        Vector2 Punch1 = new Vector2(punchingFist.Position.X + cameraPositionX, punchingFist.Position.Y + cameraPositionY);
                                        ExtendedParticleEffect.Trigger(attack, ref Punch1, 5f, punchingFist.Rotation, 10, default(Vector2), false, 1);
                                    }
                                }
                            }
                        }
                    }

                    // The mob chases only when the target is farther than 600, at speed 30 toward
                    // it with each component truncated to int. Closer than that, the velocity is
                    // halved every frame so the mob coasts to a stop.
                    int speed1 = -30;

                    if (dist > 600)
                    {
                        Vector2 lineofflight = new Vector2((int)(Math.Sin(angle) * speed1), (int)(Math.Cos(angle) * speed1));
                        mobBody.LinearVelocity = lineofflight;
                    }
                    else
                    {
                        mobBody.LinearVelocity = mobBody.LinearVelocity / 2;
                    }

                    

                    //MOBS IN MY COLLIDER
                    double xdist2 = 0;

                    // bridge is one tenth of the mob-to-target offset. Scaled by 100 below, it
                    // pulls each nearby fist by ten times that offset: a target 200 to the right
                    // gives an impulse of (2000, 0).
                    xdist2 = target.Position.X - mobBody.Position.X;

                    //slope of the correct angle
                    double ydist2 = 0;

                    ydist2 = target.Position.Y - mobBody.Position.Y;

                    double proportion2 = xdist2 / ydist2; //what part of the angle the x distance is... or something like that

                    double angle2 = Math.Atan2(xdist2, ydist2);



                    Vector2 bridge = new Vector2((float)xdist2, (float)ydist2) / 10f;


                    //FISTS YOWZA
                    float fx1 = fist1.Position.X - mobBody.Position.X;
                    float fy1 = fist1.Position.Y - mobBody.Position.Y;
                    double fxy1 = Math.Sqrt(fx1 * fx1 + fy1 * fy1);

                    // Only fists within 500 of the body are steered. Each first gets an impulse
                    // against its current velocity to damp it, then the pull toward the target.
                    if (fxy1 < 500)
                    {
                        fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2);

                        fist1.ApplyLinearImpulse(bridge * 100f);
                    }




                    //round 2
                    float fx2 = fist2.Position.X - mobBody.Position.X;
                    float fy2 = fist2.Position.Y - mobBody.Position.Y;
                    double fxy2 = Math.Sqrt(fx2 * fx2 + fy2 * fy2);

                    if (fxy2 < 500)
                    {
                        fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2);

                        fist2.ApplyLinearImpulse(bridge * 100f); //bridge


                    }

                    TurnTowards(target.Position, false, 1f);

                }


                // While punchCooldown is below 20, including when idle at 0, both fists get the
                // damping impulse every frame, target or not.
                if (punchCooldown < 20)
                {
                    fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2);
                    fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2);
                }



                if (target == null)
                {

                    // With no target the mob stops dead instead of drifting.
                    mobBody.LinearVelocity = Vector2.Zero;

                }

                //BEAM SHOOTING STUFF
                //Player near me?

                if (target != null)
                {
                    float BeamX = mobBody.Position.X - target.Position.X;
                    float BeamY = mobBody.Position.Y - target.Position.Y;
                    // A beam starts when the target is within 600 and the previous cycle has run
                    // out.
                    double BeamXY = Math.Sqrt(BeamX * BeamX + BeamY * BeamY);

                    if (BeamXY < 600)
                    {
                        if (beamCooldown == 0)
                        {
                            firing = true;
                            beamCooldown = 200;
                        }
                    }
                }


                // Counts down whether or not a target exists, so a started beam always finishes
                // its cycle.
                if (beamCooldown != 0)
                {
                    beamCooldown--;

                    if (beamCooldown < 150)
                    {
                        firing = false;
                    }
                }


                if (firing)
                {

                    // A new list for each cast, so only this frame's hits count. Both rays write
                    // into it, and the Contains check stops a body hit by both from being listed
                    // twice.
                    hitBodies = new List<Body>();
                    hitFrac = 0f;
                    // Each ray runs 1000 from the body centre along (-sin r, cos r), the same
                    // facing Draw uses for the beam, with its end shifted 10 to either side. At
                    // rotation 0 the ends are (x+10, y+1000) and (x-10, y+1000).
                    Vector2 dest = new Vector2(mobBody.Position.X + ((float)Math.Sin(mobBody.Rotation + (Math.PI)) * 1000) - ((float)Math.Cos(mobBody.Rotation + (Math.PI)) * 10), mobBody.Position.Y - ((float)Math.Cos(mobBody.Rotation + (Math.PI)) * 1000) + ((float)Math.Sin(mobBody.Rotation + (Math.PI)) * 10));
                    Global.world.RayCast(_BeamCallback, mobBody.Position, dest);
                    dest = new Vector2(mobBody.Position.X + ((float)Math.Sin(mobBody.Rotation + (Math.PI)) * 1000) - ((float)Math.Cos(mobBody.Rotation + (Math.PI)) * -10), mobBody.Position.Y - ((float)Math.Cos(mobBody.Rotation + (Math.PI)) * 1000) + ((float)Math.Sin(mobBody.Rotation + (Math.PI)) * -10));
                    Global.world.RayCast(_BeamCallback, mobBody.Position, dest);

                    // Only hitBodies[0], the first body the callbacks recorded, takes damage: 1
                    // per frame, so up to 50 over one beam cycle.
                    for (int j = 0; j < hitBodies.Count; j++)
                    {
                        if (hitBodies[j] != mobBody)
                        {
                            if (j == 0)
                            {
                                Damage.DamageBody(hitBodies[j], 1, BotOwner.Mob);
                            }
                        }
                    }



                }

            }

            Explosion ex;

            // Once health is zero or below, each segment and then the fist get an Explosion at
            // their position and are removed from the world. The flag makes this happen once, and
            // punch selection then skips that fist.
            if (TENT1_HEALTH <= 0 && tent1Dead == false)
            {
                tent1Dead = true;

                for (int j = 0; j < bodies.Count; j++)
                {
                    ex = new Explosion(bodies[j].Position, 20);
                    Global.world.RemoveBody(bodies[j]);
                }

                ex = new Explosion(fist1.Position, 20);
                Global.world.RemoveBody(fist1);

            }

            if (TENT2_HEALTH <= 0 && tent2Dead == false)
            {
                tent2Dead = true;

                for (int j = 0; j < bodies2.Count; j++)
                {
                    ex = new Explosion(bodies2[j].Position, 20);
                    Global.world.RemoveBody(bodies2[j]);
                }

                ex = new Explosion(fist2.Position, 20);
                Global.world.RemoveBody(fist2);


            }

            // Particle effects advance by real elapsed seconds on every update, even when the AI
            // is off.
            float seconds = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            mobeffect1.Update(seconds);
            mobeffect2.Update(seconds);
            mobeffect3.Update(seconds);
            mobeffect4.Update(seconds);
            mobeffect5.Update(seconds);
            mobeffect6.Update(seconds);
            attack.Update(seconds);
            rayBeam.Update(seconds);


            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);


            // tentRectangle follows Position shifted by the camera offset.
            tentRectangle.X = (int)Position.X + cameraPositionX;
            tentRectangle.Y = (int)Position.Y + cameraPositionY;

        }

        public void Punch(Body b, Body fist) //attacking function! picks the fist that punches and starts the punch cooldown
        {
            // Update re-reads the current target each frame while driving the fist, so the fist
            // goes after whichever bot is nearest then, not necessarily the body passed here.
            punchingFist = fist;
            punchCooldown = 200;
        }


        /// <summary>
        /// Creates the mob's body from the polygon defined in FarseerPhysics. Also loads the mob's sprite asset.
        /// </summary>
        /// <param name="theContentManager">XNA's content manager for loading the sprite asset</param>
        /// <param name="w">World which the body will be placed in</param>
        public override void LoadContent(ContentManager theContentManager, World w)
        {
            // The body outline is eight hand-placed vertices around the origin, 340 wide and 250
            // tall. Bayazit splits it into convex pieces because Farseer polygon shapes must be
            // convex.
            tex = theContentManager.Load<Texture2D>(MOB_ASSETNAME);

            Vertices textureVertices = new Vertices();

            textureVertices.Add(new Vector2(-170, -40));
            //SHOULDER BLADES
            textureVertices.Add(new Vector2(-120, -120));
            textureVertices.Add(new Vector2(120, -120));
            textureVertices.Add(new Vector2(170, -40));
            textureVertices.Add(new Vector2(100, 20));

            textureVertices.Add(new Vector2(60, 130));
            textureVertices.Add(new Vector2(-60, 130));

            textureVertices.Add(new Vector2(-100, 20));

            List<Vertices> vertList = BayazitDecomposer.ConvexPartition(textureVertices);

            Vector2 centroid = textureVertices.GetCentroid();

            // The pieces form one compound body at Position. Its mass is then forced to 1000 and
            // it joins category Cat5, which both raycast callbacks treat as the mob itself.
            mobBody = BodyFactory.CreateCompoundPolygon(Global.world, vertList, 1f, new Vector2(Position.X, Position.Y));

            mobBody.BodyType = BodyType.Dynamic;
            mobBody.Restitution = .2f;
            mobBody.LinearDamping = .5f;
            mobBody.AngularDamping = .5f;
            mobBody.Friction = .5f;
            mobBody.Mass = 1000;
            mobBody.CollisionCategories = Category.Cat5;
            mobBody.CollidesWith = Category.Cat1 | Category.Cat2 |
                                            Category.Cat3 | Category.Cat4 |
                                            Category.Cat5 | Category.Cat6 |
                                            Category.Cat7 | Category.Cat8 |
                                            Category.Cat9 | Category.Cat10 |
                                            Category.Cat11;

            // Two open straight paths, each 400 long and 100 to either side of the body centre in
            // world coordinates, along which the tentacle segments are laid.
            Path path = new Path();
            path.Add(new Vector2(-100 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path.Add(new Vector2(-100 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path.Closed = false;

            Path path2 = new Path();
            path2.Add(new Vector2(100 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path2.Add(new Vector2(100 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path2.Closed = false;

            List<Shape> shapes = new List<Shape>(1);
            // Each segment is a capsule polygon 20 tall with radius 8 and 3 edges per end, and ten
            // copies are spread along each path.
            shapes.Add(new PolygonShape(PolygonTools.CreateCapsule(20, 8, 3), 1));

            // This must come after mobBody exists, because CreateBodyFromTex places the fists at
            // offsets (±325, 220) from it.
            fist1 = CreateBodyFromTex(fisttex, -325, 220);
            fist2 = CreateBodyFromTex(fisttex, 325, 220);

            bodies = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path, shapes, BodyType.Dynamic, 10, 1);
            bodies2 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path2, shapes, BodyType.Dynamic, 10, 1);

            for (int i = 0; i < bodies.Count; i++)
            {
                // Segments share the mob's Cat5 category, so the beam ignores them. Below they are
                // also set to ignore collisions with the body and with their own fist.
                bodies[i].CollisionCategories = Category.Cat5;
                bodies[i].CollidesWith = Category.Cat1 | Category.Cat2 |
                                                Category.Cat3 | Category.Cat4 |
                                                Category.Cat5 | Category.Cat6 |
                                                Category.Cat7 | Category.Cat8 |
                                                Category.Cat9 | Category.Cat10 |
                                                Category.Cat11;

                bodies2[i].CollisionCategories = Category.Cat5;
                bodies2[i].CollidesWith = Category.Cat1 | Category.Cat2 |
                                                Category.Cat3 | Category.Cat4 |
                                                Category.Cat5 | Category.Cat6 |
                                                Category.Cat7 | Category.Cat8 |
                                                Category.Cat9 | Category.Cat10 |
                                                Category.Cat11;

                bodies[i].IgnoreCollisionWith(mobBody);
                bodies2[i].IgnoreCollisionWith(mobBody);

                bodies[i].IgnoreCollisionWith(fist1);
                bodies2[i].IgnoreCollisionWith(fist2);

            }
            
            // Both fists report contacts through Collision.whip_OnCollision.
            fist1.OnCollision += new OnCollisionEventHandler(Collision.whip_OnCollision);
            fist2.OnCollision += new OnCollisionEventHandler(Collision.whip_OnCollision);

            // Anchors the first segment of each chain to the body at local points (-110, -5) and
            // (98, -1). These use index 0, so each list must hold at least one segment.
            RevoluteJoint rjx = new RevoluteJoint(mobBody, bodies[0], new Vector2(-110,-5), new Vector2(0,0));
            Global.world.AddJoint(rjx);

            RevoluteJoint rjx2 = new RevoluteJoint(mobBody, bodies2[0], new Vector2(98, -1), new Vector2(0, 0));
            Global.world.AddJoint(rjx2);

            fist1.Rotation = (float)Math.PI;
            fist2.Rotation = (float)Math.PI;

            // Welds each fist at its centre to a point 30 above the last segment's origin.
            WeldJoint wj = new WeldJoint(fist1, bodies[bodies.Count - 1], Vector2.Zero, new Vector2(0, -30));
            Global.world.AddJoint(wj);

            WeldJoint wj2 = new WeldJoint(fist2, bodies2[bodies2.Count - 1], Vector2.Zero, new Vector2(0, -30));
            Global.world.AddJoint(wj2);

            // Chains neighbouring segments with revolute joints between the bottom (0, 10) of one
            // and the top (0, -10) of the next. The first and last segments are not joined to each
            // other.
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies, new Vector2(0, 10), new Vector2(0, -10), false, true);
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies2, new Vector2(0, 10), new Vector2(0, -10), false, true);

        }

        /// <summary>
        /// Builds a dynamic body whose shape is traced from a texture's pixel data, placed at (x,
        /// y) relative to mobBody.
        /// </summary>
        public Body CreateBodyFromTex(Texture2D t, int x, int y)
        {
            uint[] data = new uint[t.Width * t.Height];
            t.GetData<uint>(data);

            Vertices textureVertices = PolygonTools.CreatePolygon(data, t.Width, true);

            // Scales both axes by the texture height over the traced outline's height, so the
            // shape is as tall as the texture without distortion. A 40-pixel texture with a
            // 38-unit outline is scaled by about 1.053.
            Vector2 boundingBox = textureVertices.GetCollisionBox().UpperBound - textureVertices.GetCollisionBox().LowerBound;
            Vector2 isomProportions = new Vector2(t.Height / boundingBox.Y, t.Height / boundingBox.Y);
            textureVertices.Scale(ref isomProportions);
            Vector2 boundingBox2 = textureVertices.GetCollisionBox().UpperBound - textureVertices.GetCollisionBox().LowerBound;
            // Shifts every vertex by minus half the scaled box's size, which puts the box centre
            // on the origin when the box starts at (0, 0).
            textureVertices.Translate(new Vector2(-(boundingBox2.X / 2), -(boundingBox2.Y / 2)));

            List<Vertices> vertList = BayazitDecomposer.ConvexPartition(textureVertices);

            Vector2 centroid = textureVertices.GetCentroid();

            Body ball = BodyFactory.CreateCompoundPolygon(Global.world, vertList, 1f, new Vector2(x + mobBody.Position.X, y + mobBody.Position.Y));

            ball.BodyType = BodyType.Dynamic;
            ball.Restitution = .2f;
            ball.LinearDamping = .5f;
            ball.AngularDamping = .5f;
            ball.Friction = .5f;
            // Fists have a fifth of the body's mass and share its Cat5 category.
            ball.Mass = 200;
            ball.CollisionCategories = Category.Cat5;
            ball.CollidesWith = Category.Cat1 | Category.Cat2 |
                                            Category.Cat3 | Category.Cat4 |
                                            Category.Cat5 | Category.Cat6 |
                                            Category.Cat7 | Category.Cat8 |
                                            Category.Cat9 | Category.Cat10 |
                                            Category.Cat11;
            
            return ball;
        }


        /// <summary>
        /// Draws the mob's sprites.
        /// If you want to tweak the drawing of this mob beyond using different sprite assets, you should do so here.
        /// </summary>
        /// <param name="spriteBatch">XNA's spritebatch object used to draw assets to the screen</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
           

            // Each eye position is the body's screen point plus yDist along (cos(pi - r), -sin(pi
            // - r)) and xDist along (-sin r, cos r). At rotation 0 the first eye sits at (-40, 26)
            // from the centre.
            float xDist = 26;
            float yDist = 40;
            Vector2 position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * yDist, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * yDist) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * xDist, -(float)Math.Cos(mobBody.Rotation + Math.PI) * xDist);

            // The previous frame's position for this emitter is passed in, then replaced by the
            // current one.
            ExtendedParticleEffect.Trigger(mobeffect1, ref position, 11f, mobBody.Rotation, 29, eye1Last, false, 1);

            eye1Last = position;

            float xDist3 = -30;
            // The paired eye uses xDist3 = -30 in place of yDist, which mirrors it to (30, 26) at
            // rotation 0.
            Vector2 position2 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * xDist3, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * xDist3) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * xDist, -(float)Math.Cos(mobBody.Rotation + Math.PI) * xDist);

            ExtendedParticleEffect.Trigger(mobeffect2, ref position2, 11f, mobBody.Rotation, 29, eye2Last, false, 1);

            eye2Last = position2;

            spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, 347, 277), Color.White, mobBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), SpriteEffects.None, 0);


            // The second and third eye pairs repeat this at xDist 0 and -28, with particle sizes
            // 18 and 25.
            xDist = 0;
            yDist = 40;
            position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * yDist, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * yDist) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * xDist, -(float)Math.Cos(mobBody.Rotation + Math.PI) * xDist);

            ExtendedParticleEffect.Trigger(mobeffect3, ref position, 18f, mobBody.Rotation, 29, eye3Last, false, 1);

            eye3Last = position;

            xDist3 = -30;
            position2 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * xDist3, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * xDist3) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * xDist, -(float)Math.Cos(mobBody.Rotation + Math.PI) * xDist);

            ExtendedParticleEffect.Trigger(mobeffect4, ref position2, 18f, mobBody.Rotation, 29, eye4Last, false, 1);

            eye4Last = position2;

            spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, 347, 277), Color.White, mobBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), SpriteEffects.None, 0);


            xDist = -28;
            yDist = 40;
            position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * yDist, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * yDist) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * xDist, -(float)Math.Cos(mobBody.Rotation + Math.PI) * xDist);

            ExtendedParticleEffect.Trigger(mobeffect5, ref position, 25f, mobBody.Rotation, 29, eye5Last, false, 1);

            eye5Last = position;

            xDist3 = -30;
            position2 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)Math.Cos(-mobBody.Rotation + Math.PI) * xDist3, -(float)Math.Sin(-mobBody.Rotation + Math.PI) * xDist3) + new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * xDist, -(float)Math.Cos(mobBody.Rotation + Math.PI) * xDist);

            ExtendedParticleEffect.Trigger(mobeffect6, ref position2, 25f, mobBody.Rotation, 29, eye6Last, false, 1);

            eye6Last = position2;

            // The third pass draws at the rectangle's corner with the pulsing scale, instead of
            // stretching the sprite to the rectangle.
            spriteBatch.Draw(tex, new Vector2(backgroundRectangle.X, backgroundRectangle.Y), new Rectangle(0, 0, 347, 277), Color.White, mobBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), scale, SpriteEffects.None, 0);

            // Scale grows by 0.0007 per Draw call until it reaches 1.05, then shrinks until 0.95
            // flips it back, taking about 143 calls each way.
            if (scale < 1.05f && scaleReverse == false)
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


            if (firing)
            {
                // Beam length is 1000 with no hit. Otherwise it is the distance from the body
                // centre to the first recorded hit body's centre, minus the 110 by which the beam
                // starts out from the body.
                float xx = 1000;
                if (hitBodies.Count > 0)
                {
                    float px = mobBody.Position.X - hitBodies[0].Position.X;
                    float py = mobBody.Position.Y - hitBodies[0].Position.Y;
                    xx = (float)Math.Sqrt(px * px + py * py) - 110;
                }


                Vector2 yy = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY);
                float dist = 34;
                // The emitter sits 34 to one side along (cos r, sin r), then 110 + xx/2 out along
                // (-sin r, cos r), the raycast's direction. That puts it halfway along the span
                // from 110 to 110 + xx; a hit body 510 away gives xx = 400 and a point 310 out.
                yy = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * dist, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * dist) + yy;
                float dist2 = -110 - xx/2;
                yy += new Vector2((float)-Math.Cos(mobBody.Rotation + Math.PI / 2) * dist2, -(float)Math.Sin(mobBody.Rotation + Math.PI / 2) * dist2);
                ExtendedParticleEffect.Trigger(rayBeam, ref yy, xx, mobBody.Rotation, 11, default(Vector2), false, 1);


                // The second beam is the same, 40 to the other side.
                yy = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY);
                dist = -40;
                yy = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * dist, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * dist) + yy;
                dist2 = -110 - xx/2;
                yy += new Vector2((float)-Math.Cos(mobBody.Rotation + Math.PI / 2) * dist2, -(float)Math.Sin(mobBody.Rotation + Math.PI / 2) * dist2);
                ExtendedParticleEffect.Trigger(rayBeam, ref yy, xx, mobBody.Rotation, 11, default(Vector2), false, 1);


            }
            else
            {
                // When not firing, both emitters run at length 1, 120 out from the body, at the
                // same two side offsets.
                float xx = 1f;
                Vector2 yy = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY);
                float dist = 34;
                yy = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * dist, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * dist) + yy;
                float dist2 = -120;
                yy += new Vector2((float)-Math.Cos(mobBody.Rotation + Math.PI / 2) * dist2, -(float)Math.Sin(mobBody.Rotation + Math.PI / 2) * dist2);
                ExtendedParticleEffect.Trigger(rayBeam, ref yy, xx, mobBody.Rotation, 12, ray1Last, false, 1);
                

                yy = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY);
                dist = -40;
                yy = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * dist, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * dist) + yy;
                dist2 = -120;
                yy += new Vector2((float)-Math.Cos(mobBody.Rotation + Math.PI / 2) * dist2, -(float)Math.Sin(mobBody.Rotation + Math.PI / 2) * dist2);
                ExtendedParticleEffect.Trigger(rayBeam, ref yy, xx, mobBody.Rotation, 12, ray2Last, false, 1);
            }


            //END EYE STUFF
        }



        /// <summary>
        /// Draws each segment as a 20x28 sprite centred on its body and each fist as 22x40,
        /// skipping a tentacle once its health is zero or below. It loops over bodies.Count for
        /// both chains, so the lists must be the same length.
        /// </summary>
        public override void DrawTentacles(SpriteBatch spriteBatch) 
        {
            for (int i = 0; i < bodies.Count; i++)
            {
                if (TENT1_HEALTH > 0)
                {
                    spriteBatch.Draw(tenttex, new Rectangle((int)bodies[i].Position.X + cameraPositionX, (int)bodies[i].Position.Y + cameraPositionY, 20, 28), new Rectangle(0, 0, 20, 28), Color.White, bodies[i].Rotation, new Vector2(10, 14), SpriteEffects.None, 0);
                }

                if (TENT2_HEALTH > 0)
                {
                    spriteBatch.Draw(tenttex, new Rectangle((int)bodies2[i].Position.X + cameraPositionX, (int)bodies2[i].Position.Y + cameraPositionY, 20, 28), new Rectangle(0, 0, 20, 28), Color.White, bodies2[i].Rotation, new Vector2(10, 14), SpriteEffects.None, 0);
                }
            }

            if (TENT1_HEALTH > 0)
            {
                spriteBatch.Draw(fisttex, new Rectangle((int)fist1.Position.X + cameraPositionX, (int)fist1.Position.Y + cameraPositionY, 22, 40), new Rectangle(0, 0, 22, 40), Color.White, fist1.Rotation, new Vector2(11, 20), SpriteEffects.None, 0);
            }

            if (TENT2_HEALTH > 0)
            {
                spriteBatch.Draw(fisttex, new Rectangle((int)fist2.Position.X + cameraPositionX, (int)fist2.Position.Y + cameraPositionY, 22, 40), new Rectangle(0, 0, 22, 40), Color.White, fist2.Rotation, new Vector2(11, 20), SpriteEffects.None, 0);
            }

        }
    }
}

/*
 * Runs a large boss enemy made of a concave physics hull, four jointed tentacle chains that end in
 * fists, four damage beams and eight paired particle effects. The constructor only sets stats and
 * loads assets. LoadContent must run before Update or Draw: it builds the hull, then the fists
 * relative to it, then the joints that bind hull, segments, fists and an attached star. Each
 * Update picks the nearest eligible bot, steers toward it, and runs a punch cycle that drives one
 * fist and spawns smaller mobs. It then removes tentacles whose health is spent and casts the four
 * beams, whose lengths Draw uses to place the beam effects.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Controllers;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using ProjectMercury;

namespace OreSome
{
    /// <summary>
    /// Tentacle health is kept in the inherited fields TENT1_HEALTH to TENT4_HEALTH. This class
    /// sets them, reads them every frame, and turns a spent one into removed bodies exactly once.
    /// </summary>
    class MawMob : Mob
    {
        /// <summary>
        /// Public and static, so a change applies to every boss constructed afterwards. The
        /// constructor copies it into the inherited MOB_HEALTH.
        /// </summary>
        public static int MAWMOB_HEALTH = 5000;
        /// <summary>
        /// Copied into MOB_SIZE. It equals the width of the 669 by 454 sprite region that
        /// backgroundRectangle and Draw use.
        /// </summary>
        public static int MAWMOB_SIZE = 669;
        public static string MAWMOB_ASSETNAME = "Sprites/maw";
        public bool Active = false;
        int count = 0;
        /// <summary>
        /// Punch sets this to 200 and it then counts down. Above 110 the chosen fist tracks the
        /// target. At 40, 20 and 0 mobs may spawn. Below 20, which includes 0 while idle, every
        /// fist is braked. It only decrements while a target is within 700, so it stays put
        /// whenever no target is that close.
        /// </summary>
        int punchCooldown = 0;
        int beamCooldown = 0;
        /// <summary>
        /// Shared by every instance. The callback writes the static hitBody and hitFrac, so each
        /// cast must clear them first and have its result read before any other cast runs.
        /// </summary>
        internal static RayCastCallback _BeamCallback = new RayCastCallback(BeamHitCallback);
        /// <summary>
        /// Result of the latest cast. It holds the nearest body outside Cat5 and None, or null when
        /// the nearest fixture was in those categories or nothing was hit.
        /// </summary>
        static Body hitBody = new Body();
        /// <summary>
        /// Fraction from 0 to 1 along the cast segment at which the kept fixture lies. Multiplied
        /// by 600, it gives a beam length.
        /// </summary>
        static float hitFrac = 0f;

        /// <summary>
        /// One fist is welded to the last segment of each chain. fist1 pairs with bodies and
        /// tent1Dead, fist2 with bodies2 and tent2Dead, and so on, and every per-tentacle block
        /// relies on that pairing.
        /// </summary>
        public Body fist1;
        public Body fist2;
        public Body fist3;
        public Body fist4;
        /// <summary>
        /// Rerolled to a value from 0 to 3 on each tracking frame. The value left when the spawn
        /// check passes picks a drifter, bouncer, latcher or spiker.
        /// </summary>
        int spawnType = 0;
        int spawnTube = 0;

        public Texture2D fisttex;
        public Texture2D tenttex;
        public Texture2D backtex;

        public Rectangle tentRectangle;
        /// <summary>
        /// Cleared when a punch starts. It is set on the first tracking frame whose fist-to-target
        /// ray reports a hit. Once set, the fist keeps being driven for the rest of the punch even
        /// if the view is later blocked.
        /// </summary>
        bool lineofSight = false;
        /// <summary>
        /// Steps 5, 4, 3, 2, 1, 0 and wraps back to 5, one step per tracking frame. Spawning needs
        /// it to be exactly 0.
        /// </summary>
        int mobCooldown = 5;

        /// <summary>
        /// Length in world units of each beam this frame, or 0 when that beam hit nothing. Update
        /// writes these and Draw reads them to centre and size the beam effects.
        /// </summary>
        int raydist1 = 0;
        int raydist2 = 0;
        int raydist3 = 0;
        int raydist4 = 0;
        /// <summary>
        /// Latched when a tentacle's health first drops to zero or below, so its bodies are removed
        /// only once. A dead tentacle also scores double.MaxValue in fist selection, so it can
        /// never be chosen to punch.
        /// </summary>
        bool tent1Dead = false;
        bool tent2Dead = false;
        bool tent3Dead = false;
        bool tent4Dead = false;

        bool firing = false;

        /// <summary>
        /// Screen position each eye effect was triggered at in the previous Draw. It is passed back
        /// in on the next trigger of the same effect.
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
        /// The same for the four beams. Update resets one to Vector2.Zero whenever its beam
        /// switches between hitting and not hitting.
        /// </summary>
        Vector2 ray1Last = Vector2.Zero;
        Vector2 ray2Last = Vector2.Zero;
        Vector2 ray3Last = Vector2.Zero;
        Vector2 ray4Last = Vector2.Zero;

        bool forwards = true;
        int frCount = 0;
        /// <summary>
        /// Set only by Punch. Tracking reads it only while punchCooldown is above 110, which can
        /// only happen after a Punch call, so it is never read before being set.
        /// </summary>
        Body punchingFist;

        /// <summary>
        /// One segment chain per tentacle, built in LoadContent with 30 bodies each. Several loops
        /// index all four lists with the same counter, so they must stay the same length.
        /// </summary>
        public List<Body> bodies;
        public List<Body> bodies2;
        public List<Body> bodies3;
        public List<Body> bodies4;
        int ticker = 0;

        /// <summary>
        /// Sets stats before Setup, then loads textures and particle effects through
        /// Global.content. No physics bodies exist yet. LoadContent must be called before Update,
        /// Draw or DrawTentacles, since all of them dereference mobBody, the fists or the chains.
        /// </summary>
        public MawMob(int x, int y)
        {
            // Each tentacle gets 500 health of its own, separate from the 5000 of the hull.
            TENT1_HEALTH = 500;
            TENT2_HEALTH = 500;
            TENT3_HEALTH = 500;
            TENT4_HEALTH = 500;
            MOB_ASSETNAME = MAWMOB_ASSETNAME;
            MOB_SIZE = MAWMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = MAWMOB_HEALTH;
            Setup(x, y);
            // Both screen rectangles start at the spawn point. tentRectangle is 22 by 34, the size
            // of one segment sprite, and Update moves it each frame.
            backgroundRectangle = new Rectangle(x, y, 669, 454);
            tentRectangle = new Rectangle(x, y, 22, 34);
            // The whipmaw texture serves twice: it is traced into the fist collision outline in
            // CreateBodyFromTex and drawn for each fist in DrawTentacles.
            fisttex = Global.content.Load<Texture2D>("Sprites/whipmaw");
            tenttex = Global.content.Load<Texture2D>("Sprites/mawtentseg");
            vein = new ParticleEffect();
            // Each effect is loaded and then deep-copied. The content manager caches loaded
            // assets, so without the copy every user of the asset would share one particle state.
            vein = Global.content.Load<ParticleEffect>("Particles/vein3").DeepCopy();
            vein.LoadContent(Global.content);
            vein.Initialise();
            mobeffect1 = new ParticleEffect();
            // Eye effects come in pairs from the same asset: 1 and 2, 3 and 4, 5 and 6, 7 and 8.
            // Each pair matches a mirrored pair of positions in Draw.
            mobeffect1 = Global.content.Load<ParticleEffect>("Particles/sameye").DeepCopy();
            mobeffect1.LoadContent(Global.content);
            mobeffect1.Initialise();
            mobeffect3 = new ParticleEffect();
            mobeffect3 = Global.content.Load<ParticleEffect>("Particles/rayeye").DeepCopy();
            mobeffect3.LoadContent(Global.content);
            mobeffect3.Initialise();
            mobeffect5 = new ParticleEffect();
            mobeffect5 = Global.content.Load<ParticleEffect>("Particles/stueye").DeepCopy();
            mobeffect5.LoadContent(Global.content);
            mobeffect5.Initialise();
            mobeffect7 = new ParticleEffect();
            mobeffect7 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect7.LoadContent(Global.content);
            mobeffect7.Initialise();
            mobeffect2 = new ParticleEffect();
            mobeffect2 = Global.content.Load<ParticleEffect>("Particles/sameye").DeepCopy();
            mobeffect2.LoadContent(Global.content);
            mobeffect2.Initialise();
            mobeffect4 = new ParticleEffect();
            mobeffect4 = Global.content.Load<ParticleEffect>("Particles/rayeye").DeepCopy();
            mobeffect4.LoadContent(Global.content);
            mobeffect4.Initialise();
            mobeffect6 = new ParticleEffect();
            mobeffect6 = Global.content.Load<ParticleEffect>("Particles/stueye").DeepCopy();
            mobeffect6.LoadContent(Global.content);
            mobeffect6.Initialise();
            mobeffect8 = new ParticleEffect();
            mobeffect8 = Global.content.Load<ParticleEffect>("Particles/bobeye").DeepCopy();
            mobeffect8.LoadContent(Global.content);
            mobeffect8.Initialise();
            attack = new ParticleEffect();
            attack = Global.content.Load<ParticleEffect>("Particles/samfist").DeepCopy();
            attack.LoadContent(Global.content);
            attack.Initialise();
            rayBeam = new ParticleEffect();
            // One copy per beam, so each of the four beams keeps its own particles and its own
            // last position.
            rayBeam = Global.content.Load<ParticleEffect>("Particles/mawbeam").DeepCopy();
            rayBeam.LoadContent(Global.content);
            rayBeam.Initialise();
            rayBeam2 = new ParticleEffect();
            rayBeam2 = Global.content.Load<ParticleEffect>("Particles/mawbeam").DeepCopy();
            rayBeam2.LoadContent(Global.content);
            rayBeam2.Initialise();
            rayBeam3 = new ParticleEffect();
            rayBeam3 = Global.content.Load<ParticleEffect>("Particles/mawbeam").DeepCopy();
            rayBeam3.LoadContent(Global.content);
            rayBeam3.Initialise();
            rayBeam4 = new ParticleEffect();
            rayBeam4 = Global.content.Load<ParticleEffect>("Particles/mawbeam").DeepCopy();
            rayBeam4.LoadContent(Global.content);
            rayBeam4.Initialise();
        }

        /// <summary>
        /// Ray-cast callback for every cast in this class. Farseer reports each fixture the ray
        /// crosses, and returning the fraction clips the ray to that point, so any later report is
        /// nearer and the statics end up holding the nearest fixture. A fixture outside Cat5 and
        /// None stores its body. A Cat5 or None fixture stores null instead, so the hull, segments
        /// and fists, all in Cat5, block a ray without ever counting as a hit.
        /// </summary>
        static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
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

        /// <summary>
        /// Runs once per frame in this order: the AI block, removal of spent tentacles, the four
        /// beams, particle updates, base.Update, then the tentacle rectangle. The AI block is
        /// skipped entirely when Global.AIon is false, but the beams still fire and deal damage.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // Target a bot, and look for one within LoS
            if (Global.AIon)
            {
                // Searches a 3000 by 3000 box centred on the hull. Bots in its corners can be up
                // to about 2121 away (1500 times the square root of 2), but closest starts at
                // 2000, so only bots nearer than 2000 can become the target.
                Vector2 point1 = mobBody.Position + new Vector2(-1500, -1500);
                // define the search rectangle as well:
                Vector2 point2 = mobBody.Position + new Vector2(1500, 1500);
                AABB aabb;
                aabb = new AABB(ref point1, ref point2);
                bool killHull = false;
                double closest;
                Body target = null;
                closest = 2000f;
                // Called for each fixture that overlaps the box. Returning true keeps the query
                // going, so every fixture is checked and the nearest qualifying bot is the one
                // kept.
                w.QueryAABB(delegate(Fixture fixture)
                {
                    if (fixture.Body != mobBody)
                    {
                        if (fixture.CollisionCategories == Category.Cat1)
                        {
                            for (int i = 0; i < Global.BotList.Count; i++)
                            {
                                // Each Cat1 fixture is matched against every entry in
                                // Global.BotList. A bot owned by OreFull is never chosen, however
                                // close it is.
                                if (fixture.Body == Global.BotList[i].botBody && Global.BotList[i].owner != BotOwner.OreFull)
                                {
                                    float distX = mobBody.Position.X - fixture.Body.Position.X;
                                    float distY = mobBody.Position.Y - fixture.Body.Position.Y;
                                    double dist = Math.Sqrt(distX * distX + distY * distY);
                                    if (dist < closest)
                                    {
                                        target = fixture.Body;
                                        closest = dist;
                                    }
                                }
                            }
                        }
                    }
                    
                    return true;
                }, ref aabb);

                if (target != null)
                {
                    // val points from the target to the hull. Atan2 takes x first, so angle2 is
                    // measured from the +Y axis, and Move towards applies it with a negative speed
                    // to head toward the target. With the target straight below (larger Y), valX
                    // is 0 and valY negative, angle2 is pi, and the velocity becomes (0, 30).
                    double valX = 0;
                    valX = -target.Position.X + mobBody.Position.X;
                    double valY = 0;
                    valY = -target.Position.Y + mobBody.Position.Y;
                    double ratio2 = valX / valY;
                    double angle2 = Math.Atan2(valX, valY);
                    float distX2 = mobBody.Position.X - target.Position.X;
                    float distY2 = mobBody.Position.Y - target.Position.Y;
                    double dist2 = Math.Sqrt(distX2 * distX2 + distY2 * distY2);

                    // Attacks only within 700. Beyond that the hull still moves and turns toward
                    // the target, but the punch counter does not change.
                    if (dist2 < 700)
                    {
                        // Idle, so choose a fist. Dead tentacles count as infinitely far. Each
                        // test needs a strict minimum, so no punch starts this frame if the two
                        // nearest live fists are tied or all four tentacles are dead. Without a
                        // punch, the spawn code in the else branch is never reached either.
                        if (punchCooldown == 0)
                        {
                            // Punch
                            lineofSight = false;
                            // Get nearest tent
                            float distX3 = fist1.Position.X - target.Position.X;
                            float distY3 = fist1.Position.Y - target.Position.Y;
                            double dist3 = tent1Dead ? double.MaxValue : Math.Sqrt(distX3 * distX3 + distY3 * distY3);
                            float distX4 = fist2.Position.X - target.Position.X;
                            float distY4 = fist2.Position.Y - target.Position.Y;
                            double dist4 = tent2Dead ? double.MaxValue : Math.Sqrt(distX4 * distX4 + distY4 * distY4);
                            float distX5 = fist3.Position.X - target.Position.X;
                            float distY5 = fist3.Position.Y - target.Position.Y;
                            double dist5 = tent3Dead ? double.MaxValue : Math.Sqrt(distX5 * distX5 + distY5 * distY5);
                            float distX6 = fist4.Position.X - target.Position.X;
                            float distY6 = fist4.Position.Y - target.Position.Y;
                            double dist6 = tent4Dead ? double.MaxValue : Math.Sqrt(distX6 * distX6 + distY6 * distY6);
                            // Punch with nearest tent
                            if (dist3 < dist4 && dist3 < dist5 && dist3 < dist6)
                            {
                                Punch(target, fist1);
                            }
                            else if (dist4 < dist3 && dist4 < dist5 && dist4 < dist6)
                            {
                                Punch(target, fist2);
                            }
                            else if (dist5 < dist4 && dist5 < dist3 && dist5 < dist6)
                            {
                                Punch(target, fist3);
                            }
                            else if (dist6 < dist4 && dist6 < dist5 && dist6 < dist3)
                            {
                                Punch(target, fist4);
                            }
                        }
                        else
                        {
                            // The counter is decremented first, so a punch started at 200 tracks
                            // on counts 199 down to 111, which is 89 frames.
                            punchCooldown--; // remove punchturning
                            if (punchCooldown > 110)
                            {
                                // Starting from its initial 5, the 89 tracking frames step it
                                // through 5, 4, 3, 2, 1, 0, 5 and onward. Since 89 mod 6 is 5, it
                                // ends at 0, and the first punch spawns at counts 40, 20 and 0.
                                // Later punches start from wherever it was left, so they may spawn
                                // nothing.
                                if (mobCooldown > 0) mobCooldown--;
                                else mobCooldown = 5;
                                // Next(0, 4) yields 0 to 3, and both values are drawn again on
                                // every tracking frame.
                                spawnTube = Global.rand.Next(0, 4);
                                spawnType = Global.rand.Next(0, 4);
                                // Track with fist
                                double valXFist = 0;
                                // Direction from the fist to the target. angleFist is taken before
                                // the clamp below, so the fist's rotation follows the true
                                // direction while the push is limited.
                                valXFist = target.Position.X - punchingFist.Position.X;
                                double valYFist = 0;
                                valYFist = target.Position.Y - punchingFist.Position.Y;
                                double ratioFist = valXFist / valYFist;
                                double angleFist = Math.Atan2(valXFist, valYFist);
                                int speed = 3800;
                                // Each component is clamped to plus or minus 100, which caps the
                                // impulse at 20000 per axis after the multiply by 200. A target
                                // 300 to the right and 50 below the fist gives (100, 50) and an
                                // impulse of (20000, 10000).
                                if (valXFist > 100) valXFist = 100;
                                if (valXFist < -100) valXFist = -100;
                                if (valYFist > 100) valYFist = 100;
                                if (valYFist < -100) valYFist = -100;
                                // The shared statics are cleared before the cast, so a result from
                                // an earlier cast cannot leak into this test.
                                hitBody = null;
                                hitFrac = 0;

                                Vector2 p1 = target.Position;
                                Vector2 p2 = punchingFist.Position;
                                // Casts from the fist to the target. The nearest body outside Cat5
                                // and None counts as a hit, whether or not it is the target.
                                Global.world.RayCast(_BeamCallback, p2, p1);

                                // Once lineofSight has been set on an earlier frame of this punch,
                                // no fresh hit is needed.
                                if (lineofSight || (hitBody != null && hitBody != mobBody))
                                {
                                    // A fist whose tentacle died during the punch has been removed
                                    // from the world, so it is not driven.
                                    if (punchingFist == fist1 && !tent1Dead || punchingFist == fist2 && !tent2Dead || punchingFist == fist3 && !tent3Dead || punchingFist == fist4 && !tent4Dead)
                                    {
                                        lineofSight = true;
                                        Vector2 tempPoint = new Vector2((float)valXFist, (float)valYFist) * 200;
                                        punchingFist.ApplyLinearImpulse(tempPoint);
                                        punchingFist.Rotation = (float)(-angleFist);
                                        // Effects are triggered in screen space, so the camera
                                        // offset is added to the fist's world position.
                                        Vector2 spawn = new Vector2(punchingFist.Position.X + cameraPositionX, punchingFist.Position.Y + cameraPositionY);
                                        ExtendedParticleEffect.Trigger(attack, ref spawn, 5, punchingFist.Rotation, 10);
                                    }
                                }
                            }
                            // Checked on every frame of the countdown, but it can pass only on
                            // counts 40, 20 and 0, and only if mobCooldown is 0. mobCooldown does
                            // not change below 111, so either all three spawns happen or none do.
                            if (mobCooldown == 0 && (punchCooldown == 0 || punchCooldown == 20 || punchCooldown == 40))
                            {
                                // Spawn mob
                                Vector2 spawnpos = Vector2.Zero;
                                // Spawn points lie 200 units along the hull's local -Y axis and
                                // 280 or 320 units out along local X. Types 0 and 1 are on the
                                // negative side and types 2 and 3 on the positive side. At
                                // rotation 0 a drifter appears at (-280, -200) from the centre.
                                if (spawnType == 0)
                                {
                                    // Drifter
                                    Vector2 spawnPosition = new Vector2(mobBody.Position.X, mobBody.Position.Y);
                                    float spawnSize = -280;
                                    spawnpos = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * spawnSize, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * spawnSize) + spawnPosition;
                                    float spawnSize2 = 200;
                                    spawnpos += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * spawnSize2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * spawnSize2);
                                }
                                else if (spawnType == 1)
                                {
                                    // Bouncer
                                    Vector2 spawnPosition = new Vector2(mobBody.Position.X, mobBody.Position.Y);
                                    float spawnSize = -320;
                                    spawnpos = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * spawnSize, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * spawnSize) + spawnPosition;
                                    float spawnSize2 = 200;
                                    spawnpos += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * spawnSize2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * spawnSize2);
                                }
                                else if (spawnType == 2)
                                {
                                    // Claw
                                    Vector2 spawnPosition = new Vector2(mobBody.Position.X, mobBody.Position.Y);
                                    float spawnSize = 280;
                                    spawnpos = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * spawnSize, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * spawnSize) + spawnPosition;
                                    float spawnSize2 = 200;
                                    spawnpos += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * spawnSize2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * spawnSize2);
                                }
                                else if (spawnType == 3)
                                {
                                    // Spiker
                                    Vector2 spawnPosition = new Vector2(mobBody.Position.X, mobBody.Position.Y);
                                    float spawnSize = 320;
                                    spawnpos = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * spawnSize, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * spawnSize) + spawnPosition;
                                    float spawnSize2 = 200;
                                    spawnpos += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * spawnSize2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * spawnSize2);
                                }
                                if (spawnType == 0)
                                {
                                    // LoadContent creates the new mob's body, so the collision
                                    // handler and impulse can only be attached after it. For a
                                    // drifter spawned at rotation 0, the offset (-280, -200) gives
                                    // an impulse of (-56000, -40000).
                                    DrifterMob newMob3 = new DrifterMob((int)spawnpos.X, (int)spawnpos.Y);
                                    newMob3.Active = false;
                                    newMob3.LoadContent(Global.content, Global.world);
                                    newMob3.mobBody.OnCollision += Collision.drifter_OnCollision;
                                    // The impulse is scaled from the spawn offset relative to the
                                    // boss centre, so its direction and size do not depend on
                                    // where the boss is in the world.
                                    newMob3.mobBody.ApplyLinearImpulse((spawnpos - mobBody.Position) * 200);
                                    newMob3.seekTarget = target;
                                    // seekTarget and seekTime hand the boss's target to the new
                                    // mob: 200 for drifters and latchers, 400 for bouncers and
                                    // spikers.
                                    newMob3.seekTime = 200;
                                    Global.MobList.Add(newMob3);
                                }
                                else if (spawnType == 1)
                                {
                                    BouncerMob newMob3 = new BouncerMob((int)spawnpos.X, (int)spawnpos.Y);
                                    newMob3.Active = false;
                                    newMob3.LoadContent(Global.content, Global.world);
                                    newMob3.mobBody.OnCollision += Collision.bouncer_OnCollision;
                                    newMob3.mobBody.ApplyLinearImpulse((spawnpos - mobBody.Position) * 200);
                                    newMob3.seekTarget = target;
                                    newMob3.seekTime = 400;
                                    Global.MobList.Add(newMob3);
                                }
                                if (spawnType == 2)
                                {
                                    LatcherMob newMob3 = new LatcherMob((int)spawnpos.X, (int)spawnpos.Y);
                                    newMob3.Active = false;
                                    newMob3.LoadContent(Global.content, Global.world);
                                    newMob3.mobBody.OnCollision += Collision.latcher_OnCollision;
                                    newMob3.mobBody.ApplyLinearImpulse((spawnpos - mobBody.Position) * 200);
                                    newMob3.seekTarget = target;
                                    newMob3.seekTime = 200;
                                    Global.MobList.Add(newMob3);
                                }
                                if (spawnType == 3)
                                {
                                    SpikerMob newMob3 = new SpikerMob((int)spawnpos.X, (int)spawnpos.Y);
                                    newMob3.Active = false;
                                    newMob3.LoadContent(Global.content, Global.world);
                                    newMob3.mobBody.OnCollision += Collision.spiker_OnCollision;
                                    newMob3.mobBody.ApplyLinearImpulse((spawnpos - mobBody.Position) * 200);
                                    newMob3.seekTarget = target;
                                    newMob3.seekTime = 400;
                                    Global.MobList.Add(newMob3);
                                }
                            }
                        }
                    }

                    // Move towards
                    int speedy = -30;
                    // Each component is truncated to an int, so they are whole numbers of
                    // magnitude at most 30. Assigning LinearVelocity every frame replaces whatever
                    // motion the physics step gave the hull.
                    Vector2 tempVel = new Vector2((int)(Math.Sin(angle2) * speedy), (int)(Math.Cos(angle2) * speedy));
                    mobBody.LinearVelocity = tempVel;

                    // Don't crash into bots
                    double valXBot = 0;
                    valXBot = target.Position.X - mobBody.Position.X;
                    double valYBot = 0;
                    valYBot = target.Position.Y - mobBody.Position.Y;
                    double ratio2Bot = valXBot / valYBot;
                    double angle2Bot = Math.Atan2(valXBot, valYBot);
                    // A tenth of the hull-to-target vector. Multiplied by 100 below, the impulse
                    // is ten times that vector, so a target 400 away yields an impulse of 4000.
                    Vector2 tempVel2 = new Vector2((float)valXBot, (float)valYBot) / 10;
                    float distX = fist1.Position.X - mobBody.Position.X;
                    float distY = fist1.Position.Y - mobBody.Position.Y;
                    double dist = Math.Sqrt(distX * distX + distY * distY);
                    // Only fists within 500 of the hull centre are affected. Half their velocity
                    // is cancelled, then they are pushed toward the target.
                    if (dist < 500)
                    {
                        fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2);
                        fist1.ApplyLinearImpulse(tempVel2 * 100);
                    }
                    distX = fist2.Position.X - mobBody.Position.X;
                    distY = fist2.Position.Y - mobBody.Position.Y;
                    dist = Math.Sqrt(distX * distX + distY * distY);
                    if (dist < 500)
                    {
                        fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2);
                        fist2.ApplyLinearImpulse(tempVel2 * 100);
                    }
                    distX = fist3.Position.X - mobBody.Position.X;
                    distY = fist3.Position.Y - mobBody.Position.Y;
                    dist = Math.Sqrt(distX * distX + distY * distY);
                    if (dist < 500)
                    {
                        fist3.ApplyLinearImpulse(-fist3.LinearVelocity / 2);
                        fist3.ApplyLinearImpulse(tempVel2 * 100);
                    }
                    distX = fist4.Position.X - mobBody.Position.X;
                    distY = fist4.Position.Y - mobBody.Position.Y;
                    dist = Math.Sqrt(distX * distX + distY * distY);
                    if (dist < 500)
                    {
                        fist4.ApplyLinearImpulse(-fist4.LinearVelocity / 2);
                        fist4.ApplyLinearImpulse(tempVel2 * 100);
                    }

                    TurnTowards(target.Position, false);
                }

                // Whip freeze
                if (punchCooldown < 20)
                {
                    fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2);
                    fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2);
                    fist3.ApplyLinearImpulse(-fist3.LinearVelocity / 2);
                    fist4.ApplyLinearImpulse(-fist4.LinearVelocity / 2);
                }

                // With no bot found the hull stops, since nothing else in this class sets its
                // velocity when there is no target.
                if (target == null) mobBody.LinearVelocity = Vector2.Zero;
            }

            // If dead remove the tentacle bodies
            if (TENT1_HEALTH <= 0 && !tent1Dead)
            {
                tent1Dead = true;
                for (int i = 0; i < bodies.Count; i++)
                {
                    Explosion exA = new Explosion(bodies[i].Position, 20);
                    Global.world.RemoveBody(bodies[i]);
                }
                Explosion exB = new Explosion(fist1.Position, 20);
                Global.world.RemoveBody(fist1);
            }
            if (TENT2_HEALTH <= 0 && !tent2Dead)
            {
                tent2Dead = true;
                for (int i = 0; i < bodies2.Count; i++)
                {
                    Explosion exA = new Explosion(bodies2[i].Position, 20);
                    Global.world.RemoveBody(bodies2[i]);
                }
                Explosion exB = new Explosion(fist2.Position, 20);
                Global.world.RemoveBody(fist2);
            }
            if (TENT3_HEALTH <= 0 && !tent3Dead)
            {
                tent3Dead = true;
                for (int i = 0; i < bodies3.Count; i++)
                {
                    Explosion exA = new Explosion(bodies3[i].Position, 20);
                    Global.world.RemoveBody(bodies3[i]);
                }
                Explosion exB = new Explosion(fist3.Position, 20);
                Global.world.RemoveBody(fist3);
            }
            if (TENT4_HEALTH <= 0 && !tent4Dead)
            {
                tent4Dead = true;
                for (int i = 0; i < bodies4.Count; i++)
                {
                    Explosion exA = new Explosion(bodies4[i].Position, 20);
                    Global.world.RemoveBody(bodies4[i]);
                }
                Explosion exB = new Explosion(fist4.Position, 20);
                Global.world.RemoveBody(fist4);
            }

            // Ray boys
            hitBody = null;
            hitFrac = 0;

            Vector2 position = mobBody.Position;
            float size = 184;
            position = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * size, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size) + position;
            float size2 = -180;
            position += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size2);
            size2 = -600;
            Vector2 position2 = position + new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size2);

            // The statics were cleared just above, so this cast's result is read on its own.
            Global.world.RayCast(_BeamCallback, position, position2);

            // A hit on a body other than the hull sets the beam length and deals 1 damage to it
            // per frame. A hitFrac of 0.25 gives a length of 150, and the cast truncates fractions
            // of a unit.
            if (hitBody != null && hitBody != mobBody)
            {
                // Switching from no hit to a hit clears the last position, so Draw's next trigger
                // gets Vector2.Zero rather than a point from the previous state.
                if (raydist1 == 0) ray1Last = Vector2.Zero;
                raydist1 = (int)(600 * hitFrac);
                Damage.DamageBody(hitBody, 1, BotOwner.Mob);
            }
            else
            {
                // The same reset happens when a hitting beam loses its hit.
                if (raydist1 != 0) ray1Last = Vector2.Zero;
                raydist1 = 0;
            }

            // The statics are cleared before each of the four casts, since the callback only
            // writes them when the ray crosses a fixture.
            hitBody = null;
            hitFrac = 0;

            position = mobBody.Position;
            size = -190;
            position = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * size, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size) + position;
            size2 = -180;
            position += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size2);
            size2 = -600;
            position2 = position + new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size2);

            Global.world.RayCast(_BeamCallback, position, position2);

            if (hitBody != null && hitBody != mobBody)
            {
                if (raydist2 == 0) ray2Last = Vector2.Zero;
                raydist2 = (int)(600 * hitFrac);
                Damage.DamageBody(hitBody, 1, BotOwner.Mob);
            }
            else
            {
                if (raydist2 != 0) ray2Last = Vector2.Zero;
                raydist2 = 0;
            }

            hitBody = null;
            hitFrac = 0;

            position = mobBody.Position;
            size = -150;
            position = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * size, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size) + position;
            size2 = -210;
            position += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size2);
            size2 = -600;
            position2 = position + new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size2);

            // Beams 3 and 4 start 30 units further along local Y than beams 1 and 2, closer to the
            // hull's centre line.
            Global.world.RayCast(_BeamCallback, position, position2);

            if (hitBody != null && hitBody != mobBody)
            {
                if (raydist3 == 0) ray3Last = Vector2.Zero;
                raydist3 = (int)(600 * hitFrac);
                Damage.DamageBody(hitBody, 1, BotOwner.Mob);
            }
            else
            {
                if (raydist3 != 0) ray3Last = Vector2.Zero;
                raydist3 = 0;
            }

            hitBody = null;
            hitFrac = 0;

            position = mobBody.Position;
            size = 134;
            position = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * size, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size) + position;
            size2 = -210;
            position += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size2);
            size2 = -600;
            position2 = position + new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size2, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size2);

            Global.world.RayCast(_BeamCallback, position, position2);

            if (hitBody != null && hitBody != mobBody)
            {
                if (raydist4 == 0) ray4Last = Vector2.Zero;
                raydist4 = (int)(600 * hitFrac);
                Damage.DamageBody(hitBody, 1, BotOwner.Mob);
            }
            else
            {
                if (raydist4 != 0) ray4Last = Vector2.Zero;
                raydist4 = 0;
            }

            // Elapsed seconds for this frame, which every effect advances by.
            float delta = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            mobeffect1.Update(delta);
            mobeffect2.Update(delta);
            mobeffect3.Update(delta);
            mobeffect4.Update(delta);
            mobeffect5.Update(delta);
            mobeffect6.Update(delta);
            mobeffect7.Update(delta);
            mobeffect8.Update(delta);
            attack.Update(delta);
            rayBeam.Update(delta);
            rayBeam2.Update(delta);
            rayBeam3.Update(delta);
            rayBeam4.Update(delta);

            // base.Update runs after the hull's velocity and the fist impulses have been set for
            // this frame.
            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);

            // Screen-space rectangle at Position plus the camera offset.
            tentRectangle.X = (int)(Position.X) + cameraPositionX;
            tentRectangle.Y = (int)(Position.Y) + cameraPositionY;
        }

        /// <summary>
        /// Only records the fist and starts the 200-frame countdown. The fist is driven later,
        /// frame by frame, by the tracking branch of Update.
        /// </summary>
        public void Punch(Body b, Body fist)
        {
            punchingFist = fist;
            punchCooldown = 200;
        }

        /// <summary>
        /// Builds the physics in order: hull, segment chains, fists, joints, then the star. Chains
        /// and fists are placed by adding offsets to the hull's position without rotating them,
        /// which matches a newly created body at rotation 0.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w)
        {
            tex = theContentManager.Load<Texture2D>(MOB_ASSETNAME);

            // The outline is concave, with a notch at (0, 120) between the points (80, 220) and
            // (-90, 220). It is split into convex pieces before becoming one compound body.
            Vertices polygon = new Vertices();
            polygon.Add(new Vector2(-330, -20));
            polygon.Add(new Vector2(-320, -180));
            polygon.Add(new Vector2(-240, -200));
            polygon.Add(new Vector2(0, -160));
            polygon.Add(new Vector2(240, -200));
            polygon.Add(new Vector2(320, -180));
            polygon.Add(new Vector2(330, -20));
            polygon.Add(new Vector2(80, 220));
            polygon.Add(new Vector2(0, 120));
            polygon.Add(new Vector2(-90, 220));
            List<Vertices> triangles = BayazitDecomposer.ConvexPartition(polygon);
            Vector2 centroid = polygon.GetCentroid();
            mobBody = BodyFactory.CreateCompoundPolygon(Global.world, triangles, 1f, new Vector2(Position.X, Position.Y));
            mobBody.BodyType = BodyType.Dynamic;
            mobBody.Restitution = 0.2f;
            mobBody.LinearDamping = 0.5f;
            mobBody.AngularDamping = 0.5f;
            mobBody.Friction = 0.5f;
            // Setting Mass after creation overrides the mass a density of 1 would give the hull.
            mobBody.Mass = 1000f;
            // Cat5 is the category of every body the boss is made of. The beam callback treats
            // Cat5 as blocking but never as a hit.
            mobBody.CollisionCategories = Category.Cat5;
            mobBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;

            // Four straight vertical paths, each 400 long, hanging down from the hull's current
            // world position at x offsets of -240, 240, -100 and 100.
            Path path = new Path();
            path.Add(new Vector2(-240 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path.Add(new Vector2(-240 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path.Closed = false;
            Path path2 = new Path();
            path2.Add(new Vector2(240 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path2.Add(new Vector2(240 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path2.Closed = false;
            Path path3 = new Path();
            path3.Add(new Vector2(-100 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path3.Add(new Vector2(-100 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path3.Closed = false;
            Path path4 = new Path();
            path4.Add(new Vector2(100 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path4.Add(new Vector2(100 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path4.Closed = false;

            List<Shape> shape = new List<Shape>(1);
            // A single capsule shape, height 20 and end radius 8, reused for every segment.
            shape.Add(new PolygonShape(PolygonTools.CreateCapsule(20, 8, 3), 1));

            // 30 copies per path, so each list gets 30 bodies. Every list therefore has the same
            // count, which the loop below and DrawTentacles depend on.
            bodies = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path, shape, BodyType.Dynamic, 30, 1);
            bodies2 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path2, shape, BodyType.Dynamic, 30, 1);
            bodies3 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path3, shape, BodyType.Dynamic, 30, 1);
            bodies4 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path4, shape, BodyType.Dynamic, 30, 1);

            // Fists are built after mobBody because CreateBodyFromTex places them relative to it.
            // They start 220 below the hull at x offsets of plus or minus 365 and 325.
            fist1 = CreateBodyFromTex(fisttex, -365, 220);
            fist2 = CreateBodyFromTex(fisttex, 365, 220);
            fist3 = CreateBodyFromTex(fisttex, -325, 220);
            fist4 = CreateBodyFromTex(fisttex, 325, 220);
            // Every segment joins Cat5 and ignores both the hull and its own fist, so a chain does
            // not collide with the body it hangs from or the fist welded to its end.
            for (int i = 0; i < bodies.Count; i++)
            {
                bodies[i].CollisionCategories = Category.Cat5;
                bodies[i].CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
                bodies2[i].CollisionCategories = Category.Cat5;
                bodies2[i].CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11; bodies3[i].CollisionCategories = Category.Cat5;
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
            fist1.OnCollision += Collision.whip_OnCollision;
            fist2.OnCollision += Collision.whip_OnCollision;
            fist3.OnCollision += Collision.whip_OnCollision;
            fist4.OnCollision += Collision.whip_OnCollision;

            // The first segment of each chain is pinned to the hull at local (-290, 0), (290, 0),
            // (-260, 0) and (260, 0), with the anchor on the segment at its origin.
            RevoluteJoint aJoint = new RevoluteJoint(mobBody, bodies[0], new Vector2(-290, 0), Vector2.Zero);
            Global.world.AddJoint(aJoint);
            RevoluteJoint aJoint2 = new RevoluteJoint(mobBody, bodies2[0], new Vector2(290, 0), Vector2.Zero);
            Global.world.AddJoint(aJoint2);
            RevoluteJoint aJoint3 = new RevoluteJoint(mobBody, bodies3[0], new Vector2(-260, 0), Vector2.Zero);
            Global.world.AddJoint(aJoint3);
            RevoluteJoint aJoint4 = new RevoluteJoint(mobBody, bodies4[0], new Vector2(260, 0), Vector2.Zero);
            Global.world.AddJoint(aJoint4);
            
            // Rotations are set before welding. A weld joint keeps the relative angle its two
            // bodies have when it is created, so each fist holds this half turn relative to its
            // last segment.
            fist1.Rotation = MathHelper.Pi;
            fist2.Rotation = MathHelper.Pi;
            fist3.Rotation = MathHelper.Pi;
            fist4.Rotation = MathHelper.Pi;
            // The fist's centre is welded to a point 30 units along the last segment's local -Y.
            WeldJoint js = new WeldJoint(fist1, bodies[bodies.Count - 1], Vector2.Zero, new Vector2(0, -30));
            Global.world.AddJoint(js);
            WeldJoint js2 = new WeldJoint(fist2, bodies2[bodies2.Count - 1], Vector2.Zero, new Vector2(0, -30));
            Global.world.AddJoint(js2);
            WeldJoint js3 = new WeldJoint(fist3, bodies3[bodies3.Count - 1], Vector2.Zero, new Vector2(0, -30));
            Global.world.AddJoint(js3);
            WeldJoint js4 = new WeldJoint(fist4, bodies4[bodies4.Count - 1], Vector2.Zero, new Vector2(0, -30));
            Global.world.AddJoint(js4);

            // Links each pair of neighbouring segments, anchor (0, 10) on one to (0, -10) on the
            // next. false leaves the chain open at its end, and true lets linked segments still
            // collide with each other.
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies, new Vector2(0, 10), new Vector2(0, -10), false, true);
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies2, new Vector2(0, 10), new Vector2(0, -10), false, true);
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies3, new Vector2(0, 10), new Vector2(0, -10), false, true);
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies4, new Vector2(0, 10), new Vector2(0, -10), false, true);

            // attach star
            Star newMob = new Star((int)Position.X, (int)Position.Y, 180, StarType.BlackHole, StarColour.Blue);
            // The star is created at the hull's position, registered in Global.StarList with a
            // right-click handler, and welded to the hull at local (-8, 170), so it moves with the
            // boss. Setting CollideConnected to false stops the two welded bodies from colliding.
            newMob.LoadContent(Global.content);
            newMob.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
            Global.StarList.Add(newMob);
            WeldJoint jsn = new WeldJoint(newMob.circleBody, mobBody, Vector2.Zero, new Vector2(-8, 170));
            jsn.CollideConnected = false;
            Global.world.AddJoint(jsn);
        }

        /// <summary>
        /// Builds a dynamic Cat5 body from the opaque outline of a texture, placed at the hull
        /// position plus (x, y). mobBody must therefore already exist when it is called.
        /// </summary>
        public Body CreateBodyFromTex(Texture2D t, int x, int y)
        {
            // Create hull points
            uint[] data = new uint[t.Width * t.Height];
            // GetData copies every pixel into the array. CreatePolygon then traces the outline
            // using the width to split rows, with hole detection turned on.
            t.GetData(data);
            Vertices verts = PolygonTools.CreatePolygon(data, t.Width, true);
            Vector2 dimensions = verts.GetCollisionBox().UpperBound - verts.GetCollisionBox().LowerBound;
            // Both axes use the same factor, texture height over outline height, so the scaled
            // outline is exactly as tall as the texture and keeps its proportions. An outline 27
            // high on a 54-high texture is doubled.
            Vector2 centroid2 = new Vector2(t.Height / dimensions.Y, t.Height / dimensions.Y);
            verts.Scale(ref centroid2);
            // The box is measured again after scaling, then the outline is shifted back by half
            // its width and half its height before decomposition.
            dimensions = verts.GetCollisionBox().UpperBound - verts.GetCollisionBox().LowerBound;
            verts.Translate(new Vector2(-(dimensions.X / 2), -(dimensions.Y / 2)));
            List<Vertices> triangles = BayazitDecomposer.ConvexPartition(verts);

            // create gravity/existence body
            Vector2 centroid = verts.GetCentroid();
            Body polyBody = BodyFactory.CreateCompoundPolygon(Global.world, triangles, 1f, new Vector2(x + mobBody.Position.X, y + mobBody.Position.Y));
            polyBody.BodyType = BodyType.Dynamic;
            polyBody.Restitution = 0.2f;
            polyBody.LinearDamping = 0.5f;
            polyBody.AngularDamping = 0.5f;
            polyBody.Friction = 0.5f;
            // Each fist weighs 200, a fifth of the hull's 1000.
            polyBody.Mass = 200f;
            polyBody.CollisionCategories = Category.Cat5;
            polyBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;

            return polyBody;
        }

        /// <summary>
        /// Triggers eight eye effects in four mirrored pairs, then draws the hull sprite, then the
        /// four beams. Each eye sits at the hull centre in screen space, moved along local -X by
        /// sideoffset and along local +Y by offset. At rotation 0 the first eye sits at (-135, 120)
        /// from the centre and its partner at (130, 120).
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {

            float offset = 180 - 60;
            float sideoffset = 135;
            Vector2 spawnOff = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)(Math.Cos(-mobBody.Rotation + Math.PI)) * sideoffset, -(float)(Math.Sin(-mobBody.Rotation + Math.PI)) * sideoffset) + new Vector2((float)(Math.Sin(mobBody.Rotation + Math.PI)) * offset, -(float)(Math.Cos(mobBody.Rotation + Math.PI)) * offset);
            ExtendedParticleEffect.Trigger(mobeffect1, ref spawnOff, 12, mobBody.Rotation, 29, eye1Last);
            // Stored after triggering, so the next frame passes this frame's position back in as
            // the previous one.
            eye1Last = spawnOff;
            sideoffset = -130;
            Vector2 spawnOff2 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)(Math.Cos(-mobBody.Rotation + Math.PI)) * sideoffset, -(float)(Math.Sin(-mobBody.Rotation + Math.PI)) * sideoffset) + new Vector2((float)(Math.Sin(mobBody.Rotation + Math.PI)) * offset, -(float)(Math.Cos(mobBody.Rotation + Math.PI)) * offset);
            ExtendedParticleEffect.Trigger(mobeffect2, ref spawnOff2, 12, mobBody.Rotation, 29, eye2Last);
            eye2Last = spawnOff2;

            // The pairs step outward and upward: at rotation 0 they sit at (-150, 100) and (150,
            // 100), then (-180, 70) and (180, 70), then (-210, 40) and (210, 40).
            offset = 180 - 80;
            sideoffset = 150;
            Vector2 spawnOff3 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)(Math.Cos(-mobBody.Rotation + Math.PI)) * sideoffset, -(float)(Math.Sin(-mobBody.Rotation + Math.PI)) * sideoffset) + new Vector2((float)(Math.Sin(mobBody.Rotation + Math.PI)) * offset, -(float)(Math.Cos(mobBody.Rotation + Math.PI)) * offset);
            ExtendedParticleEffect.Trigger(mobeffect3, ref spawnOff3, 20, mobBody.Rotation, 29, eye3Last);
            eye3Last = spawnOff3;

            sideoffset = -150;
            Vector2 spawnOff4 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)(Math.Cos(-mobBody.Rotation + Math.PI)) * sideoffset, -(float)(Math.Sin(-mobBody.Rotation + Math.PI)) * sideoffset) + new Vector2((float)(Math.Sin(mobBody.Rotation + Math.PI)) * offset, -(float)(Math.Cos(mobBody.Rotation + Math.PI)) * offset);
            ExtendedParticleEffect.Trigger(mobeffect4, ref spawnOff4, 20, mobBody.Rotation, 29, eye4Last);
            eye4Last = spawnOff4;

            offset = 180 - 110;
            sideoffset = 180;
            Vector2 spawnOff5 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)(Math.Cos(-mobBody.Rotation + Math.PI)) * sideoffset, -(float)(Math.Sin(-mobBody.Rotation + Math.PI)) * sideoffset) + new Vector2((float)(Math.Sin(mobBody.Rotation + Math.PI)) * offset, -(float)(Math.Cos(mobBody.Rotation + Math.PI)) * offset);
            ExtendedParticleEffect.Trigger(mobeffect5, ref spawnOff5, 30, mobBody.Rotation, 29, eye5Last);
            eye5Last = spawnOff5;

            sideoffset = -180;
            Vector2 spawnOff6 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)(Math.Cos(-mobBody.Rotation + Math.PI)) * sideoffset, -(float)(Math.Sin(-mobBody.Rotation + Math.PI)) * sideoffset) + new Vector2((float)(Math.Sin(mobBody.Rotation + Math.PI)) * offset, -(float)(Math.Cos(mobBody.Rotation + Math.PI)) * offset);
            ExtendedParticleEffect.Trigger(mobeffect6, ref spawnOff6, 30, mobBody.Rotation, 29, eye6Last);
            eye6Last = spawnOff6;

            offset = 180 - 140;
            sideoffset = 210;
            Vector2 spawnOff7 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)(Math.Cos(-mobBody.Rotation + Math.PI)) * sideoffset, -(float)(Math.Sin(-mobBody.Rotation + Math.PI)) * sideoffset) + new Vector2((float)(Math.Sin(mobBody.Rotation + Math.PI)) * offset, -(float)(Math.Cos(mobBody.Rotation + Math.PI)) * offset);
            ExtendedParticleEffect.Trigger(mobeffect7, ref spawnOff7, 40, mobBody.Rotation, 29, eye7Last);
            eye7Last = spawnOff7;

            sideoffset = -210;
            Vector2 spawnOff8 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY) + new Vector2((float)(Math.Cos(-mobBody.Rotation + Math.PI)) * sideoffset, -(float)(Math.Sin(-mobBody.Rotation + Math.PI)) * sideoffset) + new Vector2((float)(Math.Sin(mobBody.Rotation + Math.PI)) * offset, -(float)(Math.Cos(mobBody.Rotation + Math.PI)) * offset);
            ExtendedParticleEffect.Trigger(mobeffect8, ref spawnOff8, 40, mobBody.Rotation, 29, eye8Last);
            eye8Last = spawnOff8;

            // The hull sprite is the 669 by 454 region of tex, rotated with the hull about the
            // centre of Size.
            spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, 669, 454), Color.White, mobBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), SpriteEffects.None, 0);
            
            float size = 0;
            Vector2 position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY);
            size = 184;
            position = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * size, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size) + position;
            // The beam effect is centred halfway along the hit length. The start offset has half
            // of raydist1 added to it, so a raydist1 of 150 moves the centre from 180 to 255 along
            // local +Y. raydist1 is an int, so an odd length is halved downward.
            size = -180 - (raydist1 / 2);
            position += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size);
            ExtendedParticleEffect.Trigger(rayBeam, ref position, raydist1, mobBody.Rotation, 12, ray1Last);
            ray1Last = position;

            // Beams 2 to 4 repeat this with the same start offsets Update casts from.
            position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY);
            size = -190;
            position = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * size, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size) + position;
            size = -180 - (raydist2 / 2);
            position += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size);
            ExtendedParticleEffect.Trigger(rayBeam2, ref position, raydist2, mobBody.Rotation, 12, ray2Last);
            ray2Last = position;

            position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY);
            size = -150;
            position = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * size, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size) + position;
            size = -210 - (raydist3 / 2);
            position += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size);
            ExtendedParticleEffect.Trigger(rayBeam3, ref position, raydist3, mobBody.Rotation, 12, ray3Last);
            ray3Last = position;

            position = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY);
            size = 134;
            position = new Vector2((float)Math.Sin(mobBody.Rotation + (Math.PI / 2)) * size, -(float)(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size) + position;
            size = -210 - (raydist4 / 2);
            position += new Vector2((float)-(Math.Cos(mobBody.Rotation + (Math.PI / 2))) * size, -(float)(Math.Sin(mobBody.Rotation + (Math.PI / 2))) * size);
            ExtendedParticleEffect.Trigger(rayBeam4, ref position, raydist4, mobBody.Rotation, 12, ray4Last);
            ray4Last = position;
        }

        /// <summary>
        /// One loop index serves all four chains, so this relies on the equal lengths set up in
        /// LoadContent. A chain is drawn only while its health is above zero, so it disappears in
        /// the same frame its health runs out, even before Update has removed its bodies.
        /// </summary>
        public override void DrawTentacles(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < bodies.Count; i++)
            {
                // Each segment is drawn as a 22 by 34 sprite with origin (11, 17), its centre, so
                // it turns about the body's position.
                if (TENT1_HEALTH > 0) spriteBatch.Draw(tenttex, new Rectangle((int)bodies[i].Position.X + cameraPositionX, (int)bodies[i].Position.Y + cameraPositionY, 22, 34), new Rectangle(0, 0, 22, 34), Color.White, bodies[i].Rotation, new Vector2(11, 17), SpriteEffects.None, 0);
                if (TENT2_HEALTH > 0) spriteBatch.Draw(tenttex, new Rectangle((int)bodies2[i].Position.X + cameraPositionX, (int)bodies2[i].Position.Y + cameraPositionY, 22, 34), new Rectangle(0, 0, 22, 34), Color.White, bodies2[i].Rotation, new Vector2(11, 17), SpriteEffects.None, 0);
                if (TENT3_HEALTH > 0) spriteBatch.Draw(tenttex, new Rectangle((int)bodies3[i].Position.X + cameraPositionX, (int)bodies3[i].Position.Y + cameraPositionY, 22, 34), new Rectangle(0, 0, 22, 34), Color.White, bodies3[i].Rotation, new Vector2(11, 17), SpriteEffects.None, 0);
                if (TENT4_HEALTH > 0) spriteBatch.Draw(tenttex, new Rectangle((int)bodies4[i].Position.X + cameraPositionX, (int)bodies4[i].Position.Y + cameraPositionY, 22, 34), new Rectangle(0, 0, 22, 34), Color.White, bodies4[i].Rotation, new Vector2(11, 17), SpriteEffects.None, 0);
            }
            // Fists use the 21 by 54 region of fisttex with origin (10, 27), drawn at the fist
            // body's rotation.
            if (TENT1_HEALTH > 0) spriteBatch.Draw(fisttex, new Rectangle((int)fist1.Position.X + cameraPositionX, (int)fist1.Position.Y + cameraPositionY, 21, 54), new Rectangle(0, 0, 21, 54), Color.White, fist1.Rotation, new Vector2(10, 27), SpriteEffects.None, 0);
            if (TENT2_HEALTH > 0) spriteBatch.Draw(fisttex, new Rectangle((int)fist2.Position.X + cameraPositionX, (int)fist2.Position.Y + cameraPositionY, 21, 54), new Rectangle(0, 0, 21, 54), Color.White, fist2.Rotation, new Vector2(10, 27), SpriteEffects.None, 0);
            if (TENT3_HEALTH > 0) spriteBatch.Draw(fisttex, new Rectangle((int)fist3.Position.X + cameraPositionX, (int)fist3.Position.Y + cameraPositionY, 21, 54), new Rectangle(0, 0, 21, 54), Color.White, fist3.Rotation, new Vector2(10, 27), SpriteEffects.None, 0);
            if (TENT4_HEALTH > 0) spriteBatch.Draw(fisttex, new Rectangle((int)fist4.Position.X + cameraPositionX, (int)fist4.Position.Y + cameraPositionY, 21, 54), new Rectangle(0, 0, 21, 54), Color.White, fist4.Rotation, new Vector2(10, 27), SpriteEffects.None, 0); 
        }
    }
}

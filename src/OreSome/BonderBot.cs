/*
 * A bot that can weld itself to another body, pull nearby bodies toward it, charge and release a
 * blast, and drive a wide tractor beam from the frame it is docked to. Update and Draw share a
 * small state machine. While fireBeam is held, each Draw lengthens beamTime. The next Update with
 * fireBeam cleared turns beamTime into a fixed point, boomLoc, and starts a 200-step boomTime
 * countdown. Draw then spends that countdown pulling and damaging bodies around boomLoc. Bond and
 * UnDeploy add and remove a single weld joint and keep isDeployed in step with it, while Tractor
 * reuses static hit lists that it rebuilds on every call.
 */
namespace OreSome
{
    using System;
    using System.Collections.Generic;
    using FarseerPhysics.Collision;
    using FarseerPhysics.Common;
    using FarseerPhysics.Dynamics;
    using FarseerPhysics.Dynamics.Joints;
    using FarseerPhysics.Factories;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using ProjectMercury;

    /// <summary>
    /// BonderBot handles the logic and effects of the bonder bot, calling lower level functions in the Bot class to get its job done.
    /// </summary>
    internal class BonderBot : Bot
    {
        //Vars specific to a bonder bot
        public static int BONDERBOT_SIZE = 20;
        public static string BONDERBOT_ASSETNAME = "Sprites/bonderbot";
        public static float BONDERBOT_AFTERBURNMULTIPLIER = 5;        //  Multiplying the cruising speed by this constant gives you the speed during A.B.
        public static int BONDERBOT_HOPPERSIZE = 100;
        //  Particle effects of the bot
        public ParticleEffect suckEffect;
        /// <summary>
        /// Emitted just ahead of the bot every Update while it is welded (isDeployed).
        /// </summary>
        public ParticleEffect bond;
        /// <summary>
        /// Holds the "Particles/gravmine" effect and is shared by both the growing beam tip and the
        /// blast at boomLoc.
        /// </summary>
        public ParticleEffect bondBeam;

        /// <summary>
        /// These two ints are copied into the base health fields by the constructor, so changing
        /// them after construction has no effect on the base values.
        /// </summary>
        public int BONDERBOT_MAXHEALTH = 50;
        public int BONDERBOT_CURRENTHEALTH = 50;

        /// <summary>
        /// Counts Updates in which the bot's position is exactly unchanged, and any movement resets
        /// it to 100.
        /// </summary>
        private int suckCount = 100;
        private Vector2 lastPosition;
        /// <summary>
        /// Set once the standstill count reaches zero with the research done, and cleared again in
        /// the same Update after the pull is applied.
        /// </summary>
        public bool suck = false;
        /// <summary>
        /// While true, every Draw call adds 3 to beamTime. Clearing it lets the next Update fire
        /// the blast.
        /// </summary>
        public bool fireBeam = false;
        /// <summary>
        /// Beam length in world units, so fireBeam held for 30 Draw calls gives 90 units.
        /// </summary>
        public int beamTime = 0;
        public int boomTime = 0;
        /// <summary>
        /// Blast centre in world coordinates with no camera offset, because the physics query uses
        /// it directly and only the particles add the camera.
        /// </summary>
        private Vector2 boomLoc;
        /// <summary>
        /// 0 holds bodies in place, 1 raises each body's target distance and 2 lowers it. Update
        /// resets it to 0, so any other value only affects a Tractor call made after that reset.
        /// </summary>
        public int tractorMode=0;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BonderBot" /> class.
        /// </summary>
        /// <param name="x">The x location of the bot.</param>
        /// <param name="y">The y location of the bot.</param>
        public BonderBot(int x, int y)
        {
            ORE_PURPLE = true;

            // All base stats are assigned before Setup(x, y) runs, so they are already set when
            // Setup is called.
            BOT_MAXSPEED = 100;
            BOT_MAXHEALTH = BONDERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BONDERBOT_CURRENTHEALTH;
            BOT_ASSETNAME = BONDERBOT_ASSETNAME;
            BOT_SIZE = BONDERBOT_SIZE;
            BOT_SPEED = 900;

            this.Setup(x, y);
        }

        /// <summary>
        /// Loads the content.
        /// </summary>
        /// <param name="theContentManager">The content manager.</param>
        public override void LoadContent(ContentManager theContentManager,World w,int cameraPositionX,int cameraPositionY)
        {
            this.singleTex = Global.content.Load<Texture2D>("Sprites/bonderbotsingle");

            // The sprite name is chosen before base.LoadContent, which is called last, so the base
            // call sees the owner-specific name. Any owner not listed falls back to the plain
            // bonder sprite.
            if (owner == BotOwner.OreQward)
            {
                BOT_ASSETNAME = "Sprites/bonderbotqward";
            }
            else if (owner == BotOwner.OreStruck)
            {
                BOT_ASSETNAME = "Sprites/bonderbotstruck";
            }
            else if (owner == BotOwner.OreFull)
            {
                BOT_ASSETNAME = "Sprites/bonderbotfull";
            }
            else
            {
                BOT_ASSETNAME = "Sprites/bonderbot";
            }
            this.suckEffect = new ParticleEffect();
            // DeepCopy gives this bot its own effect instance instead of the one the
            // ContentManager caches and hands to every caller.
            this.suckEffect = theContentManager.Load<ParticleEffect>("Particles/suck").DeepCopy();
            this.suckEffect.LoadContent(theContentManager);
            this.suckEffect.Initialise();

            this.bond = new ParticleEffect();
            this.bond = theContentManager.Load<ParticleEffect>("Particles/bond").DeepCopy();
            this.bond.LoadContent(theContentManager);
            this.bond.Initialise();

            this.bondBeam = new ParticleEffect();
            this.bondBeam = theContentManager.Load<ParticleEffect>("Particles/gravmine").DeepCopy();
            this.bondBeam.LoadContent(theContentManager);
            this.bondBeam.Initialise();
            // Runs last so that the owner-specific BOT_ASSETNAME set above is already in place.
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Applies Bot control logic on the frame.
        /// </summary>
        /// <param name="theGameTime">Time passed since last call to Update.</param>
        /// <param name="cameraPositionX">New X location of camera.</param>
        /// <param name="cameraPositionY">New Y location of camera.</param>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            // Cleared at the start of each Update, so the tractor mode never carries over from one
            // frame to the next.
            tractorMode = 0;
            float theParticleTime = (float)theGameTime.ElapsedGameTime.TotalSeconds;


            // All three effects advance every frame, which lets particles already emitted keep
            // animating even when nothing new is triggered.
            this.suckEffect.Update(theParticleTime);
            this.bond.Update(theParticleTime);
            this.bondBeam.Update(theParticleTime);

            if (this.isDeployed)
            {
                Vector2 bondPos = new Vector2(this.botBody.Position.X + cameraPositionX, this.botBody.Position.Y + cameraPositionY);
                float distance = 10.0f;
                // The offset (sin(r+π/2), −cos(r+π/2)) equals (cos r, sin r), so at rotation 0 the
                // emission point sits 10 units along +X from the body.
                bondPos = new Vector2((float)Math.Sin(this.botBody.Rotation + (Math.PI / 2)) * distance, -(float)Math.Cos(this.botBody.Rotation + (Math.PI / 2)) * distance) + bondPos;
                // The particles are emitted at rotation + π, pointing back toward the bot.
                ExtendedParticleEffect.Trigger(this.bond, ref bondPos, BOT_SIZE, this.botBody.Rotation + (float)Math.PI, 0, new Vector2(), false, 1);
            }
            // This fires the blast on the first Update after fireBeam is cleared with charge
            // stored. With beamTime 90 at rotation 0, boomLoc lands 90 units along +X from the
            // bot. The code then zeroes beamTime and sets boomTime to 200.
            if (this.beamTime > 0&&!this.fireBeam)
            {
                Vector2 beamFire = new Vector2(this.botBody.Position.X , this.botBody.Position.Y );
                float distance = this.beamTime;
                beamFire = new Vector2((float)Math.Sin(this.botBody.Rotation + (Math.PI / 2)) * distance, -(float)Math.Cos(this.botBody.Rotation + (Math.PI / 2)) * distance) + beamFire;
                boomLoc = beamFire;
                beamTime = 0;
                boomTime = 200;
            }
            // Uses exact vector equality, so any drift at all, however small, counts as moving and
            // resets the counter.
            if (this.botBody.Position == this.lastPosition)
            {
                // The pull arms only when research entry 75 is done and the counter has reached 0.
                // Starting from 100, that takes 100 motionless Updates.
                if (ResearchList.resList[75].isResearched&&suckCount==0)
                {
                    this.suck = true;
                }
                else
                {
                    suckCount -- ;
                }
            }
            else
            {
                suckCount = 100;
            }
            this.lastPosition = this.botBody.Position;
            // While the bot keeps still, suckCount stays at 0, so suck is set again every frame
            // and the pull continues until the bot moves.
            if (ResearchList.resList[75].isResearched&&this.suck)
            {
                // This is a 220 by 220 box centred on the bot. Bodies in its corners can be up to
                // about 155 units away.
                Vector2 vLow = this.botBody.Position + new Vector2(-110, -110);
                Vector2 vHigh = this.botBody.Position + new Vector2(110, 110);

                AABB aabb = new AABB(ref vLow, ref vHigh);
                Global.world.QueryAABB(fixture =>
                {
                    if (fixture.Body != this.botBody)
                    {
                        float vx = fixture.Body.Position.X - this.botBody.Position.X;
                        float vy = fixture.Body.Position.Y - this.botBody.Position.Y;
                        double length = Math.Sqrt(vx * vx + vy * vy);
                        if (length>25)
                        {
                            Vector2 dir = -(fixture.Body.Position - this.botBody.Position); //reverse dir

                            // The offset toward the bot is not normalised. It is scaled by the
                            // truncated int (120 − length) / 4, so a body 60 away gets factor 15
                            // and an impulse of magnitude 900. The factor truncates to 0 between
                            // about 116 and 124 units and turns negative beyond that, which pushes
                            // outward.
                            dir *= (int)((120 - length) / 4);
                            fixture.Body.ApplyLinearImpulse(dir);
                        }
                        else
                        {
                            // Bodies within 25 units get no impulse and lose 10% of their velocity
                            // each frame instead.
                            fixture.Body.LinearVelocity = fixture.Body.LinearVelocity*9/10;
                        }
                    }
                    // Returning true keeps the query going over every overlapping fixture. A body
                    // with several fixtures in the box is therefore pushed once per fixture.
                    return true;
                }, ref aabb);
                // Positions the effect with Global.cameraPosition rather than the camera
                // parameters passed to Update.
                Vector2 dir = this.botBody.Position + Global.cameraPosition;
                ExtendedParticleEffect.Trigger(this.suckEffect, ref dir, 200f, this.botBody.Rotation, 0, new Vector2(), false, 1);
                suck = false;
            }



            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Applies Bot draw logic on the frame.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            

            if (this.fireBeam)
            {
                // The beam grows once per Draw call, not per Update, so its charge rate follows
                // the draw rate.
                beamTime += 3;
                Vector2 beamFire = new Vector2(this.botBody.Position.X + cameraPositionX, this.botBody.Position.Y + cameraPositionY);
                float distance = this.beamTime;
                beamFire = new Vector2((float)Math.Sin(this.botBody.Rotation + (Math.PI / 2)) * distance, -(float)Math.Cos(this.botBody.Rotation + (Math.PI / 2)) * distance) + beamFire;
                ExtendedParticleEffect.Trigger(this.bondBeam, ref beamFire, 2, this.botBody.Rotation, 19, new Vector2(), false, 1);
            }
            // The blast physics run inside Draw, one step per call, for 200 calls.
            if (boomTime > 0)
            {
                boomTime--;
                Vector2 beamFire = new Vector2(boomLoc.X + cameraPositionX, boomLoc.Y + cameraPositionY);
                ExtendedParticleEffect.Trigger(this.bondBeam, ref beamFire, 200, this.botBody.Rotation, 20, new Vector2(), false, 1);

                // This is a 280 by 280 box around boomLoc, and unlike the suck pull it skips no
                // body, including the bot's own.
                Vector2 vLow = boomLoc + new Vector2(-140, -140);
                Vector2 vHigh = boomLoc + new Vector2(140, 140);

                AABB aabb = new AABB(ref vLow, ref vHigh);
                Global.world.QueryAABB(fixture =>
                {
                    float vx = fixture.Body.Position.X - boomLoc.X;
                    float vy = fixture.Body.Position.Y - boomLoc.Y;
                    double length = Math.Sqrt(vx * vx + vy * vy);
                    Vector2 dir = -(fixture.Body.Position - boomLoc); //reverse dir

                    // The offset is again unnormalised. A body 60 from boomLoc gets int(140 / 1.5)
                    // = 93, giving an impulse of magnitude about 5580 toward the centre.
                    dir *= (int)((200 - length) / 1.5);
                    fixture.Body.ApplyLinearImpulse(dir);
                    // Deals 1 damage per overlapping fixture on every Draw call of the countdown,
                    // attributed to this bot's owner.
                    Damage.DamageBody(fixture.Body, 1, owner);
                    
                    return true;
                }, ref aabb);
                
            }

            base.Draw(spriteBatch);
        }

        //Raycast code that will set up the tractor beam
        internal static RayCastCallback _BeamCallback = BeamHitCallback;
        private static List<Body> hitBodies = new List<Body>();
        private static List<float> hitFrac = new List<float>();
        /// <summary>
        /// hitFracPlus holds a per-hit value from the callback, and hitVSource holds the start
        /// point of the ray that first hit each body.
        /// </summary>
        private static List<float> hitFracPlus = new List<float>();
        private static List<Vector2> hitVSource = new List<Vector2>();
        /// <summary>
        /// Set just before each ray cast so the callback can record which ray produced a hit.
        /// </summary>
        private static Vector2 currentVSource;

        //Callback to get each hit 
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {

            // Each body is recorded only once, on the first fixture any of the 41 rays reports for
            // it.
            if (!hitBodies.Contains(hitFixture.Body))
            {


                hitBodies.Add(hitFixture.Body);
                double x = intersectionPoint.X - hitFixture.Body.Position.X;
                double y = intersectionPoint.Y - hitFixture.Body.Position.Y;
                double distance = Math.Sqrt(x * x + y * y);
                double angle = -Math.Atan2(x, y);
                // cos(−atan2(x, y)) equals y / distance, so dot works out to y, the vertical
                // offset of the hit point from the body centre.
                double dot = distance * Math.Cos(angle);
                hitFracPlus.Add((float)dot);
                hitFrac.Add(fraction);
                hitVSource.Add(currentVSource);
            }
            // Returning −1 tells the ray cast to ignore this fixture and continue. Each ray
            // therefore reports every fixture along its length instead of stopping at the nearest
            // one.
            return -1;
        }

        public void Tractor()
        {
            hitBodies = new List<Body>();//clear beams after each iteration
            hitFrac = new List<float>();
            hitFracPlus = new List<float>();
            hitVSource = new List<Vector2>();
            float beamLength = 500;
            Vector2 localPoint = new Vector2(dock.parentFrame.frameBody.Position.X, dock.parentFrame.frameBody.Position.Y);
            //  Source is the center point of the ship
            float distance = 40;
            // The beam source sits 40 units ahead of the docked frame along (sin r, −cos r). At
            // rotation 0 this is the frame position plus (0, −40).
            localPoint = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * distance, -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * distance) + localPoint;

            //cast a fat tractor beam
            for (int i = 0; i <= 40; i++)
            {
                // Over i = 0 to 40, the offsets run from −100 to +100 in steps of 5, giving 41
                // parallel rays across a 200-unit-wide band. Each ray is 500 units long and points
                // forward.
                float rayWidth = -100 + i * 5;
                Vector2 localPoint1 = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * rayWidth, (float)Math.Sin(dock.parentFrame.frameBody.Rotation) * rayWidth) + localPoint;
                float result = beamLength;
                Vector2 localPointB = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * result, -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * result) + localPoint1;
                currentVSource = localPoint1;
                Global.world.RayCast(_BeamCallback, localPoint1, localPointB);
            }
            for (int i = 0; i < hitBodies.Count; i++)
            {
                // The bot's own body is skipped, because the rays start in front of the frame and
                // can pass through it.
                if (hitBodies[i] != this.botBody)
                {
                    double xd = localPoint.X - hitBodies[i].Position.X;
                    double yd = localPoint.Y - hitBodies[i].Position.Y;

                    double distanceToBody = Math.Sqrt(xd * xd + yd * yd);
                    double angleA = Math.Atan2(xd, yd);
                    double angleB = dock.parentFrame.frameBody.Rotation + Math.PI / 2 + (Math.PI / 2 - angleA);
                    double angleC = Math.Cos(angleB);
                    double dist = distanceToBody * angleC;

                    float length = hitFrac[i] * beamLength;
                    // The target distance starts as the body's current straight-line distance from
                    // the source point.
                    length = (float)distanceToBody;
                    // Only the first fixture's category is checked. Cat10 bodies shift by 100,
                    // Cat3 bodies by 50 and anything else by 1.
                    if (tractorMode == 1)
                    {
                        if (hitBodies[i].FixtureList[0].CollisionCategories == Category.Cat10)
                        {
                            length += 100;
                        }
                        else if (hitBodies[i].FixtureList[0].CollisionCategories == Category.Cat3)
                        {
                            length += 50;
                        }
                        else
                        {
                            length += 1;
                        }

                    }
                    else if (tractorMode == 2)
                    {
                        if (hitBodies[i].FixtureList[0].CollisionCategories == Category.Cat10)
                        {
                            length -= 100;
                        }
                        else if (hitBodies[i].FixtureList[0].CollisionCategories == Category.Cat3)
                        {
                            length -= 50;
                        }
                        else
                        {
                            length -= 1;
                        }

                    }
                    // Clamped to 0 through 500 so the target point never falls behind the source
                    // or past the beam's end.
                    if (length > 500)
                    {
                        length = 500;
                    }
                    else if (length < 0)
                    {
                        length = 0;
                    }
                    // The target lies on the beam's centre line. A body 200 away in mode 2 with
                    // Cat3 gets length 150, which at rotation 0 puts the target at source + (0,
                    // −150).
                    Vector2 finalPoint = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * length, -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * length) + localPoint;

                    Vector2 dir = finalPoint - hitBodies[i].Position;

                    double xdf = finalPoint.X - hitBodies[i].Position.X;
                    double ydf = finalPoint.Y - hitBodies[i].Position.Y;

                    double finalDistance = Math.Sqrt(xdf * xdf + ydf * ydf);


                    // In hold mode, a body within 10 units of its target has its velocity halved
                    // each call so it settles instead of oscillating.
                    if (tractorMode == 0)//kill near-stops
                    {
                        if (finalDistance < 10)
                        {
                            hitBodies[i].LinearVelocity = hitBodies[i].LinearVelocity / 2;
                        }
                    }
                    // The offset to the target is unnormalised and scaled by (500 − finalDistance)
                    // / 2.5. At finalDistance 50 the factor is 180, so the impulse magnitude is
                    // 9000.
                    hitBodies[i].ApplyLinearImpulse((dir * (float)((500 - finalDistance) / 2.5)));  
                    finalPoint += Global.cameraPosition;
                    dir += Global.cameraPosition;
                }
            }
            // Three beam streaks are drawn halfway along the beam. The outer two sit 40 units
            // ahead of the frame and 40 units to either side. The middle one sits 30 units ahead.
            Vector2 frameFire = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);//original
             distance = 40 + beamLength / 2;

             frameFire = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * distance, -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * distance) + frameFire;
             float rayXWidth = -40;
            frameFire = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * rayXWidth, (float)Math.Sin(dock.parentFrame.frameBody.Rotation) * rayXWidth) + frameFire;
             // Emitted at rotation + π/2, with beamLength passed as the trigger's size value.
             ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1, ref frameFire, beamLength, dock.parentFrame.frameBody.Rotation + (float)Math.PI / 2, 30, new Vector2(), false, 1);
            frameFire = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);//original
            distance = 30 + beamLength / 2;
            frameFire = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * distance, -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * distance) + frameFire;
            rayXWidth = 0;
            frameFire = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * rayXWidth, (float)Math.Sin(dock.parentFrame.frameBody.Rotation) * rayXWidth) + frameFire;
            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1, ref frameFire, beamLength, dock.parentFrame.frameBody.Rotation + (float)Math.PI / 2, 30, new Vector2(), false, 1);
            frameFire = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);//original
            distance = 40 + beamLength / 2;
            frameFire = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * distance, -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * distance) + frameFire;
            rayXWidth = 40;
            frameFire = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * rayXWidth, (float)Math.Sin(dock.parentFrame.frameBody.Rotation) * rayXWidth) + frameFire;
            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1, ref frameFire, beamLength, dock.parentFrame.frameBody.Rotation + (float)Math.PI / 2, 30, new Vector2(), false, 1);
            
        }

        /// <summary>
        /// Bonds the two bots.
        /// </summary>
        /// <param name="b">The body of the static bot.</param>
        public void Bond(Body b)
        {
            // Bond is ignored while already welded, so a second call cannot stack another joint.
            if (!isDeployed)
            {
                double xd = 0.0;
                xd = botBody.Position.X - b.Position.X;
                double yd = 0.0;
                yd = botBody.Position.Y - b.Position.Y;

                double slope = xd / yd; //(yvar = x - x, xvar = y -y)

                // atan2(xd, yd) measures the bearing from +Y toward +X.
                double radAngle = Math.Atan2(xd, yd);

                double dist = (double)(botBody.Position.X - b.Position.X);
                double dist2 = (double)(botBody.Position.Y - b.Position.Y);
                double distance = Math.Sqrt(dist * dist + dist2 * dist2);

                int bondDist = -10;

                // Truncating to int snaps the anchor to whole units. Directly below b (xd 0, yd
                // 30), radAngle is 0 and this gives (0, −10).
                Vector2 localAnchorA = new Vector2((float)((int)(Math.Sin(radAngle) * bondDist)), (float)((int)(Math.Cos(radAngle) * bondDist)));
                //Did some math on this... the noodle of this robot is at 90 degrees, but rotates as the robot turns.
                //(probably becasue the origin is the top left.

                int x1 = (int)(b.Position.X - botBody.Position.X);
                int y1 = (int)(b.Position.Y - botBody.Position.Y);
                // This combines b's rotation with the bearing. With b at rotation 0 in the same
                // case, localAnchorB becomes (0, −30), and the joint anchor on b becomes (0, −10)
                // − (0, −30) = (0, 20).
                x1 = (int)((-Math.Sin(b.Rotation + radAngle) * distance));
                y1 = (int)((-Math.Cos(b.Rotation + radAngle) * distance));
                Vector2 localAnchorB = new Vector2(x1, y1);//this is now the distance from the 0,0 point of the robot the robot has, with only the robot rotated.

            


                //we need some x and y value to set the orgin of the problem. Making the bond in a raycast, 
                //we were setting that problem in local space, where 0,0 of local space and the body align, which is in the middle of the square that is b.
                //making it set the origin position in local space from the farseer body's world space position, and it works
                
                this.weldJoint = new WeldJoint(this.botBody, b, new Vector2(0, 0), localAnchorA - localAnchorB);
                this.weldJoint.Enabled = true;
                // isDeployed is raised here so Update starts emitting bond particles and UnDeploy
                // knows there is a joint to remove.
                this.isDeployed = true; 
                // CollideConnected is false, so the two welded bodies stop colliding with each
                // other.
                this.weldJoint.CollideConnected = false;
                
                Global.world.AddJoint(this.weldJoint);
            }
        }

        /// <summary>
        /// Undeploys the currently deployed setter.
        /// </summary>
        public void UnDeploy()
        {
            if (this.isDeployed)
            {
                // Only the world's copy of the joint is removed. The weldJoint field keeps the old
                // reference until the next Bond replaces it.
                Global.world.RemoveJoint(this.weldJoint);
                this.isDeployed = false;
            }
        }
    }
}

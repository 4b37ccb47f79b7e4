/*
 * Builds and runs a physics-driven enemy: a concave compound body with two tentacles. Each
 * tentacle is a chain of jointed segments ending in a welded fist. LoadContent builds the bodies
 * and joints, using the fist texture the constructor already loaded. Update then finds the closest
 * qualifying bot each frame, fires four-projectile volleys, punches with the nearer living fist,
 * and steers the body and fists. Punch hands the moving fist and a cooldown back to Update, and a
 * static raycast callback reports line of sight. Draw emits six eye particle streams and pulses
 * the sprite, while DrawTentacles draws segments and fists only while each tentacle's health is
 * positive.
 */
namespace OreSome
{
    using FarseerPhysics.Collision;
    using FarseerPhysics.Collision.Shapes;
    using FarseerPhysics.Common;
    using FarseerPhysics.Common.Decomposition;
    using FarseerPhysics.Common.PolygonManipulation;
    using FarseerPhysics.Dynamics;
    using FarseerPhysics.Dynamics.Joints;
    using FarseerPhysics.Factories;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using ProjectMercury;
    using System;
    using System.Collections.Generic;

    class SamMob : Mob
    {
        /// <summary>
        /// These are static and writable, so a change affects every SamMob built afterwards; the
        /// constructor copies them into the base fields.
        /// </summary>
        public static int SAMMOB_HEALTH = 2000;
        public static int SAMMOB_SIZE = 395;
        public static string SAMMOB_ASSETNAME = "Sprites/sam";
        /// <summary>
        /// Fist bodies welded to the last segment of each tentacle: fist1 ends the bodies chain and
        /// fist2 ends bodies2.
        /// </summary>
        public Body fist1;
        public Body fist2;
        public Texture2D fisttex;
        public Texture2D tenttex;
        public Rectangle tentRectangle;
        /// <summary>
        /// Set by Punch to the fist that is mid-punch and steered by Update during windup. It is
        /// read only while punchCooldown is non-zero, which only Punch makes happen.
        /// </summary>
        private Body punchingFist;

        /// <summary>
        /// Segment chains of the left (x −100) and right (x +100) tentacles, from the one jointed
        /// to the body to the one welded to the fist.
        /// </summary>
        public List<Body> bodies;
        public List<Body> bodies2;

        public bool Active = false;
        private int ActiveCount = 100;
        private int count = 0;
        /// <summary>
        /// Frame counter set to 200 by Punch. Above 110 the fist is steered, below 20 both fists
        /// are damped, and at 0 a new punch may start. It only counts down while a target stays
        /// within 240, otherwise it holds its value.
        /// </summary>
        private int punchCooldown = 0;
        /// <summary>
        /// Frames until the next volley. It is set to 300 after firing and only counts down while a
        /// target is within 800.
        /// </summary>
        private int projCooldown = 0;
        /// <summary>
        /// Latches true once the fist's ray first reaches something other than this body, so
        /// steering continues for the rest of that windup even if later rays are blocked.
        /// </summary>
        private bool lineofSight = false;

        /// <summary>
        /// Set once when a tentacle's health reaches zero, so its teardown runs a single time; a
        /// dead tentacle also counts as infinitely far when a fist is chosen.
        /// </summary>
        private bool tent1Dead = false;
        private bool tent2Dead = false;

        //For calculating last velocity for particle spray
        private Vector2 eye1Last = Vector2.Zero;
        private Vector2 eye2Last = Vector2.Zero;
        private Vector2 eye3Last = Vector2.Zero;
        private Vector2 eye4Last = Vector2.Zero;
        private Vector2 eye5Last = Vector2.Zero;
        private Vector2 eye6Last = Vector2.Zero;

        /// <summary>
        /// Sets the base tuning fields before Setup(x, y), then loads textures and particle
        /// effects. fisttex must be loaded here, because LoadContent builds the fist bodies from
        /// its pixels.
        /// </summary>
        public SamMob(int x, int y)
        {
            TENT1_HEALTH = 100;
            TENT2_HEALTH = 100;
            MOB_ASSETNAME = SAMMOB_ASSETNAME;
            MOB_SIZE = SAMMOB_SIZE;
            MOB_SPEED = 1500;
            MOB_HEALTH = SAMMOB_HEALTH;
            Setup(x, y);

            // 395 by 261 matches the source rectangle Draw takes from the sprite texture.
            backgroundRectangle = new Rectangle(x, y, 395, 261);
            tentRectangle = new Rectangle(x, y, 24, 76);
            fisttex = Global.content.Load<Texture2D>("Sprites/whip");
            tenttex = Global.content.Load<Texture2D>("Sprites/samtentseg");

            vein = new ParticleEffect();
            // ContentManager.Load returns one cached instance per asset name, so each effect is
            // deep-copied to get its own particle state; the six eye effects all come from the
            // same asset this way.
            vein = Global.content.Load<ParticleEffect>("Particles/vein3").DeepCopy();
            vein.LoadContent(Global.content);
            vein.Initialise();

            mobeffect1 = new ParticleEffect();
            mobeffect1 = Global.content.Load<ParticleEffect>("Particles/sameye").DeepCopy();
            mobeffect1.LoadContent(Global.content);
            mobeffect1.Initialise();

            mobeffect2 = new ParticleEffect();
            mobeffect2 = Global.content.Load<ParticleEffect>("Particles/sameye").DeepCopy();
            mobeffect2.LoadContent(Global.content);
            mobeffect2.Initialise();

            mobeffect3 = new ParticleEffect();
            mobeffect3 = Global.content.Load<ParticleEffect>("Particles/sameye").DeepCopy();
            mobeffect3.LoadContent(Global.content);
            mobeffect3.Initialise();

            mobeffect4 = new ParticleEffect();
            mobeffect4 = Global.content.Load<ParticleEffect>("Particles/sameye").DeepCopy();
            mobeffect4.LoadContent(Global.content);
            mobeffect4.Initialise();

            mobeffect5 = new ParticleEffect();
            mobeffect5 = Global.content.Load<ParticleEffect>("Particles/sameye").DeepCopy();
            mobeffect5.LoadContent(Global.content);
            mobeffect5.Initialise();

            mobeffect6 = new ParticleEffect();
            mobeffect6 = Global.content.Load<ParticleEffect>("Particles/sameye").DeepCopy();
            mobeffect6.LoadContent(Global.content);
            mobeffect6.Initialise();

            attack = new ParticleEffect();
            attack = Global.content.Load<ParticleEffect>("Particles/samfist").DeepCopy();
            attack.LoadContent(Global.content);
            attack.Initialise();
        }

        /// <summary>
        /// The callback and its result fields are static, so every SamMob shares them; Update
        /// clears them before each cast.
        /// </summary>
        internal static RayCastCallback _BeamCallback = BeamHitCallback;
        private static Body hitBody = new Body();
        private static float hitFrac = 0;

        //Raycast callback for the line of sight check.
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            // The returned fraction clips the ray, so after the cast the fields hold the closest
            // reported hit. Fixtures outside Cat5 and None record their body. Cat5 (used by this
            // mob's body, fists and later segments) and None (the first segments) set hitBody to
            // null, so a ray blocked by the mob itself counts as no sight.
            if (hitFixture.CollisionCategories != Category.Cat5 && hitFixture.CollisionCategories != Category.None)
            {
                
                hitBody = hitFixture.Body;
                hitFrac = fraction;
                return hitFrac;
            }
            else if (hitFixture.CollisionCategories != Category.Cat6 && hitFixture.CollisionCategories != Category.Cat10)
            {
                //own or non-colliding fixture.. ignore!
                hitBody = null;
                hitFrac = fraction;
                return hitFrac;
            }
            else
            {
                //bullet ignore!
                return -1f;
            }
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // AI only runs while Global.AIon is set; tentacle teardown, particle updates and
            // base.Update run every frame regardless.
            if (Global.AIon)
            {
                //Find closest target, if any.
                Vector2 lowerBound = mobBody.Position + new Vector2(-1500, -1500);
                Vector2 upperBound = mobBody.Position + new Vector2(1500, 1500);
                // The box reaches 1500 each way, but closest starts at 2000, so a bot in a box
                // corner more than 2000 away is never picked; if nothing qualifies, target stays
                // null.
                AABB aabb = new AABB(ref lowerBound, ref upperBound);
                bool found = false;
                double closest = 2000;
                Body target = null;
                w.QueryAABB(
                    fixture =>
                    {
                        //Make sure it isn't us! Also make sure it has proper collision meta.. this prevents checking multiple fixtures.
                        if (fixture.Body != mobBody && fixture.CollisionCategories == Category.Cat1)
                        {
                            if (fixture.CollisionCategories == Category.Cat1)
                            {
                                for (int i = 0; i < Global.BotList.Count; i++)
                                {
                                    // Only a body belonging to a Global.BotList entry whose owner
                                    // is not OreFull qualifies; other Cat1 bodies are passed over.
                                    if (fixture.Body == Global.BotList[i].botBody && Global.BotList[i].owner != BotOwner.OreFull)
                                    {
                                        //Calculate distance.
                                        float x = mobBody.Position.X - fixture.Body.Position.X;
                                        float y = mobBody.Position.Y - fixture.Body.Position.Y;
                                        double dist = Math.Sqrt(x * x + y * y);
                                        //if this distance is shorter than closest, then replace.
                                        if (dist < closest)
                                        {
                                            target = fixture.Body;
                                            closest = dist;
                                        }
                                    }
                                }
                            }
                        }
                        //Continue search.
                        return true;
                    }
               , ref aabb);

                if (target != null)
                {
                    double xx = 0, yy = 0;
                    xx = -target.Position.X + mobBody.Position.X;
                    yy = -target.Position.Y + mobBody.Position.Y;
                    double slope = xx / yy;
                    // Atan2 takes x first, so the angle is measured from +Y, and sin gives the x
                    // part and cos the y part wherever it is used. This angle points from the
                    // target towards the mob.
                    double targetToMobAngle = Math.Atan2(xx, yy);


                    float ddx = mobBody.Position.X - target.Position.X;
                    float ddy = mobBody.Position.Y - target.Position.Y;
                    double targetDist = Math.Sqrt(ddx * ddx + ddy * ddy);

                    // Volleys need the target within 800. The cooldown is checked before any
                    // firing, so a fresh mob fires on its first frame in range.
                    if (targetDist < 800)
                    {
                        if (projCooldown == 0)
                        {
                            //Calculate bullet spawn point properly..
                            float distmod = 0.54f;
                            float slidemod = -0.24f;

                            // Offsets are rotated by the body's rotation, with 390 (MOB_SIZE − 5)
                            // used for Y. At rotation 0 this gives X + 213 and Y − 93, since
                            // −(int)(−1 × 395 × 0.54) = 213 and (int)(390 × −0.24) = −93.
                            int projX = -(int)(Math.Cos(mobBody.Rotation - (Math.PI / 2)) * MOB_SIZE * slidemod) - (int)(Math.Sin(mobBody.Rotation - (Math.PI / 2)) * MOB_SIZE * distmod) + (int)mobBody.Position.X;
                            int projY = (int)(-Math.Sin(mobBody.Rotation - (Math.PI / 2)) * (MOB_SIZE - 5) * slidemod) + (int)(Math.Cos(mobBody.Rotation - (Math.PI / 2)) * (MOB_SIZE - 5) * distmod) + (int)mobBody.Position.Y;
                            SamProj temp = new SamProj(projX, projY, cameraPositionX, cameraPositionY);
                            temp.LoadContent(Global.content, Global.world);
                            temp.projBody.Rotation = (float)(mobBody.Rotation - 0d);
                            temp.projBody.OnCollision += Collision.samproj_OnCollision;
                            Global.ProjList.Add(temp);

                            distmod = 0.51f;
                            slidemod = -0.25f;

                            // Using +π/2 in the distance term negates it, so this spawn sits on
                            // the other side. At rotation 0 it lands at X − 201, Y − 97.
                            projX = -(int)(Math.Cos(mobBody.Rotation - (Math.PI / 2)) * MOB_SIZE * slidemod) - (int)(Math.Sin(mobBody.Rotation + (Math.PI / 2)) * MOB_SIZE * distmod) + (int)mobBody.Position.X;
                            projY = (int)(-Math.Sin(mobBody.Rotation - (Math.PI / 2)) * (MOB_SIZE - 5) * slidemod) + (int)(Math.Cos(mobBody.Rotation + (Math.PI / 2)) * (MOB_SIZE - 5) * distmod) + (int)mobBody.Position.Y;
                            SamProj temp2 = new SamProj(projX, projY, cameraPositionX, cameraPositionY);
                            temp2.LoadContent(Global.content, Global.world);
                            // Subtracting π points the second projectile of each pair the opposite
                            // way from the first.
                            temp2.projBody.Rotation = (float)(mobBody.Rotation - Math.PI);
                            temp2.projBody.OnCollision += Collision.samproj_OnCollision;
                            Global.ProjList.Add(temp2);

                            distmod = 0.36f;
                            slidemod = -0.35f;

                            projX = -(int)(Math.Cos(mobBody.Rotation - (Math.PI / 2)) * MOB_SIZE * slidemod) - (int)(Math.Sin(mobBody.Rotation - (Math.PI / 2)) * MOB_SIZE * distmod) + (int)mobBody.Position.X;
                            projY = (int)(-Math.Sin(mobBody.Rotation - (Math.PI / 2)) * (MOB_SIZE - 5) * slidemod) + (int)(Math.Cos(mobBody.Rotation - (Math.PI / 2)) * (MOB_SIZE - 5) * distmod) + (int)mobBody.Position.Y;
                            SamProj temp3 = new SamProj(projX, projY, cameraPositionX, cameraPositionY);
                            temp3.LoadContent(Global.content, Global.world);
                            temp3.projBody.Rotation = (float)(mobBody.Rotation - 0d);
                            temp3.projBody.OnCollision += Collision.samproj_OnCollision;
                            // The inner pair (third and fourth) is given PROJ_SPEED 25; the outer
                            // pair keeps SamProj's own value.
                            temp3.PROJ_SPEED = 25;
                            Global.ProjList.Add(temp3);

                            distmod = 0.33f;
                            slidemod = -0.35f;

                            projX = -(int)(Math.Cos(mobBody.Rotation - (Math.PI / 2)) * MOB_SIZE * slidemod) - (int)(Math.Sin(mobBody.Rotation + (Math.PI / 2)) * MOB_SIZE * distmod) + (int)mobBody.Position.X;
                            projY = (int)(-Math.Sin(mobBody.Rotation - (Math.PI / 2)) * (MOB_SIZE - 5) * slidemod) + (int)(Math.Cos(mobBody.Rotation + (Math.PI / 2)) * (MOB_SIZE - 5) * distmod) + (int)mobBody.Position.Y;
                            SamProj temp4 = new SamProj(projX, projY, cameraPositionX, cameraPositionY);
                            temp4.LoadContent(Global.content, Global.world);
                            temp4.projBody.Rotation = (float)(mobBody.Rotation - Math.PI);
                            temp4.projBody.OnCollision += Collision.samproj_OnCollision;
                            temp4.PROJ_SPEED = 25;
                            Global.ProjList.Add(temp4);


                            // After a volley, 300 frames of being within range must pass before
                            // the next one.
                            projCooldown = 300;
                        }
                        else
                        {
                            projCooldown--;
                        }
                    }

                    //punching code
                    if (targetDist < 240)
                    {
                        // A new punch starts only at cooldown 0 and resets the line-of-sight
                        // latch, so each punch has to earn sight again.
                        if (punchCooldown == 0)
                        {
                            lineofSight = false;

                            //select closer tentacle.
                            float x = fist1.Position.X - target.Position.X;
                            float y = fist1.Position.Y - target.Position.Y;
                            // A dead tentacle's distance is double.MaxValue. If both are dead, the
                            // distances tie and neither branch punches, so the cooldown stays 0
                            // and this repeats harmlessly each frame.
                            double tent1dist = tent1Dead ? double.MaxValue : Math.Sqrt(x * x + y * y);
                            float x2 = fist2.Position.X - target.Position.X;
                            float y2 = fist2.Position.Y - target.Position.Y;
                            double tent2dist = tent2Dead ? double.MaxValue : Math.Sqrt(x2 * x2 + y2 * y2);

                            //punch with closer tentacle and set up LOS check
                            if (tent1dist < tent2dist)
                            {
                                Punch(target, fist1);
                            }
                            else if (tent2dist < tent1dist)
                            {
                                Punch(target, fist2);
                            }
                        }
                        else
                        {
                            //decrement punch cooldown
                            punchCooldown--;
                            //move fist towards the target while it's still in windup
                            if (punchCooldown > 110)
                            {
                                // After Punch sets 200, the frames at 199 down to 111 (89 in all)
                                // steer the fist towards the target's current position; below that
                                // it coasts on its own.
                                double xxx = 0, yyy = 0;
                                xxx = target.Position.X - punchingFist.Position.X;
                                yyy = target.Position.Y - punchingFist.Position.Y;
                                double slope2 = xxx / yyy;
                                double punchAngle = Math.Atan2(xxx, yyy);


                                // Each axis is clamped to ±100 so a far target doesn't get a huge
                                // impulse; a target 300 right and 50 below becomes (100, 50).
                                if (xxx > 100)
                                {
                                    xxx = 100;
                                }
                                if (xxx < -100)
                                {
                                    xxx = -100;
                                }
                                if (yyy > 100)
                                {
                                    yyy = 100;
                                }
                                if (yyy < -100)
                                {
                                    yyy = -100;
                                }
                                //linecasting
                                hitBody = null;
                                // Reset before the cast so an earlier result, possibly left by
                                // another SamMob through the static fields, cannot grant sight.
                                hitFrac = 0f;
                                Vector2 rays = target.Position;
                                Vector2 raye = punchingFist.Position;
                                // The cast is skipped when fist and target coincide, leaving
                                // hitBody null.
                                if (raye != rays)
                                {
                                    Global.world.RayCast(_BeamCallback, raye, rays);
                                }
                                if (lineofSight || (hitBody != null && hitBody != mobBody))
                                {
                                    // Only a fist whose tentacle is still alive is steered; a
                                    // removed fist keeps the latch from changing.
                                    if ((fist1 == punchingFist && !tent1Dead) || (fist2 == punchingFist && !tent2Dead))
                                    {
                                        lineofSight = true;
                                        // The clamped offset times 200 gives at most 20000 per
                                        // axis. For example, (100, 50) becomes an impulse of
                                        // (20000, 10000).
                                        Vector2 f = new Vector2((float)xxx, (float)yyy) * 200;
                                        punchingFist.ApplyLinearImpulse(f);
                                        //set the rotation
                                        punchingFist.Rotation = (float)(-punchAngle);

                                        Vector2 fistPosition = new Vector2(punchingFist.Position.X + cameraPositionX, punchingFist.Position.Y + cameraPositionY);
                                        // The attack effect is triggered at the fist's screen
                                        // position by adding the camera offset, aimed along the
                                        // rotation just set.
                                        ExtendedParticleEffect.Trigger(attack, ref fistPosition, 5f, punchingFist.Rotation, 10, default(Vector2), false, 1f);
                                    }
                                }
                            }
                        }
                    }

                    int multimod2 = -30;
                    if (targetDist > 600)
                    {
                        // targetToMobAngle points from the target to the mob, so multiplying by
                        // −30 gives a velocity of length 30 towards the target. This only happens
                        // while the target is farther than 600.
                        Vector2 tempV = new Vector2((int)(Math.Sin(targetToMobAngle) * multimod2), (int)(Math.Cos(targetToMobAngle) * multimod2));
                        mobBody.LinearVelocity = tempV;
                    }
                    else
                    {
                        // Within 600 the velocity halves each frame, so the mob eases to a stop
                        // near the target.
                        mobBody.LinearVelocity = mobBody.LinearVelocity / 2;
                    }

                    //move fists closer to me
                    double xx2 = 0, yy2 = 0;
                    xx2 = target.Position.X - mobBody.Position.X;
                    yy2 = target.Position.Y - mobBody.Position.Y;
                    double slope3 = xx2 / yy2;
                    double mobToTargetAngle = Math.Atan2(xx2, yy2);
                    // One tenth of the mob-to-target vector: a target 400 right gives (40, 0), and
                    // after ×100 each nearby fist gets an impulse of (4000, 0).
                    Vector2 fistmod = new Vector2((float)xx2, (float)yy2) / 10;
                    float xx13 = fist1.Position.X - mobBody.Position.X;
                    float yy13 = fist1.Position.Y - mobBody.Position.Y;
                    double tentdist = Math.Sqrt(xx13 * xx13 + yy13 * yy13);
                    // Each fist is first stripped of half its velocity and then pushed, but only
                    // while it is within 500 of the body, so a fist already far out isn't driven
                    // farther.
                    if (tentdist < 500)
                    {
                        fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2);
                        fist1.ApplyLinearImpulse(fistmod * 100);
                    }
                    float xx23 = fist2.Position.X - mobBody.Position.X;
                    float yy23 = fist2.Position.Y - mobBody.Position.Y;
                    double tentdist2 = Math.Sqrt(xx23 * xx23 + yy23 * yy23);
                    if (tentdist2 < 500)
                    {
                        fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2);
                        fist2.ApplyLinearImpulse(fistmod * 100);
                    }
                    TurnTowards(target.Position, false, 1f);
                }
                // Near the end of a cooldown, and whenever no punch is running, both fists lose
                // half their velocity each frame so they settle.
                if (punchCooldown < 20)
                {
                    fist1.ApplyLinearImpulse(-fist1.LinearVelocity / 2);
                    fist2.ApplyLinearImpulse(-fist2.LinearVelocity / 2);
                }
                // With no target in range the body stops dead.
                if (target == null)
                {
                    mobBody.LinearVelocity = Vector2.Zero;
                }



            }
            //check for tent destruction
            if (TENT1_HEALTH <= 0 && !tent1Dead)
            {
                // The flag is set first so this runs once. Every segment and the fist are then
                // removed from Global.world, with an Explosion at each position; the lists still
                // hold the removed bodies.
                tent1Dead = true;
                for (int i = 0; i < bodies.Count; i++)
                {
                    Explosion temp = new Explosion(bodies[i].Position, 20);
                    Global.world.RemoveBody(bodies[i]);
                }
                Explosion temp2 = new Explosion(fist1.Position, 20);
                Global.world.RemoveBody(fist1);
            }
            if (TENT2_HEALTH <= 0 && !tent2Dead)
            {
                tent2Dead = true;
                for (int i = 0; i < bodies2.Count; i++)
                {
                    Explosion temp = new Explosion(bodies2[i].Position, 20);
                    Global.world.RemoveBody(bodies2[i]);
                }
                Explosion temp2 = new Explosion(fist2.Position, 20);
                Global.world.RemoveBody(fist2);
            }



            //Update all the particle effects woo!
            float delta = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            // Every effect advances by the frame's elapsed seconds, even the ones Draw does not
            // trigger this frame.
            mobeffect1.Update(delta);
            mobeffect2.Update(delta);
            mobeffect3.Update(delta);
            mobeffect4.Update(delta);
            mobeffect5.Update(delta);
            mobeffect6.Update(delta);
            attack.Update(delta);

            // tentRectangle follows Position plus the camera offset after base.Update has run.
            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
            tentRectangle.X = (int)Position.X + cameraPositionX;
            tentRectangle.Y = (int)Position.Y + cameraPositionY;
        }

        /// <summary>
        /// Launches the fist straight at b's current position at 2500 per second. The direction
        /// comes from Atan2(x, y), with sin as x and cos as y. For example, b 300 right and 400
        /// below the fist gives a velocity of (1500, 2000). The method also records punchingFist,
        /// lowers the fist's mass by one, and starts the 200-frame cooldown Update counts down.
        /// </summary>
        public void Punch(Body b, Body fist)
        {
            fist.Mass = fist.Mass - 1;
            punchingFist = fist;
            double xx = 0, yy = 0;
            xx = b.Position.X - fist.Position.X;
            yy = b.Position.Y - fist.Position.Y;
            double slope2 = xx / yy;
            double punchAngle = Math.Atan2(xx, yy);
            int punchSpeed = 2500;
            Vector2 tempV = new Vector2((int)(Math.Sin(punchAngle) * punchSpeed), (int)(Math.Cos(punchAngle) * punchSpeed));
            fist.LinearVelocity = tempV;

            punchCooldown = 200;
        }
        /// <summary>
        /// Must run after the constructor (it needs fisttex) and before Update or Draw, which use
        /// mobBody, the fists and the segment lists.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w)
        {
            #region Vertices Setup
            tex = theContentManager.Load<Texture2D>(MOB_ASSETNAME);

            // The outline is concave, dipping at (0, −70) between the two upper points, so Bayazit
            // splits it into convex pieces that a compound polygon can hold.
            Vertices verts1 = new Vertices();
            verts1.Add(new Vector2(-200f, -60f));
            verts1.Add(new Vector2(-120f, -140f));
            verts1.Add(new Vector2(0f, -70f));
            verts1.Add(new Vector2(130f, -130f));
            verts1.Add(new Vector2(210f, -50f));
            verts1.Add(new Vector2(0f, 130f));
            List<Vertices> decomp1 = BayazitDecomposer.ConvexPartition(verts1);
            Vector2 line = verts1.GetCentroid();

            mobBody = BodyFactory.CreateCompoundPolygon(Global.world, decomp1, 1, new Vector2(Position.X, Position.Y));
            mobBody.BodyType = BodyType.Dynamic;
            mobBody.Restitution = 0.2f;
            mobBody.LinearDamping = 0.5f;
            mobBody.AngularDamping = 0.5f;
            mobBody.Friction = 0.5f;
            // Setting Mass after creation overrides the mass that density 1 gave the pieces.
            mobBody.Mass = 1000;
            mobBody.CollisionCategories = (Category.Cat5);
            mobBody.CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11);
            #endregion
            #region Tentaclebodies and paths

            // Each path runs 400 straight down from a point 100 to the left or right of the body's
            // centre.
            Path path1 = new Path();
            path1.Add(new Vector2(-100 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path1.Add(new Vector2(-100 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path1.Closed = false;
            Path path2 = new Path();
            path2.Add(new Vector2(100 + mobBody.Position.X, 0 + mobBody.Position.Y));
            path2.Add(new Vector2(100 + mobBody.Position.X, 400 + mobBody.Position.Y));
            path2.Closed = false;

            List<Shape> shapes = new List<Shape>(1);
            // One capsule shape is reused for every segment on both paths.
            shapes.Add(new PolygonShape(PolygonTools.CreateCapsule(20f, 8, 3), 1f));
            // Fists are placed 325 to each side and 220 below the body; CreateBodyFromTex reads
            // mobBody.Position, so mobBody must already exist.
            fist1 = CreateBodyFromTex(fisttex, -325, 220);
            fist2 = CreateBodyFromTex(fisttex, 325, 220);

            //Position the bodies from start to end along the path with a given separation distance
            bodies = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path1, shapes, BodyType.Dynamic, 10, 1);
            bodies2 = PathManager.EvenlyDistributeShapesAlongPath(Global.world, path2, shapes, BodyType.Dynamic, 10, 1);

            // bodies2 is indexed with bodies.Count, which relies on both chains having the same
            // length; they are built from equal paths and the same shape.
            for (int i = 0; i < bodies.Count; i++)
            {
                bodies[i].CollisionCategories = Category.None;
                bodies2[i].CollisionCategories = Category.None;
            }

            //Let all but the first 3 segments collide
            for (int i = 3; i < bodies.Count; i++)
            {
                bodies[i].CollisionCategories = Category.Cat5;
                bodies2[i].CollisionCategories = Category.Cat5;
                // Cat5 is left out, so these segments pass through other Cat5 fixtures. They also
                // explicitly ignore the main body and their own fist.
                bodies[i].CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11);
                bodies2[i].CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11);
                bodies[i].IgnoreCollisionWith(mobBody);
                bodies2[i].IgnoreCollisionWith(mobBody);
                bodies[i].IgnoreCollisionWith(fist1);
                bodies2[i].IgnoreCollisionWith(fist2);
            }
            fist1.OnCollision += Collision.whip_OnCollision;
            fist2.OnCollision += Collision.whip_OnCollision;
            // The first segment of each chain is pinned by its centre to a point on the body about
            // 105 left or 103 right of the body's origin.
            RevoluteJoint tentRev = new RevoluteJoint(mobBody, bodies[0], new Vector2(-105f, 24f), Vector2.Zero);
            Global.world.AddJoint(tentRev);
            RevoluteJoint tentRev2 = new RevoluteJoint(mobBody, bodies2[0], new Vector2(103f, 27f), Vector2.Zero);
            Global.world.AddJoint(tentRev2);

            //Set the angle
            fist1.Rotation = (float)Math.PI;
            fist2.Rotation = (float)Math.PI;
            // The fist's rotation is set before welding so the weld keeps that relative angle. The
            // fist's centre is welded to a point 30 up on the last segment.
            WeldJoint weld = new WeldJoint(fist1, bodies[bodies.Count - 1], Vector2.Zero, new Vector2(0, -30f));
            Global.world.AddJoint(weld);
            WeldJoint weld2 = new WeldJoint(fist2, bodies2[bodies2.Count - 1], Vector2.Zero, new Vector2(0, -30f));
            Global.world.AddJoint(weld2);

            //Chain the segments together
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies, new Vector2(0, 10.0f), new Vector2(0, -10.0f), false, true);
            // Consecutive segments are pinned from (0, 10) on one to (0, −10) on the next, the
            // first and last are not joined, and joined segments may collide.
            PathManager.AttachBodiesWithRevoluteJoint(Global.world, bodies2, new Vector2(0, 10.0f), new Vector2(0, -10.0f), false, true);
            #endregion
        }
        /// <summary>
        /// Builds a dynamic compound body shaped like the texture's opaque outline, placed at (x,
        /// y) relative to mobBody.
        /// </summary>
        public Body CreateBodyFromTex(Texture2D t, int x, int y)
        {
            //collect data
            uint[] data = new uint[t.Width * t.Height];
            // Pixels are read as packed uint values, one per texel, in row order.
            t.GetData(data);

            //create vertices
            Vertices verts = PolygonTools.CreatePolygon(data, t.Width, true);

            //resize
            Vector2 scale1 = verts.GetCollisionBox().UpperBound - verts.GetCollisionBox().LowerBound;
            // Scaling is uniform and makes the outline as tall as the texture. For example, an
            // outline 53 tall from a 54-tall texture is scaled by 54/53.
            Vector2 scaleFactor1 = new Vector2(t.Height / scale1.Y);
            verts.Scale(ref scaleFactor1);

            //center
            Vector2 centroid = verts.GetCollisionBox().UpperBound - verts.GetCollisionBox().LowerBound;
            // The shift is half the outline's box size, which centres it on the origin when the
            // box starts at the origin.
            verts.Translate(new Vector2(-(centroid.X / 2), -(centroid.Y / 2)));

            //Do the triangle/decompostion math
            List<Vertices> decomp1 = BayazitDecomposer.ConvexPartition(verts);
            Vector2 line2 = verts.GetCentroid();

            //Build the shape woo!
            Body tempBody = BodyFactory.CreateCompoundPolygon(Global.world, decomp1, 1, new Vector2(x + mobBody.Position.X, y + mobBody.Position.Y));
            tempBody.BodyType = BodyType.Dynamic;
            tempBody.Restitution = 0.2f;
            tempBody.LinearDamping = 0.5f;
            tempBody.AngularDamping = 0.5f;
            tempBody.Friction = 0.5f;
            // Mass 300 overrides the density-derived mass, giving fists about a third of the
            // body's 1000.
            tempBody.Mass = 300;
            tempBody.CollisionCategories = (Category.Cat5);
            tempBody.CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11);

            return tempBody;
        }
        /// <summary>
        /// Positions six eye emitters each frame and draws the body sprite with a pulsing scale.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            #region badlogic
            float shifty = 26;
            float vecmodx = 40;
            // The position is the body centre plus an offset rotated by the body's rotation:
            // (−vecmodx, shifty) in body space. At rotation 0 this eye sits at (−40, 26) from the
            // centre, and the next at (50, 26).
            Vector2 pPOS = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY)
            + new Vector2((float)(Math.Cos(-mobBody.Rotation + (float)(Math.PI)) * vecmodx), (float)-(Math.Sin(-mobBody.Rotation + (float)(Math.PI)) * vecmodx))
            + new Vector2((float)(Math.Sin(mobBody.Rotation + (float)(Math.PI)) * shifty), (float)-(Math.Cos(mobBody.Rotation + (float)(Math.PI)) * shifty));

            // The previous position is passed in and then replaced, so Trigger can use the
            // movement since the last frame for the spray.
            ExtendedParticleEffect.Trigger(mobeffect1, ref pPOS, 11f, mobBody.Rotation, 29, eye1Last, false, 1f); eye1Last = pPOS;

            float shifty2 = -50;
            Vector2 pPOS2 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY)
            + new Vector2((float)(Math.Cos(-mobBody.Rotation + (float)(Math.PI)) * shifty2), (float)-(Math.Sin(-mobBody.Rotation + (float)(Math.PI)) * shifty2))
            + new Vector2((float)(Math.Sin(mobBody.Rotation + (float)(Math.PI)) * shifty), (float)-(Math.Cos(mobBody.Rotation + (float)(Math.PI)) * shifty));

            ExtendedParticleEffect.Trigger(mobeffect2, ref pPOS2, 11f, mobBody.Rotation, 29, eye2Last, false, 1f); eye2Last = pPOS2;

            // The eyes come in left and right pairs. At rotation 0 the remaining pairs sit at
            // (−60, 0) and (70, 0), then (−110, −28) and (120, −28).
            shifty = 0;
            vecmodx = 60;
            Vector2 pPOS3 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY)
            + new Vector2((float)(Math.Cos(-mobBody.Rotation + (float)(Math.PI)) * vecmodx), (float)-(Math.Sin(-mobBody.Rotation + (float)(Math.PI)) * vecmodx))
            + new Vector2((float)(Math.Sin(mobBody.Rotation + (float)(Math.PI)) * shifty), (float)-(Math.Cos(mobBody.Rotation + (float)(Math.PI)) * shifty));

            ExtendedParticleEffect.Trigger(mobeffect3, ref pPOS3, 18f, mobBody.Rotation, 29, eye3Last, false, 1f); eye3Last = pPOS3;

            shifty2 = -70;
            Vector2 pPOS4 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY)
            + new Vector2((float)(Math.Cos(-mobBody.Rotation + (float)(Math.PI)) * shifty2), (float)-(Math.Sin(-mobBody.Rotation + (float)(Math.PI)) * shifty2))
            + new Vector2((float)(Math.Sin(mobBody.Rotation + (float)(Math.PI)) * shifty), (float)-(Math.Cos(mobBody.Rotation + (float)(Math.PI)) * shifty));

            ExtendedParticleEffect.Trigger(mobeffect4, ref pPOS4, 18f, mobBody.Rotation, 29, eye4Last, false, 1f); eye4Last = pPOS4;

            shifty = -28;
            vecmodx = 110;
            Vector2 pPOS5 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY)
            + new Vector2((float)(Math.Cos(-mobBody.Rotation + (float)(Math.PI)) * vecmodx), (float)-(Math.Sin(-mobBody.Rotation + (float)(Math.PI)) * vecmodx))
            + new Vector2((float)(Math.Sin(mobBody.Rotation + (float)(Math.PI)) * shifty), (float)-(Math.Cos(mobBody.Rotation + (float)(Math.PI)) * shifty));

            ExtendedParticleEffect.Trigger(mobeffect5, ref pPOS5, 25f, mobBody.Rotation, 29, eye5Last, false, 1f); eye5Last = pPOS5;

            shifty2 = -120;
            Vector2 pPOS6 = new Vector2(mobBody.Position.X + cameraPositionX, mobBody.Position.Y + cameraPositionY)
            + new Vector2((float)(Math.Cos(-mobBody.Rotation + (float)(Math.PI)) * shifty2), (float)-(Math.Sin(-mobBody.Rotation + (float)(Math.PI)) * shifty2))
            + new Vector2((float)(Math.Sin(mobBody.Rotation + (float)(Math.PI)) * shifty), (float)-(Math.Cos(mobBody.Rotation + (float)(Math.PI)) * shifty));

            ExtendedParticleEffect.Trigger(mobeffect6, ref pPOS6, 25f, mobBody.Rotation, 29, eye6Last, false, 1f); eye6Last = pPOS6;

            // The sprite is drawn at backgroundRectangle's position, rotated about its centre
            // (Size / 2) and scaled by the pulse.
            spriteBatch.Draw(tex, new Vector2(backgroundRectangle.X, backgroundRectangle.Y), new Rectangle(0, 0, 395, 261), Color.White, mobBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), scale, SpriteEffects.None, 0f);

            //pulse the body size
            if (scale < 1.05f && !scaleReverse)
            {
                scale += 0.0007f;
            }
            else
            {
                // The scale moves 0.0007 per Draw call between 0.95 and 1.05, so each direction
                // takes about 143 calls.
                scaleReverse = true;
                scale -= 0.0007f;
            }
            if (scale <= 0.95f)
            {
                scaleReverse = false;
            }
            #endregion
        }

        /// <summary>
        /// The pulse state starts small and growing.
        /// </summary>
        float scale = .95f;
        bool scaleReverse = false;
        /// <summary>
        /// A tentacle is drawn only while its health is positive, so it disappears as soon as its
        /// health reaches zero, even before Update removes its bodies.
        /// </summary>
        public override void DrawTentacles(SpriteBatch spriteBatch)
        {
            // One loop draws both chains, again relying on the two lists being the same length.
            for (int i = 0; i < bodies.Count; i++)
            {
                //draw the tentacles
                if (TENT1_HEALTH > 0)
                {
                    // Each segment is drawn as a 20×28 sprite centred on its body at the segment's
                    // rotation, offset by the camera.
                    spriteBatch.Draw(tenttex, new Rectangle((int)bodies[i].Position.X + cameraPositionX, (int)bodies[i].Position.Y + cameraPositionY, 20, 28), new Rectangle(0, 0, 20, 28), Color.White, bodies[i].Rotation, new Vector2(10, 14), SpriteEffects.None, 0f);
                }
                if (TENT2_HEALTH > 0)
                {
                    spriteBatch.Draw(tenttex, new Rectangle((int)bodies2[i].Position.X + cameraPositionX, (int)bodies2[i].Position.Y + cameraPositionY, 20, 28), new Rectangle(0, 0, 20, 28), Color.White, bodies2[i].Rotation, new Vector2(10, 14), SpriteEffects.None, 0f);
                }
            }
            //draw the fists
            if (TENT1_HEALTH > 0)
            {
                // Fists use a 21×54 sprite whose origin (10, 27) is close to its centre, matching
                // the fist body centred by CreateBodyFromTex.
                spriteBatch.Draw(fisttex, new Rectangle((int)fist1.Position.X + cameraPositionX, (int)fist1.Position.Y + cameraPositionY, 21, 54), new Rectangle(0, 0, 21, 54), Color.White, fist1.Rotation, new Vector2(10, 27), SpriteEffects.None, 0f);
            }
            if (TENT2_HEALTH > 0)
            {
                spriteBatch.Draw(fisttex, new Rectangle((int)fist2.Position.X + cameraPositionX, (int)fist2.Position.Y + cameraPositionY, 21, 54), new Rectangle(0, 0, 21, 54), Color.White, fist2.Rotation, new Vector2(10, 27), SpriteEffects.None, 0f);
            }
        }
    }
}

/*
 * Mob is the base class for physics-driven mobs: their body, their particle effects and their
 * planetoid infection. Setup sizes and centres the mob. LoadContent builds the Farseer body from
 * that size and position, so Setup must come first, and LoadContent must run before Update or Draw
 * touch mobBody. Each frame, Update copies the body position back into Position. While the mob is
 * bound to a planetoid, Update also raises the planetoid's infection, spawns offspring on a timer
 * and finally destroys the planetoid to spawn a larger mob type. PlanetBind does the binding by
 * swapping the body for a jointed triangle. The class reads and writes the shared Global world,
 * mob list, planetoid list and camera position throughout.
 */
using System;
using System.Linq;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using ProjectMercury.Emitters;

namespace OreSome
{
    /// <summary>
    /// Subtype behaviour here is chosen with exact GetType() equality, so a class derived from
    /// DrifterMob or another listed subtype matches none of those branches.
    /// </summary>
    public class Mob : Sprite
    {
        //particles
        public ParticleEffect teleport;
        /// <summary>
        /// Nothing in this class assigns vein; Update drives the vein trail only when a subtype has
        /// set it, and falls back to angry otherwise.
        /// </summary>
        public ParticleEffect vein;
        /// <summary>
        /// Loaded in LoadContent, but Update only triggers it when vein is null.
        /// </summary>
        public ParticleEffect angry;

        //special particles
        public ParticleEffect rayBeam;
        /// <summary>
        /// The ray beam effects are not assigned in this class; UpdateEffect advances whichever of
        /// them are non-null.
        /// </summary>
        public ParticleEffect rayBeam2;
        public ParticleEffect rayBeam3;
        public ParticleEffect rayBeam4;

        /// <summary>
        /// Like the ray beams, these effects are only advanced by UpdateEffect when a subtype has
        /// assigned them.
        /// </summary>
        public ParticleEffect mobeffect1;
        public ParticleEffect mobeffect2;
        public ParticleEffect mobeffect3;
        public ParticleEffect mobeffect4;
        public ParticleEffect mobeffect5;
        public ParticleEffect mobeffect6;
        public ParticleEffect mobeffect7;
        public ParticleEffect mobeffect8;
        public ParticleEffect attack;
        public ParticleEffect beam;

        //Identifications
        public Body mobBody;
        /// <summary>
        /// Drawn while the mob is not deployed, using a MOB_SIZE square taken from the texture's
        /// top-left corner.
        /// </summary>
        public Texture2D tex;
        /// <summary>
        /// Loaded only when MOB_SPAWNERASSETNAME is non-empty; Draw uses it in place of tex once
        /// the mob is deployed.
        /// </summary>
        public Texture2D spawnertex;
        /// <summary>
        /// Holds the camera offsets passed to the most recent Update call.
        /// </summary>
        public int cameraPositionX;
        public int cameraPositionY;
        /// <summary>
        /// Setup leaves this in world coordinates; from the first Update on it holds screen
        /// coordinates (body position plus camera offset).
        /// </summary>
        public Rectangle backgroundRectangle;
        public Rectangle spawnerRectangle;
        /// <summary>
        /// Must be set before LoadContent, which loads the texture by this name;
        /// MOB_SPAWNERASSETNAME left empty skips the spawner texture entirely.
        /// </summary>
        public String MOB_ASSETNAME ="";
        public String MOB_SPAWNERASSETNAME ="";
        /// <summary>
        /// The tentacle health values are not read by this class.
        /// </summary>
        public int TENT1_HEALTH = 1;
        public int TENT2_HEALTH = 1;
        public int TENT3_HEALTH = 1;
        public int TENT4_HEALTH = 1;
        private Texture2D buttonBack;
        public Button clickable;
        /// <summary>
        /// MOB_SIZE must be set before Setup, because Setup, LoadContent's body and the draw source
        /// rectangle are all sized from it.
        /// </summary>
        public int MOB_SPEED = 0;
        public int MOB_SIZE = 0;
        public int MOB_HEALTH = 0;

        //Infection related
        public FarseerPhysics.Dynamics.Joints.Joint planetJoint;
        /// <summary>
        /// Set once by PlanetBind and never cleared here, so a mob binds to at most one planetoid
        /// and then stays in the deployed drawing and on-screen rules.
        /// </summary>
        public bool isDeployed = false;
        FarseerPhysics.Dynamics.Joints.RevoluteJoint deployJoint;
        /// <summary>
        /// The planetoid this mob is bound to; Update clears it when that planetoid leaves
        /// Global.PlanetoidList, and Draw then damages the deployed mob.
        /// </summary>
        public Planetoid infected = null;
        /// <summary>
        /// The vein trigger position and body rotation from the previous frame; Update uses them to
        /// turn existing trail particles with the body.
        /// </summary>
        Vector2 prevVein;
        float prevAngle;

        /// <summary>
        /// Counted down one per Update call only after the planetoid's infection opacity reaches
        /// 1.0.
        /// </summary>
        private int eggCountdown = 10000;
        /// <summary>
        /// Not read by this class.
        /// </summary>
        public int specialCountdown = 400;
        /// <summary>
        /// Update calls between offspring spawns; after 400 decrements it resets, so one spawn
        /// happens every 401 calls.
        /// </summary>
        private int nestCountdown = 400;

        /// <summary>
        /// While seekTime is positive, Update pushes the body toward seekTarget once per call,
        /// using up one unit of seekTime each time.
        /// </summary>
        public Body seekTarget;
        public int seekTime = 0;

        public Mob()
        {
            

        }

        //Places the mob centered on the given position
        public void Setup(int x, int y)
        { 
            // Example: x=100, y=100, MOB_SIZE=40 gives Position (80,80) and a rectangle of
            // (80,80,40,40), so the given point is the rectangle's centre.
            backgroundRectangle = new Rectangle(x, y, MOB_SIZE, MOB_SIZE);
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;
            Position.X = x - Size.Width / 2;
            Position.Y = y - Size.Height / 2;
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;
        }    

        //Triggered when loaded
        public virtual void LoadContent(ContentManager theContentManager, World w)
        {
            // The same transparent texture is passed for all four Button arguments.
            buttonBack = theContentManager.Load<Texture2D>("Sprites/transparent");
            clickable = new Button(buttonBack, buttonBack, buttonBack, buttonBack);

            teleport = new ProjectMercury.ParticleEffect();
            // DeepCopy gives this mob its own effect instance rather than the one ContentManager
            // caches and returns for every Load of that asset.
            teleport = theContentManager.Load<ProjectMercury.ParticleEffect>("Particles/cyanteleport").DeepCopy();
            teleport.LoadContent(theContentManager);
            teleport.Initialise();

            // Built from Size and Position, so Setup must have set both; the density is 1.
            mobBody = FarseerPhysics.Factories.BodyFactory.CreateRectangle(w, Size.Width, Size.Height, 1, Position);
            mobBody.BodyType = BodyType.Dynamic;
            mobBody.Restitution = 0.2f;
            mobBody.LinearDamping = 0.5f;
            mobBody.AngularDamping = 0.8f;
            mobBody.Friction = 0.5f;
            // Mobs sit in Cat5 and collide with Cat1 to Cat11, including other Cat5 mobs.
            mobBody.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat5;
            mobBody.CollidesWith = FarseerPhysics.Dynamics.Category.Cat1 | FarseerPhysics.Dynamics.Category.Cat2 | FarseerPhysics.Dynamics.Category.Cat3 | FarseerPhysics.Dynamics.Category.Cat4 | FarseerPhysics.Dynamics.Category.Cat5 | FarseerPhysics.Dynamics.Category.Cat6 | FarseerPhysics.Dynamics.Category.Cat7 | FarseerPhysics.Dynamics.Category.Cat8 | FarseerPhysics.Dynamics.Category.Cat9 | FarseerPhysics.Dynamics.Category.Cat10 | FarseerPhysics.Dynamics.Category.Cat11;
            tex = theContentManager.Load<Texture2D>(MOB_ASSETNAME);
            if (!MOB_SPAWNERASSETNAME.Equals(""))
            {
                spawnertex = theContentManager.Load<Texture2D>(MOB_SPAWNERASSETNAME);
                // The spawner rectangle takes the texture's own pixel size, not MOB_SIZE.
                spawnerRectangle = new Rectangle((int)Position.X, (int)Position.Y, spawnertex.Width, spawnertex.Height);
            }
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;
            // Particle positions are body position plus Global.cameraPosition; every trigger in
            // this class uses this screen-space convention.
            Vector2 vec = new Vector2(mobBody.Position.X + Global.cameraPosition.X, mobBody.Position.Y + Global.cameraPosition.Y);
            // One burst at spawn, with a radius of half the mob size and the angle opposite the
            // body's facing.
            ExtendedParticleEffect.Trigger(teleport, ref vec, MOB_SIZE / 2, mobBody.Rotation + (float)Math.PI, 37, Vector2.Zero, false, 1);

            angry = new ParticleEffect();
            angry = theContentManager.Load<ProjectMercury.ParticleEffect>("Particles/smallvein").DeepCopy();
            angry.LoadContent(theContentManager);
            angry.Initialise();
        }

        /// <summary>
        /// Binds only when the mob is not yet deployed, is outside the Central and Badlands
        /// regions, and the body matches a type-0 planetoid wider than 300 whose three infection
        /// modifiers sum to less than 3.0.
        /// </summary>
        public void PlanetBind(Body planetoid)
        {
            if (!isDeployed)
            {

                RegionGenerator.RegionType region = MapMenu.GetRegion(mobBody.Position);
                if ((region != RegionGenerator.RegionType.Central)&&(region != RegionGenerator.RegionType.Badlands))
                {
                    for (int i = 0; i < Global.PlanetoidList.Count; i++)
                    {
                        // Each bind adds 0.5 or 1.0 to the sum. For example, modifiers of 1.0, 1.0
                        // and 0.5 sum to 2.5 and still accept one more mob.
                        if (Global.PlanetoidList[i].diameter > 300 && Global.PlanetoidList[i].circleBody.Equals(planetoid) && (int)Global.PlanetoidList[i].type == 0 && Global.PlanetoidList[i].infectedBlueMod + Global.PlanetoidList[i].infectedRedMod + Global.PlanetoidList[i].infectedGreenMod < 3.0f)
                        {
                            // The box body is removed and replaced. OnCollision handlers added to
                            // the old body, as the spawning code in Update does, are not on the
                            // new one.
                            Global.world.RemoveBody(mobBody);

                            // The triangle's tip is at local +X (60,0) and its base is at x=-45,
                            // spanning y from -80 to 80. The ear-clipping partition supplies the
                            // polygon list that CreateCompoundPolygon expects.
                            Vertices localPoints = new Vertices();
                            localPoints.Add(new Vector2(-45, -80));
                            localPoints.Add(new Vector2(60, 0));
                            localPoints.Add(new Vector2(-45, 80));
                            var convexPolygons = FarseerPhysics.Common.Decomposition.EarclipDecomposer.ConvexPartition(localPoints);

                            // Placed at Position, which Update last synced from the old body.
                            mobBody = FarseerPhysics.Factories.BodyFactory.CreateCompoundPolygon(Global.world, convexPolygons, 1, Position);
                            mobBody.BodyType = BodyType.Dynamic;
                            mobBody.Restitution = 0.2f;
                            mobBody.LinearDamping = 0.5f;
                            mobBody.AngularDamping = 0.8f;
                            mobBody.Friction = 0.5f;
                            mobBody.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat5;
                            mobBody.CollidesWith = FarseerPhysics.Dynamics.Category.Cat1 | FarseerPhysics.Dynamics.Category.Cat2 | FarseerPhysics.Dynamics.Category.Cat3 | FarseerPhysics.Dynamics.Category.Cat4 | FarseerPhysics.Dynamics.Category.Cat5 | FarseerPhysics.Dynamics.Category.Cat6 | FarseerPhysics.Dynamics.Category.Cat7 | FarseerPhysics.Dynamics.Category.Cat8 | FarseerPhysics.Dynamics.Category.Cat9 | FarseerPhysics.Dynamics.Category.Cat10 | FarseerPhysics.Dynamics.Category.Cat11;

                            Global.PlanetoidList[i].deInfect = false;

                            // Drifter adds 0.5 to green and blue, Bouncer to red and green,
                            // Latcher 0.5 to blue only, and Spiker to red and blue. Any other type
                            // binds but adds nothing.
                            if (this.GetType() == typeof(DrifterMob))
                            {
                                Global.PlanetoidList[i].infectedGreenMod = Global.PlanetoidList[i].infectedGreenMod + 0.5f;
                                Global.PlanetoidList[i].infectedBlueMod = Global.PlanetoidList[i].infectedBlueMod + 0.5f;
                            }
                            else if (this.GetType() == typeof(BouncerMob))
                            {
                                Global.PlanetoidList[i].infectedRedMod = Global.PlanetoidList[i].infectedRedMod + 0.5f;
                                Global.PlanetoidList[i].infectedGreenMod = Global.PlanetoidList[i].infectedGreenMod + 0.5f;
                            }
                            else if (this.GetType() == typeof(LatcherMob))
                            {
                                Global.PlanetoidList[i].infectedBlueMod = Global.PlanetoidList[i].infectedBlueMod + 0.5f;
                            }
                            else if (this.GetType() == typeof(SpikerMob))
                            {
                                Global.PlanetoidList[i].infectedRedMod = Global.PlanetoidList[i].infectedRedMod + 0.5f;
                                Global.PlanetoidList[i].infectedBlueMod = Global.PlanetoidList[i].infectedBlueMod + 0.5f;
                            } 
                        
                            infected = Global.PlanetoidList[i];

                            // Atan2(dx, dy) measures the angle from the +Y axis, so the anchor
                            // (sin·rad, cos·rad) lies on the planetoid's rim in the mob's
                            // direction. Example: a mob straight below the centre (dx=0, dy=100)
                            // gives angle 0 and, for diameter 400, an anchor of (0,200).
                            double adjacent = 0;
                            adjacent = mobBody.Position.X - planetoid.Position.X;
                            double opposite = 0;
                            opposite = mobBody.Position.Y - planetoid.Position.Y;
                            double tangent = adjacent / opposite;
                            double angle = Math.Atan2(adjacent, opposite);
                            float x = mobBody.Position.X - planetoid.Position.X;
                            float y = mobBody.Position.Y - planetoid.Position.Y;
                            double distance = Math.Sqrt(x * x + y * y);
                            // Integer division: a diameter of 301 gives a radius of 150.
                            int rad = Global.PlanetoidList[i].diameter / 2;
                            Vector2 anchor = new Vector2((int)(Math.Sin(angle) * rad), (int)(Math.Cos(angle) * rad));
                            int tempX = (int)((planetoid.Position.X) - mobBody.Position.X);
                            int tempY = (int)((planetoid.Position.Y) - mobBody.Position.Y);

                            //This will allow the boxes to rotate around each other
                            //Adding distance back is required, or else attached box will move inwards to planetoid by mysterious amount.
                            tempX = (int)(((-Math.Sin(planetoid.Rotation + angle))) * distance);
                            tempY = (int)(((-Math.Cos(planetoid.Rotation + angle))) * distance);

                            Vector2 tempLocalAnchorA = new Vector2(tempX, tempY);

                            // The mob's centre (local zero) is pinned to the rim point on the
                            // planetoid.
                            deployJoint = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(mobBody, planetoid, Vector2.Zero, anchor);
                            deployJoint.Enabled = true;

                            // Equal lower and upper limits lock the relative angle at angle minus
                            // π/2, so the mob cannot swing about the pin.
                            deployJoint.LowerLimit = (float)angle - (float)(Math.PI / 2);
                            deployJoint.UpperLimit = (float)angle - (float)(Math.PI / 2);
                            deployJoint.LimitEnabled = true;
                            isDeployed = true;
                            // With this off, the bound mob and its planetoid do not collide with
                            // each other.
                            deployJoint.CollideConnected = false;
                            Global.world.AddJoint(deployJoint);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Advances every non-null effect by the frame's elapsed seconds.
        /// </summary>
        public void UpdateEffect(GameTime theGameTime)
        {
            float elapsed = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            if (rayBeam != null) { rayBeam.Update(elapsed); }
            if (rayBeam2 != null) { rayBeam2.Update(elapsed); }
            if (rayBeam3 != null) { rayBeam3.Update(elapsed); }
            if (rayBeam4 != null) { rayBeam4.Update(elapsed); }

            if (mobeffect1 != null) { mobeffect1.Update(elapsed); }
            if (mobeffect2 != null) { mobeffect2.Update(elapsed); }
            if (mobeffect3 != null) { mobeffect3.Update(elapsed); }
            if (mobeffect4 != null) { mobeffect4.Update(elapsed); }
            if (mobeffect5 != null) { mobeffect5.Update(elapsed); }
            if (mobeffect6 != null) { mobeffect6.Update(elapsed); }
            if (mobeffect7 != null) { mobeffect7.Update(elapsed); }
            if (mobeffect8 != null) { mobeffect8.Update(elapsed); }
            if (attack != null) { attack.Update(elapsed); }
            if (beam != null) { beam.Update(elapsed); }

            if (teleport != null) { teleport.Update(elapsed); }
            if (vein != null) { vein.Update(elapsed); }
            if (angry != null) { angry.Update(elapsed); }
        }

        //Triggered every frame
        public virtual void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // Position is copied from the physics body each frame, so anything that reads Position
            // sees the body's world coordinates.
            Position.X = mobBody.Position.X;
            Position.Y = mobBody.Position.Y;
            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;
            // Adding the camera offset turns the rectangle into screen coordinates for Draw.
            backgroundRectangle.X = (int)Position.X + cameraPositionX;
            backgroundRectangle.Y = (int)Position.Y + cameraPositionY;
            if (!MOB_SPAWNERASSETNAME.Equals(""))
            {
                spawnerRectangle.X = (int)Position.X + cameraPositionX;
                spawnerRectangle.Y = (int)Position.Y + cameraPositionY;
            }
            
            

            // Size is taken back from the rectangle, whose width and height stay as Setup set
            // them.
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;

            // When the planetoid leaves Global.PlanetoidList, infected is cleared below, which
            // stops all nesting and starts Draw's self-damage.
            if (infected != null && Global.PlanetoidList.Contains(infected))
            {
                if (infected.infectedOpacity < 1.0f)
                {
                    // At 0.0003 per call, opacity climbs from 0 to 1 in about 3334 calls.
                    infected.infectedOpacity = infected.infectedOpacity + 0.0003f;
                }

                if (nestCountdown > 0) { nestCountdown--; }
                else
                {
                    nestCountdown = 400;
                    if (this.GetType() == typeof(DrifterMob))
                    {
                        // (sin(r+π/2), -cos(r+π/2)) simplifies to (cos r, sin r), the body's local
                        // +X direction where the triangle's tip points. (cos(r+π/2), sin(r+π/2))
                        // is (-sin r, cos r), a sideways offset. With r=0 both are (1,0) and
                        // (0,1).
                        Vector2 newPos = new Vector2(mobBody.Position.X + Global.cameraPosition.X, mobBody.Position.Y + Global.cameraPosition.Y);
                        float length = 70;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        ExtendedParticleEffect.Trigger(teleport, ref newPos, MOB_SIZE, mobBody.Rotation + (float)Math.PI, 39, Vector2.Zero, false, 1);

                        newPos = new Vector2(mobBody.Position.X, mobBody.Position.Y);
                        length = 70;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        float distanceFromCenter = 30;
                        newPos = new Vector2((float)Math.Cos(mobBody.Rotation + Math.PI / 2) * distanceFromCenter, (float)Math.Sin(mobBody.Rotation + Math.PI / 2) * distanceFromCenter) + newPos;
                        // Example: mob at (500,500) with r=0. This child is placed at (570,530)
                        // and pushed by (70,30)×700 = (49000,21000). The second child is placed at
                        // (570,440) and pushed by (70,-70)×700.
                        DrifterMob mob = new DrifterMob((int)newPos.X, (int)newPos.Y); ;
                        // Children use world coordinates without the camera offset, start with
                        // Active false, and get the collision handler attached before they join
                        // Global.MobList.
                        mob.Active = false;
                        mob.LoadContent(Global.content, Global.world);
                        mob.mobBody.OnCollision += new FarseerPhysics.Dynamics.OnCollisionEventHandler(Collision.drifter_OnCollision);
                        Global.MobList.Add(mob);
                        length = 70;
                        newPos = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length);
                        distanceFromCenter = 30;
                        newPos = new Vector2((float)Math.Cos(mobBody.Rotation + Math.PI / 2) * distanceFromCenter, (float)Math.Sin(mobBody.Rotation + Math.PI / 2) * distanceFromCenter) + newPos;
                        mob.mobBody.ApplyLinearImpulse(newPos * 700);

                        newPos = new Vector2(mobBody.Position.X, mobBody.Position.Y);
                        length = 70;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        distanceFromCenter = -60;
                        newPos = new Vector2((float)Math.Cos(mobBody.Rotation + Math.PI / 2) * distanceFromCenter, (float)Math.Sin(mobBody.Rotation + Math.PI / 2) * distanceFromCenter) + newPos;
                        DrifterMob mob2 = new DrifterMob((int)newPos.X, (int)newPos.Y);
                        mob2.Active = false;
                        mob2.LoadContent(Global.content, Global.world);
                        mob2.mobBody.OnCollision += new FarseerPhysics.Dynamics.OnCollisionEventHandler(Collision.drifter_OnCollision);
                        Global.MobList.Add(mob2);
                        length = 70;
                        newPos = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length);
                        distanceFromCenter = -70;
                        newPos = new Vector2((float)Math.Cos(mobBody.Rotation + Math.PI / 2) * distanceFromCenter, (float)Math.Sin(mobBody.Rotation + Math.PI / 2) * distanceFromCenter) + newPos;
                        mob2.mobBody.ApplyLinearImpulse(newPos * 700);


                    }
                    else if (this.GetType() == typeof(BouncerMob))
                    {
                        Vector2 newPos = new Vector2(mobBody.Position.X + Global.cameraPosition.X, mobBody.Position.Y + Global.cameraPosition.Y);
                        float length = 70;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        ExtendedParticleEffect.Trigger(teleport, ref newPos, MOB_SIZE, mobBody.Rotation + (float)Math.PI, 38, Vector2.Zero, false, 1);

                        newPos = new Vector2(mobBody.Position.X, mobBody.Position.Y);
                        length = 70;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        // One child 70 ahead of the tip, pushed forward by 70×2500 along the
                        // facing direction.
                        BouncerMob mob = new BouncerMob((int)newPos.X, (int)newPos.Y); ;
                        mob.Active = false;
                        mob.LoadContent(Global.content, Global.world);
                        mob.mobBody.OnCollision += new FarseerPhysics.Dynamics.OnCollisionEventHandler(Collision.bouncer_OnCollision);
                        Global.MobList.Add(mob);
                        newPos = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length);
                        mob.mobBody.ApplyLinearImpulse(newPos * 2500);
                    }
                    else if (this.GetType() == typeof(LatcherMob))
                    {
                        Vector2 newPos = mobBody.Position;
                        float length = 400;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        // A point 400 ahead is passed through RegionGenerator.GetRandomPosition,
                        // and the child appears at the returned point with no impulse.
                        newPos = RegionGenerator.GetRandomPosition((int)newPos.X, (int)newPos.Y, 100, 1.0, 3.0);
                        LatcherMob mob = new LatcherMob((int)newPos.X, (int)newPos.Y); ;
                        mob.Active = false;
                        mob.LoadContent(Global.content, Global.world);
                        mob.mobBody.OnCollision += new FarseerPhysics.Dynamics.OnCollisionEventHandler(Collision.latcher_OnCollision);
                        Global.MobList.Add(mob);
                        newPos = new Vector2(mobBody.Position.X + Global.cameraPosition.X, mobBody.Position.Y + Global.cameraPosition.Y);
                        length = 50;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        // The teleport burst for the Latcher is 50 ahead rather than 70.
                        ExtendedParticleEffect.Trigger(teleport, ref newPos, MOB_SIZE, mobBody.Rotation + (float)Math.PI, 37, Vector2.Zero, false, 1);

                    }
                    else if (this.GetType() == typeof(SpikerMob))
                    {
                        Vector2 newPos = new Vector2(mobBody.Position.X + Global.cameraPosition.X, mobBody.Position.Y + Global.cameraPosition.Y);
                        float length = 70;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        ExtendedParticleEffect.Trigger(teleport, ref newPos, MOB_SIZE, mobBody.Rotation + (float)Math.PI, 40, Vector2.Zero, false, 1);

                        newPos = new Vector2(mobBody.Position.X, mobBody.Position.Y);
                        length = 70;
                        newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length); ;
                        SpikerMob mob = new SpikerMob((int)newPos.X, (int)newPos.Y); ;
                        // The child starts with spikeModeCounter 100 and copies this mob's
                        // rotation before being pushed forward with a multiplier of 1600.
                        mob.spikeModeCounter = 100;
                        mob.Active = false;
                        mob.LoadContent(Global.content, Global.world);
                        mob.mobBody.OnCollision += new FarseerPhysics.Dynamics.OnCollisionEventHandler(Collision.spiker_OnCollision);
                        Global.MobList.Add(mob);
                        newPos = new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI / 2) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI / 2) * length);
                        mob.mobBody.Rotation = this.mobBody.Rotation;
                        mob.mobBody.ApplyLinearImpulse(newPos * 1600);
                    } 
                }
                // Once opacity is full, eggCountdown runs for 10000 calls. It then damages the
                // planetoid body and may spawn a new mob at the planetoid position plus half the
                // diameter.
                if (infected.infectedOpacity >= 1.0f)
                {
                    if (eggCountdown == 0)
                    {
                        int x = (int)infected.circleBody.Position.X + infected.diameter / 2;
                        int y = (int)infected.circleBody.Position.Y + infected.diameter / 2;
                        Damage.DamageBody(infected.circleBody, 10000, BotOwner.World);

                        // A Drifter needs green and blue of at least 1.5 each, for example three
                        // Drifter binds. With 1.0 and 1.0 the planetoid is still damaged but
                        // nothing spawns.
                        if ((this.GetType() == typeof(DrifterMob)) && infected.infectedGreenMod >=1.5f && infected.infectedBlueMod >= 1.5f)
                        {
                            
                            SamMob newSam = new SamMob(x, y);
                            newSam.LoadContent(Global.content, Global.world);
                            Global.MobList.Add(newSam);
                        }
                        else if ((this.GetType() == typeof(BouncerMob)) && infected.infectedGreenMod >= 1.5f && infected.infectedRedMod >= 1.5f)
                        {
                            BobMob newBob = new BobMob(x, y);
                            newBob.LoadContent(Global.content, Global.world);
                            Global.MobList.Add(newBob);
                        }
                        else if ((this.GetType() == typeof(SpikerMob)) && infected.infectedBlueMod >= 1.5f && infected.infectedRedMod >= 1.5f)
                        {
                            StuMob newStu = new StuMob(x, y);
                            newStu.LoadContent(Global.content, Global.world);
                            Global.MobList.Add(newStu);
                        }
                        else if ((this.GetType() == typeof(LatcherMob)) && infected.infectedBlueMod >= 1.5f)
                        {
                            RayMob newRay = new RayMob(x, y);
                            newRay.LoadContent(Global.content, Global.world);
                            Global.MobList.Add(newRay);
                        }
                        
                    }
                    else
                    {
                        eggCountdown--;
                    }
                }
            }
            else
            {
                infected = null;
            }

            // Called every frame; Seek itself does nothing unless seekTime is positive.
            Seek(seekTarget);

            float time = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            if (teleport != null) { teleport.Update(time); }

            if (vein != null)
            {
                // The numeric trigger argument is chosen by exact subtype and defaults to 71.
                int red = 71;
                if (this.GetType() == typeof(RayMob))
                {
                    red = 73;
                }
                else if (this.GetType() == typeof(SamMob))
                {
                    red = 74;
                }
                else if (this.GetType() == typeof(StuMob))
                {
                    red = 72;
                }
                else if (this.GetType() == typeof(MawMob))
                {
                    red = 75;
                }

                // (sin(r+π), -cos(r+π)) is (-sin r, cos r), the body's local +Y axis. With r=0 the
                // trail origin sits 40 units at (0,40) from the centre.
                Vector2 newPos = mobBody.Position + Global.cameraPosition;
                float length = 40;
                newPos += new Vector2((float)Math.Sin(mobBody.Rotation + Math.PI) * length, -(float)Math.Cos(mobBody.Rotation + Math.PI) * length); ;

                // When the body turned since last frame, existing trail particles are rotated
                // about the body centre by the change, so the trail swings with the mob.
                if (!(mobBody.Rotation == prevAngle))
                {
                    foreach (Emitter emitter in vein)
                    {
                        for (int i = 0; i < emitter.Particles.Length; i++)
                        {
                            // Offsets are taken in world space by removing the camera offset from
                            // each particle's screen position.
                            float deltaX = emitter.Particles[i].Position.X - Global.cameraPosition.X - mobBody.Position.X;
                            float deltaY = emitter.Particles[i].Position.Y - Global.cameraPosition.Y - mobBody.Position.Y;
                            double distance = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                            float prevRotation = mobBody.Rotation - prevAngle;

                            // Atan of dx/dy only returns half-circle angles, so the distance is
                            // negated for particles above the centre to put them back on the
                            // correct side.
                            if (emitter.Particles[i].Position.Y - Global.cameraPosition.Y < mobBody.Position.Y)
                            {
                                distance = distance * -1;
                            }

                            double angle = prevRotation;
                            double tangent = deltaX / deltaY;
                            double frac = Math.Atan(tangent);
                            // Example: a particle at offset (0,40) with a 0.1 rad turn has frac 0
                            // and lands at 40·(sin(-0.1), cos(-0.1)) ≈ (-3.99, 39.8) from the
                            // centre.
                            emitter.Particles[i].Position.X = (float)(distance * Math.Sin(frac - angle)) + mobBody.Position.X + Global.cameraPosition.X;
                            emitter.Particles[i].Position.Y = (float)(distance * Math.Cos(frac - angle)) + mobBody.Position.Y + Global.cameraPosition.Y;

                        }
                    }
                }
                // The previous frame's origin is passed alongside the new one.
                ExtendedParticleEffect.Trigger(vein, ref newPos, 80f, mobBody.Rotation, red, prevVein, false, 1); 
                vein.Update(time); 
                // Saved so the next frame can pass it and detect rotation changes.
                prevVein = newPos; 
                prevAngle = mobBody.Rotation;
            }
            else if (angry != null)
            { 
                RegionGenerator.RegionType region = MapMenu.GetRegion(mobBody.Position);
                
                // This adds Uncharted to the exclusions, while PlanetBind only excludes Central
                // and Badlands.
                if ((region != RegionGenerator.RegionType.Central) && (region != RegionGenerator.RegionType.Badlands) && (region != RegionGenerator.RegionType.Uncharted))
                {
                    Vector2 newPos = mobBody.Position + Global.cameraPosition;

                    // The numeric argument defaults to 86 and is set per exact subtype.
                    int red = 86;
                    if (this.GetType() == typeof(BouncerMob))
                    {
                        red = 87;
                    }
                    else if (this.GetType() == typeof(LatcherMob))
                    {
                        red = 88;
                    }
                    else if (this.GetType() == typeof(DrifterMob))
                    {
                        red = 89;
                    }
                    ExtendedParticleEffect.Trigger(angry, ref newPos, 80f, mobBody.Rotation, red, Vector2.Zero, false, 1); 
                    angry.Update(time); 
                }
            }
        }

        /// <summary>
        /// Pushes with an impulse of 15 times the offset to b, so the push grows with distance. An
        /// offset of (10,-20) gives (150,-300). Update passes seekTarget as b.
        /// </summary>
        public virtual void Seek(Body b)
        {
            if (seekTarget != null && seekTime > 0)
            {
                seekTime--;
                double adjacent = 0;
                adjacent = b.Position.X - mobBody.Position.X;
                double opposite = 0;
                opposite = b.Position.Y - mobBody.Position.Y;
                double tangent = adjacent / opposite;
                double angle = Math.Atan2(adjacent, opposite);
                Vector2 newPos = new Vector2((float)adjacent, (float)opposite) * 15;
                mobBody.ApplyLinearImpulse(newPos);

            }
        }
        //Draws the mob
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            
                

                // A deployed mob draws the spawner texture instead of tex.
                if (isDeployed)
                {
                    if (infected == null)
                    {
                        // Applied on every Draw call while the mob is deployed and its planetoid
                        // is gone.
                        Damage.DamageBody(mobBody, 1000, BotOwner.World);
                    }
                    else
                    {
                        double adjacent = 0;
                        adjacent = mobBody.Position.X - infected.circleBody.Position.X;
                        double opposite = 0;
                        opposite = mobBody.Position.Y - infected.circleBody.Position.Y;
                        double tangent = adjacent / opposite;
                        // The rotation turns the sprite's top away from the planetoid. A mob
                        // straight below (dx=0, dy>0) gives Atan2 0 and a rotation of π. A mob
                        // straight above gives π and a rotation of 0.
                        double angle = -Math.Atan2(adjacent, opposite) + Math.PI;


                        // With the origin at the texture centre, spawnerRectangle's X and Y (body
                        // plus camera) mark the sprite's centre.
                        spriteBatch.Draw(spawnertex, spawnerRectangle,
                        new Rectangle(0, 0, spawnertex.Width, spawnertex.Height),
                        Color.White, (float)angle, new Vector2(spawnertex.Width / 2, spawnertex.Height / 2), SpriteEffects.None, 0);

                    }

                }
                else
                {
                    // Rotates about the rectangle's centre using the body's rotation.
                    spriteBatch.Draw(tex, backgroundRectangle,
                    new Rectangle(0, 0, MOB_SIZE, MOB_SIZE),
                    Color.White, mobBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2),
                    SpriteEffects.None, 0);

                }

            

        }
        /// <summary>
        /// Empty here, so a subtype draws tentacles only by overriding it.
        /// </summary>
        public virtual void DrawTentacles(SpriteBatch spriteBatch)
        {
        }

        //Detects if the sprite is on screen or not
        public bool isOnScreen(int cameraPositionX, int cameraPositionY, int gWidth, int gHeight)
        {
            // The margin on each side is five times the mob's size when deployed and one size
            // otherwise. The result is true only when all four bounds hold.
            if (isDeployed)
            {
                if (mobBody.Position.X + cameraPositionX + Size.Width * 5 > -cameraPositionX && mobBody.Position.X + cameraPositionX - Size.Width * 5 < -cameraPositionX + gWidth
                    && mobBody.Position.Y + cameraPositionY + Size.Height * 5 > -cameraPositionY && mobBody.Position.Y + cameraPositionY - Size.Height * 5 < -cameraPositionY + gHeight)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (mobBody.Position.X + cameraPositionX + Size.Width > -cameraPositionX && mobBody.Position.X + cameraPositionX - Size.Width < -cameraPositionX + gWidth
                    && mobBody.Position.Y + cameraPositionY + Size.Height > -cameraPositionY && mobBody.Position.Y + cameraPositionY - Size.Height < -cameraPositionY + gHeight)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Steps the body's rotation by 0.003×speedModifier per call toward vec, or away from it
        /// when flee is set, and zeroes angular velocity so the physics spin does not fight the
        /// step. Returns true only when it stepped in the negative direction.
        /// </summary>
        public bool TurnTowards(Vector2 vec, bool flee, float speedModifier = 1.0f)
        {
            double adjacent = 0;
            adjacent = mobBody.Position.X - vec.X;
            double opposite = 0;
            opposite = mobBody.Position.Y - vec.Y;
            double tangent = adjacent / opposite;
            double angle = Math.Atan2(adjacent, opposite);
            // C#'s % keeps the dividend's sign, so rotations below zero are wrapped below. A
            // rotation of -1.0 becomes about 5.28.
            double rot = mobBody.Rotation % (Math.PI * 2);
            if (flee)
            {
                // Subtracting π makes the back of the mob the side that is turned toward vec.
                rot = (mobBody.Rotation - Math.PI) % (Math.PI * 2);
            }
            if (rot < 0)
            {
                rot = (Math.PI * 2) + rot;
            }
            if (angle < 0)
            {
                angle = (Math.PI * 2) + angle;
            }
            // Mirroring the normalised Atan2 angle makes it run the same way as body rotation, so
            // the two can be compared directly.
            angle = (Math.PI * 2) - angle;
            bool reverse = false;
            // When the gap exceeds π the shorter way is the other direction. Example: rot 0.1 and
            // angle 6.2 set reverse, so the step is +0.003 and the call returns false.
            if (angle > rot)
            {
                if (angle - rot > Math.PI)
                {
                    reverse = true;
                }
            }
            else
            {
                if (rot - angle > Math.PI)
                {
                    reverse = true;
                }
            }

            if ((angle > rot && !reverse) || (angle < rot && reverse))
            {
                mobBody.AngularVelocity = 0;
                mobBody.Rotation = mobBody.Rotation + -(0.003f * speedModifier);
                return true;
            }
            else
            {
                mobBody.AngularVelocity = 0;
                mobBody.Rotation = mobBody.Rotation + (0.003f * speedModifier);
            }
            return false;



        }
    }
}

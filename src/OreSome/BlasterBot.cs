/*
 * Runs a green-ore combat bot. Each Update it scans a square around itself for hostile bodies and
 * turns toward the last one found. It then casts a ray along its facing and either draws a
 * continuous beam or, when the cooldown allows and the ray strikes the chosen target, fires a
 * short shot. FindTarget has to run before AttemptFire, since a short shot only lands when the
 * ray's nearest hit is targetBody. Both rays report through BeamHitCallback into the static
 * hitBody and hitFrac, which are reset before each cast and read right after it. Bombard is a
 * separate timed routine that cycles through frame-mounted beam lanes, rocket launches and a
 * pause, using three counters.
 */
using System;
using System.Linq;


#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
#endregion

namespace OreSome
{
    /// <summary>
    /// Static fields are shared by every BlasterBot; the instance fields hold each bot's own
    /// cooldown, health, effects and bombard state.
    /// </summary>
    class BlasterBot : Bot
    {
        public static int BLASTERBOT_SIZE = 20;
        /// <summary>
        /// Update calls left before the next short shot. AttemptFire fires only at 0 and then sets
        /// it to BLASTERBOT_MAXCOOLDOWN, and Update lowers it by one per call, so short shots come
        /// at most once every 50 updates.
        /// </summary>
        public int BLASTERBOT_CURRENTCOOLDOWN = 0;
        /// <summary>
        /// These values are copied into the base health fields by the constructor, so changing them
        /// later does not reach those fields.
        /// </summary>
        public int BLASTERBOT_MAXHEALTH =  50;
        public int BLASTERBOT_CURRENTHEALTH = 50;
        

        /// <summary>
        /// Length of the firing ray in world units. Target search uses a fixed box of 400 each way
        /// instead, so a bot detects out to 400 along each axis but its ray reaches 800.
        /// </summary>
        public static int BLASTERBOT_RANGE = 800;
        public static string BLASTERBOT_ASSETNAME = "Sprites/blasterbot";
        public static int BLASTERBOT_HOPPERSIZE = 100;
        /// <summary>
        /// Value the cooldown is reset to after each short shot.
        /// </summary>
        public static int BLASTERBOT_MAXCOOLDOWN = 50;

        /// <summary>
        /// Each bot's own copy of the continuous-beam and short-shot effects. They are filled in
        /// LoadContent and advanced in Update.
        /// </summary>
        public ProjectMercury.ParticleEffect greenLaser;
        public ProjectMercury.ParticleEffect greenLaserSmall;
        /// <summary>
        /// When set, AttemptFire draws the continuous beam every call and deals 2 damage each time,
        /// with no cooldown.
        /// </summary>
        public bool fireBeam = false;
        /// <summary>
        /// Result of the last completed scan. It is false when the deployment and dock condition
        /// fails, and left unchanged when FindTarget returns early for a selected or
        /// non-current-player bot.
        /// </summary>
        public bool detectEnemy = false;

        /// <summary>
        /// Body picked by the last successful scan. An unforced short shot fires only when the
        /// ray's nearest hit is this body.
        /// </summary>
        private Body targetBody;

        /// <summary>
        /// Bombard mode: beam lanes when true, rockets when false.
        /// </summary>
        private bool bombardBeamMode = true;
        /// <summary>
        /// Calls left until the next bombard shot in the current mode.
        /// </summary>
        private int bombardCooldown = 0;
        /// <summary>
        /// Calls left in the current bombard mode before it switches.
        /// </summary>
        private int bombardModeCooldown = 0;
        /// <summary>
        /// Pause counter: -1 means bombard is active, a positive value counts the pause down, and 0
        /// restarts beam mode.
        /// </summary>
        private int waitCooldown = -1;
 

        public BlasterBot(int x, int y)
        {
            BOT_MAXSPEED = 80;
            ORE_GREEN = true;
            BOT_MAXHEALTH = BLASTERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BLASTERBOT_CURRENTHEALTH;
            BOT_ASSETNAME = BLASTERBOT_ASSETNAME;
            BOT_SIZE = BLASTERBOT_SIZE;
            BOT_SPEED = 200;
            // BOT_RANGE is 400 here, while the firing ray uses BLASTERBOT_RANGE, which is 800.
            BOT_RANGE = 400;

            
            Setup(x, y);
        }

        /// <summary>
        /// Picks the sprite by owner, with any other owner falling back to the plain blasterbot
        /// sprite. It then loads both laser effects before calling the base.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            singleTex = Global.content.Load<Texture2D>("Sprites/blasterbotsingle");

            if (owner == BotOwner.OreQward){
                BOT_ASSETNAME = "Sprites/blasterbotqward";
            } else if (owner == BotOwner.OreStruck) {
                BOT_ASSETNAME = "Sprites/blasterbotstruck";
            } else if (owner == BotOwner.OreFull)
            {
                BOT_ASSETNAME = "Sprites/blasterbotfull";
            }
            else
            {
                BOT_ASSETNAME = "Sprites/blasterbot";
            }



            greenLaser = new ProjectMercury.ParticleEffect();
            // ContentManager.Load returns one cached instance per asset name, so DeepCopy gives
            // this bot an effect it can trigger and update without moving other bots' lasers.
            greenLaser = theContentManager.Load<ProjectMercury.ParticleEffect>("Particles/greenlaser").DeepCopy();
            greenLaser.LoadContent(theContentManager);
            greenLaser.Initialise();

            greenLaserSmall = new ProjectMercury.ParticleEffect();
            greenLaserSmall = theContentManager.Load<ProjectMercury.ParticleEffect>("Particles/greenlasersmall").DeepCopy();
            greenLaserSmall.LoadContent(theContentManager);
            greenLaserSmall.Initialise();

            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Keeps the smallest fraction reported, treating hitFrac 0 as no hit yet. Returning
        /// fraction clips the ray at that point, so later reports can only be nearer. Example: hits
        /// at 0.6 then 0.3 leave hitFrac at 0.3 with that fixture's body.
        /// </summary>
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            if (fraction < hitFrac || hitFrac == 0)
            {
                hitBody = hitFixture.Body;
                hitFrac = fraction;


            }
            return fraction;
        }

        /// <summary>
        /// One delegate shared by every cast in this class, so the static results below belong to
        /// whichever cast ran last.
        /// </summary>
        internal static RayCastCallback _BeamCallback = new RayCastCallback(BeamHitCallback);


        /// <summary>
        /// Fraction along the last ray at its nearest hit, or 0 when nothing was hit.
        /// </summary>
        private static float hitFrac = 0;
        private static Body hitBody = null;

        /// <summary>
        /// Skipped while the bot is selected, and for bots not owned by the current player unless
        /// force is true. The scan runs when the bot is deployed, or when it is docked and either
        /// no control point exists or the bot's channel differs from the control point's while the
        /// dock is connected to it.
        /// </summary>
        public void FindTarget(bool force)
        {
            if (!isSelected)
            {

                if (owner == Global.currentPlayer || force)
                {


                    bool found = false;
                    if (isDeployed || (dock != null && !(Global.controlPoint != null && (Channel == Global.controlPoint.currentChannel || !dock.GetConnectedHardpointsNonControl().Contains(Global.controlPoint)))))
                    {
                        // The box spans 400 each way from the bot, an 800 by 800 square in world
                        // units.
                        Vector2 lowerLeft = new Vector2(botBody.Position.X - 400, botBody.Position.Y - 400);
                        Vector2 upperRight = new Vector2(botBody.Position.X + 400, botBody.Position.Y + 400);
                        FarseerPhysics.Collision.AABB aabb = new FarseerPhysics.Collision.AABB(ref lowerLeft, ref upperRight);
                        Global.world.QueryAABB((fixture) =>
                        {
                            // Cat5 fixtures count as targets outright. Cat1 fixtures count only
                            // when they belong to a listed bot with a different owner.
                            if (fixture.Body != this.botBody && (fixture.CollisionCategories == Category.Cat5 || fixture.CollisionCategories == Category.Cat1))
                            {
                                bool add = false;
                                if (fixture.CollisionCategories == Category.Cat1)
                                {
                                    for (int j = 0; j < Global.BotList.Count; j++)
                                    {
                                        if (Global.BotList[j].owner != owner)
                                        {
                                            if (Global.BotList[j].botBody == fixture.Body)
                                            {
                                                add = true;
                                            }
                                        }
                                    }
                                }
                                
                                if (fixture.CollisionCategories == Category.Cat5 || add)
                                {
                                    // Each match overwrites the target and turns the bot again, so
                                    // the last fixture the query visits wins.
                                    this.targetBody = fixture.Body;
                                    this.TurnTowards(fixture.Body.Position, false);
                                    found = true;
                                }
                            }
                            // Returning true keeps the query going through every fixture in the
                            // box.
                            return true;
                        }, ref aabb);

                    }

                    detectEnemy = found;
                }
            }

          
        }

        /// <summary>
        /// Casts one ray along the bot's facing, then either draws the continuous beam or fires a
        /// short shot. force bypasses the owner check, the detection check and the target match,
        /// but not fireBeam taking precedence, the selection check or the cooldown.
        /// </summary>
        public void AttemptFire(bool force)
        {

            if (owner == Global.currentPlayer || force)
            {
                if (fireBeam || detectEnemy || force)
                {

                    // sin(r + π/2) equals cos r and -cos(r + π/2) equals sin r, so the end point
                    // lies BLASTERBOT_RANGE along (cos r, sin r). At r = 0 it is 800 units along
                    // +X.
                    Vector2 p2 = new Vector2(botBody.Position.X + (float)Math.Sin(botBody.Rotation + (Math.PI / 2.0)) * BLASTERBOT_RANGE, botBody.Position.Y - (float)Math.Cos(botBody.Rotation + (Math.PI / 2.0)) * BLASTERBOT_RANGE);
                    // Reset before the cast so the callback's rule that 0 means no hit starts
                    // fresh.
                    hitBody = null;
                    hitFrac = 0;
                    Global.world.RayCast(_BeamCallback, botBody.Position, p2);
                    float l;
                    Vector2 pl;
                    float plfloat;

                    if (fireBeam)
                    {
                        

                        // Beam length reaches the hit plus 5; for example, hitFrac 0.25 gives 800
                        // * 0.25 + 5 = 205. With no hit the full 800 is used.
                        l = BLASTERBOT_RANGE * hitFrac + 5;
                        if (hitFrac == 0)
                        {
                            l = BLASTERBOT_RANGE;
                        }

                        
                        // Starts from the bot's screen position, then steps half the length along
                        // the facing so the effect is centred on the beam. For l = 205 the centre
                        // lies 102.5 units out.
                        pl = new Vector2(botBody.Position.X + cameraPositionX,
                       botBody.Position.Y + cameraPositionY);
                        plfloat = l / 2;
                        pl = new Vector2((float)Math.Sin(botBody.Rotation + (Math.PI / 2.0)) * plfloat,
                          -(float)Math.Cos(botBody.Rotation + (Math.PI / 2.0)) * plfloat) + pl;

                        ExtendedParticleEffect.Trigger(greenLaser, ref pl, l, botBody.Rotation, 0);
                        // Dealt on every call while fireBeam holds, to whatever this cast hit
                        // nearest.
                        Damage.DamageBody(hitBody, 2, owner);
                        
                    }
                    else if (force  || ((detectEnemy) && (hitBody != null)))
                    {
                        if (!isSelected)
                        {
                            // A short shot needs the cooldown at 0 and, unless forced, the nearest
                            // hit to be the body FindTarget picked. A bot whose line is blocked by
                            // something else therefore holds fire.
                            if (BLASTERBOT_CURRENTCOOLDOWN == 0 && (force || targetBody == hitBody))
                            {
                                // Length and centre are worked out as for the beam, but without
                                // the fallback to full range when nothing was hit.
                                l = BLASTERBOT_RANGE * hitFrac + 5;
                                BLASTERBOT_CURRENTCOOLDOWN = BLASTERBOT_MAXCOOLDOWN;
                                pl = new Vector2(botBody.Position.X + cameraPositionX,
                               botBody.Position.Y + cameraPositionY);
                                plfloat = l / 2;
                                pl = new Vector2((float)Math.Sin(botBody.Rotation + (Math.PI / 2.0)) * plfloat,
                                  -(float)Math.Cos(botBody.Rotation + (Math.PI / 2.0)) * plfloat) + pl;

                                ExtendedParticleEffect.Trigger(greenLaserSmall, ref pl, l, botBody.Rotation, 0);
                                Damage.DamageBody(hitBody, 3, owner);
                            }
                        }
                    }   
                } 
            }
        }
        /// <summary>
        /// FindTarget runs first so the bot is turned and targetBody set before AttemptFire casts
        /// along the new facing. The cooldown then drops by one, and both lasers advance by the
        /// elapsed seconds.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            FindTarget(false);
            AttemptFire(false);

            if (BLASTERBOT_CURRENTCOOLDOWN > 0)
            {
                BLASTERBOT_CURRENTCOOLDOWN--;
            }
            float timestep = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            greenLaser.Update(timestep);
            greenLaserSmall.Update(timestep);

            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Removes the deploy joint only while deployed, so a second call does nothing.
        /// </summary>
        public void UnDeploy(World world)
        {
            if (isDeployed){
                world.RemoveJoint(this.deployJoint);
                isDeployed = false;
            }
        }


        /// <summary>
        /// Requires dock and dock.parentFrame to be set, since every shot is placed relative to the
        /// frame body. Each call is one step of a cycle: beam mode fires every 4th call for about
        /// 200 calls, rocket mode fires every 21st call for about 100 calls, then there is a pause
        /// of about 50 calls. With the starting values, the first call fires one beam and switches
        /// straight to rocket mode, because bombardModeCooldown starts at 0.
        /// </summary>
        public void Bombard()
        {
            if (waitCooldown > 0)
            {
                waitCooldown--;
            }
            else if (waitCooldown == 0)
            {
                waitCooldown--;
                bombardModeCooldown = 200;
                bombardBeamMode = true;
            }
            else
            {
                if (bombardBeamMode)
                {
                    if (bombardCooldown == 0)
                    {
                        float d;
                        d = 1000;
                        Random r = new Random();

                        // Picks one of five lanes; the offset -47 + 23 * z gives -47, -24, -1, 22
                        // or 45 across the frame.
                        int z = r.Next(0, 5);

                        // Far end of the ray: 1000 ahead of the frame along (sin r, -cos r), then
                        // shifted sideways along (cos r, sin r) by the lane offset.
                        Vector2 l1 = new Vector2(dock.parentFrame.frameBody.Position.X,
                                dock.parentFrame.frameBody.Position.Y);
                        float fl1 = d;
                        l1 = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl1,
                          -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl1) + l1;

                        float fl = -47 + 23 * z;

                        l1 = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl,
                          ((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl)) + l1;

                        hitBody = null;
                        hitFrac = 0;

                        // Near end of the ray: the same lane at 60 ahead of the frame.
                        Vector2 l2 = new Vector2(dock.parentFrame.frameBody.Position.X,
                                dock.parentFrame.frameBody.Position.Y);
                        float fl2 = 60;
                        l2 = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl2,
                          -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl2) + l2;

                        fl = -47 + 23 * z;

                        l2 = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl,
                          ((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl)) + l2;

                        // The ray is cast from the near end to the far end, so hitFrac is measured
                        // from the near end.
                        Global.world.RayCast(_BeamCallback, l2, l1);
                        

                        // Beam length is 1000 * hitFrac - 150, or 1000 with no hit, raised to 2 if
                        // negative. hitFrac 0.4 gives 250; hitFrac 0.1 gives -50, which becomes 2.
                        d = 1000 * hitFrac - 150;
                        if (hitFrac == 0)
                        {
                            d = 1000;
                        }
                        if (d < 0)
                        {
                            d = 2;
                        }


                        // Teleport effect at the near end, in screen coordinates.
                        Vector2 plf = l2 + Global.cameraPosition;
                        ExtendedParticleEffect.Trigger(cyanteleport, ref plf, 50, dock.parentFrame.frameBody.Rotation + ((float)Math.PI/2f), 23);

                        // No beam and no damage when the ray's nearest hit is the frame itself.
                        if (hitBody == null || hitBody != dock.parentFrame.frameBody)
                        {
  

                            l1 = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX,
                          dock.parentFrame.frameBody.Position.Y + cameraPositionY);
                            // The beam centre sits 55 + d / 2 ahead, so for d = 250 it is 180 out,
                            // in screen coordinates through cameraPositionX and cameraPositionY.
                            fl1 = 55 + d / 2;
                            l1 = new Vector2((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl1,
                              -(float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl1) + l1;

                            fl = -47 + 23 * z;

                            l1 = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl,
                              ((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl)) + l1;




                            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1, ref l1, d, dock.parentFrame.frameBody.Rotation + ((float)Math.PI / 2f), 22);



                            if (hitBody != null)
                            {
                                // Each beam shot deals 30 damage to the nearest body hit.
                                Damage.DamageBody(hitBody, 30, owner);
                            }     
                        }
                        // The next beam fires after three more calls.
                        bombardCooldown = 3;
                    }
                    else
                    {
                        bombardCooldown--;
                    }
                    // The mode timer runs on every call; at 0 it is reloaded with 100 and rocket
                    // mode takes over.
                    if (bombardModeCooldown == 0)
                    {
                        bombardModeCooldown = 100;
                        bombardBeamMode = false;
                    }
                     else
                    {
                        bombardModeCooldown--;
                    }
                }
                else
                {
                    if (bombardCooldown == 0)
                    {

                        Random r = new Random();

                        // Four rocket lanes, at offsets -35 + 25 * z: -35, -10, 15 and 40.
                        int z = r.Next(0, 4);

                        float fl;

                        float fl2 = -55;
                        fl = -35 + 25 * z;

                        Vector2 l1 = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX,
                          dock.parentFrame.frameBody.Position.Y + cameraPositionY);


                        l1 = new Vector2((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl,
                          ((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl)) + l1;



                        // The spawn point is the frame position plus the offset (fl, -55) rotated
                        // by the frame's rotation, with each term truncated to int. At rotation 0
                        // and z = 0 that is (-35, -55) from the frame centre.
                        RocketProj proj = new RocketProj((int)((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl) - (int)(Math.Sin(dock.parentFrame.frameBody.Rotation) * fl2) + (int)dock.parentFrame.frameBody.Position.X,
                                                        (int)((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl) + (int)(Math.Cos(dock.parentFrame.frameBody.Rotation) * fl2) + (int)dock.parentFrame.frameBody.Position.Y,
                                                        cameraPositionX, cameraPositionY, owner);
                        proj.LoadContent(Global.content, Global.world);
                        proj.projBody.Rotation = (float)(dock.parentFrame.frameBody.Rotation - (Math.PI / 2.0));
                        proj.projBody.OnCollision += new OnCollisionEventHandler(Collision.rocket_OnCollision);
                        Global.ProjList.Add(proj);

                        

                        // The same spawn point again, moved into screen coordinates for the
                        // teleport effect.
                        l1 = new Vector2((int)((float)Math.Cos(dock.parentFrame.frameBody.Rotation) * fl) - (int)(Math.Sin(dock.parentFrame.frameBody.Rotation) * fl2) + (int)dock.parentFrame.frameBody.Position.X + Global.cameraPosition.X,
                                                        (int)((float)Math.Sin(dock.parentFrame.frameBody.Rotation) * fl) + (int)(Math.Cos(dock.parentFrame.frameBody.Rotation) * fl2) + (int)dock.parentFrame.frameBody.Position.Y + Global.cameraPosition.Y);
                        ExtendedParticleEffect.Trigger(dock.parentFrame.cyanteleport, ref l1, 50, dock.parentFrame.frameBody.Rotation + ((float)Math.PI / 2f), 24);




                        // The next rocket fires after 20 more calls.
                        bombardCooldown = 20; }
                        else
                        {
                            bombardCooldown--;
                        }
                    // Once the mode timer is spent, the 50-call pause begins. The timer stays at 0
                    // until the pause ends and beam mode reloads it.
                    if (bombardModeCooldown == 0)
                    {
                        waitCooldown = 50;
                    }
                    else
                    {
                        bombardModeCooldown--;
                    }
                }

            }

        }

        
        
        

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
        


    }
}

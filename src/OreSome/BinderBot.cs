/*
 * Links one bot to other bots and to stars with Farseer distance joints, then draws a particle
 * beam along each link and applies that beam's effect every frame. Bind and BindStar work as
 * toggles: if an enabled, non-mouse joint already joins the two bodies, they remove it and its
 * list entries, and otherwise they create a joint and record the target. Binding a bot to itself
 * cycles the beam mode through ChangeMode. Draw does both the rendering and the per-frame game
 * logic for each mode: pulling (shortening joints, dropping ore, damaging), wall (bouncing
 * bodies), trigger (cutting dock power) and default (relaxing joints). The activated flag is
 * cleared in Update and set in Draw, so a link between two BinderBots is processed only by
 * whichever of the pair draws first in a frame. This depends on Update running for every bot
 * before any Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common.PhysicsLogic;
using FarseerPhysics.Collision;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace OreSome
{
    class BinderBot : Bot
    {
        /// <summary>
        /// Per-bot copy of the "Particles/plus" effect, prepared in LoadContent.
        /// </summary>
        public ParticleEffect oreEffect;
        /// <summary>
        /// Beam effect drawn in default and wall modes; ChangeMode replaces it with a fresh copy
        /// whenever the mode changes.
        /// </summary>
        public ParticleEffect binding;
        public ParticleEffect electrobinding;
        public ParticleEffect sunbinding;
        /// <summary>
        /// Set by ElectroPull and cleared by StopElectroPull, both of which also copy it to
        /// directly bound BinderBots; in Draw it selects the pulling beam only when neither wall
        /// nor trigger mode is on.
        /// </summary>
        public bool isElectroPull=false;
        /// <summary>
        /// boundBots and boundLengths are parallel lists: boundLengths[i] is the rest length
        /// recorded for boundBots[i], and Bind always adds or removes both entries together so the
        /// indexes stay aligned for Draw.
        /// </summary>
        public List<Bot> boundBots = new List<Bot>();
        public List<double> boundLengths = new List<double>();
        /// <summary>
        /// Stars linked by BindStar; Draw only renders a beam to each of them and does not adjust
        /// their joints.
        /// </summary>
        public List<Star> boundStars = new List<Star>();
        public ParticleEffect triggerbinding1;
        public ParticleEffect triggerbinding2;
        public bool IsBound = false;
        public static int BINDERBOT_SIZE = 20;
        public int BINDERBOT_MAXHEALTH = 50;
        public int BINDERBOT_CURRENTHEALTH = 50;
        public static string BINDERBOT_ASSETNAME = "Sprites/binderbot";
        public bool triggerMode = false;
        public bool wallMode = false;
        public static int BINDERBOT_HOPPERSIZE = 100;
        /// <summary>
        /// Static ray-cast callback shared by every BinderBot; together with the static hitBodies
        /// and hitFrac lists it forms one shared buffer, which is why Draw makes new lists before
        /// every ray cast.
        /// </summary>
        internal static RayCastCallback _BeamCallback = BeamHitCallback;
        public static List<Body> hitBodies = new List<Body>();
        public static List<float> hitFrac = new List<float>();
        /// <summary>
        /// Set to 80 whenever something crosses a trigger beam, then decremented once per bound bot
        /// per Draw while positive; docks stay unpowered until it reaches 0.
        /// </summary>
        private int triggerCountdown = 0;
        /// <summary>
        /// Draw-call countdown between ore drops during an electro-pull, shared across all of this
        /// bot's links.
        /// </summary>
        private int genCounter = 0;
        /// <summary>
        /// Action code read by Claw; Update resets it to 0 each frame, so a non-zero mode has to be
        /// set again every frame to keep acting.
        /// </summary>
        public int clawMode;
        /// <summary>
        /// Idle countdown used by Claw to release hardpoints 6 and then 4 after the claw stops
        /// receiving commands.
        /// </summary>
        private int unClawCooldown = 0;
        /// <summary>
        /// Cleared by Update and set at the start of Draw, so a bound BinderBot that has already
        /// drawn this frame is skipped by its partner.
        /// </summary>
        public bool activated = false;

        /// <summary>
        /// Assigns the base Bot fields (ore colour, health, sprite, size, speed) before Setup(x, y)
        /// runs, so they are already in place when Setup uses the position.
        /// </summary>
        public BinderBot(int x, int y)
        {
            ORE_BLUE = true;
            BOT_MAXHEALTH = BINDERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BINDERBOT_CURRENTHEALTH;
            BOT_ASSETNAME = BINDERBOT_ASSETNAME;
            BOT_SIZE = BINDERBOT_SIZE;
            BOT_SPEED = 1200;
            Setup(x, y);
        }

        /// <summary>
        /// Picks the sprite variant from the owner before calling base.LoadContent last, so the
        /// base load sees the chosen BOT_ASSETNAME.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            this.singleTex = Global.content.Load<Texture2D>("Sprites/binderbotsingle");
            if (this.owner == BotOwner.OreQward)
            {
                this.BOT_ASSETNAME = "Sprites/binderbotqward";
            }
            else if (this.owner == BotOwner.OreStruck)
            {
                this.BOT_ASSETNAME = "Sprites/binderbotstruck";
            }
            else if (this.owner == BotOwner.OreFull)
            {
                this.BOT_ASSETNAME = "Sprites/binderbotfull";
            }
            else
            {
                this.BOT_ASSETNAME = "Sprites/binderbot";
            }

            oreEffect = new ProjectMercury.ParticleEffect();
            // ContentManager returns one cached instance per asset name, so each effect is
            // DeepCopy'd; this keeps this bot's beams from sharing particles and state with other
            // bots.
            oreEffect = Global.content.Load<ProjectMercury.ParticleEffect>("Particles/plus").DeepCopy();
            oreEffect.LoadContent(Global.content);
            oreEffect.Initialise();

            sunbinding = new ProjectMercury.ParticleEffect();
            sunbinding = theContentManager.Load<ParticleEffect>("Particles/bluebeamstar").DeepCopy();
            sunbinding.LoadContent(theContentManager);
            sunbinding.Initialise();

            binding = new ProjectMercury.ParticleEffect();
            binding = theContentManager.Load<ParticleEffect>("Particles/bluebeam2").DeepCopy();
            binding.LoadContent(theContentManager);
            binding.Initialise();

            electrobinding = new ProjectMercury.ParticleEffect();
            electrobinding = theContentManager.Load<ParticleEffect>("Particles/bluelightning2").DeepCopy();
            electrobinding.LoadContent(theContentManager);
            electrobinding.Initialise();

            triggerbinding1 = new ProjectMercury.ParticleEffect();
            triggerbinding1 = theContentManager.Load<ParticleEffect>("Particles/bluebeamtrigger1").DeepCopy();
            triggerbinding1.LoadContent(theContentManager);
            triggerbinding1.Initialise();

            triggerbinding2 = new ProjectMercury.ParticleEffect();
            triggerbinding2 = theContentManager.Load<ParticleEffect>("Particles/bluebeamtrigger2").DeepCopy();
            triggerbinding2.LoadContent(theContentManager);
            triggerbinding2.Initialise();

            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Resets the per-frame flags, then advances each beam effect by the frame's elapsed
        /// seconds before the base update runs.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            activated = false;
            clawMode = 0;
            float elapsed = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            this.binding.Update(elapsed);
            this.electrobinding.Update(elapsed);
            this.sunbinding.Update(elapsed);
            this.triggerbinding1.Update(elapsed);
            this.triggerbinding2.Update(elapsed);
            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }
        /// <summary>
        /// Farseer calls this once for every fixture along the ray; each body is recorded once,
        /// with its hit fraction kept at the same index, and fixtures in Cat9 are skipped.
        /// Returning -1 tells Farseer to ignore this fixture and keep going, so the lists end up
        /// holding every body on the segment rather than only the nearest one.
        /// </summary>
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            if (hitFixture.CollisionCategories != Category.Cat9 && !hitBodies.Contains(hitFixture.Body))
            {
                hitBodies.Add(hitFixture.Body);
                hitFrac.Add(fraction);
            }
            return -1f;
        }

        /// <summary>
        /// Acts only when this bot is docked on a Claw-type frame that has a special bot set. Any
        /// non-zero mode re-arms the cooldown to 100 and applies a 2,000,000 angular impulse to
        /// piece1 (rotation), to piece2 (jaw), or to both in opposite directions.
        /// </summary>
        public void Claw()
        {
            if (this.dock != null && this.dock.parentFrame.FRAME_TYPE == FrameType.Claw && this.dock.specialBotType != null)
            {
                if (this.clawMode != 0)
                {
                    this.unClawCooldown = 100;
                }
                // Idle countdown: after the last command the cooldown is 100, calls 1 to 99 count
                // it down to 1, call 100 releases hardpoint 6, and call 101 finds 0, releases
                // hardpoint 4 and re-arms 100, so the cycle repeats every 101 idle calls.
                if (this.clawMode == 0)
                {
                    if (this.unClawCooldown == 0)
                    {
                        this.unClawCooldown = 100;
                        this.dock.parentFrame.Hardpoints[4].Unjoint(false);
                    }
                    else if (this.unClawCooldown == 1)
                    {
                        this.dock.parentFrame.Hardpoints[6].Unjoint(false);
                        this.unClawCooldown--;
                    }
                    else
                    {
                        this.unClawCooldown--;
                    }
                }
                //CLOCKWISE
                else if (this.clawMode == 2)
                {
                    this.dock.parentFrame.piece1.ApplyAngularImpulse(-2000000.0f);
                }
                //COUNTERCLOCKWISE
                else if (this.clawMode == 1)
                {
                    this.dock.parentFrame.piece1.ApplyAngularImpulse(2000000.0f);
                }
                //OPEN
                else if (this.clawMode == 4)
                {
                    this.dock.parentFrame.piece2.ApplyAngularImpulse(2000000.0f);
                }
                //CLOSE
                else if (this.clawMode == 3)
                {
                    this.dock.parentFrame.piece2.ApplyAngularImpulse(-2000000.0f);
                }
                //OPENBOTH
                else if (this.clawMode == 6)
                {
                    this.dock.parentFrame.piece1.ApplyAngularImpulse(-2000000.0f);
                    this.dock.parentFrame.piece2.ApplyAngularImpulse(2000000.0f);
                }
                //CLOSEBOTH
                else if (this.clawMode == 5)
                {
                    this.dock.parentFrame.piece1.ApplyAngularImpulse(2000000.0f);
                    this.dock.parentFrame.piece2.ApplyAngularImpulse(-2000000.0f);
                }
            }
        }

        /// <summary>
        /// Draw both renders the beams and applies their per-frame effects, so how fast joints
        /// change, ore drops and the trigger countdown runs all scale with the draw rate.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            activated = true;
            int i = 0;
            while (i < boundBots.Count)
            {
                // Other bot types are always processed; a BinderBot partner is skipped once it has
                // drawn this frame, because it has already handled the shared link.
                if ((boundBots[i].GetType()) != typeof(BinderBot) || ((BinderBot)boundBots[i]).activated == false)
                {
                    float xDisplacement = this.botBody.Position.X - boundBots[i].botBody.Position.X;
                    float yDisplacement = this.botBody.Position.Y - boundBots[i].botBody.Position.Y;
                    float magnitudeSq = xDisplacement * xDisplacement + yDisplacement * yDisplacement;
                    // The displacement points from the target to this bot, and Atan only returns
                    // angles in (-π/2, π/2), so π is added whenever the target lies to the left.
                    // Example: this bot at (0,0) and target at (-10,-10) gives atan(1)=π/4, plus π
                    // gives 5π/4, which is the direction from this bot toward the target. With
                    // xDisplacement 0 the ratio is infinite and Atan returns ±π/2.
                    float theta = (float)(Math.Atan(yDisplacement / xDisplacement));
                    // if the target is left of this bot, 
                    if (boundBots[i].botBody.Position.Y < this.botBody.Position.Y && boundBots[i].botBody.Position.X < this.botBody.Position.X)
                    {
                        theta = (float)(theta + Math.PI);
                    }
                    // if the target is below of this bot, 
                    if (boundBots[i].botBody.Position.Y > this.botBody.Position.Y && boundBots[i].botBody.Position.X < this.botBody.Position.X)
                    {
                        theta = (float)(theta + Math.PI);
                    }
                    float distFromMe = (float)(Math.Sqrt(magnitudeSq));
                    // Starts at this bot's screen position; each mode below adds half the beam
                    // vector so the effect is centred on the middle of the link.
                    Vector2 ExplosionLoc = new Vector2(this.botBody.Position.X + cameraPositionX, this.botBody.Position.Y + cameraPositionY);
                    float xPartYL = (float)(distFromMe / 2);

                    // Electro-pull beam: reels the joint in, drops ore while the pair is still far
                    // apart, and damages everything the beam crosses.
                    if (!wallMode && !triggerMode && isElectroPull)
                    {
                        foreach (Joint j in Global.world.JointList)
                        {
                            if (j.Enabled == true && j.JointType != JointType.FixedMouse &&
                                ((j.BodyA == this.botBody && j.BodyB == boundBots[i].botBody) ||
                                (j.BodyB == this.botBody && j.BodyA == boundBots[i].botBody)))
                            {
                                // Any enabled non-mouse joint between a bound pair is expected to
                                // be a DistanceJoint; a joint of another type here would make the
                                // cast throw.
                                DistanceJoint distJoint = (DistanceJoint)j;
                                // Above 150 units the joint shrinks by 1 unit per draw; once at or
                                // below 150 it is clamped to exactly 150, which is the closest the
                                // pull can bring the pair.
                                if (distJoint.Length > 150)
                                {
                                    // Ore drops on the first qualifying draw and then every 101st:
                                    // the counter is set to 100 and counted down to 0 before the
                                    // next drop.
                                    if (this.genCounter == 0)
                                    {
                                        this.genCounter = 100;
                                        Vector2 locx = this.botBody.Position + Global.cameraPosition;
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref locx, 20f, 0f, 0x57);
                                        BlueOre a = new BlueOre();

                                        a.LoadContent(Global.content, 0f, 0f);
                                        this.AttemptDrop(a);
                                        // Flags the global ore state for a refresh after the new
                                        // ore has been dropped.
                                        Global.refreshOre = true;
                                    }
                                    else
                                    {
                                        this.genCounter--;
                                    }
                                    distJoint.Length = distJoint.Length - 1.0f;
                                    distJoint.Frequency = 3.0f;
                                }
                                else
                                {
                                    distJoint.Length = 150;
                                }
                            }
                        }
                        hitBodies = new List<Body>();
                        hitFrac = new List<float>();
                        // Since sin(θ+π/2)=cos θ and -cos(θ+π/2)=sin θ, this point is this bot's
                        // position plus the full distance along θ, which is the target's position;
                        // the ray therefore covers exactly the beam segment.
                        Vector2 endPointLoc = new Vector2((float)this.botBody.Position.X + (float)Math.Sin(theta + Math.PI / 2) * xPartYL*2, (float)this.botBody.Position.Y - ((float)Math.Cos(theta+Math.PI / 2)) * xPartYL*2);
                        Global.world.RayCast(_BeamCallback, this.botBody.Position, endPointLoc);
                        for (int j = 0; j < hitBodies.Count; j++)
                        {
                            // The bound target is excluded so the beam never damages the bot it is
                            // pulling; each other body on the line takes 1 damage per draw.
                            if (hitBodies[j] != boundBots[i].botBody && hitBodies[j] != null)
                            {
                                Damage.DamageBody(hitBodies[j], 1, this.owner);
                            }
                        }
                        ExplosionLoc = new Vector2((float)(Math.Sin(theta + Math.PI / 2) * (distFromMe / 2)), (float)-(Math.Cos(theta + Math.PI / 2) * (distFromMe / 2)) ) + ExplosionLoc;
                        // Moves the effect sideways by (-sin θ, cos θ) times a twentieth of the
                        // distance, perpendicular to the beam; at a distance of 400 that is 20
                        // units. The lightning effect is drawn 150 units shorter than the link.
                        ExplosionLoc = new Vector2((float)(-(Math.Cos(theta + Math.PI / 2) * (distFromMe / -20))), (float)-(Math.Sin(theta + Math.PI / 2) * (distFromMe / -20))) + ExplosionLoc;
                        ExtendedParticleEffect.Trigger(this.electrobinding, ref ExplosionLoc, distFromMe-150, (float)(theta + (Math.PI / 2)), 13);
                    }
                    else if (wallMode)
                    {
                        hitBodies = new List<Body>();
                        hitFrac = new List<float>();
                        Vector2 endPointLoc = new Vector2((float)this.botBody.Position.X + (float)Math.Sin(theta + Math.PI / 2) * xPartYL * 2, (float)this.botBody.Position.Y - ((float)Math.Cos(theta + Math.PI / 2)) * xPartYL * 2);
                        Global.world.RayCast(_BeamCallback, this.botBody.Position, endPointLoc);
                        for (int j = 0; j < hitBodies.Count; j++)
                        {
                            if (hitBodies[j] != boundBots[i].botBody && hitBodies[j] != null)
                            {
                                // Reverses the velocity and scales it by 1.1, so (5,0) becomes
                                // (-5.5,0); a body that is still on the line at the next draw is
                                // reflected again.
                                hitBodies[j].LinearVelocity = -1.1f * hitBodies[j].LinearVelocity;
                            }
                        }
                        ExplosionLoc = new Vector2((float)Math.Sin(theta + Math.PI / 2) * (xPartYL), (float)-(Math.Cos(theta + Math.PI / 2) * (xPartYL))) + ExplosionLoc;
                        ExtendedParticleEffect.Trigger(this.binding, ref ExplosionLoc, distFromMe, (float)(theta + (Math.PI / 2)), 15);
                    }else if (triggerMode)
                    {
                        if (triggerCountdown > 0)
                        {
                            if (this.dock != null)
                            {
                                this.dock.Power(false);
                            }
                            if (boundBots[i].dock != null)
                            {
                                boundBots[i].dock.Power(false);
                            }
                            triggerCountdown--;
                        }
                        hitBodies = new List<Body>();
                        hitFrac = new List<float>();
                        Vector2 endPointLoc = new Vector2((float)this.botBody.Position.X + (float)Math.Sin(theta + Math.PI / 2) * xPartYL * 2, (float)this.botBody.Position.Y - ((float)Math.Cos(theta + Math.PI / 2)) * xPartYL * 2);
                        Global.world.RayCast(_BeamCallback, this.botBody.Position, endPointLoc);
                        for (int j = 0; j < hitBodies.Count; j++)
                        {
                            if (hitBodies[j] != boundBots[i].botBody && hitBodies[j] != null)
                            {
                                triggerCountdown = 80;
                            }
                        }
                        ExplosionLoc = new Vector2((float)Math.Sin(theta + Math.PI / 2) * (xPartYL), (float)-(Math.Cos(theta + Math.PI / 2) * (xPartYL))) + ExplosionLoc;
                        // triggerbinding1 shows the tripped state and triggerbinding2 the idle
                        // state, chosen after this frame's ray cast has been applied.
                        if (triggerCountdown > 0)
                        {
                            ExtendedParticleEffect.Trigger(this.triggerbinding1, ref ExplosionLoc, distFromMe, (float)(theta + (Math.PI / 2)), 15);
                        }
                        else
                        {
                            ExtendedParticleEffect.Trigger(this.triggerbinding2, ref ExplosionLoc, distFromMe, (float)(theta + (Math.PI / 2)), 15);
                        }
                    }
                    else
                    {
                    foreach (Joint j in Global.world.JointList)
                    {
                            if (j.Enabled == true && j.JointType != JointType.FixedMouse &&
                                ((j.BodyA == this.botBody && j.BodyB == boundBots[i].botBody) ||
                                (j.BodyB == this.botBody && j.BodyA == boundBots[i].botBody)))
                            {
                                DistanceJoint distJoint = (DistanceJoint)j;
                                if (distJoint.Length < boundLengths[i])
                                {
                                    distJoint.Length = distJoint.Length + 1.0f;
                                    distJoint.Frequency = 3.0f;
                                }
                            }
                        }
                        ExplosionLoc = new Vector2((float)Math.Sin(theta + Math.PI / 2) * (xPartYL), (float)-(Math.Cos(theta + Math.PI / 2) * (xPartYL))) + ExplosionLoc;
                        ExtendedParticleEffect.Trigger(this.binding, ref ExplosionLoc, distFromMe, (float)(theta + (Math.PI / 2)), 12);
                    }
                }
                i++;
            }
            //for bound stars
            i = 0;
            // Star links use the same angle and midpoint geometry as bot links but only draw the
            // sun beam, with no ray cast or joint changes.
            while (i < boundStars.Count)
            {
                float xDisplacement = this.botBody.Position.X - boundStars[i].circleBody.Position.X;
                float yDisplacement = this.botBody.Position.Y - boundStars[i].circleBody.Position.Y;
                float magnitudeSq = xDisplacement * xDisplacement + yDisplacement * yDisplacement;
                float theta = (float)(Math.Atan(yDisplacement / xDisplacement));
                // if the target is left of this bot, 
                if (boundStars[i].circleBody.Position.Y < this.botBody.Position.Y && boundStars[i].circleBody.Position.X < this.botBody.Position.X)
                {
                    theta = (float)(theta + Math.PI);
                }
                // if the target is below of this bot, 
                if (boundStars[i].circleBody.Position.Y > this.botBody.Position.Y && boundStars[i].circleBody.Position.X < this.botBody.Position.X)
                {
                    theta = (float)(theta + Math.PI);
                }
                float distFromMe = (float)(Math.Sqrt(magnitudeSq));
                Vector2 ExplosionLoc = new Vector2(this.botBody.Position.X + cameraPositionX, this.botBody.Position.Y + cameraPositionY);

                float xPartYL = (float)(distFromMe / 2);
                ExplosionLoc = new Vector2((float)Math.Sin(theta + Math.PI / 2) * (xPartYL), (float)-(Math.Cos(theta + Math.PI / 2) * (xPartYL))) + ExplosionLoc;
                ExtendedParticleEffect.Trigger(this.sunbinding, ref ExplosionLoc, distFromMe, (float)(theta + (Math.PI / 2)), 14);
                i++;
            }

            // Runs the base draw after all beams have been triggered.
            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Turns pulling on for this bot and for every directly bound bot whose exact type is
        /// BinderBot; subclasses and bots further along a chain are not reached.
        /// </summary>
        public void ElectroPull()
        {
            this.isElectroPull = true;
            for (int x = 0; x < boundBots.Count; x++)
            {
                //binderbot
                if (boundBots[x].GetType() == typeof(BinderBot))
                {
                    ((BinderBot)boundBots[x]).isElectroPull = true;
                }
            }
        }
        /// <summary>
        /// Only the current player's bots can stop pulling; for any other owner the call does
        /// nothing.
        /// </summary>
        public void StopElectroPull()
        {
            if (this.owner == Global.currentPlayer)
            {
                this.isElectroPull = false;
                for (int x = 0; x < boundBots.Count; x++)
                {
                    //binderbot
                    if (boundBots[x].GetType() == typeof(BinderBot))
                    {
                        ((BinderBot)boundBots[x]).isElectroPull = false;
                    }
                }
            }
        }
        /// <summary>
        /// The isDeployed check makes repeated calls harmless, because deployJoint is removed only
        /// once.
        /// </summary>
        public void UnDeploy(World world)
        {
            if (isDeployed)
            {
                world.RemoveJoint(deployJoint);
                isDeployed = false;
            }
        }

        /// <summary>
        /// Range grows with the hopper: 5 units per item plus 50, so with 10 items the star must be
        /// closer than 100. Within range the call toggles the link.
        /// </summary>
        public void BindStar(Body targetStar)
        {
            float xDisplacement = this.botBody.Position.X - targetStar.Position.X;
            float yDisplacement = this.botBody.Position.Y - targetStar.Position.Y;
            double distance = Math.Sqrt(xDisplacement * xDisplacement + yDisplacement * yDisplacement);
            if (distance < (Hopper.Count * 5) + 50)
            {
                bool keylost = false;
                foreach (Joint j in Global.world.JointList)
                {
                    // An existing link is undone by removing the star from boundStars and deleting
                    // the joint; keylost then stops a new joint from being created in the same
                    // call.
                    if (j.Enabled == true && j.JointType != JointType.FixedMouse &&
                        ((j.BodyA == this.botBody && j.BodyB == targetStar) ||
                        (j.BodyB == this.botBody && j.BodyA == targetStar)))
                    {
                        //JOINT FOUND
                        for (int n = 0; n < Global.StarList.Count; n++)
                        {
                            if (Global.StarList[n].circleBody == targetStar)
                            {
                                if (this.boundStars.Contains(Global.StarList[n]))
                                {
                                    this.boundStars.Remove(Global.StarList[n]);
                                }
                            }
                        }
                        Global.world.RemoveJoint(j);
                        keylost = true;
                    }
                }

                if (!keylost)
                {
                    for (int n = 0; n < Global.StarList.Count; n++)
                    {
                        if (Global.StarList[n].circleBody == targetStar)
                        {
                            if (!this.boundStars.Contains(Global.StarList[n]))
                            {
                                this.boundStars.Add(Global.StarList[n]);
                            }
                        }
                    }
                    // Anchors are at the origins of both bodies; if the body is not in
                    // Global.StarList the joint is still created but no star is recorded.
                    DistanceJoint distJoint = JointFactory.CreateDistanceJoint(Global.world, botBody, targetStar, Vector2.Zero, Vector2.Zero);
                }
            }
        }

        /// <summary>
        /// Uses the same hopper-based range as BindStar; binding to its own body always passes that
        /// check, because the distance is 0, and it cycles the beam mode instead of linking.
        /// altLength, when not -1, replaces the measured distance as the recorded rest length that
        /// default mode restores.
        /// </summary>
        public void Bind(World world, Body targetBot, double altLength = -1)
        {
            float xDisplacement = this.botBody.Position.X - targetBot.Position.X;
            float yDisplacement = this.botBody.Position.Y - targetBot.Position.Y;
            double distance = Math.Sqrt(xDisplacement * xDisplacement + yDisplacement * yDisplacement);
            if (distance < (Hopper.Count * 5) + 50)
            {
                bool keylost = false;
                if (this.botBody != targetBot){
                    foreach (Joint j in world.JointList)
                    {
                        if (j.Enabled == true && j.JointType != JointType.FixedMouse &&
                            ((j.BodyA == this.botBody && j.BodyB == targetBot) ||
                            (j.BodyB == this.botBody && j.BodyA == targetBot)))
                        {
                            //JOINT FOUND
                            for (int n = 0; n < Global.BotList.Count; n++)
                            {
                                if (Global.BotList[n].botBody == targetBot)
                                {
                                    if (this.boundBots.Contains(Global.BotList[n]))
                                    {
                                        // The entry in boundLengths is removed by index before
                                        // boundBots.Remove, because once the bot is gone its index
                                        // can no longer be looked up.
                                        this.boundLengths.RemoveAt(this.boundBots.IndexOf(Global.BotList[n]));
                                        this.boundBots.Remove(Global.BotList[n]);
                                        // Unlinking is mirrored on a BinderBot partner so both
                                        // sides drop the pair together and keep their parallel
                                        // lists aligned.
                                        if ((Global.BotList[n].GetType() == typeof(BinderBot)) && ((BinderBot)Global.BotList[n]).boundBots.Contains(this))
                                        {
                                            ((BinderBot)Global.BotList[n]).boundLengths.RemoveAt(((BinderBot)Global.BotList[n]).boundBots.IndexOf(this));
                                            ((BinderBot)Global.BotList[n]).boundBots.Remove(this);
                                        }
                                    }
                                }
                            }
                            world.RemoveJoint(j);
                            keylost = true;
                        }
                    }

                    if (!keylost)
                    {
                        for (int n = 0; n < Global.BotList.Count; n++)
                        {
                            if (Global.BotList[n].botBody == targetBot)
                            {
                                if (!this.boundBots.Contains(Global.BotList[n]))
                                {
                                    float xDisplacement2 = this.botBody.Position.X - Global.BotList[n].botBody.Position.X;
                                    float yDisplacement2 = this.botBody.Position.Y - Global.BotList[n].botBody.Position.Y;
                                    double d = Math.Sqrt(xDisplacement2 * xDisplacement2 + yDisplacement2 * yDisplacement2);
                                    // The current centre distance is recorded unless altLength
                                    // overrides it.
                                    if (altLength != -1)
                                    {
                                        d = altLength;
                                    }
                                    this.boundLengths.Add(d);
                                    this.boundBots.Add(Global.BotList[n]);
                                    // The partner BinderBot records this bot with the same length,
                                    // so either side can draw and adjust the shared joint.
                                    if ((Global.BotList[n].GetType() == typeof(BinderBot)) && !((BinderBot)Global.BotList[n]).boundBots.Contains(this))
                                    {
                                        ((BinderBot)Global.BotList[n]).boundLengths.Add(d);
                                        ((BinderBot)Global.BotList[n]).boundBots.Add(this);
                                    }
                                }
                            }
                        }
                        // Only one joint is created per pair; the partner's lists are updated
                        // above, but no second joint is added.
                        DistanceJoint distJoint = JointFactory.CreateDistanceJoint(world, botBody, targetBot, Vector2.Zero, Vector2.Zero);
                    }
                }
                else //same object
                {
                    this.ChangeMode();
                }
            }
        }
        /// <summary>
        /// Cycles the beam mode. From default it goes to wall when research 19 is done; from wall
        /// it goes to trigger when research 27 is done, otherwise back to default; trigger always
        /// returns to default. Without research 19, default goes straight to trigger if research 27
        /// is done. Each branch reloads a fresh copy of binding and pushes the new flags and a
        /// fresh effect to directly bound BinderBots only.
        /// </summary>
        public void ChangeMode()
        {
            // standard beam
            if (!wallMode && !triggerMode && ResearchList.resList[19].isResearched)
            {
                binding = new ProjectMercury.ParticleEffect();
                binding = Global.content.Load<ParticleEffect>("Particles/bluebeamwall").DeepCopy();
                binding.LoadContent(Global.content);
                binding.Initialise();
                wallMode = true;
                for (int i = 0; i < this.boundBots.Count; i++)
                {
                    //if BinderBot
                    if (this.boundBots[i].GetType() == typeof(BinderBot))
                    {
                        ((BinderBot)this.boundBots[i]).wallMode = this.wallMode;
                        ((BinderBot)this.boundBots[i]).triggerMode = this.triggerMode;
                        ((BinderBot)this.boundBots[i]).binding = new ProjectMercury.ParticleEffect();
                        ((BinderBot)this.boundBots[i]).binding = Global.content.Load<ParticleEffect>("Particles/bluebeamwall").DeepCopy();
                        ((BinderBot)this.boundBots[i]).binding.LoadContent(Global.content);
                        ((BinderBot)this.boundBots[i]).binding.Initialise();
                    }
                }
            } // wall beam
            else if (!triggerMode && ResearchList.resList[27].isResearched)
            {
                binding = new ProjectMercury.ParticleEffect();
                binding = Global.content.Load<ParticleEffect>("Particles/bluebeamtrigger1").DeepCopy();
                binding.LoadContent(Global.content);
                binding.Initialise();
                wallMode = false;
                triggerMode = true;
                for (int i = 0; i < this.boundBots.Count; i++)
                {
                    //if BinderBot
                    if (this.boundBots[i].GetType() == typeof(BinderBot))
                    {
                        ((BinderBot)boundBots[i]).wallMode = this.wallMode;
                        ((BinderBot)boundBots[i]).triggerMode = this.triggerMode;
                        ((BinderBot)boundBots[i]).binding = new ProjectMercury.ParticleEffect();
                        ((BinderBot)boundBots[i]).binding = Global.content.Load<ParticleEffect>("Particles/bluebeamtrigger1").DeepCopy();
                        ((BinderBot)boundBots[i]).binding.LoadContent(Global.content);
                        ((BinderBot)boundBots[i]).binding.Initialise();
                    }
                }
            } //trigger beam
            else
            {
                binding = new ProjectMercury.ParticleEffect();
                binding = Global.content.Load<ParticleEffect>("Particles/bluebeam2").DeepCopy();
                binding.LoadContent(Global.content);
                binding.Initialise();
                wallMode = false;
                triggerMode = false;
                for (int i = 0; i < this.boundBots.Count; i++)
                {
                    //if BinderBot
                    if (this.boundBots[i].GetType() == typeof(BinderBot))
                    {
                        ((BinderBot)this.boundBots[i]).wallMode = this.wallMode;
                        ((BinderBot)this.boundBots[i]).triggerMode = this.triggerMode;
                        ((BinderBot)this.boundBots[i]).binding = new ProjectMercury.ParticleEffect();
                        ((BinderBot)this.boundBots[i]).binding = Global.content.Load<ParticleEffect>("Particles/bluebeam2").DeepCopy();
                        ((BinderBot)this.boundBots[i]).binding.LoadContent(Global.content);
                        ((BinderBot)this.boundBots[i]).binding.Initialise();
                    }
                }
            }
        }
    }
}

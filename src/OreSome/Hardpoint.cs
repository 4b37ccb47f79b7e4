/*
 * Each hardpoint is a sprite pinned to a frame at a fixed offset. Every Update it recomputes its
 * world position from the frame body's position and rotation, and while free it docks the first
 * fitting bot in range or links to the first free hardpoint of another frame through a Farseer
 * joint. A hardpoint link is kept symmetric: both sides share one joint object and point at each
 * other through joined. Power spreads recursively across a frame's hardpoints and their joined
 * partners, using Global.powerList as a visited set, and its overload mode zaps and damages nearby
 * bodies. Control hardpoints walk the joint graph to find every reachable hardpoint and docked
 * bot, which drives CommandableBots and AttemptJumpTo, while clicks unjoin or toggle a link
 * between weld and revolute.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework.Content; 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.DebugView; 

using ProjectMercury;

namespace OreSome
{
    //Hardpoints connect bots and frames together
    public class Hardpoint : Sprite
    {
        public int currentChannel = 0;

        /// <summary>
        /// Frame whose body, hardpoint list and type drive positioning and power spreading; only
        /// the parameterized constructor sets it, and Update and Power dereference it.
        /// </summary>
        public Frame parentFrame;

        /// <summary>
        /// These names are swapped for the big variants when the constructor builds a control
        /// point.
        /// </summary>
        public string HARDPOINT_ASSETNAME = "sprites/hardpoint";
        public string HARDPOINT_DISABLEASSETNAME = "sprites/hardpointdisable";
        public string HARDPOINT_MODEASSETNAME = "sprites/hardpointmode";

        /// <summary>
        /// Passed as the size argument to every particle trigger in Draw, so control points draw
        /// their effects at 50 instead of 20.
        /// </summary>
        public int HARDPOINT_SIZE = 20;
        public int HARDPOINT_LARGESIZE = 50;

        private Texture2D tex;
        private Texture2D disabletex;
        private Texture2D modetex;

        public ParticleEffect disableEffect;
        public ParticleEffect pointEffect;
        public ParticleEffect modeEffect;
        public ParticleEffect powerEffect;
        public ParticleEffect zapEffect;

        public Joint j;
        /// <summary>
        /// Refilled on every Update of a control hardpoint with the bots docked anywhere in its
        /// joint graph; other hardpoints leave it empty.
        /// </summary>
        public List<Bot> CommandableBots = new List<Bot>();

        public Vector2 Location;

        /// <summary>
        /// Cached from the latest Update call and added to Position to get screen coordinates in
        /// Power and Draw.
        /// </summary>
        public int cameraPositionX;
        public int cameraPositionY;

        /// <summary>
        /// A 32 by 32 rectangle whose origin is moved to the screen position on each Update; it
        /// also sets Size and therefore the click button's size.
        /// </summary>
        private Rectangle backgroundRectangle;

        private Texture2D buttonBack;
        public Button clickImage;

        /// <summary>
        /// A non-null value means the hardpoint is occupied, which stops auto-joining;
        /// JoinHardpoint stores the same joint on both linked hardpoints.
        /// </summary>
        public Joint hardpointJoint;
        /// <summary>
        /// When set, joints are attached to this body instead of the frame body.
        /// </summary>
        public Body parentPiece = null;

        /// <summary>
        /// Zero means the overload burst is ready; a burst sets it to 100 and each later overloaded
        /// Power call lowers it by one.
        /// </summary>
        public int overloadCooldown = 0;

        public bool isPowered = false;

        /// <summary>
        /// Partner hardpoint on another frame; JoinHardpoint sets it on both sides and Unjoint
        /// clears both sides. Bot docking never sets it.
        /// </summary>
        public Hardpoint joined = null;

        /// <summary>
        /// A non-null type stops this hardpoint from auto-linking to other hardpoints and makes
        /// Mode do nothing.
        /// </summary>
        public Type specialBotType = null;

        /// <summary>
        /// When true, Power skips ability activation for bots docked here and Draw uses the purple
        /// look.
        /// </summary>
        public bool isPurple = false;

        /// <summary>
        /// One-shot flag that Mode sets on the partner so the partner's next Mode call is skipped;
        /// every Mode call clears it on exit.
        /// </summary>
        public bool preventMode = false;

        /// <summary>
        /// True while the link is welded: Mode builds a WeldJoint when this is false and then flips
        /// it.
        /// </summary>
        public bool isMode = false;

        /// <summary>
        /// Rejoin lockout: set to 200 by Unjoint and lowered by one per Update, and no joining
        /// happens until it is back to zero.
        /// </summary>
        public int unjointCount = 0;

        /// <summary>
        /// Deferred request to run Mode; Update honours it on the first call where a joint exists
        /// and then clears it.
        /// </summary>
        public bool preMode = false;

        /// <summary>
        /// No joining of any kind happens during the first 10 Update calls.
        /// </summary>
        private int warmupCountdown = 10;

        /// <summary>
        /// Frame-skip counter for high-quality drawing, reloaded from the zoom level in Draw.
        /// </summary>
        private int countdown = 0;

        /// <summary>
        /// Set once this hardpoint has drawn its power or point effect, so that the joined partner
        /// skips drawing the same effect.
        /// </summary>
        public bool powerDrawn = false;
        public bool pointDrawn = false;

        private int countWait = 200;

        /// <summary>
        /// Animation state for low-quality drawing: ticker paces rerolls, frCount picks a 32-pixel
        /// column of the sprite sheet, and rot is the draw rotation.
        /// </summary>
        private int ticker = 0;
        private int frCount = 0;
        private float rot = 0;

        /// <summary>
        /// Position relative to the frame body with Y flipped; joints use (offset.X, -offset.Y) as
        /// the local anchor and Update rotates it to place the hardpoint.
        /// </summary>
        private Vector2 offset;
        /// <summary>
        /// Screen position from the previous Draw, passed to the particle triggers.
        /// </summary>
        private Vector2 prevPos;

        public bool isControl = false;

        public Hardpoint() { }

        /// <summary>
        /// x and y are world coordinates. Example: frame body at (100,100), x=130, y=80, not
        /// control: offset = (130-100-10, 100-80+10) = (20,30). At zero rotation Update then places
        /// the hardpoint at (100+20, 100-30) = (120,70).
        /// </summary>
        public Hardpoint(bool control, int x, int y, int cameraPositionX, int cameraPositionY, Frame parent)
        {
            parentFrame = parent;

            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;

            int bonVal = 10;

            if (control) bonVal = 25;

            offset.X = x - parentFrame.frameBody.Position.X - bonVal;
            offset.Y = parentFrame.frameBody.Position.Y - y + bonVal;
            
            isControl = control;

            //bot has a large dock
            if (isControl)
            {
                // Control points use the larger size, which also affects the particle size in
                // Draw.
                HARDPOINT_SIZE = HARDPOINT_LARGESIZE; 
                HARDPOINT_ASSETNAME = "sprites/hardpointbig";
                HARDPOINT_DISABLEASSETNAME = "sprites/hardpointdisablebig";
                HARDPOINT_MODEASSETNAME = "sprites/hardpointmodebig";
            }

            Setup(x, y);
        }

        /// <summary>
        /// Position starts as the top-left corner of a 32 by 32 box centred on (x,y), e.g. x=130
        /// gives Position.X=114; the first Update overwrites it with the rotated offset.
        /// </summary>
        public void Setup(int x, int y)
        {
            backgroundRectangle = new Rectangle(x, y, 32, 32);
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;

            Position.X = x - Size.Width / 2;
            Position.Y = y - Size.Height / 2;

            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;

            // These three textures are used only by the low-quality branch of Draw: red while
            // locked out after an unjoint, green while welded, and blue otherwise.
            disabletex = Global.content.Load<Texture2D>("Sprites/hardpointred");
            modetex = Global.content.Load<Texture2D>("Sprites/hardpointgreen");
            tex = Global.content.Load<Texture2D>("Sprites/hardpointblue");
        }

        public void Activate()
        {}

        /// <summary>
        /// Spreads power through the joint graph. Each hardpoint is added to Global.powerList
        /// before Power is called on it, so a hardpoint already on the list is not entered again
        /// and cycles through joined pairs stop. With overload set it also runs the zap and heal
        /// burst, and finally fires the abilities of bots docked here.
        /// </summary>
        public void Power(bool overload)
        {
            Vector2 po = new Vector2(Position.X + cameraPositionX, Position.Y + cameraPositionY);
            int pt = 52;

            // Splitter frames do not power all their hardpoints: only hardpoint 0 forwards, to
            // hardpoint 1 when switchMode is 1 or hardpoint 2 when it is 2. Every splitter
            // hardpoint still passes power across its own link.
            if (parentFrame.FRAME_TYPE == FrameType.Splitter)
            {
                if (this == parentFrame.Hardpoints[0])
                {
                    if (parentFrame.switchMode == 1)
                    {
                        parentFrame.Hardpoints[1].Power(overload);
                    }
                    else if (parentFrame.switchMode == 2)
                    {
                        parentFrame.Hardpoints[2].Power(overload);
                    }
                }

                Hardpoint hInQuestion = GetJoinedHardpoint(this);
                if (hInQuestion != null)
                {
                    if (!Global.powerList.Contains(hInQuestion))
                    {
                        Global.powerList.Add(hInQuestion);
                        hInQuestion.Power(overload);
                    }
                }

                isPowered = true;
            }
            else if (parentFrame.FRAME_TYPE != FrameType.Block || (parentFrame.switchMode == 0 || (parentFrame.switchMode == 2 && parentFrame.pulseCountdown >= 80)))
            {
                parentFrame.isPowered = true;

                for (int i = 0; i < parentFrame.Hardpoints.Count; i++)
                {
                    // The list check comes before the recursive call; without it two joined
                    // hardpoints would keep powering each other forever.
                    if (!Global.powerList.Contains(parentFrame.Hardpoints[i]))
                    {
                        Global.powerList.Add(parentFrame.Hardpoints[i]);
                        parentFrame.Hardpoints[i].Power(overload);
                    }
                }

                Hardpoint hInQuestion = GetJoinedHardpoint(this);
                if (hInQuestion != null)
                {
                    if (!Global.powerList.Contains(hInQuestion))
                    {
                        Global.powerList.Add(hInQuestion);
                        hInQuestion.Power(overload);
                    }
                }

                isPowered = true;
            }

            if (overload)
            {
                if (overloadCooldown % 50 == 0)
                {
                    pt = 51;
                }

                // The burst checks a 320 by 320 box around Position and then heals the frame.
                if (overloadCooldown == 0)
                {
                    Vector2 lower = Position + new Vector2(-160, -160);
                    Vector2 upper = Position + new Vector2(160, 160);
                    AABB aab = new AABB(ref lower, ref upper);

                    World w = Global.world;
                    w.QueryAABB((fixture) =>
                    {
                        // Fixtures in Cat5 are always hit. Cat1 fixtures are hit only when they
                        // belong to a bot that is not owned by the current player and is not
                        // docked on this hardpoint's own frame.
                        if (fixture.CollisionCategories == Category.Cat5 || fixture.CollisionCategories == Category.Cat1)
                        {
                            bool enemyBot = false;

                            if (fixture.CollisionCategories == Category.Cat1)
                            {
                                for (int i = 0; i < Global.BotList.Count; i++)
                                {
                                    if ((Global.BotList[i].dock == null || Global.BotList[i].dock.parentFrame != parentFrame) && Global.BotList[i].owner != Global.currentPlayer && Global.BotList[i].botBody == fixture.Body)
                                    {
                                        enemyBot = true;
                                    }
                                }
                            }

                            if (fixture.CollisionCategories == Category.Cat5 || enemyBot)
                            {
                                float dx = fixture.Body.Position.X - Position.X;
                                float dy = fixture.Body.Position.Y - Position.Y;
                                // The zap is drawn at the midpoint between the two bodies, with
                                // length d and an angle taken from the offset. Example: dx=30,
                                // dy=40 gives d=50 and a midpoint 15 and 20 units from this
                                // hardpoint.
                                float rotation = (float)-Math.Atan(dx/dy);
                                float d = (float)Math.Sqrt(dx * dx + dy * dy);

                                Vector2 loc = Position + Global.cameraPosition;
                                loc = new Vector2(loc.X + dx / 2, loc.Y + dy / 2);
                                ExtendedParticleEffect.Trigger(zapEffect, ref loc, d, rotation - ((float)Math.PI / 2), 53, new Vector2(), false, 1f);
                                Damage.DamageBody(fixture.Body, 15, BotOwner.World);
                            }
                        }

                        // Returning true keeps the query running, so every fixture in the box is
                        // examined.
                        return true;
                    }, ref aab);

                    // Heals by 15 without passing the maximum. Example with a maximum of 100: 80
                    // becomes 95, 90 becomes 100, and 100 stays unchanged.
                    if (parentFrame.FRAME_CURRENTHEALTH < parentFrame.FRAME_MAXHEALTH - 15)
                    {
                        parentFrame.FRAME_CURRENTHEALTH += 15;
                    }
                    else if (parentFrame.FRAME_CURRENTHEALTH < parentFrame.FRAME_MAXHEALTH)
                    {
                        parentFrame.FRAME_CURRENTHEALTH = parentFrame.FRAME_MAXHEALTH;
                    }

                    // After a burst, the cooldown counts down by one per overloaded call, so
                    // bursts come every 101 overloaded Power calls.
                    overloadCooldown = 100;
                }
                else
                {
                    if (overloadCooldown > 0)
                        overloadCooldown--;
                }
            }

            // Docked bots are found by matching their dock reference; their ability fires on every
            // Power call unless this hardpoint is purple.
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (Global.BotList[i].dock != null && Global.BotList[i].dock == this && !isPurple)
                {
                    Action.ActiveAbility(Global.BotList[i]);
                }
            }
        }

        //Checks for bots connected to the hardpoints, this version checks this hardpoint's hardpoint list
        public List<Bot> GetConnectedBots(List<Hardpoint> hList)
        {
            // A bot counts when its body is either end of a listed hardpoint's joint, so every
            // hardpoint passed in must have a non-null hardpointJoint. GetConnectedHardpoints only
            // returns such hardpoints.
            List<Bot> bList = new List<Bot>();
            for (int hc = 0; hc < hList.Count; hc++)
            {
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    //if the bot's dock is an element of the hardpointlist for this hardpoint
                    if (Global.BotList[i].botBody == hList[hc].hardpointJoint.BodyB || Global.BotList[i].botBody == hList[hc].hardpointJoint.BodyA)
                    {
                        bList.Add(Global.BotList[i]);
                    }
                }
            } 
            
            return bList;
        }

        //Returns whatever hardpoint this one is coupled to
        private Hardpoint GetJoinedHardpoint(Hardpoint h)
        {
            // Reads the partner of h, which need not be this hardpoint.
            return h.joined;
        }

        //Returns all hardpoints connected to this one; indended for use with blocks and splitters only
        public List<Hardpoint> GetConnectedHardpoints(bool controlOnly)
        {
            // Returns an empty list when controlOnly is set and this is not a control point.
            // Otherwise it does a depth-first walk over frames through joined partners, using
            // hList as the visited set. Only hardpoints with a joint are added or followed.
            // Example: frame A has a1 docking a bot and a2 linked to b1 on frame B; the result is
            // a1, a2, b1 plus any other occupied hardpoints of B.
            List<Hardpoint> hList = new List<Hardpoint>();

            if (isControl || !controlOnly)
            {
                for (int i = 0; i < parentFrame.Hardpoints.Count; i++)
                {
                    //If the hardpoint is used
                    if (parentFrame.Hardpoints[i].hardpointJoint != null && !hList.Contains(parentFrame.Hardpoints[i]))
                    {
                        hList.Add(parentFrame.Hardpoints[i]);

                        if (GetJoinedHardpoint(parentFrame.Hardpoints[i]) != null)
                            hList = ListRecurse(hList, GetJoinedHardpoint(parentFrame.Hardpoints[i]).parentFrame);
                    }
                }
            }

            return hList;
        }

        //Returns all hardpoints connected to this one; indended for use with blocks and splitters only
        //Ignores whether the hardpoint is a control point or not
        public List<Hardpoint> GetConnectedHardpointsNonControl()
        {
            // Same walk as GetConnectedHardpoints, but it is never skipped for non-control points.
            List<Hardpoint> hList = new List<Hardpoint>();

            for (int i = 0; i < parentFrame.Hardpoints.Count; i++)
            {
                //If the hardpoint is used
                if (parentFrame.Hardpoints[i].hardpointJoint != null && !hList.Contains(parentFrame.Hardpoints[i]))
                {
                    hList.Add(parentFrame.Hardpoints[i]);

                    if (GetJoinedHardpoint(parentFrame.Hardpoints[i]) != null)
                        hList = ListRecurse(hList, GetJoinedHardpoint(parentFrame.Hardpoints[i]).parentFrame);
                }
            }

            return hList;
        }

        //Gets hardpoints connected to hardpoints connected to this hardpoint's parent frame's hardpoints, so on and so forth
        private List<Hardpoint> ListRecurse(List<Hardpoint> hList, Frame f)
        {
            //Loop through hardpoints in this frame
            for (int hc = 0; hc < f.Hardpoints.Count; hc++)
            {
                //If the hardpoint is used
                if (f.Hardpoints[hc].hardpointJoint != null && !hList.Contains(f.Hardpoints[hc]))
                {
                    // Adds to the same list object it was given and returns it, so the callers'
                    // reassignment keeps one shared visited set across the whole recursion.
                    hList.Add(f.Hardpoints[hc]);

                    if (GetJoinedHardpoint(f.Hardpoints[hc]) != null)
                        hList = ListRecurse(hList, GetJoinedHardpoint(f.Hardpoints[hc]).parentFrame);
                }
            }

            return hList;
        }

        //Break connection to bot
        public void Unjoint(bool frameDestroyed)
        {
            // Unjoint only acts when the rejoin lockout and the global selection countdown are
            // both zero and a joint exists. The impulse pushes the frame away from the hardpoint.
            // Example: frame at (100,100) and hardpoint at (120,100) give an impulse of (-1400,0).
            if (unjointCount == 0 && Global.selectBotCountdown == 0 && hardpointJoint != null)
            {
                parentFrame.frameBody.ApplyLinearImpulse((parentFrame.frameBody.Position - Position) * 70);

                // Hardpoint-to-hardpoint link. Mode runs first while joined is still set, so the
                // weld flag is flipped back on both sides before the references are cleared. This
                // side's hardpointJoint is not nulled here; the !stop step below clears it.
                if (joined != null)
                {
                    joined.parentFrame.frameBody.ApplyLinearImpulse((joined.parentFrame.frameBody.Position - joined.Position) * 70);
                
                    if (isMode) Mode();
                    SoundEffects.PlayEffect(SoundEffects.hardpointOff, Position);
                    Global.world.RemoveJoint(hardpointJoint); //Force this one off block
                    Global.world.RemoveJoint(joined.hardpointJoint); //Force joined one off bot or hardpoint
                    joined.hardpointJoint = null; //Set other joint refs to null
                    joined.joined = null;
                    joined = null; //Set this joints refs to null

                    unjointCount = 200;
                }

                bool stop = false;

                // JoinBot always puts the bot on BodyB. A docked bot is therefore released only
                // when it is selected or the frame is being destroyed; otherwise stop keeps the
                // joint in place.
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (hardpointJoint != null && (Global.BotList[i].botBody == hardpointJoint.BodyA || (Global.BotList[i].botBody == hardpointJoint.BodyB && (Global.BotList[i].isSelected || frameDestroyed))))
                    {
                        if (isMode) Mode();
                        Global.world.RemoveJoint(hardpointJoint);
                        SoundEffects.PlayEffect(SoundEffects.hardpointOff, Position);
                        joined = null;

                        // Gives the bot back its own collision mask, which a control dock had
                        // narrowed to Cat3 and Cat4.
                        Global.BotList[i].botBody.CollidesWith = Global.BotList[i].cat; //Assign bot a fixture
                        Global.BotList[i].dock = null; //Set bot's dock to null

                        unjointCount = 200;
                    }
                    else if (hardpointJoint != null && (Global.BotList[i].botBody == hardpointJoint.BodyA || (Global.BotList[i].botBody == hardpointJoint.BodyB && !Global.BotList[i].isSelected))) stop = true;
                }

                // Runs when no docked bot refused release; it drops the joint and clears this
                // side's references.
                if (!stop)
                {
                    unjointCount = 200;
                    Global.world.RemoveJoint(hardpointJoint);
                    joined = null;
                    hardpointJoint = null;
                }
            }
        }

        //Changes hardpoint parameters for special hardpoints
        public void SetSpecialHardpoint(Type ty)
        {
            // The yellow effect and texture replace the default ones. Because LoadContent only
            // builds pointEffect when it is null, calling this before LoadContent keeps the yellow
            // effect. Setting specialBotType also disables hardpoint auto-linking and Mode.
            specialBotType = ty; //Save the type
            pointEffect = new ParticleEffect(); //reset point effect
            pointEffect = Global.content.Load<ParticleEffect>("Particles/hardpointyellow").DeepCopy(); //Load a better effect (yellow to look cooler)
            pointEffect.LoadContent(Global.content);
            pointEffect.Initialise();

            tex = Global.content.Load<Texture2D>("Sprites/hardpointyellow"); //Ling hardpoints are yellow
        }

        /// <summary>
        /// Must run before Update or Draw, since both use the effects and clickImage. Each effect
        /// is deep-copied so this hardpoint has its own particle state.
        /// </summary>
        public virtual void LoadContent(ContentManager theContentManager, World w)
        {
            powerEffect = new ParticleEffect();
            powerEffect = theContentManager.Load<ParticleEffect>("Particles/yellowlightningcircle").DeepCopy();
            powerEffect.LoadContent(theContentManager);
            powerEffect.Initialise();

            zapEffect = new ParticleEffect();
            zapEffect = theContentManager.Load<ParticleEffect>("Particles/yellowlightning").DeepCopy();
            zapEffect.LoadContent(theContentManager);
            zapEffect.Initialise();

            //unless this is a bot hardpoint
            if (pointEffect == null)
            {
                pointEffect = new ParticleEffect();
                pointEffect = theContentManager.Load<ParticleEffect>("Particles/hardpointblue").DeepCopy();
                pointEffect.LoadContent(theContentManager);
                pointEffect.Initialise();
            }

            //set up the disable effect
            disableEffect = new ParticleEffect();
            disableEffect = theContentManager.Load<ParticleEffect>("Particles/hardpointred").DeepCopy();
            disableEffect.LoadContent(theContentManager);
            disableEffect.Initialise();

            //set up the mode effect
            modeEffect = new ParticleEffect();
            modeEffect = theContentManager.Load<ParticleEffect>("Particles/hardpointgreen").DeepCopy();
            modeEffect.LoadContent(theContentManager);
            modeEffect.Initialise();

            //set up the button
            if (!isControl)
            {
                buttonBack = theContentManager.Load<Texture2D>("Sprites/transparent20");
            }
            else
            {
                buttonBack = theContentManager.Load<Texture2D>("Sprites/transparent50");
            }

            // Left click unjoins and right click toggles mode. The initial 20 by 20 size is
            // replaced each Update by Size, which is 32 by 32.
            clickImage = new Button(buttonBack, buttonBack, buttonBack, buttonBack); 
            clickImage.OnClick += new Button.Click(clickImage_OnClick);
            clickImage.OnRightClick += new Button.RightClick(clickImage_OnRightClick);
            clickImage.Width = 20;
            clickImage.Height = 20;

            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;
        }

        /// <summary>
        /// Requires research entry 11. Control is refused when any bot not owned by the current
        /// player is docked at a control hardpoint whose joint graph reaches this hardpoint.
        /// Otherwise the link is toggled, but only when it is jointed, this is not a control point,
        /// and control mode is off.
        /// </summary>
        private void clickImage_OnRightClick(Button sender)
        {
            if (ResearchList.resList[11].isResearched)
            {
                bool control = true;

                for (int i = 0; i < Global.BotList.Count; i++)
                {

                    if (Global.BotList[i].dock != null && Global.BotList[i].dock.isControl && Global.BotList[i].owner != Global.currentPlayer)
                    {
                        List<Hardpoint> joinList = Global.BotList[i].dock.GetConnectedHardpoints(true);

                        for (int j = 0; j < joinList.Count; j++)
                        {
                            if (joinList[j] == this)
                            {
                                control = false; //Enemy bot cannot be controlled because another enemy bot has lockdown
                            }
                        }
                    }
                }

                if (control)
                {
                    if (this.hardpointJoint != null && !isControl && !Global.controlMode)
                        this.Mode();
                }
            }
        }

        //Unjoin by clicking
        private void clickImage_OnClick(Button sender)
        {
            // Same enemy-lockdown check as the right click, run only outside control mode,
            // followed by a normal unjoint.
            if (!Global.controlMode)
            {
                bool control = true;

                for (int i = 0; i < Global.BotList.Count; i++)
                {

                    if (Global.BotList[i].dock != null && Global.BotList[i].dock.isControl && Global.BotList[i].owner != Global.currentPlayer)
                    {
                        List<Hardpoint> joinList = Global.BotList[i].dock.GetConnectedHardpoints(true);

                        for (int j = 0; j < joinList.Count; j++)
                        {
                            if (joinList[j] == this)
                            {
                                control = false; //Enemy bot cannot be controlled because another enemy bot has lockdown
                            }
                        }
                    }
                }

                if (control)
                {
                    Unjoint(false);
                }
            }
        }

        /// <summary>
        /// Swaps the shared joint between revolute, with collision between the bodies, and weld,
        /// without collision. It uses each side's parentPiece when set and each side's offset as
        /// the anchor. Both isMode flags flip together, and the partner gets preventMode so its
        /// next Mode call is consumed without toggling back. The last line clears this side's flag
        /// even when nothing was toggled.
        /// </summary>
        public void Mode()
        {
            if (preventMode == false && specialBotType == null && joined != null && !Global.showOrePanel) //One cannot disable if one is a laser
            {
                Body outer = parentFrame.frameBody;
                Body inner = joined.parentFrame.frameBody;

                if (parentPiece != null)
                {
                    outer = parentPiece;
                }

                if (joined.parentPiece != null)
                {
                    inner = joined.parentPiece;
                }

                Global.world.RemoveJoint(hardpointJoint);

                Vector2 anchor = new Vector2(offset.X, -offset.Y);
                Vector2 axis = new Vector2(joined.offset.X, -joined.offset.Y);

                Joint j;

                if (isMode)
                {
                    j = new RevoluteJoint(outer, inner, anchor, axis);
                    j.CollideConnected = true;
                }
                else
                {
                    j = new WeldJoint(outer, inner, anchor, axis);
                    j.CollideConnected = false;
                }

                Global.world.AddJoint(j);

                hardpointJoint = j;
                joined.hardpointJoint = j;
                joined.isMode = !joined.isMode;
                isMode = !isMode;

                joined.preventMode = true;
            }

            preventMode = false;
        }

        /// <summary>
        /// Only control points can jump. Distinct frames and distinct jump-drive frames are counted
        /// across the joint graph, along with the distinct Star-typed stars bound by docked binder
        /// bots. Both counts must reach ceil(frames/10); for 23 frames that means 3 stars and 3
        /// jump drives. On success frames, hardpoints, bots, their deployed planetoids and the
        /// stars are all shifted by (-x,-y) and true is returned.
        /// </summary>
        public bool AttemptJumpTo(int x, int y)
        {
            if (isControl)
            {
                int jumpDCount = 0;
                List<Frame> fr = new List<Frame>();
                List<Star> st = new List<Star>();

                List<Hardpoint> connectedHardpoints = GetConnectedHardpoints(true);
                List<Bot> connectedBots = GetConnectedBots(connectedHardpoints);

                // jumpDCount is raised before the frame is added to fr, so a jump-drive frame
                // reached through several hardpoints is counted once.
                for (int i = 0; i < connectedHardpoints.Count; i++)
                {
                    if (connectedHardpoints[i].parentFrame.FRAME_TYPE == FrameType.JumpDrive && !fr.Contains(connectedHardpoints[i].parentFrame))
                    {
                        jumpDCount++;
                    }

                    if (!fr.Contains(connectedHardpoints[i].parentFrame))
                    {
                        fr.Add(connectedHardpoints[i].parentFrame);
                    } 
                }

                //Collect the stars bound by binder bots
                for (int i = 0; i < connectedBots.Count; i++)
                {
                    if (connectedBots[i].GetType() == typeof(BinderBot))
                    {
                        for (int j = 0; j < ((BinderBot)connectedBots[i]).boundStars.Count; j++)
                        {
                            if (((BinderBot)connectedBots[i]).boundStars[j].type == StarType.Star)
                            {
                                if (!st.Contains(((BinderBot)connectedBots[i]).boundStars[j]))
                                    st.Add(((BinderBot)connectedBots[i]).boundStars[j]);
                            }
                        }
                    }
                }

                //The number of stars attached to the ship in question must be at least one per ten frames in the ship
                //Also, there must be a jump drive for every 10 frames attached too
                if (st.Count >= (int)Math.Ceiling(fr.Count / 10.0) && jumpDCount >= (int)Math.Ceiling(fr.Count / 10.0))
                {
                    //Loop through frames
                    for (int i = 0; i < fr.Count; i++)
                    {
                        //Move each frame
                        fr[i].frameBody.Position -= new Vector2(x, y);

                        //Move hardpoints
                        for (int j = 0; j < fr[i].Hardpoints.Count; j++)
                        {
                            // Hardpoint positions are shifted here too, but the next Update
                            // recomputes them from the frame body anyway.
                            fr[i].Hardpoints[j].Position -= new Vector2(x, y);
                        }
                    }

                    //Loop through bots
                    for (int i = 0; i < connectedBots.Count; i++)
                    {
                        //If this bot has a binder, then it needs special action
                        if (connectedBots[i].GetType() == typeof(BinderBot))
                        {
                            for (int j = 0; j < ((BinderBot)connectedBots[i]).boundBots.Count; j++)
                            {
                                ((BinderBot)connectedBots[i]).Bind(Global.world, ((BinderBot)connectedBots[i]).boundBots[j].botBody, -1);
                            }
                        }

                        //if the bot is deployed, move the planet
                        if (connectedBots[i].isDeployed)
                        {
                            // A deployed bot moves the planetoid whose circle body is the far end
                            // of its deploy joint, so the planetoid stays attached.
                            for (int j = 0; j < Global.PlanetoidList.Count; j++)
                            {
                                if (connectedBots[i].deployJoint.BodyB == Global.PlanetoidList[j].circleBody)
                                {
                                    Global.PlanetoidList[j].circleBody.Position -= new Vector2(x, y);
                                }
                            }
                        }

                        //Move bot body
                        connectedBots[i].botBody.Position -= new Vector2(x, y);
                    }

                    //Loop through stars
                    for (int i = 0; i < st.Count; i++)
                    {
                        // Stars move with the ship because they were collected from the bound
                        // lists above.
                        st[i].circleBody.Position -= new Vector2(x, y);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Advances all five effects by the elapsed seconds; Update does the same itself.
        /// </summary>
        public void UpdateEffect(GameTime theGameTime)
        {
            float timer = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            pointEffect.Update(timer);
            disableEffect.Update(timer);
            modeEffect.Update(timer);
            powerEffect.Update(timer);
            zapEffect.Update(timer);
        }

        //Called for hardpoints - Joins bot to this hardpoint
        public void JoinBot(Bot b)
        {
            // The bot is anchored at its body origin and the frame side at the hardpoint offset. A
            // control point accepts only a bot with BOT_SIZE 50, and a normal point only one with
            // BOT_SIZE 20; any other pairing creates no joint and leaves the bot undocked. Bot
            // docking never sets joined.
            Body parentBody = parentFrame.frameBody;
            if (parentPiece != null)
            {
                parentBody = parentPiece;
            }
            Vector2 localPointParent = new Vector2(offset.X, -offset.Y);
            Vector2 localPointOther = new Vector2(0f, 0f);
            
            if (isControl && b.BOT_SIZE == 50)
            {
                // Docking on a battle frame turns on every turret and hands them to the bot's
                // owner.
                if (parentFrame.FRAME_TYPE == FrameType.Battle)
                {
                    for (int i = 0; i < parentFrame.turretList.Count; i++)
                    {
                        parentFrame.turretList[i].active = true;
                        parentFrame.turretList[i].owner = b.owner;
                    }
                }

                SoundEffects.PlayEffect(SoundEffects.hardpointOn, Position);
                // The bot is turned to the frame's rotation minus a quarter turn before the weld,
                // so the weld holds that relative angle.
                b.botBody.Rotation = parentFrame.frameBody.Rotation - (float)(Math.PI / 2);

                WeldJoint j = new WeldJoint(parentBody,
                    b.botBody, localPointParent, localPointOther);
                j.CollideConnected = false;

                Global.world.AddJoint(j);
                hardpointJoint = j;

                // The collision mask narrowed just below is what Unjoint later restores from the
                // bot's own category.
                b.dock = this;

                //So this bot won't destroy itself when entering a planet's influence
                b.botBody.CollidesWith = Category.Cat3 | Category.Cat4;
            }
            else if (!isControl && b.BOT_SIZE == 20)
            {
                SoundEffects.PlayEffect(SoundEffects.hardpointOn, Position);
                RevoluteJoint j = new RevoluteJoint(parentBody,
                    b.botBody, localPointParent, localPointOther);
                j.CollideConnected = false;

                Global.world.AddJoint(j);
                hardpointJoint = j;

                b.dock = this;
            }
        }
        
        //Called for hardpoints - Joins hardpoint parenting a bot to this hardpoint
        public void JoinHardpoint(Hardpoint b)
        {
            // Does nothing when both hardpoints sit on the same body. New links always start as
            // revolute joints with collision between the bodies, so isMode stays false on both
            // sides.
            Vector2 localPointParent = new Vector2(offset.X, -offset.Y);
            Vector2 localPointOther = new Vector2(b.offset.X, -b.offset.Y);

            Body A = parentFrame.frameBody;
            if (parentPiece != null)
            {
                A = parentPiece;
            }

            Body B = b.parentFrame.frameBody;
            if (b.parentPiece != null)
            {
                B = b.parentPiece;
            }

            if (A != B)
            {
                SoundEffects.PlayEffect(SoundEffects.hardpointOn, Position);
                RevoluteJoint j = new RevoluteJoint(A, B, localPointParent, localPointOther);
                j.CollideConnected = true;

                Global.world.AddJoint(j);
                hardpointJoint = j;

                joined = b;
                b.hardpointJoint = j; //a smart join makes both hardpoints have a joint
                b.joined = this;
            }
        }

        /// <summary>
        /// Order per call: warmup tick, then either control-point bot gathering or the hardpoint
        /// link search, then bot docking, then repositioning from the frame, then the button and
        /// lockout updates, then the effects and any deferred Mode.
        /// </summary>
        public virtual void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            if (warmupCountdown > 0)
                warmupCountdown--;

            //If this is a control point
            if (isControl)
            {
                List<Hardpoint> joinHardpoints = GetConnectedHardpoints(true);
                CommandableBots = GetConnectedBots(joinHardpoints);
            }
            else if (specialBotType == null && unjointCount == 0 && hardpointJoint == null && warmupCountdown == 0) //If this is a hardpoint and is available
            {
                // The first other free hardpoint within 20 units ends the search even when a
                // docked bot blocks the join, so a nearer candidate later in the lists is never
                // tried in that pass.
                bool stop = false;

                //Hardpoint
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    for (int hc = 0; hc < Global.FrameList[i].Hardpoints.Count; hc++)
                    {
                        if (!stop)
                        {
                            if (Global.FrameList[i].Hardpoints[hc] != this && Global.FrameList[i].Hardpoints[hc].hardpointJoint == null)
                            {
                                float dx = Global.FrameList[i].Hardpoints[hc].Position.X - this.Position.X;
                                float dy = Global.FrameList[i].Hardpoints[hc].Position.Y - this.Position.Y;
                                double d = Math.Sqrt(dx * dx + dy * dy);

                                if (d < 20)
                                {
                                    //check to see that neither hardpoint is used
                                    bool dock = false;

                                    for (int j = 0; j < Global.BotList.Count; j++)
                                    {
                                        // Any bot docked on either candidate blocks the link.
                                        if (Global.BotList[j].dock != null && (Global.BotList[j].dock == Global.FrameList[i].Hardpoints[hc] || Global.BotList[j].dock == this))
                                        {
                                            dock = true;
                                            break; //Done
                                        }
                                    }

                                    if (!dock)
                                    {
                                        JoinHardpoint(Global.FrameList[i].Hardpoints[hc]);
                                    }

                                    stop = true;
                                } 
                            }
                        }
                    }
                }
            }

            //Regular process continues independently of whether or not this hardpoint is a control point, also bot
            if (unjointCount == 0 && hardpointJoint == null && warmupCountdown == 0)
            {
                bool stop = false;

                //bot loop
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (!stop) //If it has not already joined
                    {
                        float dx = Position.X - Global.BotList[i].Position.X;
                        float dy = Position.Y - Global.BotList[i].Position.Y;
                        double d = Math.Sqrt(dx * dx + dy * dy);

                        // Docking radius is 20 for normal points and 50 for control points.
                        int myCondition = 20;
                        if (isControl)
                        {
                            myCondition = 50;
                        }

                        if (d < myCondition && Global.BotList[i].dock == null)
                        {
                            // stop is set even if JoinBot rejects the bot for its size, so only
                            // the first bot in range is tried each Update.
                            JoinBot(Global.BotList[i]);

                            stop = true;
                        }
                    }
                } 
            }

            //Manage the dockspace
            //First, move the joint based on the orientation of the frame
            Vector2 newCenter = parentFrame.frameBody.Position + new Vector2((float)Math.Sin(parentFrame.frameBody.Rotation) * offset.Y,
                -((float)Math.Cos(parentFrame.frameBody.Rotation) * offset.Y));
            // The offset is rotated by the body angle. Example at rotation 0 with offset (20,30):
            // body + (0,-30) + (20,0), so a positive offset.Y places the hardpoint above the body
            // on screen.
            newCenter = new Vector2((float)Math.Cos(parentFrame.frameBody.Rotation) * offset.X, (float)Math.Sin(parentFrame.frameBody.Rotation) * offset.X) + newCenter;

            // On claw frames, hardpoints 0 to 2 follow the frame body, 3 and 4 follow piece1, and
            // the rest follow piece2, using the same rotation formula.
            if (parentFrame.FRAME_TYPE != FrameType.Claw || this == parentFrame.Hardpoints[0] || this == parentFrame.Hardpoints[1] || this == parentFrame.Hardpoints[2])
            {
                Position.X = newCenter.X;
                Position.Y = newCenter.Y;
            }
            else if (this == parentFrame.Hardpoints[3] || this == parentFrame.Hardpoints[4])
            {
                Vector2 temp = parentFrame.piece1.Position + new Vector2((float)Math.Sin(parentFrame.piece1.Rotation) * offset.Y,
                -((float)Math.Cos(parentFrame.piece1.Rotation) * offset.Y));
                temp = new Vector2((float)Math.Cos(parentFrame.piece1.Rotation) * offset.X, (float)Math.Sin(parentFrame.piece1.Rotation) * offset.X) + temp;
                Position.X = temp.X;
                Position.Y = temp.Y;
            }
            else
            {
                Vector2 temp = parentFrame.piece2.Position + new Vector2((float)Math.Sin(parentFrame.piece2.Rotation) * offset.Y,
                -((float)Math.Cos(parentFrame.piece2.Rotation) * offset.Y));
                temp = new Vector2((float)Math.Cos(parentFrame.piece2.Rotation) * offset.X, (float)Math.Sin(parentFrame.piece2.Rotation) * offset.X) + temp;
                Position.X = temp.X;
                Position.Y = temp.Y;
            }
            
            //Second, adjust the position and background parameters
            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;

            // The background rectangle holds screen coordinates, camera offset included, because
            // Draw uses it directly.
            backgroundRectangle.X = (int)Position.X + cameraPositionX;
            backgroundRectangle.Y = (int)Position.Y + cameraPositionY;

            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;

            clickImage.cameraPositionX = cameraPositionX;
            clickImage.cameraPositionY = cameraPositionY;
            clickImage.Name = "PointButton";

            clickImage.Width = Size.Width;
            clickImage.Height = Size.Height;
            // Centres the button on the hardpoint on screen, e.g. Left = Position.X - 16 +
            // cameraPositionX.
            clickImage.Left = (int)Position.X - backgroundRectangle.Width / 2 + cameraPositionX;
            clickImage.Top = (int)Position.Y - backgroundRectangle.Height / 2 + cameraPositionY;
            clickImage.Update();

            //Decrement the unjointCount
            if (unjointCount > 0)
            {
                unjointCount--;
            }

            //Update the effects
            float theTimer = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            pointEffect.Update(theTimer);
            disableEffect.Update(theTimer);
            modeEffect.Update(theTimer);
            powerEffect.Update(theTimer);
            zapEffect.Update(theTimer);

            // Runs the deferred toggle once a joint exists, after the joining steps above have had
            // their chance in this call.
            if (preMode && hardpointJoint != null)
            {
                preMode = false;
                Mode();
            }
        }

        /// <summary>
        /// ticker climbs to 2. Then, on 9 of 10 rolls, a new sprite column from 0 to 9 and a
        /// rotation from 0 to about 3.1 are picked and ticker restarts; on the other roll ticker
        /// stays at 2 and the reroll is tried on the next call.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (Global.draw)
            {
                if (ticker < 2) ticker++;
                if (ticker == 2) //Reset the open-close animation
                {
                    if (Global.rand.Next(0, 10) != 0) //Every once in a while for randomness, give the tractor beam a rest
                    {
                        frCount = Global.rand.Next(0, 10);
                        rot = (float)(Global.rand.NextDouble() * 3.1f);
                        ticker = 0;
                    }
                }

                // In high quality, non-control hardpoints draw only when countdown has run out,
                // which thins out particle triggers at low zoom; low quality and control points
                // draw every call.
                if (Global.lowQuality || countdown <= 0 || isControl)
                {
                    Vector2 fancyNewPosition = new Vector2(Position.X + cameraPositionX, Position.Y + cameraPositionY);
                    if (isPowered)
                    {
                        // Only one hardpoint of a linked pair draws the power ring, because the
                        // one that draws first sets powerDrawn.
                        if (joined == null || (joined != null && !joined.powerDrawn))
                        {
                            int pt = 52;
                            if (overloadCooldown > 0)
                            {
                                pt = 51;
                            }
                            ExtendedParticleEffect.Trigger(powerEffect, ref fancyNewPosition, HARDPOINT_SIZE, (float)Math.PI, pt, new Vector2(), false, 1f);
                            powerDrawn = true;
                        }
                    }
                    // The point effect is drawn when there is no partner, or when the partner has
                    // not drawn its point and this side has not drawn power. The states take
                    // priority in this order: lockout, weld, purple, then standard.
                    if (((joined == null || !joined.pointDrawn) && !powerDrawn) || joined == null)
                    {
                        pointDrawn = true;
                        if (unjointCount > 0) //Draw the disable effect when a recent unjoint is present
                        {
                            if (!Global.lowQuality || isControl)
                                ExtendedParticleEffect.Trigger(disableEffect, ref fancyNewPosition, HARDPOINT_SIZE, (float)Math.PI, 2, prevPos, false, 1f);
                            else
                                spriteBatch.Draw(disabletex, backgroundRectangle, new Rectangle(32 * frCount, 0, 31, 32), Color.White, rot, new Vector2((int)(Size.Width / 2), (int)(Size.Height / 2)), SpriteEffects.None, 0f);
                        }
                        else //Draw the other effects otherwise
                        {
                            if (isMode) //Draw the mode effect if in mode
                            {
                                if (!Global.lowQuality || isControl)
                                    ExtendedParticleEffect.Trigger(modeEffect, ref fancyNewPosition, HARDPOINT_SIZE, (float)Math.PI, 2, prevPos, false, 1f);
                                else
                                    spriteBatch.Draw(modetex, backgroundRectangle, new Rectangle(32 * frCount, 0, 31, 32), Color.White, rot, new Vector2((int)(Size.Width / 2), (int)(Size.Height / 2)), SpriteEffects.None, 0f);
                            }
                            else if (isPurple) //Draw the purple effect if currently discriminating
                            {
                                if (Global.lowQuality)
                                {
                                    // The purple texture is stored into tex, so later low-quality
                                    // draws of the standard state also use it.
                                    tex = Global.content.Load<Texture2D>("Sprites/hardpointpurple");
                                    spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(32 * frCount, 0, 31, 32), Color.White, rot, new Vector2((int)(Size.Width / 2), (int)(Size.Height / 2)), SpriteEffects.None, 0f);
                                }
                                else
                                    ExtendedParticleEffect.Trigger(pointEffect, ref fancyNewPosition, HARDPOINT_SIZE, (float)Math.PI, 44, prevPos, false, 1f);
                            }
                            else //Draw standard otherwise
                            {
                                if (!Global.lowQuality || isControl)
                                    ExtendedParticleEffect.Trigger(pointEffect, ref fancyNewPosition, HARDPOINT_SIZE, (float)Math.PI, 2, prevPos, false, 1f);
                                else
                                    spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(32 * frCount, 0, 31, 32), Color.White, rot, new Vector2((int)(Size.Width / 2), (int)(Size.Height / 2)), SpriteEffects.None, 0f);
                            }
                        }
                    }

                    // Example: zoom 0.5 gives int(4)-1 = 3, so three calls are skipped between
                    // draws; zoom 1 or above gives 0 or -1, so it draws every call.
                    countdown = ((int)(1 / Global.zoom / Global.zoom)) - 1;
                }
                else
                    countdown--;

                countWait = 20;
                // Stored after drawing so the next call's particle triggers receive the previous
                // screen position.
                prevPos = Position + Global.cameraPosition;
            }
        }
    }
}

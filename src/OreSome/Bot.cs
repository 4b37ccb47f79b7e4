/*
 * Runs one bot as a Farseer physics body with its own ore hopper, particle effects and on-screen
 * button. Setup fixes Size and Position, which LoadContent uses to build the body, effects and
 * button, so Setup must run before LoadContent. LoadContent must then run before Update or Draw,
 * because both use what it creates. Each Update restores health, hands control to AI logic or does
 * player-side map discovery, beacon drift and sector naming, then moves the sprite rectangles and
 * button onto the body. Ore blocks pass between the bot's Hopper, the planetoid it is jointed to
 * by Deploy, hopper or freighter frames reached through its dock, and planetoids held by other
 * deployed bots docked on those hardpoints. Steering goes through TurnTowards and
 * TurnFrameTowards, which compare a heading taken from Rotation with the bearing to a point and
 * call Action turn methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using ProjectMercury;
using Ruminate.GUI.Framework;
using Ruminate.GUI.Content;

namespace OreSome
{
    /// <summary>
    /// Bot extends Sprite and uses its Position, Size and mRotation fields. Subclasses are told
    /// apart by exact GetType() comparisons throughout, so a further subclass of, say, BuildBot
    /// does not match the BuildBot branches.
    /// </summary>
    public class Bot : Sprite
    {
        //shared common properties
        public WeldJoint weldJoint;
        /// <summary>
        /// Deploy creates this joint, with the planetoid as BodyB. The ore methods and Draw find
        /// the bot's planetoid by comparing BodyB with each planetoid's circleBody. Most of them
        /// read it once isDeployed is true without a null check, so isDeployed must only be true
        /// when this joint is set.
        /// </summary>
        public RevoluteJoint deployJoint;
        /// <summary>
        /// Update steers toward this body only while it matches the frameBody of a powered frame in
        /// Global.FrameList. If no such frame exists, Update sets it back to null.
        /// </summary>
        public Body beaconBody;
        public Body shieldBody;
        /// <summary>
        /// Compared with Global.currentPlayer to choose player-side behaviour, a random name, the
        /// range circle and the animated sprite. In Update it can be overridden by controller.
        /// </summary>
        public BotOwner owner;
        /// <summary>
        /// Pulses between about 0.98 and 1.03 once Draw has run a few times; the first draws grow
        /// it from 0.95.
        /// </summary>
        private float scale = .95f;
        private bool scaleReverse = false;
        Texture2D oreCircle;
        /// <summary>
        /// Any value other than BotOwner.World replaces owner when Update picks which logic drives
        /// the bot, and it makes the controlled ring effect fire every tick.
        /// </summary>
        public BotOwner controller = BotOwner.World;
        public int damagedCountdown = 0;

        //sort of shared common properties
        public bool activeAbilityOn = false;
        public BotTask task = BotTask.None;
        public BotState state = BotState.Passive;
        public bool ORE_GREEN = false;
        public bool ORE_BLUE = false;
        public bool ORE_YELLOW = false;
        public bool ORE_RED = false;
        public bool ORE_CYAN = false;
        public bool ORE_PINK = false;
        public bool ORE_ORANGE = false;
        public bool ORE_PURPLE = false;
        public bool ORE_WHITE = false;
        public int ORE_MAXCOOLDOWN = 10;
        public int ORE_COOLDOWN = 10;
        /// <summary>
        /// Diameter of the ore range circle. IsInDropRange accepts points within half of it. Update
        /// doubles it once after research 41, and multiplies it by ten once for the shipyard
        /// builder.
        /// </summary>
        public int BOT_OREDISTANCE = 100;
        /// <summary>
        /// Draw shows a coloured control-mode marker only for values 1 to 4. The default of -1, or
        /// any other value, draws none.
        /// </summary>
        public int Channel = -1;
        /// <summary>
        /// Hardpoint the bot is docked on. When it is not null, the ore methods also reach frames
        /// and bots linked through GetConnectedHardpointsNonControl.
        /// </summary>
        public Hardpoint dock = null;
        public string BOT_ASSETNAME = "";
        public string BOT_SELECTASSETNAME = "Sprites/selectrect";
        /// <summary>
        /// Reload value for BOT_CURRENTREGENRATE: Update restores one health point each time that
        /// countdown reaches zero, so with 100 the bot heals one point per 100 updates.
        /// </summary>
        public int BOT_REGENRATE = 100;
        public int BOT_CURRENTREGENRATE = 0;
        public int BOT_SPEED = 0;
        public int BOT_SIZE = 0;
        public int BOT_MAXHEALTH = 0;
        public int BOT_CURRENTHEALTH = 0;
        /// <summary>
        /// AttemptPull stops pulling once Hopper.Count reaches this. Drops and pushes into frames
        /// are limited by the frame's own FRAME_HOPPERSIZE instead.
        /// </summary>
        public int BOT_HOPPERSIZE = 100;
        /// <summary>
        /// ApplyThrust adds no new impulse once the body's speed reaches this value. Damping alone
        /// then slows it.
        /// </summary>
        public int BOT_MAXSPEED = 100;
        public int BOT_RANGE = 0;
        /// <summary>
        /// Ore the bot carries. The Attempt methods move Block objects between this list, planetoid
        /// Blocks lists and frame Hopper lists, and do not copy them.
        /// </summary>
        public List<Block> Hopper = new List<Block>();
        public bool isSelected = false;
        public bool isDeployed = false;
        public string botName = " ";
        /// <summary>
        /// Same mask that LoadContent gives botBody.CollidesWith. LoadContent builds that mask
        /// itself and does not read this field.
        /// </summary>
        public Category cat = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11; 
        
        //Common properties
        public ParticleEffect engine;
        public ParticleEffect cyanteleport;
        public ParticleEffect buff;
        public ParticleEffect brake;
        public ParticleEffect controlledEffect;
        public Body botBody;
        public Texture2D tex;
        public Texture2D singleTex;
        private Texture2D selecttex;
        private Texture2D deployTex;
        private Texture2D healthBarTex;
        public Texture2D glowTex;
        public Int32 cameraPositionX;
        public Int32 cameraPositionY;
        public Microsoft.Xna.Framework.Rectangle backgroundRectangle;
        private Microsoft.Xna.Framework.Rectangle backgroundSelectRectangle;
        private Texture2D buttonBack;
        /// <summary>
        /// Static, so one target is shared by every bot. SpotterHitCallback compares ray hits
        /// against it.
        /// </summary>
        public static Body destinationStaticBody;
        public Body destinationBody;
        public Vector2 destinationVector;
        /// <summary>
        /// Last position used to trigger the teleport effect. It is passed back into the next
        /// trigger as the previous point.
        /// </summary>
        private Vector2 prevTele = new Vector2();
        /// <summary>
        /// Last impulse given to ApplyThrust, stored even when the speed cap skipped it. AllStop
        /// and Slow apply its negative to cancel all of it or three quarters of it.
        /// </summary>
        public Vector2 currentImpulse;
        /// <summary>
        /// Previous exhaust point, passed to the next engine trigger so the effect can run between
        /// the two positions.
        /// </summary>
        public Vector2 prevEnginePos;
        public bool abilityfired = false;
        public bool braked = false;
        public int setupWait = 100;

        /// <summary>
        /// Transparent button placed over the sprite by SetPosition each update, so the bot can be
        /// clicked.
        /// </summary>
        public Button clickable;
	
	public bool attacking = false;

        public bool doubledOreDist = false;
        public bool shipyardOreDist = false;

        public bool allowCommand = true;


        //Movement vars
        private bool forwards = true;
        private int frCount = 0;
        private int ticker = 0;

        //Raycast vars
        public static RayCastCallback _SpotterCallback = SpotterHitCallback;
        /// <summary>
        /// Set by SpotterHitCallback when the ray crosses destinationStaticBody. The callback never
        /// clears it, so it holds its value until something else resets it.
        /// </summary>
        public static Body hitBody = null;

	/// <summary>
	/// Does not call Setup, so deployTex, oreCircle, Size, Position and the rectangles keep their
	/// defaults until Setup is called.
	/// </summary>
	public Bot() {
	}
	
        /// <summary>
        /// Passes the spawn point, taken as the bot's centre, to Setup.
        /// </summary>
        public Bot(Int32 x, Int32 y)
        {
            Setup(x, y);
        }

        /// <summary>
        /// Picks the display name, loads the deploy and range textures, and sizes and centres the
        /// rectangles from BOT_SIZE. BOT_SIZE must already hold the subclass value when this runs,
        /// or Size becomes 0 by 0 and LoadContent builds a zero-sized rectangle body.
        /// </summary>
        public void Setup(Int32 x, Int32 y)
        {
            botName = "";
            // Exact type match chooses the default name. A type not listed here keeps the empty
            // string set just above.
            if (GetType() == typeof(BuildBot)) { botName = "Builder Bot"; }
            else if (GetType() == typeof(BoomerBot)) { botName = "Boomer Bot"; }
            else if (GetType() == typeof(BlasterBot)) { botName = "Blaster Bot"; }
            else if (GetType() == typeof(BinderBot)) { botName = "Binder Bot"; }
            else if (GetType() == typeof(BouncerBot)) { botName = "Barrier Bot"; }
            else if (GetType() == typeof(BoosterBot)) { botName = "Booster Bot"; }
            else if (GetType() == typeof(BreakerBot)) { botName = "Breaker Bot"; }
            else if (GetType() == typeof(BufferBot)) { botName = "Buffer Bot"; }
            else if (GetType() == typeof(BrainerBot)) { botName = "Brainer Bot"; }
            else if (GetType() == typeof(BlowerBot)) { botName = "Blower Bot"; }
            else if (GetType() == typeof(BonderBot)) { botName = "Bonder Bot"; }
            else if (GetType() == typeof(BridgerBot)) { botName = "Bridger Bot"; }

            // Reads owner as it is when Setup runs, so the random name is only possible if owner
            // already equals the current player.
            if (owner == Global.currentPlayer)
            {
                //occasionally pick a random name from the list if no other bot has it
                int check = Global.rand.Next(0,50);
                if(check == 0)
                {
                    
                    int index = Global.rand.Next(0, Global.botNames.Length);
                    bool b = false;
                    // Scans every bot without stopping early. b ends true if any bot already has
                    // the chosen name, and the default type name is then kept.
                    for (int i = 0; i < Global.BotList.Count; i++)
                    {
                        if (Global.BotList[i].botName.Equals(Global.botNames[index])) { b = true; }
                    }

                    if (!b)
                    {
                        botName = Global.botNames[index];
                    }
                }

            }

            // Loaded from Global.content, not the ContentManager given to LoadContent. Draw uses
            // deployTex when deployed and oreCircle for the range and channel circles.
            deployTex = Global.content.Load<Texture2D>("Sprites/deploy");
            oreCircle = Global.content.Load<Texture2D>("Sprites/circle2");
            //Sets the bounds for the rectangle that is used to draw the character.
            backgroundRectangle = new Rectangle(x, y, BOT_SIZE, BOT_SIZE);
            backgroundSelectRectangle = new Rectangle(x, y, BOT_SIZE, BOT_SIZE);
            //Sets the size that is used for collision detection. Sets this size to the same as the
            //backgroundRectangle size since both the same width and height.
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;

            //Changes position to Center character
            Position.X = x - Size.Width / 2;
            Position.Y = y - Size.Height / 2;

            //Centers the Rectangle
            backgroundRectangle.X = (Int32)Position.X;
            backgroundRectangle.Y = (Int32)Position.Y;
            backgroundSelectRectangle.X = (Int32)Position.X;
            backgroundSelectRectangle.Y = (Int32)Position.Y;


        }

        /// <summary>
        /// Moves the given block out of Hopper to the first place with room and returns whether it
        /// moved. The order is: hopper or freighter frames linked through the dock, then planetoids
        /// held by other deployed bots on those hardpoints, then the bot's own planetoid. The
        /// dropped flag keeps later candidates from also taking the block, so it lands in at most
        /// one place. blo must be in Hopper, since only Hopper.Remove takes it out.
        /// </summary>
        public Boolean AttemptDrop(Block blo)
        {
            Boolean dropped = false;
            
            //if you are on a non controllable frame
            if (dock != null)
            {
                // Hardpoints reachable from the dock through non-control links. Several of them
                // can belong to the same frame.
                List<Hardpoint> connectedPoints = dock.GetConnectedHardpointsNonControl();
                // Frames already looked at. A frame reached through two hardpoints is then offered
                // the block only once.
                List<Frame> stuck = new List<Frame>();
                for (int i = 0; i < connectedPoints.Count; i++)
                {
                    if(!stuck.Contains(connectedPoints[i].parentFrame)){
                        stuck.Add(connectedPoints[i].parentFrame);
                        if (connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Hopper || connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Freighter)
                        {
                            // A frame takes the block only while its Hopper holds fewer than
                            // FRAME_HOPPERSIZE blocks. A full frame is skipped and the search goes
                            // on.
                            if (!dropped && connectedPoints[i].parentFrame.Hopper.Count < connectedPoints[i].parentFrame.FRAME_HOPPERSIZE)
                            {
                                dropped = true;
                                connectedPoints[i].parentFrame.Hopper.Add(blo);
                                Hopper.Remove(blo);
                            }
                        }
                    }
                }

                // Second route: another deployed bot docked on one of the linked hardpoints lends
                // its planetoid. The bot is found by checking each one in Global.BotList against
                // each hardpoint.
                for (int i = 0; i < connectedPoints.Count; i++)
                {
                    for (int j = 0; j < Global.BotList.Count; j++)
                    {
                        if (Global.BotList[j] != this && Global.BotList[j].dock == connectedPoints[i] && Global.BotList[j].isDeployed)
                        {
                            for (int k = 0; k < Global.PlanetoidList.Count; k++)
                            {
                                // The other bot's deployJoint.BodyB names its planetoid; the loop
                                // finds the entry in Global.PlanetoidList whose circleBody
                                // matches.
                                if (Global.BotList[j].deployJoint.BodyB == Global.PlanetoidList[k].circleBody)
                                {
                                    if (!dropped && Global.PlanetoidList[k].Blocks.Count < Global.PlanetoidList[k].MAX_ORE)
                                    {
                                        dropped = true;
                                        // The block gets a new random spot inside the planetoid's
                                        // radius, centred on its circleBody, before it is added to
                                        // Blocks, so it is drawn on the planetoid and not where it
                                        // was.
                                        blo.Position = RegionGenerator.GetRandomPosition((int)Global.PlanetoidList[k].circleBody.Position.X,
                                                (int)Global.PlanetoidList[k].circleBody.Position.Y,
                                                Global.PlanetoidList[k].diameter / 2, .05, 1);
                                        Global.PlanetoidList[k].Blocks.Add(blo);
                                        Hopper.Remove(blo);
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Last route: the planetoid this bot is jointed to. It is tried only if dock routes
            // found no room, and it is limited by the same MAX_ORE rule.
            if (isDeployed)
            {
                for (int k = 0; k < Global.PlanetoidList.Count; k++)
                {
                    if (deployJoint.BodyB == Global.PlanetoidList[k].circleBody)
                    {
                        if (!dropped && Global.PlanetoidList[k].Blocks.Count < Global.PlanetoidList[k].MAX_ORE)
                        {
                            dropped = true;
                            blo.Position = RegionGenerator.GetRandomPosition((int)Global.PlanetoidList[k].circleBody.Position.X,
                                    (int)Global.PlanetoidList[k].circleBody.Position.Y,
                                    Global.PlanetoidList[k].diameter / 2, .05, 1);
                            Global.PlanetoidList[k].Blocks.Add(blo);
                            Hopper.Remove(blo);
                        }
                    }
                }
            }
            // False means no route had room and the block is still in Hopper.
            return dropped;
        }

        /// <summary>
        /// Same routes, order and single-destination rule as AttemptDrop, but picks the block by
        /// position in Hopper. hopperIndex must be a valid index; after a successful push the later
        /// blocks shift down by one.
        /// </summary>
        public Boolean AttemptPush(Int32 hopperIndex)
        {
            Boolean pushed = false;

            //if you are on a non controllable frame
            if (dock != null)
            {
                List<Hardpoint> connectedPoints = dock.GetConnectedHardpointsNonControl();
                List<Frame> stuck = new List<Frame>();
                for (int i = 0; i < connectedPoints.Count; i++)
                {
                    if (!stuck.Contains(connectedPoints[i].parentFrame))
                    {
                        stuck.Add(connectedPoints[i].parentFrame);
                        if (connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Hopper || connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Freighter)
                        {
                            if (!pushed && connectedPoints[i].parentFrame.Hopper.Count < connectedPoints[i].parentFrame.FRAME_HOPPERSIZE)
                            {
                                pushed = true;
                                // The block is added to the frame before RemoveAt, because the
                                // index would point elsewhere once the entry is gone.
                                connectedPoints[i].parentFrame.Hopper.Add(Hopper[hopperIndex]);
                                Hopper.RemoveAt(hopperIndex);
                            }
                        }
                    }
                }

                for (int i = 0; i < connectedPoints.Count; i++)
                {
                    for (int j = 0; j < Global.BotList.Count; j++)
                    {
                        if (Global.BotList[j] != this && Global.BotList[j].dock == connectedPoints[i] && Global.BotList[j].isDeployed)
                        {
                            for (int k = 0; k < Global.PlanetoidList.Count; k++)
                            {
                                if (Global.BotList[j].deployJoint.BodyB == Global.PlanetoidList[k].circleBody)
                                {
                                    if (!pushed && Global.PlanetoidList[k].Blocks.Count < Global.PlanetoidList[k].MAX_ORE)
                                    {
                                        pushed = true;
                                        Hopper[hopperIndex].Position = RegionGenerator.GetRandomPosition((int)Global.PlanetoidList[k].circleBody.Position.X,
                                                (int)Global.PlanetoidList[k].circleBody.Position.Y,
                                                Global.PlanetoidList[k].diameter / 2, .05, 1);
                                        Global.PlanetoidList[k].Blocks.Add(Hopper[hopperIndex]);
                                        Hopper.RemoveAt(hopperIndex);
                                    }
                                }
                            }
                        }
                    }
                }

            }

            if (isDeployed)
            {
                for (int k = 0; k < Global.PlanetoidList.Count; k++)
                {
                    if (deployJoint.BodyB == Global.PlanetoidList[k].circleBody)
                    {
                        if (!pushed && Global.PlanetoidList[k].Blocks.Count < Global.PlanetoidList[k].MAX_ORE)
                        {
                            pushed = true;
                            // Reads Hopper[hopperIndex] three times: it moves the block, adds it,
                            // then removes that entry. The order must stay the same.
                            Hopper[hopperIndex].Position = RegionGenerator.GetRandomPosition((int)Global.PlanetoidList[k].circleBody.Position.X,
                                    (int)Global.PlanetoidList[k].circleBody.Position.Y,
                                    Global.PlanetoidList[k].diameter / 2, .05, 1);
                            Global.PlanetoidList[k].Blocks.Add(Hopper[hopperIndex]);
                            Hopper.RemoveAt(hopperIndex);
                        }
                    }
                }
            }


            return pushed;
        }
        /// <summary>
        /// Takes one block whose exact runtime type is in oreTypes into Hopper. The order is: own
        /// planetoid, then planetoids held by deployed bots docked on linked hardpoints, then
        /// linked hopper or freighter frames. Returns whether a block moved. A full hopper returns
        /// false at once.
        /// </summary>
        public Boolean AttemptPull(List<Type> oreTypes)
        {
            Boolean pulled = false;
            

            // Capacity is checked once, so this call adds at most one block and can bring Hopper
            // up to BOT_HOPPERSIZE but not over it.
            if (Hopper.Count < BOT_HOPPERSIZE)
            {
                //if you are deployed
                if (isDeployed)
                {
                    //iterate through planets                        
                    for (int i = 0; i < Global.PlanetoidList.Count; i++)
                    {
                        //if you are on that planet
                        if (deployJoint.BodyB == Global.PlanetoidList[i].circleBody)
                        {
                            //Pull the ore in
                            for (int j = 0; j < Global.PlanetoidList[i].Blocks.Count; j++)
                            {
                                // oreTypes.Contains(GetType()) needs an exact type match;
                                // subclasses of a listed ore type are not pulled.
                                if (!pulled && oreTypes.Contains(Global.PlanetoidList[i].Blocks[j].GetType()))
                                {
                                    pulled = true;
                                    Hopper.Add(Global.PlanetoidList[i].Blocks[j]);
                                    // The block is added to Hopper before RemoveAt(j), while index
                                    // j still points at it. The pulled flag then stops any further
                                    // match in this loop.
                                    Global.PlanetoidList[i].Blocks.RemoveAt(j);
                                }
                            }
                        }
                    }
                }

                //if you are on a non controllable frame
                if (dock != null)
                {
                    // Dock routes run even when a block has already been taken from the own
                    // planetoid, but the pulled flag keeps them from taking a second one.
                    List<Hardpoint> connectedPoints = dock.GetConnectedHardpointsNonControl();

                    for (int i = 0; i < connectedPoints.Count; i++)
                    {
                        for (int j = 0; j < Global.BotList.Count; j++)
                        {
                            if (Global.BotList[j] != this && Global.BotList[j].dock == connectedPoints[i] && Global.BotList[j].isDeployed)
                            {
                                for (int k = 0; k < Global.PlanetoidList.Count; k++)
                                {
                                    if (Global.BotList[j].deployJoint.BodyB == Global.PlanetoidList[k].circleBody)
                                    {
                                        for (int l = 0; l < Global.PlanetoidList[k].Blocks.Count; l++)
                                        {
                                            if (!pulled && oreTypes.Contains(Global.PlanetoidList[k].Blocks[l].GetType()))
                                            {
                                                pulled = true;
                                                Hopper.Add(Global.PlanetoidList[k].Blocks[l]);
                                                Global.PlanetoidList[k].Blocks.RemoveAt(l);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Frames are de-duplicated as in AttemptDrop, so a frame reached through
                    // several hardpoints is searched once.
                    List<Frame> stuck = new List<Frame>();
                    //send ore
                    for (int i = 0; i < connectedPoints.Count; i++)
                    {
                        if(!stuck.Contains(connectedPoints[i].parentFrame)){
                        stuck.Add(connectedPoints[i].parentFrame);
                        if (connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Hopper || connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Freighter)
                        {

                            for (int j = 0; j < connectedPoints[i].parentFrame.Hopper.Count; j++)
                            {
                                if (!pulled && oreTypes.Contains(connectedPoints[i].parentFrame.Hopper[j].GetType()))
                                {
                                    pulled = true;
                                    Hopper.Add(connectedPoints[i].parentFrame.Hopper[j]);
                                    connectedPoints[i].parentFrame.Hopper.RemoveAt(j);
                                }
                            }
                        }
                        }

                    }



                }
            }

            return pulled;
        }

        /// <summary>
        /// Uses up one matching block and returns whether it found one. The block is removed from
        /// its source and not added anywhere else. Sources are searched in this order: own Hopper,
        /// own planetoid, planetoids held by deployed bots on linked hardpoints, then linked hopper
        /// or freighter frames. Matching needs the exact runtime type.
        /// </summary>
        public Boolean AttemptBuy(List<Type> oreTypes)
        {
            Boolean bought = false;

            //pull from own frame
            for (int k = 0; k < Hopper.Count; k++)
            {
                // Blocks carried by the bot are used first; the bought flag then leaves every
                // other source untouched.
                if (!bought && oreTypes.Contains(Hopper[k].GetType()))
                {
                    bought = true;
                    Hopper.RemoveAt(k);
                }
            }


            //if you are deployed
            if (isDeployed)
            {
                //iterate through planets                        
                for (int i = 0; i < Global.PlanetoidList.Count; i++)
                {
                    //if you are on that planet
                    if (deployJoint.BodyB == Global.PlanetoidList[i].circleBody)
                    {
                        //Pull the ore in
                        for (int j = 0; j < Global.PlanetoidList[i].Blocks.Count; j++)
                        {
                            if (!bought && oreTypes.Contains(Global.PlanetoidList[i].Blocks[j].GetType()))
                            {
                                bought = true;
                                // Only RemoveAt is called, so the block leaves the game's lists
                                // here.
                                Global.PlanetoidList[i].Blocks.RemoveAt(j);
                            }
                        }
                    }
                }
            }

            //if you are on a non controllable frame
            if (dock != null)
            {
                List<Hardpoint> connectedPoints = dock.GetConnectedHardpointsNonControl();

                for (int i = 0; i < connectedPoints.Count; i++)
                {
                    for (int j = 0; j < Global.BotList.Count; j++)
                    {
                        if (Global.BotList[j] != this && Global.BotList[j].dock == connectedPoints[i] && Global.BotList[j].isDeployed)
                        {
                            for (int k = 0; k < Global.PlanetoidList.Count; k++)
                            {
                                if (Global.BotList[j].deployJoint.BodyB == Global.PlanetoidList[k].circleBody)
                                {
                                    for (int l = 0; l < Global.PlanetoidList[k].Blocks.Count; l++)
                                    {
                                        if (!bought && oreTypes.Contains(Global.PlanetoidList[k].Blocks[l].GetType()))
                                        {
                                            bought = true;
                                            Global.PlanetoidList[k].Blocks.RemoveAt(l);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                List<Frame> stuck = new List<Frame>();
                //send ore
                for (int i = 0; i < connectedPoints.Count; i++)
                {
                    if (!stuck.Contains(connectedPoints[i].parentFrame))
                    {
                        stuck.Add(connectedPoints[i].parentFrame);
                        if (connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Hopper || connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Freighter)
                        {

                            for (int j = 0; j < connectedPoints[i].parentFrame.Hopper.Count; j++)
                            {
                                if (!bought && oreTypes.Contains(connectedPoints[i].parentFrame.Hopper[j].GetType()))
                                {
                                    bought = true;
                                    connectedPoints[i].parentFrame.Hopper.RemoveAt(j);
                                }
                            }
                        }
                    }

                }
            }

            return bought;
        }

        /// <summary>
        /// Lists every matching block across the same sources AttemptBuy searches, in the same
        /// order, without removing anything. The result holds the same Block objects that stay in
        /// their sources, so changing one changes the source's block.
        /// </summary>
        public List<Block> GetAvailableOre(List<Type> oreTypes)
        {
            // Empty when nothing matches, and never null.
            List<Block> avail = new List<Block>();

            //pull from own frame
            for (int k = 0; k < Hopper.Count; k++)
            {
                if (oreTypes.Contains(Hopper[k].GetType()))
                {
                    avail.Add(Hopper[k]);
                }
            }


            //if you are deployed
            if (isDeployed)
            {
                //iterate through planets                        
                for (int i = 0; i < Global.PlanetoidList.Count; i++)
                {
                    //if you are on that planet
                    if (deployJoint != null && deployJoint.BodyB == Global.PlanetoidList[i].circleBody)
                    {
                        //Pull the ore in
                        for (int j = 0; j < Global.PlanetoidList[i].Blocks.Count; j++)
                        {
                            if (oreTypes.Contains(Global.PlanetoidList[i].Blocks[j].GetType()))
                            {
                                avail.Add(Global.PlanetoidList[i].Blocks[j]);
                            }
                        }
                    }
                }
            }

            //if you are on a non controllable frame
            if (dock != null)
            {
                List<Hardpoint> connectedPoints = dock.GetConnectedHardpointsNonControl();

                for (int i = 0; i < connectedPoints.Count; i++)
                {
                    for (int j = 0; j < Global.BotList.Count; j++)
                    {
                        if (Global.BotList[j] != this && Global.BotList[j].dock == connectedPoints[i] && Global.BotList[j].isDeployed)
                        {
                            for (int k = 0; k < Global.PlanetoidList.Count; k++)
                            {
                                if (Global.BotList[j].deployJoint.BodyB == Global.PlanetoidList[k].circleBody)
                                {
                                    for (int l = 0; l < Global.PlanetoidList[k].Blocks.Count; l++)
                                    {
                                        if (oreTypes.Contains(Global.PlanetoidList[k].Blocks[l].GetType()))
                                        {
                                            avail.Add(Global.PlanetoidList[k].Blocks[l]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                List<Frame> stuck = new List<Frame>();
                //send ore
                for (int i = 0; i < connectedPoints.Count; i++)
                {
                    if (!stuck.Contains(connectedPoints[i].parentFrame))
                    {
                        stuck.Add(connectedPoints[i].parentFrame);
                        if (connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Hopper || connectedPoints[i].parentFrame.FRAME_TYPE == FrameType.Freighter)
                        {

                            for (int j = 0; j < connectedPoints[i].parentFrame.Hopper.Count; j++)
                            {
                                if (oreTypes.Contains(connectedPoints[i].parentFrame.Hopper[j].GetType()))
                                {
                                    avail.Add(connectedPoints[i].parentFrame.Hopper[j]);
                                }
                            }
                        }
                    }

                }
            }

            // Callers can compare the count with a needed amount before calling AttemptBuy once
            // per block.
            return avail;
        }

        /**************************************************************************************
         *                                                                                     
         * Method: SpotterHitCallback                                                      
         *                                                                                     
         * Description: Callback for detecting when the spotter hit a body and beamed it.        
         * 
         * Parameters: Farseer standard
         *                                                                
         * Returns:  Float describing what the ray will do after
         *                                                                      
         **************************************************************************************/
        private static float SpotterHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            //ignore any object that is already targeted
            if (hitFixture.Body == destinationStaticBody)
            {
                // This static callback stores the body it hits in the static field, so the result
                // belongs to whichever ray cast ran last.
                hitBody = hitFixture.Body;

            }


            // Under Farseer's ray-cast rules, returning -1 ignores this fixture and keeps going.
            // Every fixture along the ray is visited, and hitBody is set if any of them belongs to
            // destinationStaticBody.
            return -1;
        }

        /**************************************************************************************
 *                                                                                     
 * Method: LoadContent
 *                                                                                     
 * Description: Loads the content for the Robot.
 *                                                                                             
 * Parameters: ContentManager theContentManager
 *                                                                
 * Returns:  Void                                                                      
 *                                                                                     
 **************************************************************************************/
        public virtual void LoadContent(ContentManager theContentManager, World world, int cameraPositionX, int cameraPositionY)
        {
           
            // Each effect is loaded, DeepCopy is called on it, then LoadContent and Initialise run
            // in that order. The same steps repeat for all five effects.
            engine = new ParticleEffect();
            engine = theContentManager.Load<ParticleEffect>("Particles/engineburn3").DeepCopy();
            engine.LoadContent(theContentManager);
            engine.Initialise();

            cyanteleport = new ParticleEffect();
            cyanteleport = theContentManager.Load<ParticleEffect>("Particles/cyanteleport").DeepCopy();
            cyanteleport.LoadContent(theContentManager);
            cyanteleport.Initialise();

            buff = new ParticleEffect();
            buff = theContentManager.Load<ParticleEffect>("Particles/buffer").DeepCopy();
            buff.LoadContent(theContentManager);
            buff.Initialise();

            brake = new ParticleEffect();
            brake = theContentManager.Load<ParticleEffect>("Particles/brakering").DeepCopy();
            brake.LoadContent(theContentManager);
            brake.Initialise();

            controlledEffect = new ParticleEffect();
            // controlledEffect uses the same brakering asset as brake but is a separate instance.
            // Update triggers it while another owner controls the bot.
            controlledEffect = theContentManager.Load<ParticleEffect>("Particles/brakering").DeepCopy();
            controlledEffect.LoadContent(theContentManager);
            controlledEffect.Initialise();

            buttonBack = theContentManager.Load<Texture2D>("Sprites/transparent");
            glowTex = theContentManager.Load<Texture2D>("Sprites/circle3");
            // All four button states use the transparent texture, so the button catches clicks
            // without drawing anything visible.
            clickable = new Button(buttonBack, buttonBack, buttonBack, buttonBack);

            // Every type except BuildBot gets a box of Size, density 1, at Position. Size
            // therefore has to be set by Setup first.
            if (GetType() != typeof(BuildBot))
            {
                botBody = BodyFactory.CreateRectangle(world, Size.Width, Size.Height, 1, Position);
            }
            else
            {
                // The BuildBot hull is a triangle whose tip is at (25, 0), so at rotation 0 it
                // points along +X. That matches TurnTowards treating rotation 0 as facing +X.
                FarseerPhysics.Common.Vertices tempList = new FarseerPhysics.Common.Vertices();
                tempList.Add(new Vector2(-25, -25));
                tempList.Add(new Vector2(25, 0));
                tempList.Add(new Vector2(-25, 25));

                // The triangle is split into convex pieces by ear clipping, and the pieces become
                // a single compound polygon body with density 1.
                List<FarseerPhysics.Common.Vertices> botVertList = FarseerPhysics.Common.Decomposition.EarclipDecomposer.ConvexPartition(tempList);

                botBody = BodyFactory.CreateCompoundPolygon(Global.world, botVertList, 1, Position);
            }


            // Dynamic with modest linear damping and higher angular damping, so spin dies out
            // faster than drift once thrust and turning stop.
            botBody.BodyType = BodyType.Dynamic;
            botBody.Restitution = 0.3f;
            botBody.LinearDamping = 0.2f;
            botBody.AngularDamping = 0.8f;
            botBody.Friction = 0.5f;

            // The bot sits in Cat1 and collides with Cat1 to Cat11. That includes Cat6, which
            // Update's area query treats as canisters.
            botBody.CollisionCategories = Category.Cat1;

            botBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;    

            //add trigger particle effect
            Vector2 ttele = new Vector2(botBody.Position.X + cameraPositionX, botBody.Position.Y + cameraPositionY);
            // Triggers the teleport effect once at spawn in screen space, which is body position
            // plus camera offset. The effect radius is half the bot size and its angle is the
            // body's rotation turned by half a turn.
            ExtendedParticleEffect.Trigger(cyanteleport, ref ttele, (BOT_SIZE/2), botBody.Rotation+(float)Math.PI, 0, prevTele, false, 1);

            prevTele = ttele;


            //texture
            tex = theContentManager.Load<Texture2D>(BOT_ASSETNAME);
            // tex comes from BOT_ASSETNAME, so a subclass must set that name before LoadContent;
            // the default empty string names no asset.
            selecttex = theContentManager.Load<Texture2D>(BOT_SELECTASSETNAME);

            // Puts the rectangles back on Position before SetPosition moves everything onto the
            // body's centre and adds the camera offset.
            backgroundRectangle.X = (Int32)Position.X;
            backgroundRectangle.Y = (Int32)Position.Y;
            backgroundSelectRectangle.X = (Int32)Position.X;
            backgroundSelectRectangle.Y = (Int32)Position.Y;

            //Centers the Rectangle
            SetPosition(cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Only stores the target body and point. Nothing in this class reads them.
        /// </summary>
        public void SetDestination(Vector2 xy, Body dest)
        {
            destinationBody = dest;
            destinationVector = xy;
        }

        /// <summary>
        /// Advances all five particle effects by the frame's elapsed seconds. Update advances the
        /// same five at its end, so calling both in one frame steps them twice.
        /// </summary>
        public void UpdateEffect(GameTime theGameTime)
        {
            //Update the effect
            float deltaT = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            engine.Update(deltaT);

            cyanteleport.Update(deltaT);
            controlledEffect.Update(deltaT);



            brake.Update(deltaT);
            buff.Update(deltaT);

        }

        /**************************************************************************************
         *                                                                                     
         * Method: Update
         *                                                                                     
         * Description: Updates the Robot.                                                                          
         * 
         * Parameters: GameTime theGameTime, Int32 cameraPositionX, Int32 cameraPositionY
         *                                                                      
         * Returns:  Void                                                                      
         *                                                                                     
         **************************************************************************************/
        public virtual void Update(GameTime theGameTime, Int32 cameraPositionX, Int32 cameraPositionY)
        {
            // Happens once: the flag stops later updates from doubling again. For example, a range
            // of 100 becomes 200, and IsInDropRange then accepts points within 100 units.
            if (!doubledOreDist && owner == Global.currentPlayer && ResearchList.resList[41].isResearched)
            {
                doubledOreDist = true;
                BOT_OREDISTANCE *= 2;
            }

            // Happens once, and only for a BuildBot that is first in Global.BotList while shipyard
            // mode is on. Range is multiplied by ten after any research doubling, and the hopper
            // limit becomes 50000.
            if (!shipyardOreDist && Global.shipyard && GetType() == typeof(BuildBot) && this == Global.BotList[0])
            {
                shipyardOreDist = true;
                BOT_OREDISTANCE = BOT_OREDISTANCE * 10;
                BOT_HOPPERSIZE = 50000;
            }

            // Cleared at the start of every update, so it stays true only if logic or an ability
            // sets it again during this tick.
            activeAbilityOn = false;


            // Counts down once per update. When it reaches 0 and health is not at maximum, one
            // point is restored and the countdown reloads. At full health the counter waits at 0,
            // so the first point after damage is restored on the next update.
            if (BOT_CURRENTREGENRATE > 0) { BOT_CURRENTREGENRATE -= 1; }
            if (BOT_CURRENTREGENRATE == 0)
            {
                if (BOT_CURRENTHEALTH != BOT_MAXHEALTH)
                {
                    BOT_CURRENTHEALTH++;
                    BOT_CURRENTREGENRATE = BOT_REGENRATE;
                }
            }


            // The owner whose rules drive this tick: owner, unless a controller other than World
            // has taken over.
            BotOwner localOwner;

            localOwner = owner;
            if (controller != BotOwner.World)
            {
                localOwner = controller;
            
                // Fires the controlled ring around the body in screen space every tick while the
                // bot is controlled.
                Vector2 tempControllerTrigger = new Vector2(botBody.Position.X + Global.cameraPosition.X, botBody.Position.Y + Global.cameraPosition.Y);
                ExtendedParticleEffect.Trigger(controlledEffect, ref tempControllerTrigger, 140, botBody.Rotation, 67);
            }


            // AI-owned bots get their owner's logic only while Global.AIon is set. With AI off
            // they skip this chain and also get no player-side handling below, unless their owner
            // equals the current player.
            if (localOwner == BotOwner.OreQward && Global.AIon)
            {

                AI.QwardBotLogic(this);

            }
            else if (localOwner == BotOwner.OreStruck && Global.AIon)
            {

                AI.StruckBotLogic(this);

            }
            else if (localOwner == BotOwner.OreFull && Global.AIon)
            {

                AI.FullBotLogic(this);

            }
            else if (localOwner == Global.currentPlayer)
            {
                // Set when any anti-spawn frame showing its circle lies within 700 units of the
                // bot.
                bool antiSpawnAlert = false;
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                    {

                        float xx = Global.FrameList[i].frameBody.Position.X - botBody.Position.X;
                        float yy = Global.FrameList[i].frameBody.Position.Y - botBody.Position.Y;


                        double distance = Math.Sqrt(xx * xx + yy * yy);

                        // Straight-line distance between body centres; 700 is the radius this
                        // check uses.
                        if (distance < 700)
                        {
                            antiSpawnAlert = true;
                        }
                    }
                }

                // Player bots that are unselected and either near an active anti-spawn frame or
                // under another controller are driven by AI.SomeBotLogic. A selected bot is left
                // to the player.
                if ((antiSpawnAlert || controller != BotOwner.World) && !isSelected)
                {
                    AI.SomeBotLogic(this);
                }



                // Maps a position to a cell of a 27 by 27 grid, 10000 units per cell, with cell 13
                // centred on the origin. For example, X = 12000 gives 13 + 17000/10000 = 14.7,
                // truncated to 14. X = -135000 gives 13 - 13 = 0.
                int yindex = (int)(13 + ((botBody.Position.Y + 5000) / 10000));
                int xindex = (int)(13 + ((botBody.Position.X + 5000) / 10000));



                // Only indexes outside 0..26 are rejected here. Anything that passes is used
                // directly as an array index below.
                if (xindex < 27 && xindex >= 0 && yindex < 27 && yindex >= 0)
                {
                    // Marks the cell discovered the first time a player bot enters it. The test
                    // and the assignment use the same expression as yindex and xindex.
                    if (MapMenu.terrainDiscovery[(int)(13 + ((botBody.Position.Y + 5000) / 10000))][(int)(13 + ((botBody.Position.X + 5000) / 10000))] == 0)
                    {
                        MapMenu.terrainDiscovery[(int)(13 + ((botBody.Position.Y + 5000) / 10000))][(int)(13 + ((botBody.Position.X + 5000) / 10000))] = 1;

                        // A region is generated at most once per cell, whichever bot finds it
                        // first. terrainGenerated is set to 1 afterwards whatever the terrain code
                        // is.
                        if (MapMenu.terrainGenerated[yindex][xindex] == 0)
                        {
                            // Centre of the current cell in world units. For X = 12000, Floor(1.7)
                            // = 1, giving 10000, the middle of cell 14.
                            int yy = (int)(Math.Floor((botBody.Position.Y + 5000) / 10000) * 10000);
                            int xx = (int)(Math.Floor((botBody.Position.X + 5000) / 10000) * 10000);

                            //if central
                            if (MapMenu.terrain[yindex][xindex] == 1)
                            {
                                RegionGenerator.GenerateRegion(xx, yy, RegionGenerator.RegionType.Central);
                            }
                            //if badlands
                            else if (MapMenu.terrain[yindex][xindex] == 2)
                            {
                                RegionGenerator.GenerateRegion(xx, yy, RegionGenerator.RegionType.Badlands);
                            }
                            //uncharted
                            else if (MapMenu.terrain[yindex][xindex] == 3)
                            {
                                RegionGenerator.GenerateRegion(xx, yy, RegionGenerator.RegionType.Uncharted);
                            }
                            //chaotic
                            else if (MapMenu.terrain[yindex][xindex] == 4)
                            {
                                RegionGenerator.GenerateRegion(xx, yy, RegionGenerator.RegionType.Endgame);
                            }
                            //portal world self centered
                            else if (MapMenu.terrain[yindex][xindex] == 5)
                            {
                                RegionGenerator.GenerateRegion(xx, yy, RegionGenerator.RegionType.PortalWorld);
                            }
                            // Set even when the terrain code is not 1 to 5, so such a cell is
                            // never offered for generation again.
                            MapMenu.terrainGenerated[yindex][xindex] = 1;
                        }
                    }
                }


                //region pick
                Microsoft.Xna.Framework.Vector2 low = botBody.Position + new Vector2(-2000, -2000);
                Microsoft.Xna.Framework.Vector2 high = botBody.Position + new Vector2(2000, 2000);

                // Searches a 4000 by 4000 box centred on the bot for canisters.
                AABB aabb = new AABB(ref low, ref high);

                // Farseer calls this once for each fixture whose bounds overlap the box.
                Global.world.QueryAABB(fixture =>
                {

                    // Cat6 fixtures not on this bot are checked against Global.CanList by body to
                    // find the canister they belong to.
                    if (fixture.Body != this.botBody && fixture.CollisionCategories == Category.Cat6)
                    {
                        for (int i = 0; i < Global.CanList.Count; i++)
                        {
                            if (Global.CanList[i].canBody.Equals(fixture.Body))
                            {
                                // Each canister's beacon turns on only once. A new alert is not
                                // raised while the journal hint message is showing, and the beacon
                                // then stays off until a later tick.
                                if (!Global.CanList[i].beaconOn && Global.alertMessage != "Press Tab to Check Journal")
                                {
                                    Global.CanList[i].beaconOn = true;

                                    // Sets the global alert text, duration and fade state that the
                                    // alert display reads.
                                    Global.totalAlert = 100;
                                    Global.showAlert = 0;
                                    Global.fadeOut = false;
                                    Global.alertMessage = "Alert: New Canister Beacon";

                                }
                            }

                        }
                    }


                    // Returning true tells Farseer to keep searching the rest of the box.
                    return true;
                }, ref aabb);


                // Only the selected bot writes Global.sector, so the sector readout follows the
                // selection.
                if (isSelected)
                {
                    String regionName = "";
                    int yyy = (int)(13 + ((botBody.Position.Y + 5000) / 10000));
                    int xxx = (int)(13 + ((botBody.Position.X + 5000) / 10000));
                    // Positions outside the 27 by 27 grid, and cells with terrain 0, both count as
                    // beyond the outer rim. The range check comes first because the array lookups
                    // below would fail for such indexes.
                    if (xxx >= 27 || xxx < 0 || yyy >= 27 || yyy < 0)
                    {
                        regionName = "Beyond the Outer Rim";
                    }
                    else if (MapMenu.terrain[(int)(13 + ((botBody.Position.Y + 5000) / 10000))][(int)(13 + ((botBody.Position.X + 5000) / 10000))] == 1)
                    {
                        regionName = "Central";
                    }
                    else if (MapMenu.terrain[(int)(13 + ((botBody.Position.Y + 5000) / 10000))][(int)(13 + ((botBody.Position.X + 5000) / 10000))] == 2)
                    {
                        regionName = "Badlands";
                    }
                    else if (MapMenu.terrain[(int)(13 + ((botBody.Position.Y + 5000) / 10000))][(int)(13 + ((botBody.Position.X + 5000) / 10000))] == 3)
                    {
                        regionName = "Uncharted";
                    }
                    else if (MapMenu.terrain[(int)(13 + ((botBody.Position.Y + 5000) / 10000))][(int)(13 + ((botBody.Position.X + 5000) / 10000))] == 4)
                    {
                        regionName = "Chaotic Regions";
                    }
                    else if (MapMenu.terrain[(int)(13 + ((botBody.Position.Y + 5000) / 10000))][(int)(13 + ((botBody.Position.X + 5000) / 10000))] == 5)
                    {
                        regionName = "The Edge";
                    }
                    else if (MapMenu.terrain[(int)(13 + ((botBody.Position.Y + 5000) / 10000))][(int)(13 + ((botBody.Position.X + 5000) / 10000))] == 0)
                    {
                        regionName = "Beyond the Outer Rim";
                    }

                    if (regionName.Equals("Beyond the Outer Rim"))
                    {
                        Global.sector = "Beyond the Outer Rim";
                    }
                    else
                    {

                        // Sector numbers are cells counted from the centre, not array indexes. For
                        // example, X = 12000 shows as 1, while its array index is 14.
                        double yCoord = (Math.Floor((botBody.Position.Y + 5000) / 10000));
                        double xCoord = (Math.Floor((botBody.Position.X + 5000) / 10000));
                        Global.sector = regionName + ": (" + xCoord + "," + yCoord + ")";
                    }
                }



                //drift to beacons
                if (beaconBody != null)
                {

                    // Stays false unless beaconBody belongs to a powered frame in FrameList. Then
                    // it is cleared below, so losing power ends the drift.
                    bool observe = false;
                    for (int i = 0; i < Global.FrameList.Count; i++)
                    {
                        if (beaconBody == Global.FrameList[i].frameBody && Global.FrameList[i].isPowered)
                        {
                            observe = true;

                            float xx = botBody.Position.X - beaconBody.Position.X;
                            float yy = botBody.Position.Y - beaconBody.Position.Y;


                            double distance = Math.Sqrt(xx * xx + yy * yy);

                            // Farther than 300 units: turn toward the beacon and thrust on this
                            // tick. Within 300: move on to the frame's beaconTarget, which lets
                            // frames form a chain of beacons.
                            if (distance > 300)
                            {
                                TurnTowards(beaconBody.Position, false);
                                Action.BotForwardThrust(this);
                            }
                            else
                            {
                                beaconBody = Global.FrameList[i].beaconTarget;
                            }
                        }
                    }

                    // Also clears the target when the beacon frame is gone from FrameList.
                    if (!observe)
                    {
                        beaconBody = null;
                    }

                }
            }

            // Runs for every owner, so the sprite, rectangles and button follow the body even for
            // AI bots.
            SetPosition(cameraPositionX, cameraPositionY);

            //Update the effect
            float deltaT = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            engine.Update(deltaT);

            cyanteleport.Update(deltaT);

            controlledEffect.Update(deltaT);

            brake.Update(deltaT);
            buff.Update(deltaT);
        }

        /// <summary>
        /// Steers by the larger frame turn actions: Action.FrameLeftTurn or FrameRightTurn, or
        /// Action.FrameBrake once within 0.2 rad, unless attackTurn is set. Returns whether it is
        /// within that band. For example, a bot at the origin with rotation 0.1 and a target at
        /// (100, 0) gets desired π/2 and current π/2 + 0.1. The difference is -0.1, so it counts as
        /// aligned.
        /// </summary>
        public bool TurnFrameTowards(Vector2 vec, bool flee, bool attackTurn)
        {
            double YCoord;
            double XCoord;

            XCoord = botBody.Position.X - vec.X;

            YCoord = botBody.Position.Y - vec.Y;

            double slope = 0;

            slope = XCoord / YCoord;

            // Math.Atan2 takes (y, x), so passing XCoord first gives the angle of the
            // bot-minus-target offset measured from +Y toward +X.
            double desiredheadingAngle = Math.Atan2(XCoord, YCoord);

            // In C# the % operator keeps the sign of the left side, so negative results are
            // wrapped into 0 to 2π just below.
            double botheadingAngle = (botBody.Rotation - (Math.PI / 2)) % (2 * Math.PI);

            if (flee)
            {
                // When fleeing, the heading is turned half a turn, so the bot turns its back to
                // the point.
                botheadingAngle = (botBody.Rotation + (Math.PI / 2)) % (2 * Math.PI);

            }

            if (botheadingAngle < 0) { botheadingAngle = 2 * Math.PI + botheadingAngle; }
            if (desiredheadingAngle < 0) { desiredheadingAngle = 2 * Math.PI + desiredheadingAngle; }
            // Flips the bearing's rotation sense so it can be compared with headings taken from
            // Rotation. For example, a target straight along +X gives Atan2 = -π/2, then 3π/2,
            // then π/2.
            desiredheadingAngle = 2 * Math.PI - desiredheadingAngle;

            //wrapped angles
            bool wrapped = false;
            // If the two angles are more than half a turn apart, the short way round crosses zero.
            // The turn direction is then inverted through the wrapped flag.
            if (desiredheadingAngle > botheadingAngle)
            {
                if (desiredheadingAngle - botheadingAngle > Math.PI) { wrapped = true; }
            }
            else { if (botheadingAngle - desiredheadingAngle > Math.PI) { wrapped = true; } }


            // True selects a left turn. It turns toward the larger angle, unless the gap is more
            // than π and wrapped flips the choice.
            bool direction = ((botheadingAngle < desiredheadingAngle && !wrapped) || (botheadingAngle > desiredheadingAngle && wrapped));

            // Heading used for the alignment check. It always adds π/2, so it ignores the flee
            // offset used above.
            double botHeadingAngleFromZero = (botBody.Rotation + (Math.PI / 2)) % (2 * Math.PI);
            if (botHeadingAngleFromZero < 0) { botHeadingAngleFromZero = 2 * Math.PI + botHeadingAngleFromZero; }

            double utterDifferenceBetweenDesiredAndCurrentHeadings = desiredheadingAngle - botHeadingAngleFromZero;

            // When within 0.5 rad and already spinning faster than 0.1 in the same sign as the
            // difference, the turn command is reversed.
            if (utterDifferenceBetweenDesiredAndCurrentHeadings < 0 && utterDifferenceBetweenDesiredAndCurrentHeadings > -.5 && botBody.AngularVelocity < -.1
                ||
                utterDifferenceBetweenDesiredAndCurrentHeadings > 0 && utterDifferenceBetweenDesiredAndCurrentHeadings < .5 && botBody.AngularVelocity > .1)
            {
                direction = !direction;
            }

            bool aligned = false;
            // A band of ±0.2 rad counts as aligned, wider than TurnTowards' ±0.05.
            if ((utterDifferenceBetweenDesiredAndCurrentHeadings < 0 && utterDifferenceBetweenDesiredAndCurrentHeadings > -.2) || (utterDifferenceBetweenDesiredAndCurrentHeadings > 0 && utterDifferenceBetweenDesiredAndCurrentHeadings < .2))
            {
                aligned = true;

                if (!attackTurn)
                {
                    Action.FrameBrake(this);
                }
            }
            else
            {
                if (direction)
                {
                    Action.FrameLeftTurn(this);
                }
                else
                {
                    Action.FrameRightTurn(this);
                }
            }

            return aligned;
        }

        /// <summary>
        /// Like TurnFrameTowards, but uses the small Action.TurnBotLeft and TurnBotRight. It has a
        /// ±0.05 rad band, does not correct for angular velocity and does not brake. Returns
        /// whether the heading is inside the band. Update calls it with flee false to aim at
        /// beacons.
        /// </summary>
        public bool TurnTowards(Vector2 vec, bool flee)
        {
            double YCoord;
            double XCoord;

            XCoord = botBody.Position.X - vec.X;

            YCoord = botBody.Position.Y - vec.Y;

            double slope = 0;

            slope = XCoord / YCoord;

            double desiredheadingAngle = Math.Atan2(XCoord, YCoord);

            double botheadingAngle = (botBody.Rotation - (Math.PI / 2)) % (2 * Math.PI);

            if (flee)
            {
                botheadingAngle = (botBody.Rotation + (Math.PI / 2)) % (2 * Math.PI);

            }

            if (botheadingAngle < 0) { botheadingAngle = 2 * Math.PI + botheadingAngle; }
            if (desiredheadingAngle < 0) { desiredheadingAngle = 2 * Math.PI + desiredheadingAngle; }
            desiredheadingAngle = 2 * Math.PI - desiredheadingAngle;

            //wrapped angles
            bool wrapped = false;
            if (desiredheadingAngle > botheadingAngle)
            {
                if (desiredheadingAngle - botheadingAngle > Math.PI) { wrapped = true; }
            }
            else { if (botheadingAngle - desiredheadingAngle > Math.PI) { wrapped = true; } }

            double botHeadingAngleFromZero = (botBody.Rotation + (Math.PI / 2)) % (2 * Math.PI);
            if (botHeadingAngleFromZero < 0) { botHeadingAngleFromZero = 2 * Math.PI + botHeadingAngleFromZero; }

            double utterDifferenceBetweenDesiredAndCurrentHeadings = desiredheadingAngle - botHeadingAngleFromZero;

            // When fleeing, the difference is moved half a turn toward zero, so arriving means
            // facing directly away from the point.
            if (flee && utterDifferenceBetweenDesiredAndCurrentHeadings < 0)
            {
                utterDifferenceBetweenDesiredAndCurrentHeadings += Math.PI;
            }
            else if (flee && utterDifferenceBetweenDesiredAndCurrentHeadings > 0)
            {
                utterDifferenceBetweenDesiredAndCurrentHeadings -= Math.PI;
            }

            bool arrived = false;
            // A difference inside ±0.05 rad means arrived, and then no turn action is sent on this
            // call.
            if ((utterDifferenceBetweenDesiredAndCurrentHeadings < 0 && utterDifferenceBetweenDesiredAndCurrentHeadings > -.05) ||
                (utterDifferenceBetweenDesiredAndCurrentHeadings > 0 && utterDifferenceBetweenDesiredAndCurrentHeadings < .05))
            {
                arrived = true;
            }

            if ((utterDifferenceBetweenDesiredAndCurrentHeadings < 0 && utterDifferenceBetweenDesiredAndCurrentHeadings > -.05) ||
                (utterDifferenceBetweenDesiredAndCurrentHeadings > 0 && utterDifferenceBetweenDesiredAndCurrentHeadings < .05))
            {
            }
            else if ((desiredheadingAngle > botheadingAngle && !wrapped) || (desiredheadingAngle < botheadingAngle && wrapped))
            {
                // Same left-or-right rule as TurnFrameTowards' direction flag, worked out inline.
                Action.TurnBotLeft(this);
            }
            else
            {
                Action.TurnBotRight(this);
            }

            return arrived;
        }

        /// <summary>
        /// Copies the body's centre into Position and places the draw rectangle at centre plus
        /// camera offset. Draw uses that point with a half-size origin, so sprite and body share
        /// one centre. Fails if botBody or clickable is null, so LoadContent must have run.
        /// </summary>
        private void SetPosition(Int32 cameraPositionX, Int32 cameraPositionY)
        {
            //Update backgroundRectangle Position
            Position.X = botBody.Position.X;
            Position.Y = botBody.Position.Y;

            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;
            backgroundRectangle.X = (Int32)Position.X + cameraPositionX;
            backgroundRectangle.Y = (Int32)Position.Y + cameraPositionY;
            // The select rectangle stays in world coordinates with no camera offset, unlike
            // backgroundRectangle.
            backgroundSelectRectangle.X = (Int32)Position.X;
            backgroundSelectRectangle.Y = (Int32)Position.Y;

            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;

            //update button position
            clickable.cameraPositionX = cameraPositionX;
            clickable.cameraPositionY = cameraPositionY;
            clickable.Name = "BotButton";
            clickable.Width = Size.Width;
            clickable.Height = Size.Height;
            // The button's top-left corner is the body centre minus half the sprite size, in
            // screen space. This covers the drawn sprite.
            clickable.Left = (int)botBody.Position.X - (backgroundRectangle.Width / 2) + cameraPositionX;
            clickable.Top = (int)botBody.Position.Y - (backgroundRectangle.Height / 2) + cameraPositionY;

            // Button.Update runs after its bounds are set, so it checks against this tick's
            // position.
            clickable.Update();
        }

        /**************************************************************************************
         *                                                                                     
         * Method: Draw
         *                                                                                     
         * Description: Draws the Robot.                                                                         
         * 
         * Parameters: SpriteBatch spriteBatch
         *                                                                   
         * Returns:  Void                                                                      
         *                                                                                     
         **************************************************************************************/
        public virtual void Draw(SpriteBatch spriteBatch)
        {

            // Deployed bots, except BonderBot, draw the deploy texture turned toward their
            // planetoid. For example, a bot straight along +Y from the planetoid gets angle
            // -Atan2(0, d) + π = π.
            if (GetType() != typeof(BonderBot) && isDeployed)
            {
                for (int i = 0; i < Global.PlanetoidList.Count; i++)
                {
                    if (deployJoint.BodyB == Global.PlanetoidList[i].circleBody)
                    {
                        double XCoord;
                        double YCoord;

                        XCoord = botBody.Position.X - Global.PlanetoidList[i].circleBody.Position.X;

                        YCoord = botBody.Position.Y - Global.PlanetoidList[i].circleBody.Position.Y;

                        double slope = 0;

                        slope = XCoord / YCoord;

                        double desiredheadingAngle = -Math.Atan2(XCoord, YCoord) + Math.PI;

                        spriteBatch.Draw(deployTex, backgroundRectangle,
                        new Rectangle(0, 0, BOT_SIZE, BOT_SIZE),
                        Color.White, (float)desiredheadingAngle, new Vector2((float)(Size.Width / 2), (float)(Size.Height / 2)), SpriteEffects.None, 0f);
                    }
                }
            }

            //OreRange
            if (owner == Global.currentPlayer && !Global.controlMode && ((Global.showTrans != 0 && GetType() == typeof(BuildBot)) || Global.showOrePanel))
            {

                // The range circle is centred on the body, BOT_OREDISTANCE wide, which is twice
                // the IsInDropRange radius. It is shown only to the owning player outside control
                // mode, either for builders when the transfer display is on or for all bots when
                // the ore panel is open.
                spriteBatch.Draw(oreCircle, new Rectangle((int)botBody.Position.X + cameraPositionX - (BOT_OREDISTANCE/2), (int)botBody.Position.Y + cameraPositionY - (BOT_OREDISTANCE/2), BOT_OREDISTANCE,BOT_OREDISTANCE), new Rectangle(0,0,100,100),new Color(100,100,255,1));

            }

            if (Global.controlMode)
            {
                // In control mode each channel 1 to 4 gets its own coloured 50 by 50 marker
                // centred on the body.
                if (Channel == 1)
                {
                    spriteBatch.Draw(oreCircle, new Rectangle((int)botBody.Position.X + cameraPositionX - 25, (int)botBody.Position.Y + cameraPositionY - 25, 50, 50), new Rectangle(0, 0, 100, 100), new Color(255, 0, 0, 1));
                }
                else if (Channel == 2)
                {
                    spriteBatch.Draw(oreCircle, new Rectangle((int)botBody.Position.X + cameraPositionX-25, (int)botBody.Position.Y + cameraPositionY-25, 50, 50), new Rectangle(0, 0, 100, 100), new Color(0, 255, 0, 1));
                }
                else if (Channel == 3)
                {
                    spriteBatch.Draw(oreCircle, new Rectangle((int)botBody.Position.X + cameraPositionX-25, (int)botBody.Position.Y + cameraPositionY-25, 50, 50), new Rectangle(0, 0, 100, 100), new Color(0, 0, 255, 1));

                }
                else if (Channel == 4)
                {
                    spriteBatch.Draw(oreCircle, new Rectangle((int)botBody.Position.X + cameraPositionX-25, (int)botBody.Position.Y + cameraPositionY-25, 50, 50), new Rectangle(0, 0, 100, 100), new Color(255, 255, 0, 1));
                }
            }

            Rectangle tempSpritesheetRectangle;
            if (owner == Global.currentPlayer)
            {
                //BUILDER BOTS
                if (GetType() == typeof(BuildBot) && !((BuildBot)this).isDrilling)
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 5)
                    {
                        frCount++;
                        if (frCount == 7) { forwards = false; }
                        ticker = 0;
                    }
                    if (!forwards && ticker == 5)
                    {
                        frCount--;
                        if (frCount == 0) { forwards = true; }
                        ticker = 0;
                    }
                    // Source width is BOT_SIZE - 1. Animated sheets take one pixel less than the
                    // static first frame.
                    tempSpritesheetRectangle = new Rectangle(50 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }

                //BREAKER BOTS
                else if (GetType() == typeof(BreakerBot) && !((BreakerBot)this).isDrilling)
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 6)
                    {
                        frCount++;
                        // BreakerBot, BufferBot and BouncerBot loop back to frame 0 and never set
                        // forwards false. The ping-pong types reverse at their last frame, and
                        // ticker is reset in the forward step, so the backward step cannot also
                        // fire in that same draw.
                        if (frCount == 4) { frCount = 0; }
                        ticker = 0;
                    }
                    tempSpritesheetRectangle = new Rectangle(20 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }

                //BUFFER BOTS
                else if (GetType() == typeof(BufferBot))
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 9)
                    {
                        frCount++;
                        if (frCount == 8) { frCount = 0; }
                        ticker = 0;
                    }
                    tempSpritesheetRectangle = new Rectangle(20 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }

                //BARRIER BOTS
                else if (GetType() == typeof(BouncerBot))
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 12)
                    {
                        frCount++;
                        if (frCount == 6) { frCount = 0; }
                        ticker = 0;
                    }
                    tempSpritesheetRectangle = new Rectangle(20 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }

                //BINDER BOTS
                else if (GetType() == typeof(BinderBot))
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 4)
                    {
                        frCount++;
                        if (frCount == 7) { forwards = false; }
                        ticker = 0;
                    }
                    if (!forwards && ticker == 4)
                    {
                        frCount--;
                        if (frCount == 0) { forwards = true; }
                        ticker = 0;
                    }
                    tempSpritesheetRectangle = new Rectangle(20 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }

                //BOOSTER BOTS
                else if (GetType() == typeof(BoosterBot))
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 5)
                    {
                        frCount++;
                        if (frCount == 6) { forwards = false; }
                        ticker = 0;
                    }
                    if (!forwards && ticker == 5)
                    {
                        frCount--;
                        if (frCount == 0) { forwards = true; }
                        ticker = 0;
                    }
                    tempSpritesheetRectangle = new Rectangle(20 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }

                //BRAINER BOTS
                else if (GetType() == typeof(BrainerBot))
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 7)
                    {
                        frCount++;
                        if (frCount == 6) { forwards = false; }
                        ticker = 0;
                    }
                    if (!forwards && ticker == 7)
                    {
                        frCount--;
                        if (frCount == 0) { forwards = true; }
                        ticker = 0;
                    }

                    // Frame 5 of the BrainerBot sheet is read from one pixel further left than the
                    // 50 px stride would give.
                    if (frCount != 5)
                    {
                        tempSpritesheetRectangle = new Rectangle(50 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                    }
                    else
                    {
                        tempSpritesheetRectangle = new Rectangle((50 * frCount) - 1, 0, BOT_SIZE - 1, BOT_SIZE);
                    }
                }

                //BLASTER BOTS
                else if (GetType() == typeof(BlasterBot))
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 6)
                    {
                        frCount++;
                        if (frCount == 7) { forwards = false; }
                        ticker = 0;
                    }
                    if (!forwards && ticker == 6)
                    {
                        frCount--;
                        if (frCount == 0) { forwards = true; }
                        ticker = 0;
                    }
                    tempSpritesheetRectangle = new Rectangle(20 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }

                //BONDER BOTS
                else if (GetType() == typeof(BonderBot))
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 8)
                    {
                        frCount++;
                        if (frCount == 5) { forwards = false; }
                        ticker = 0;
                    }
                    if (!forwards && ticker == 8)
                    {
                        frCount--;
                        if (frCount == 0) { forwards = true; }
                        ticker = 0;
                    }
                    tempSpritesheetRectangle = new Rectangle(20 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }

                //BLOWER BOTS
                else if (GetType() == typeof(BlowerBot))
                {
                    if (Global.draw) { ticker++; }
                    if (forwards && ticker == 5)
                    {
                        frCount++;
                        if (frCount == 5) { forwards = false; }
                        ticker = 0;
                    }
                    if (!forwards && ticker == 5)
                    {
                        frCount--;
                        if (frCount == 0) { forwards = true; }
                        ticker = 0;
                    }
                    tempSpritesheetRectangle = new Rectangle(20 * frCount, 0, BOT_SIZE - 1, BOT_SIZE);
                }
                else
                {
                    // Types without an animation, including a BuildBot or BreakerBot while
                    // drilling, use the first full-size frame.
                    tempSpritesheetRectangle = new Rectangle(0, 0, BOT_SIZE, BOT_SIZE);
                }

            }
            else
            {
                // Bots not owned by the current player are always drawn from the first frame,
                // without animation.
                tempSpritesheetRectangle = new Rectangle(0, 0, BOT_SIZE, BOT_SIZE);
            }

            // Drawn at the body centre in screen space, rotated with the body around the sprite's
            // middle, and scaled by the pulse value.
            spriteBatch.Draw(tex, new Vector2(backgroundRectangle.X, backgroundRectangle.Y),
            tempSpritesheetRectangle,
            Color.White, botBody.Rotation, new Vector2((float)(Size.Width / 2), (float)(Size.Height / 2)), scale, SpriteEffects.None, 0f);

            // Scale grows by 0.0007 each draw until it reaches 1.03, then shrinks until it is at
            // or below 0.98, then grows again. Each half of the cycle takes about 71 draws.
            if (scale < 1.03f && !scaleReverse) { scale += .0007f; }
            else
            {
                scaleReverse = true;
                scale -= .0007f;
            }
            if (scale <= 0.98f) { scaleReverse = false; }


            if (isSelected || Global.showbotPanel)
            {
                // The 1x1 texture is created once on first use and kept for later draws.
                if (healthBarTex == null)
                {
                    healthBarTex = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
                    healthBarTex.SetData<int>(new int[] { 0xFFFFFF }, 0, healthBarTex.Width * healthBarTex.Height);
                }
                Texture2D blank = healthBarTex;

                Color c = new Color(0, 255, 0, 100);
                // Fraction of health left. For example, 30 of 60 on a 50 px sprite gives a 25 px
                // bar.
                double per = (double)BOT_CURRENTHEALTH / (double)BOT_MAXHEALTH;

                double barWidth = (backgroundRectangle.Width * per);

                // The bar starts at the sprite's left edge and sits 8 px below its bottom edge, 2
                // px tall. backgroundRectangle.X and Y are the sprite centre here.
                spriteBatch.Draw(blank, new Rectangle(backgroundRectangle.X - (backgroundRectangle.Width / 2), backgroundRectangle.Y + 8 + (backgroundRectangle.Height / 2), (int)barWidth, 2), c);
            }
        }

        /// <summary>
        /// Applies the opposite of the last thrust impulse, cancelling that push but not velocity
        /// from other sources.
        /// </summary>
        public void AllStop()
        {
            //damp speed
            botBody.ApplyLinearImpulse(-currentImpulse);
        }

        public void Slow()
        {
            // Cancels three quarters of the last thrust impulse.
            botBody.ApplyLinearImpulse(-(3 * currentImpulse) / 4);
        }

        /// <summary>
        /// Subclasses can override this. The base reaction to any collision is AllStop, whatever
        /// the argument is.
        /// </summary>
        public virtual void Collide(object collided)
        {

            AllStop();
        }

        /**************************************************************************************
 *                                                                                     
 * Method: ApplyThrust
 *                                                                                     
 * Description: Applies force to move a body.                                                                      
 * 
 * Parameters: Vector2 v -  impulse to be imposed to the object.
 *                                                                      
 * Returns:  Void                                                                      
 *                                                                                     
 **************************************************************************************/
        public void ApplyThrust(Vector2 v, float visoffset)
        {
            // Probe instances get no thrust or exhaust here. A deployed BonderBot gets twice the
            // impulse.
            if (GetType() != typeof(Probe))
            {
                if (GetType() == typeof(BonderBot) && isDeployed)
                {
                    v = v * 2;
                }

                if (isSelected)
                {
                    SoundEffects.Engine();
                }

                // Stored before the speed check, so AllStop and Slow act on the requested impulse
                // even when the cap skipped it.
                currentImpulse = v;

                //cap the velocity at some speed
                if (Math.Sqrt((botBody.LinearVelocity.X * botBody.LinearVelocity.X) + (botBody.LinearVelocity.Y * botBody.LinearVelocity.Y)) < BOT_MAXSPEED)
                {

                    // The cap is checked before the impulse, so one impulse can still carry the
                    // bot above BOT_MAXSPEED.
                    botBody.ApplyLinearImpulse(v);
                }

                //rotate the particle emit to match motion of the ship
                mRotation = (float)Math.Atan2(v.Y, v.X);

                int length = -7;

                // Exhaust point 7 units behind the body in screen space. For example, at rotation
                // 0, Sin(-π/2) = -1 gives an X offset of -7 and Cos gives 0, so the point is 7
                // units behind along -X.
                Vector2 tempVec = new Vector2(-(int)(Math.Sin(botBody.Rotation - (float)(Math.PI / 2)) * length) + (int)botBody.Position.X + cameraPositionX,
                    (int)(Math.Cos(botBody.Rotation - (float)(Math.PI / 2)) * length) + (int)botBody.Position.Y + cameraPositionY);

                int radius = BOT_SIZE / 2;

                // Any non-zero visoffset halves the exhaust radius and turns the emission angle by
                // that offset.
                if (visoffset != 0)
                {
                    radius = (BOT_SIZE / 4);
                }

                // Emission angle is the body rotation plus visoffset plus 3π/2. prevEnginePos,
                // saved next, is the previous point for the following trigger.
                ExtendedParticleEffect.Trigger(engine, ref tempVec, radius, botBody.Rotation + visoffset + (float)((3 * Math.PI) / 2), 1, prevEnginePos, false, 1);

                prevEnginePos = tempVec;
            }


        }

        /**************************************************************************************
 *                                                                                     
 * Method: ApplyRotation
 *                                                                                     
 * Description: Applies rotation force to a body.                                                                     
 * 
 * Parameters: Vector2 v -  Rotationalforce to be imposed to the object.
 *                                                                      
 * Returns:  Void                                                                      
 *                                                                                     
 **************************************************************************************/
        public void ApplyRotation(float v)
        {
            //stabilize rotational velocity during rotation 
            botBody.AngularVelocity = 0;
            // Angular velocity is zeroed before this, so turning is a direct change of Rotation
            // and no spin is left over. A deployed BonderBot turns ten times as far per call and
            // also gets a small impulse of (1, 1).
            if (GetType() == typeof(BonderBot) && isDeployed)
            {
                botBody.Rotation = botBody.Rotation +( v*10);
                botBody.ApplyLinearImpulse(new Vector2(1, 1));
            }
            else
            {
                // Changes Rotation directly, without applying any torque.
                botBody.Rotation = botBody.Rotation + v;
            }
        }

        /// <summary>
        /// True when the point is closer to the body centre than half of BOT_OREDISTANCE. That is
        /// integer division, so a distance of 101 gives a radius of 50.
        /// </summary>
        public Boolean IsInDropRange(double x, double y)
        {
            Boolean inDropRange = false;
            double XCoord;
            XCoord = x - botBody.Position.X;
            double YCoord;
            YCoord = y - botBody.Position.Y;
            double Distance;
            Distance = Math.Sqrt((XCoord) * (XCoord) + (YCoord) * (YCoord));


            // Strictly less than: a point exactly on the radius is out of range.
            if (Distance < BOT_OREDISTANCE / 2)
            {
                inDropRange = true;
            }
            else
            {
                inDropRange = false;
            }
            return inDropRange;
        }

        /// <summary>
        /// Tests the body against the view with each side widened by ten times the sprite size, so
        /// bots just off screen still count as on it.
        /// </summary>
        public bool isOnScreen(int cameraPositionX, int cameraPositionY, int gWidth, int gHeight)
        {
            if (botBody.Position.X + cameraPositionX + Size.Width*10 > -cameraPositionX && botBody.Position.X + cameraPositionX - Size.Width*10 < -cameraPositionX + gWidth &&
                 botBody.Position.Y + cameraPositionY + Size.Height*10 > -cameraPositionY && botBody.Position.Y + cameraPositionY - Size.Height*10 < -cameraPositionY + gHeight)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Pins the bot to a planetoid with a revolute joint that swings ±90° and sets isDeployed.
        /// Nothing happens if the bot is already deployed, so deploying again needs isDeployed
        /// cleared first.
        /// </summary>
        public void Deploy(World world, Body planetoid)
        {
            if (!isDeployed)
            {

                double XCoord;
                double YCoord;

                XCoord = botBody.Position.X - planetoid.Position.X;

                YCoord = botBody.Position.Y - planetoid.Position.Y;

                double slope = 0;

                slope = XCoord / YCoord;

                // The angle of the planetoid-to-bot offset measured from +Y, as in TurnTowards. It
                // sets the joint offset and the reference angle.
                double desiredheadingAngle = Math.Atan2(XCoord, YCoord);





                float tempx = (botBody.Position.X - planetoid.Position.X);
                float tempy = (botBody.Position.Y - planetoid.Position.Y);

                double distcenterobj = Math.Sqrt((tempx * tempx) + (tempy * tempy));



                int width = -10;
                // A 10-unit step from the bot back toward the planetoid centre, truncated to whole
                // units.
                Vector2 perp = new Vector2((int)(Math.Sin(desiredheadingAngle) * width), (int)(Math.Cos(desiredheadingAngle) * width));


                int botDistX = (int)(planetoid.Position.X - botBody.Position.X);
                int botDistY = (int)(planetoid.Position.Y - botBody.Position.Y);

                // The bot's offset from the planetoid turned by the planetoid's rotation and
                // negated. For example, with rotation 0 and the bot at (0, 100) from the centre,
                // same = (0, -100), perp = (0, -10), and the planetoid-local anchor perp - same is
                // (0, 90).
                botDistX = (int)(-Math.Sin(planetoid.Rotation + (desiredheadingAngle)) * distcenterobj);
                botDistY = (int)(-Math.Cos(planetoid.Rotation + (desiredheadingAngle)) * distcenterobj);

                Vector2 same = new Vector2(botDistX, botDistY);


                // Local anchor A is the bot's centre. Local anchor B is the point on the planetoid
                // worked out above, 10 units nearer its centre than the bot was.
                deployJoint = new RevoluteJoint(botBody, planetoid, Vector2.Zero, perp - same);
                // The joint's rest angle depends on type: BinderBot subtracts π, BlasterBot
                // subtracts π/2, and all others add π/2 to the planetoid rotation plus bearing.
                if (GetType() == typeof(BinderBot))
                {
                    deployJoint.ReferenceAngle = (float)(planetoid.Rotation + (desiredheadingAngle) - Math.PI);
                }
                else if (GetType() == typeof(BlasterBot))
                {
                    deployJoint.ReferenceAngle = (float)(planetoid.Rotation + (desiredheadingAngle) - (Math.PI / 2)); 
                }
                else
                {
                    deployJoint.ReferenceAngle = (float)(planetoid.Rotation + (desiredheadingAngle) + (Math.PI / 2));
                }
                deployJoint.Enabled = true;

                // The bot can swing up to 90° either side of the reference angle before the limit
                // stops it.
                deployJoint.LowerLimit = MathHelper.ToRadians(-90);
                deployJoint.UpperLimit = MathHelper.ToRadians(90);
                deployJoint.LimitEnabled = true;


                isDeployed = true;
                // The bot and planetoid do not collide with each other while jointed.
                deployJoint.CollideConnected = false;
				Global.world.AddJoint(deployJoint);
            }
        }
    }
}

/*
 * Builds a physics-backed game frame whose health, texture asset name and footprint all depend on
 * its FrameType. The constructor records the camera offset first, because Setup reads it to turn
 * the given point into the frame's top-left position. Setup fills the stats from one branch per
 * type, then sizes and places the sprite centred on (x, y) plus that offset. setOwner only appends
 * a suffix to the asset name Setup chose, so it has to run after Setup, and any later Setup call
 * erases the suffix. Power forwards power to the hardpoints, with Global.powerList acting as a
 * shared record of hardpoints already powered.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics.Joints;
using ProjectMercury;
using System.Windows.Forms;

namespace OreSome
{
    public partial class Frame:Sprite
    {
        private int[] pixel = { 0xffffff };
        /// <summary>
        /// Colour components are red 255, green 205, blue 0, with alpha 100 out of 255.
        /// </summary>
        private Color healthCol = new Color(255, 205, 0, 100);
        public List<Turret> turretList = new List<Turret>();
        public List<ParticleEffect> frameeffects = new List<ParticleEffect>();
        public bool isPowering = false;
        public bool isPowered = false;
        public bool built = false;
        public bool mining = false;

        public int FRAME_CURRENTBUILD = 0;
        public int FRAME_MAXBUILD = 20;

        public List<Block> Hopper = new List<Block>();

        public bool showCircle = false;
        public int switchMode = 0;

        /// <summary>
        /// Setup overwrites this with a per-type constant, and setOwner then appends an owner
        /// suffix to it.
        /// </summary>
        public string FRAME_ASSETNAME = "";

        public int FRAME_SIZE = 0;

        public List<Hardpoint> Hardpoints=new List<Hardpoint>();
        public List<Hardpoint> pieceHardpoints = new List<Hardpoint>();

        public ParticleEffect oreEffect;
        private Texture2D SimpleTexture;
        private Texture2D oreCircle;

        public Body piece1;
        public Body piece2;
        public Body piece3;
        public Body piece4;
        public Texture2D texpiece1;
        public Texture2D texpiece2;
        public Texture2D texpiece3;
        public Texture2D texpiece4;
        private int cannonCooldown = 0;

        public ParticleEffect powerEffect;
        public ParticleEffect cyanteleport;
        public ParticleEffect stasisEffect;
        public ParticleEffect frameeffect1;
        public ParticleEffect frameeffect2;

        public int pulseCountdown = 0;

        public Body beaconTarget = null;

        private float cannonOff = -130;
        private bool cannonUp = false;

        private int startupCountdown = 50;

        private int genCounter = 100;

        public int stasisCountdown = 0;
        public int buildCooldown = 0;

        public bool stasis = false;

        /// <summary>
        /// Setup assigns this and FRAME_MAXHEALTH the same value in every branch, so a newly set-up
        /// frame starts at full health.
        /// </summary>
        public int FRAME_CURRENTHEALTH;
        public int FRAME_MAXHEALTH;

        public int FRAME_HOPPERSIZE;

        Body target = null;

        int recycleCountdown = 0;

        public Button clickable;

        public Body frameBody;    //farseer body

        private Texture2D tex;   //frame texture

        public bool overloadMode = false;

        /// <summary>
        /// Integer snapshot of Global.cameraPosition taken in the constructor; Setup adds it to the
        /// placement, so later camera movement does not affect frames already set up.
        /// </summary>
        public int cameraPositionX;
        public int cameraPositionY;

        /// <summary>
        /// Assigned at the end of Setup for every type, including a type that no branch matches.
        /// </summary>
        public FrameType FRAME_TYPE;

        public List<Joint> boundBodies = new List<Joint>();

        /// <summary>
        /// Holds the frame's footprint: width and height from the type, and top-left corner from
        /// the computed Position.
        /// </summary>
        private Rectangle backgroundRectangle;

        private Vector2 lastPosition = Vector2.Zero;
        private float prevRotation = 0f;
        private bool healthTexDone = false;

        private Texture2D buttonBack;

        public BotOwner frameOwner;

        Rectangle piece1Rec;
        Rectangle piece2Rec;
        Rectangle piece3Rec;
        Rectangle piece4Rec;

        private Vector2 prevPos;

        /// <summary>
        /// The camera fields must be set before Setup runs, because Setup adds them to the
        /// position; if the order were reversed, the frame would be placed as if the camera were at
        /// zero.
        /// </summary>
        public Frame(int x, int y, FrameType ft)
        {

            // The cast truncates toward zero, so a camera X of 12.7 becomes 12 and -3.9 becomes
            // -3.
            cameraPositionX = (int)Global.cameraPosition.X;
            cameraPositionY = (int)Global.cameraPosition.Y;

            Setup(x, y, ft);
        }

        /// <summary>
        /// Powers each hardpoint on this frame at most once for as long as it stays in
        /// Global.powerList, passing the overload flag through to each one.
        /// </summary>
        public void Power(bool overload)
        {


            for (int i = 0; i < Hardpoints.Count; i++)
            {
                // Contains is a linear search, so each frame's pass costs the number of hardpoints
                // times the size of the shared list.
                if (!Global.powerList.Contains(Hardpoints[i]))
                {
                    Hardpoints[i].Power(overload);
                    // The hardpoint is added only after it is powered. A later call, from this
                    // frame or any other frame holding the same hardpoint, then skips it, even if
                    // the overload flag is different.
                    Global.powerList.Add(Hardpoints[i]);
                }
            }
        }

        /// <summary>
        /// The owner is stored whatever its value, but only the three owners checked here change
        /// the asset name. Calling this twice appends twice, so a name "x" would become
        /// "xqwardqward".
        /// </summary>
        public void setOwner(BotOwner ow)
        {
            frameOwner = ow;
            if (ow == BotOwner.OreQward)
                FRAME_ASSETNAME += "qward";
            else if (ow == BotOwner.OreStruck)
                FRAME_ASSETNAME += "struck";
            else if (ow == BotOwner.OreFull)
                FRAME_ASSETNAME += "full";
        }

        /// <summary>
        /// Each branch sets current health, max health, asset name, width and height. If the type
        /// matches no branch, width and height stay 0 and health and asset name keep their previous
        /// values.
        /// </summary>
        public void Setup(int x, int y, FrameType ft)
        {
            // Loaded on every Setup call. An XNA ContentManager returns its cached instance when
            // the same asset name is requested again.
            oreCircle = Global.content.Load<Texture2D>("Sprites/circle2");

            // These stay 0 unless a branch assigns them, which would give the frame a zero-size
            // footprint.
            int width = 0;
            int height = 0;
            if (ft == FrameType.TwoConnect)
            {
                FRAME_CURRENTHEALTH = 1000;
                FRAME_MAXHEALTH = 1000;
                FRAME_ASSETNAME = FRAME_2CONNECTASSETNAME;
                width = FRAME_2CONNECTWIDTH;
                height = FRAME_2CONNECTHEIGHT;
            }
            else if (ft == FrameType.BlackHole)
            {
                FRAME_CURRENTHEALTH = 3000;
                FRAME_MAXHEALTH = 3000;
                FRAME_ASSETNAME = FRAME_BLACKHOLEASSETNAME;
                width = FRAME_BLACKHOLEWIDTH;
                height = FRAME_BLACKHOLEHEIGHT;
            }
            else if (ft == FrameType.Invulnerablity)
            {
                FRAME_CURRENTHEALTH = 2300;
                FRAME_MAXHEALTH = 2300;
                FRAME_ASSETNAME = FRAME_INVULNASSETNAME;
                width = FRAME_INVULNWIDTH;
                height = FRAME_INVULNHEIGHT;
            }
            else if (ft == FrameType.Power)
            {
                FRAME_CURRENTHEALTH = 600;
                FRAME_MAXHEALTH = 600;
                FRAME_ASSETNAME = FRAME_POWERASSETNAME;
                width = FRAME_POWERWIDTH;
                height = FRAME_POWERHEIGHT;
            }
            else if (ft == FrameType.Block)
            {
                FRAME_CURRENTHEALTH = 600;
                FRAME_MAXHEALTH = 600;
                FRAME_ASSETNAME = FRAME_BLOCKASSETNAME;
                // Block takes its width and height from the Power constants, so the two types
                // share one footprint while using different assets.
                width = FRAME_POWERWIDTH;
                height = FRAME_POWERHEIGHT;
            }
            else if (ft == FrameType.Beacon)
            {
                FRAME_CURRENTHEALTH = 600;
                FRAME_MAXHEALTH = 600;
                FRAME_ASSETNAME = FRAME_BEACONASSETNAME;
                width = FRAME_BEACONWIDTH;
                height = FRAME_BEACONHEIGHT;
            }
            else if (ft == FrameType.ConZone)
            {
                FRAME_CURRENTHEALTH = 600;
                FRAME_MAXHEALTH = 600;
                FRAME_ASSETNAME = FRAME_CONZONEASSETNAME;
                width = FRAME_CONZONEWIDTH;
                height = FRAME_CONZONEHEIGHT;
            }
            else if (ft == FrameType.AIZone)
            {
                FRAME_CURRENTHEALTH = 600;
                FRAME_MAXHEALTH = 600;
                FRAME_ASSETNAME = FRAME_AIZONEASSETNAME;
                width = FRAME_AIZONEWIDTH;
                height = FRAME_AIZONEHEIGHT;
            }
            else if (ft == FrameType.AntiSpawn)
            {
                FRAME_CURRENTHEALTH = 600;
                FRAME_MAXHEALTH = 600;
                FRAME_ASSETNAME = FRAME_ANTISPAWNASSETNAME;
                width = FRAME_ANTISPAWNWIDTH;
                height = FRAME_ANTISPAWNHEIGHT;
            }
            else if (ft == FrameType.Splitter)
            {
                FRAME_CURRENTHEALTH = 1000;
                FRAME_MAXHEALTH = 1000;
                FRAME_ASSETNAME = FRAME_SWITCHASSETNAME;
                width = FRAME_SWITCHWIDTH;
                height = FRAME_SWITCHHEIGHT;
            }
            else if (ft == FrameType.Detector)
            {
                FRAME_CURRENTHEALTH = 1000;
                FRAME_MAXHEALTH = 1000;
                FRAME_ASSETNAME = FRAME_DETECTORASSETNAME;
                width = FRAME_DETECTORWIDTH;
                height = FRAME_DETECTORHEIGHT;
            }
            else if (ft == FrameType.Launcher)
            {
                FRAME_CURRENTHEALTH = 600;
                FRAME_MAXHEALTH = 600;
                FRAME_ASSETNAME = FRAME_LAUNCHERASSETNAME;
                width = FRAME_LAUNCHERWIDTH;
                height = FRAME_LAUNCHERHEIGHT;
            }
            else if (ft == FrameType.Recycler)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_RECYCLERASSETNAME;
                width = FRAME_RECYCLERWIDTH;
                height = FRAME_RECYCLERHEIGHT;
            }
            else if (ft == FrameType.JumpDrive)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_JUMPDRIVEASSETNAME;
                width = FRAME_JUMPDRIVEWIDTH;
                height = FRAME_JUMPDRIVEHEIGHT;
            }
            else if (ft == FrameType.Mining)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_MININGASSETNAME;
                // Mining, Ram, Claw, Engine and Bombard share FRAME_SUPERWIDTH and differ only in
                // their per-type height constant.
                width = FRAME_SUPERWIDTH;
                height = FRAME_MININGHEIGHT;
            }
            else if (ft == FrameType.Ram)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_RAMASSETNAME;
                width = FRAME_SUPERWIDTH;
                height = FRAME_RAMHEIGHT;
            }
            else if (ft == FrameType.Claw)
            {
                FRAME_CURRENTHEALTH = 2500;
                FRAME_MAXHEALTH = 2500;
                FRAME_ASSETNAME = FRAME_CLAWASSETNAME;
                width = FRAME_SUPERWIDTH;
                height = FRAME_CLAWHEIGHT;
            }
            else if (ft == FrameType.Engine)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_ENGINEASSETNAME;
                width = FRAME_SUPERWIDTH;
                height = FRAME_ENGINEHEIGHT;
            }
            else if (ft == FrameType.Bombard)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_BOMBARDASSETNAME;
                width = FRAME_SUPERWIDTH;
                height = FRAME_BOMBARDHEIGHT;
            }
            else if (ft == FrameType.Tractor)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_TRACTORASSETNAME;
                width = FRAME_TRACTORWIDTH;
                height = FRAME_TRACTORHEIGHT;
            }
            else if (ft == FrameType.Speed)
            {
                FRAME_CURRENTHEALTH = 800;
                FRAME_MAXHEALTH = 800;
                FRAME_ASSETNAME = FRAME_SPEEDASSETNAME;
                // Speed, Solar, Anchor, Hopper and Nuke use a fixed 70 by 40 literal size instead
                // of named width and height constants.
                width = 70;
                height = 40;
            }
            else if (ft == FrameType.Overloader)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_OVERLOADERASSETNAME;
                width = FRAME_OVERLOADERWIDTH;
                height = FRAME_OVERLOADERHEIGHT;
            }
            else if (ft == FrameType.Carrier)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_CARRIERASSETNAME;
                width = FRAME_CARRIERWIDTH;
                height = FRAME_CARRIERHEIGHT;
            }
            else if (ft == FrameType.DataBrain)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_DATABRAINASSETNAME;
                width = FRAME_DATABRAINWIDTH;
                height = FRAME_DATABRAINHEIGHT;
            }
            else if (ft == FrameType.Wall)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_WALLASSETNAME;
                width = FRAME_WALLWIDTH;
                height = FRAME_WALLHEIGHT;
            }
            else if (ft == FrameType.Catapult)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_CATAPULTASSETNAME;
                width = FRAME_CATAPULTWIDTH;
                height = FRAME_CATAPULTHEIGHT;
            }

            else if (ft == FrameType.FourConnect)
            {
                FRAME_CURRENTHEALTH = 2000;
                FRAME_MAXHEALTH = 2000;
                FRAME_ASSETNAME = FRAME_4CONNECTASSETNAME;
                width = FRAME_4CONNECTWIDTH;
                height = FRAME_4CONNECTHEIGHT;
                // FRAME_TYPE is assigned again after the chain, so the value set here has no
                // lasting effect on its own.
                FRAME_TYPE = ft;
            }
            else if (ft == FrameType.TwoCommand)
            {
                FRAME_CURRENTHEALTH = 2000;
                FRAME_MAXHEALTH = 2000;
                FRAME_ASSETNAME = FRAME_2COMMANDASSETNAME;
                width = FRAME_2COMMANDWIDTH;
                height = FRAME_2COMMANDHEIGHT;
            }

            else if (ft == FrameType.Freighter)
            {
                FRAME_CURRENTHEALTH = 1800;
                FRAME_MAXHEALTH = 1800;
                FRAME_ASSETNAME = FRAME_FREIGHTERASSETNAME;
                width = FRAME_FREIGHTERWIDTH;
                height = FRAME_FREIGHTERHEIGHT;

            }

            else if (ft == FrameType.Battle)
            {
                FRAME_CURRENTHEALTH = 3000;
                FRAME_MAXHEALTH = 3000;
                FRAME_ASSETNAME = FRAME_BATTLEASSETNAME;
                width = FRAME_BATTLEWIDTH;
                height = FRAME_BATTLEHEIGHT;

            }
            else if (ft == FrameType.Solar)
            {
                FRAME_CURRENTHEALTH = 800;
                FRAME_MAXHEALTH = 800;
                FRAME_ASSETNAME = FRAME_SOLARASSETNAME;
                width = 70;
                height = 40;
            }
            else if (ft == FrameType.Anchor)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_ANCHORASSETNAME;
                width = 70;
                height = 40;
            }
            else if (ft == FrameType.Hopper)
            {
                FRAME_CURRENTHEALTH = 1000;
                FRAME_MAXHEALTH = 1000;
                FRAME_ASSETNAME = FRAME_HOPPERASSETNAME;
                width = 70;
                height = 40;
            }
            else if (ft == FrameType.Nuke)
            {
                FRAME_CURRENTHEALTH = 1000;
                FRAME_MAXHEALTH = 1000;
                FRAME_ASSETNAME = FRAME_NUKEASSETNAME;
                width = 70;
                height = 40;
            }

            else if (ft == FrameType.LConnect)
            {
                FRAME_CURRENTHEALTH = 1000;
                FRAME_MAXHEALTH = 1000;
                FRAME_ASSETNAME = FRAME_LCONNECTASSETNAME;
                width = FRAME_LCONNECTWIDTH;
                height = FRAME_LCONNECTHEIGHT;

            }

            else if (ft == FrameType.YConnect)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_YCONNECTASSETNAME;
                width = FRAME_YCONNECTWIDTH;
                height = FRAME_YCONNECTHEIGHT;

            }

            else if (ft == FrameType.TConnect)
            {
                FRAME_CURRENTHEALTH = 1200;
                FRAME_MAXHEALTH = 1200;
                FRAME_ASSETNAME = FRAME_TCONNECTASSETNAME;
                width = FRAME_TCONNECTWIDTH;
                height = FRAME_TCONNECTHEIGHT;

            }

            // Set after the branch chain so that it always matches the argument, whichever branch
            // ran.
            FRAME_TYPE = ft;
            // The rectangle first holds the raw x and y; its X and Y are replaced below once
            // Position has been centred and offset by the camera.
            backgroundRectangle = new Rectangle(x, y, width, height);
            // Size mirrors the rectangle's dimensions so that the Sprite base works with the same
            // footprint.
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;
            // Centres the frame on x and shifts it by the camera offset. For example, x = 400,
            // width 70 and camera X 100 give 400 - 35 + 100 = 465.
            Position.X = x - Size.Width / 2 + cameraPositionX;
            // Same rule vertically: y = 300, height 40 and camera Y 50 give 300 - 20 + 50 = 330.
            Position.Y = y - Size.Height / 2 + cameraPositionY;
            // Copies the centred position back into the rectangle; the cast drops any fraction of
            // Position.
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;


        }
    }
}

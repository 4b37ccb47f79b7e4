/*
 * Holds the game's process-wide state as public static fields that any class reads and writes
 * directly. This covers the game and graphics handles, the Farseer world, the content manager, the
 * GUI, the camera and zoom, lists of live entities, UI toggles and labels, and save file names.
 * Nothing is set up beyond field initializers, so reference fields without one stay null until
 * other code assigns them. Code such as Battleship.Load depends on world, content, gScreen and the
 * camera being set first, and no field is guarded by a lock.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using ProjectMercury;
using ProjectMercury.Renderers;

using FarseerPhysics.Dynamics;

using Ruminate.GUI.Content;

namespace OreSome
{
    /// <summary>
    /// Every member is static, so all of this state lives at type level for the life of the
    /// process, and creating an instance would hold nothing.
    /// </summary>
    public class Global
    {
        /////////////////////////////

        /// resEffect - resurrection particle effect
        
        /////////////////////////////

        public static ParticleEffect resEffect;

        /////////////////////////////

        /// gameReference - this is the game itself!
        /// rand - A global random number-maker
        /// botNames - the name of the bots
        /// selectedBot - when you click one of your bots, it becomes selected
        /// graphics - for changing the resolution
        /// 
        /// SaveDevice - an EasyStorage object for saving/loading
        
        /////////////////////////////

        public static Game gameReference;

        /// <summary>
        /// Declared without an initializer, so it is null until assigned elsewhere.
        /// </summary>
        public static Random rand;

        /// <summary>
        /// The array is public and not readonly, so any code can replace it or change its entries.
        /// </summary>
        public static string[] botNames = { 
                                              "Titanic", "Victory", "Enterprise", "Moonraker", "Eagle", "Icarus",
                                              "Ark", "Galactica", "Pegasus", "Hyperion", "Autumn", "Executor", "Nostromo",
                                              "Serenity", "Babylon", "Thunderbird", "Excelsior", "Intrepid", "Mayflower", "Beagle",
                                              "Phoenix", "Marie Celeste", "Hispaniola", "Bounty", "Black Pearl", "Black Pig",
                                              "Ark Royal", "Bismark", "Oceanic 815", "Challenger", "Capricorn One", "Endurance",
                                              "Endeavour", "Cutty Sark", "Nimitz", "Voyager", "Protector", "Fireball XL5",
                                              "Stingray", "Flying Dutchman", "Nautilus", "Reluctant", "Red October", "Poseidon",
                                              "Argo", "Lollypop", "Bender", "Terminator", "Pinafore", "Hotspur", "Indefatigable",
                                              "Tantive V", "Golden Hind", "Apollo", "Mir", "Pequod", "Pris", "Heart of Gold", "Marvin", 
                                              "Red Dwarf", "Starbug", "Ash", "Bishop", "Johnny 5", "Data", "Optimus", "David", "Gort", 
                                              "Kitt", "Hal", "Defiant", "Anastasia", "Prometheus", "Yamato", "Potempkin", "Surprise"
                                          };

        /// <summary>
        /// Null until a bot is selected.
        /// </summary>
        public static Bot selectedBot;

        public static bool emplacementMode = false;
        public static bool InvulCheat = false;
        /// <summary>
        /// The AI starts enabled, and the invulnerability cheat starts disabled.
        /// </summary>
        public static bool AIon = true;

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public static string requestedPlan = "";

        public static bool lowQuality = true;

        /// <summary>
        /// Both start at 50.
        /// </summary>
        public static int maxHardpointDraw = 50;
        public static int fpsHardpointCount = 50;

        public static int FPS = 0;

        public static Microsoft.Xna.Framework.GraphicsDeviceManager graphics;

        public static EasyStorage.IAsyncSaveDevice SaveDevice;

        /// <summary>
        /// Battleship.Load queries this world for free space and loads frames into it, so it must
        /// be assigned before any ship is spawned.
        /// </summary>
        public static FarseerPhysics.Dynamics.World world;

        public static Ruminate.GUI.Framework.RuminateGUI gui;

        public static ScrollBars botPanel;

        public static Ruminate.GUI.Content.Panel shipyardPanel;

        /// <summary>
        /// Battleship.Load passes this to Update truncated to whole units, and also uses it as the
        /// translation in its draw transform.
        /// </summary>
        public static Vector2 cameraPosition;
        public static Vector2 prevCameraPosition;

        public static Vector2 frameTurn = Vector2.Zero;

        /// <summary>
        /// Every LoadContent call in Battleship.Load uses this content manager.
        /// </summary>
        public static ContentManager content;

        public static string alertMessage;

        public static bool refreshOre = true;

        public static int lastOreCount = 0;

        /// <summary>
        /// Battleship.Load reaches the graphics device viewport and the shared SpriteBatch through
        /// this screen.
        /// </summary>
        public static GameplayScreen gScreen;

        public static SpriteBatchRenderer renderer;

        /// <summary>
        /// Starts at -1, a value no zero-based index can take.
        /// </summary>
        public static int lastBuyPane = -1;

        public static int selectBotCountdown = 0;

        public static bool shipyard = false;

        public static bool showbotPanel = false;
        public static bool showBuyPanel = false;
        public static bool showOrePanel = false;
        public static bool showShipyardPanel = false;

        //Canisters, planets, bots, frames

        public static List<Planetoid> PlanetoidList = new List<Planetoid>();
        /// <summary>
        /// Battleship.Load appends five crew bots here for each freighter.
        /// </summary>
        public static List<Bot> BotList = new List<Bot>();
        public static List<Mob> MobList = new List<Mob>();
        public static List<Canister> CanList = new List<Canister>();
        public static List<JournalEntry> JournalList = new List<JournalEntry>();
        public static List<Projectile> ProjList = new List<Projectile>();
        /// <summary>
        /// Battleship.Load only appends to this list, so frames added during one call form a
        /// contiguous tail. The call finds that tail again from the count it recorded at the start.
        /// </summary>
        public static List<Frame> FrameList = new List<Frame>();
        public static List<Star> StarList = new List<Star>();
        public static List<Explosion> ExpList = new List<Explosion>();
        public static List<Nebulae> NebulaeList = new List<Nebulae>();

        public static List<Hardpoint> powerList = new List<Hardpoint>();

        /// <summary>
        /// Battleship.Load divides the viewport size by this value, so a zoom of 0 would put the
        /// computed viewport centre at infinity.
        /// </summary>
        public static float zoom = 1.0f;

        public static bool draw = true;

        public static bool mainMenuMusicStarted = false;

        public static int screenMode = 0;

        public static bool isBlack = true;

        /////////////////////////////

        /// TransparentSprite transparentBuy - tells player they dont have enough ore to build

        public static TransparentSprite transparentBuy;

        /////////////////////////////

        /// Colour Labels - For the ore UI in the panels
        
        /////////////////////////////

        public static SpriteFont fn;
        public static SpriteFont smallFn;
        public static SpriteFont bigFn;

        public static int showAlert = 0;
        public static int totalAlert = 0;

        public static bool fadeOut = false;
        public static int showTrans = 0;

        public static int journalMode = 0;

        /// <summary>
        /// Defaults to Player1.
        /// </summary>
        public static BotOwner currentPlayer = BotOwner.Player1;

        // Compared with Body.UserData (the beacon passes the player frame's body over). A fresh
        // object matches no body until a player frame is stored here.
        public static object playerFrame = new object();

        /// <summary>
        /// Seven distinct names: one autosave, three save slots, options, controls, and the
        /// container name.
        /// </summary>
        public static string fileName_auto = "OreSome_AutoSave";
        public static string fileName_save1 = "OreSome_Save1";
        public static string fileName_save2 = "OreSome_Save2";
        public static string fileName_save3 = "OreSome_Save3";
        public static string fileName_options = "OreSome_Options";
        public static string fileName_controls = "OreSome_Controls";
        public static string containerName = "OreSome_Save";

        /// <summary>
        /// Each label here and in the next group has a twin ending in 2 further down. Each of these
        /// nine labels also has a matching bool flag that starts false.
        /// </summary>
        public static ColouredLabel labelG;
        public static ColouredLabel labelB;
        public static ColouredLabel labelY;
        public static ColouredLabel labelR;
        public static bool boolG = false;
        public static bool boolB = false;
        public static bool boolY = false;
        public static bool boolR = false;

        public static ColouredLabel labelC;
        public static ColouredLabel labelP;
        public static ColouredLabel labelO;
        public static ColouredLabel labelPu;
        public static ColouredLabel labelW;
        public static bool boolC = false;
        public static bool boolP = false;
        public static bool boolO = false;
        public static bool boolPu = false;
        public static bool boolW = false;

        public static ColouredLabel labelG2;
        public static ColouredLabel labelB2;
        public static ColouredLabel labelY2;
        public static ColouredLabel labelR2;

        public static ColouredLabel labelC2;
        public static ColouredLabel labelP2;
        public static ColouredLabel labelO2;
        public static ColouredLabel labelPu2;
        public static ColouredLabel labelW2;

        /// <summary>
        /// Nine up and down pairs, one per colour from green to white. All are null until assigned.
        /// </summary>
        public static ImageButton greenUp;
        public static ImageButton greenDown;
        public static ImageButton blueUp;
        public static ImageButton blueDown;
        public static ImageButton yellowUp;
        public static ImageButton yellowDown;
        public static ImageButton redUp;
        public static ImageButton redDown;
        public static ImageButton cyanUp;
        public static ImageButton cyanDown;
        public static ImageButton pinkUp;
        public static ImageButton pinkDown;
        public static ImageButton orangeUp;
        public static ImageButton orangeDown;
        public static ImageButton purpleUp;
        public static ImageButton purpleDown;
        public static ImageButton whiteUp;
        public static ImageButton whiteDown;

        /// <summary>
        /// Control mode starts off with no hardpoint chosen, while the bot camera lock starts on.
        /// </summary>
        public static bool controlMode = false;
        public static Hardpoint controlPoint = null;
        public static bool botCamLock = true;

        /// <summary>
        /// An empty string rather than null until a sector is set.
        /// </summary>
        public static string sector = "";

    }
}

/*
 * Runs one play or shipyard session as a screen. The constructor resets the static Global state
 * and menu tables, and LoadContent loads textures, builds or loads the starting world and attaches
 * the side panels to the shared GUI. After that the screen manager calls Update, HandleInput and
 * Draw every frame. Nearly all game state lives in static Global lists and the shared physics
 * World: Update advances that state, HandleInput turns mouse and keys into zoom, camera, editing
 * and placement actions, and Draw renders it in many separately blended sprite batches. Screen
 * pixels become world points by dividing by Global.zoom and subtracting twice
 * Global.cameraPosition, and the culling, minimap and debug text use the same mapping. The session
 * ends once the first entry of Global.BotList is no longer a BuildBot owned by the current player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using FarseerPhysics.DebugViews;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using FarseerPhysics.Collision;
using System.Diagnostics;
using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;
using System.IO;
using System.Reflection;

namespace OreSome
{
    /// <summary>
    /// This screen implements the actual game logic
    /// </summary>
    public class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Farseer debug renderer for Global.world, created in the constructor just after the
        /// world. LoadContent loads its content. It draws only through DebugDraw, and only while
        /// debugOn is set.
        /// </summary>
        public DebugViewXNA DebugViewXNA;

        /// <summary>
        /// Set only while F2 is held in dev mode. It turns on the camera coordinate and FPS text
        /// and the physics debug overlay at the end of Draw.
        /// </summary>
        bool debugOn = false;

        /// <summary>
        /// Flipped by each fresh press of F1. It unlocks the F2 to F8 cheat keys and keeps the
        /// shipyard button and panel usable outside shipyard sessions.
        /// </summary>
        bool devMode = false;

        /// <summary>
        /// Name of the file passed to the constructor. LoadContent loads it with SaveLoad.Load
        /// unless it is empty. On the file-system path it is first loaded as a ship plan and then
        /// cleared, so the save load is skipped.
        /// </summary>
        string loadFile = "";
        /// <summary>
        /// Darkening used while another screen covers this one. Update moves it 1/32 per active
        /// call toward 1 when covered and toward 0 otherwise, so a full fade takes 32 calls. Draw
        /// folds half of it into FadeBackBufferToBlack.
        /// </summary>
        float pauseAlpha;

        /// <summary>
        /// Textures loaded once in LoadContent: the minimap backdrop, the base and four coloured
        /// background layers that DrawBackground tints by distance from the origin, the veil drawn
        /// over the view in control mode, and a few others.
        /// </summary>
        private Texture2D minimapTex, transparent30, spBackground, spBackgroundGreen, spBackgroundYellow, spBackgroundRed, spBackgroundWhite, veil, texBlack;
        /// <summary>
        /// Mouse state saved at the end of the previous HandleInput. Comparing it with the current
        /// state finds the press edge that picks a body to edit and the release edge that triggers
        /// placement.
        /// </summary>
        MouseState mPreviousMouseState;

        /// <summary>
        /// First non-zero angle measured during a right-button rotation drag. Subtracting later
        /// angles from it makes the ghost sprite start at rotation zero and then turn only by the
        /// change since that first angle.
        /// </summary>
        float initRotation = 0;

        /// <summary>
        /// Whether the minimap panel is open. The minimap button flips it. Update uses it for
        /// button layout and isInGUI uses it for hit testing.
        /// </summary>
        bool showMapPanel = false;

        SpriteBatch batch;

        /// <summary>
        /// Bot that was selected when the ore labels were last refreshed. A different selected bot
        /// forces the next ore check to rebuild the labels.
        /// </summary>
        Bot lastSelected = null;
        /// <summary>
        /// Counts down once per active Update. At zero the ore menu check runs and the counter is
        /// set back to 20, so the check runs on every 21st call.
        /// </summary>
        int oreTimer = 20;

        bool spawned = false;
        /// <summary>
        /// Number of Update calls to wait before Global.isBlack is cleared and frames are released
        /// from their static state. Draw skips the whole world while isBlack is set.
        /// </summary>
        int startCounter = 5;

        bool rem = false;

        bool testJumped = false;

        /// <summary>
        /// Keyboard state saved at the end of HandleInput.
        /// </summary>
        KeyboardState _oldKeyState;
        /// <summary>
        /// World transform built in HandleInput from the camera position and zoom. Most sprite
        /// batches in Draw use it.
        /// </summary>
        Matrix _view;
        /// <summary>
        /// Half the viewport size. LoadContent sets it in pixels and HandleInput recomputes it
        /// every call in zoomed units.
        /// </summary>
        Vector2 screenCenter;

        /// <summary>
        /// True when the constructor was asked for a new game. LoadContent then appends a fresh
        /// BuildBot.
        /// </summary>
        bool isNewNotLoad;

        /// <summary>
        /// Zoom level that Global.zoom eases toward, 0.01 per HandleInput call, while zoomCooldown
        /// is running.
        /// </summary>
        float targetZoom = 1f;
        /// <summary>
        /// zoomCooldown blocks new wheel input for 30 HandleInput calls after each zoom step.
        /// prevScroll is the wheel total last read, and it is only refreshed while the cooldown is
        /// zero. Wheel movement made during a cooldown therefore counts as a single step once the
        /// cooldown ends.
        /// </summary>
        int zoomCooldown = 0, prevScroll = Mouse.GetState().ScrollWheelValue;
        /// <summary>
        /// Minimap panel, 200 by 200 at the bottom left. Update clears and refills its children on
        /// every active call.
        /// </summary>
        Ruminate.GUI.Content.Panel mapPanel;

        /// <summary>
        /// Buttons that open the bot list and the minimap. While a panel is open, Update moves its
        /// button 200 pixels right so it sits beside the panel.
        /// </summary>
        ImageButton botPanelButton, mapPanelButton;

        /// <summary>
        /// Physics body being dragged or resized in shipyard move or resize mode. It is picked on a
        /// fresh left press and cleared whenever the left button is up or control mode is on.
        /// </summary>
        Body modifyBody = null;
        /// <summary>
        /// Camera position saved when a right-button rotation drag begins. On release it corrects
        /// the drop point for any camera movement made during the drag.
        /// </summary>
        Vector2 initCam = new Vector2();
        /// <summary>
        /// Latch shared by F1, F7 and F8 so each press toggles its flag once. It clears only when
        /// all three keys are up.
        /// </summary>
        bool cheatKeyDown = false;

        /// <summary>
        /// Buy menu main panel, taken from BuyMenu after its setup in LoadContent.
        /// </summary>
        Ruminate.GUI.Content.Panel buyPanel;
        /// <summary>
        /// Scrollable part of the buy menu, taken from BuyMenu.panel. It is shown and hidden
        /// together with buyPanel.
        /// </summary>
        ScrollBars buyPanel2;
        /// <summary>
        /// Dollar-icon button at the bottom right that opens and closes the buy menu.
        /// </summary>
        ImageButton buyPanelButton;

        /// <summary>
        /// Ore panel from OreMenu at the top right. It holds one row per ore colour, and Update
        /// fills the rows for the selected bot.
        /// </summary>
        Ruminate.GUI.Content.Panel orePanel;
        /// <summary>
        /// Button that opens and closes the ore panel. Update moves it 230 pixels in from the right
        /// edge while the panel is open.
        /// </summary>
        ImageButton orePanelButton;

        /// <summary>
        /// Spanner button for the shipyard panel. It is visible only in shipyard sessions or dev
        /// mode.
        /// </summary>
        ImageButton shipyardButton;

        /// <summary>
        /// Whether the game window had focus at the previous Draw. Losing focus sets Global.draw
        /// false. Getting focus back sets it true once, unless another screen covers this one.
        /// </summary>
        bool focus = true;

        /// <summary>
        /// Constructor flag telling LoadContent to treat loadFile as a ship plan on disk, loaded
        /// with LoadBattleship, rather than as a save.
        /// </summary>
        bool fromFileSys = false;

        /// <summary>
        /// Raw arguments of the last Update call. Draw reads the covered flag so it does not turn
        /// drawing back on while another screen is on top.
        /// </summary>
        bool _otherScreenHasFocus;
        bool _coveredByOtherScreen;
        /// <summary>
        /// Latch for the held-key journal overlay. It is set on the first frame the key is down, so
        /// the overlay screen is added once per press, and cleared when the key is released.
        /// </summary>
        bool showJournal;
        /// <summary>
        /// Latch for the held-key research overlay, handled the same way as the journal latch.
        /// </summary>
        bool showResearch;
        /// <summary>
        /// Latch for the control mode key, so holding it flips Global.controlMode only once.
        /// </summary>
        bool showControl;
        /// <summary>
        /// Latch for the held-key map overlay, handled the same way as the journal latch.
        /// </summary>
        bool showMap;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen(bool isNew, string loFile, bool shipyard, bool fromFileSystem=false)
        {
            #region Init Globals
            // Global state is static and outlives a screen, so every panel flag, the zoom, the
            // warm-up flag and the random source are reset before a new session loads.
            Global.showShipyardPanel = false;
            Global.controlMode = false;
            Global.zoom = 1.0f;
            Global.showOrePanel = false;
            Global.isBlack = true;
            // The random source is seeded from the clock's tick count, truncated to an int, so
            // each session gets a different sequence.
            Global.rand = new Random((int)DateTime.Now.Ticks);

            // Fresh empty lists for every kind of world object. Nothing from an earlier session
            // carries over.
            Global.PlanetoidList = new List<Planetoid>();

            Global.BotList = new List<Bot>();
            Global.MobList = new List<Mob>();
            Global.CanList = new List<Canister>();
            Global.JournalList = new List<JournalEntry>();
            Global.ProjList = new List<Projectile>();
            Global.FrameList = new List<Frame>();
            Global.StarList = new List<Star>();
            Global.ExpList = new List<Explosion>();
            Global.NebulaeList = new List<Nebulae>();
            #endregion

            // Shipyard sessions act as an editor: the whole map is known, all research is
            // unlocked, the first bot gets a large ore stock, no mobs spawn and the overlay keys
            // are disabled.
            Global.shipyard = shipyard;

            #region Init List
            // In the shipyard every terrain cell is marked discovered and generated. In a normal
            // game every cell starts at zero. Both loops walk the jagged terrainDiscovery shape
            // and write the same indexes into terrainGenerated, so the two arrays must have the
            // same shape.
            if (shipyard)
            {
                for (int i = 0; i < MapMenu.terrainDiscovery.Length; i++)
                    for (int j = 0; j < MapMenu.terrainDiscovery[i].Length; j++)
                    {
                        MapMenu.terrainDiscovery[i][j] = 1;
                        MapMenu.terrainGenerated[i][j] = 1;
                    }
            }
            else
            {
                for (int i = 0; i < MapMenu.terrainDiscovery.Length; i++)
                    for (int j = 0; j < MapMenu.terrainDiscovery[i].Length; j++)
                    {
                        MapMenu.terrainDiscovery[i][j] = 0;
                        MapMenu.terrainGenerated[i][j] = 0;
                    }
            }


            // Research progress is cleared for every session. LoadContent unlocks all of it again
            // for the shipyard.
            for (int i = 0; i < ResearchList.resList.Count; i++)
            {
                ResearchList.resList[i].isResearched = false;
            }

            // Only a brand new normal game receives the two opening journal entries. Loaded games
            // and shipyard sessions start with an empty journal.
            if (isNew && !Global.shipyard)
            {
                JournalEntry e = new JournalEntry();
                e.title = "Greetings!";
                e.entryText = "Hello and welcome young OreSome Corporation Planetary Builder and/or Android Replacment. If not young, disregard previous sentence." +
                    " If Android Replacement, get to work, we're not paying you to read! Or at all.\n" +
                    " Those hard of learning should find Message Capsules scattered in the vicinity to help you get into the swing of things.\n" +
                    "\n That is, unless the Mail Bot dumped them into a Maw. Again.\n" +
                    "\n Anyway, just poke a few buttons; We're sure you will figure things out." +
                    "\n\n Not ***REDACTED*** though.\n Don't ever touch that.\n If you want to live.";
                // Both opening entries use mission number -1 and differ only in missionOrder, 1
                // and then 2.
                e.missionNumber = -1;
                e.missionOrder = 1;
                Global.JournalList.Add(e);

                e = new JournalEntry();
                e.title = "Spam! Spam! Spam!";
                e.entryText = "Glorious meaty spam at low low prices! Don't miss out on the latest spam deals. Make all your spam loving friends jealous. If meaty spam doesn't excite you, what's wrong with you?! But on the off chance, why not try our new FILTERED spam! Now with twice the meatyness. Yummmmmm... meaty goodness. BUY SPAM NOW!";
                e.missionNumber = -1;
                e.missionOrder = 2;
                Global.JournalList.Add(e);
            }

            Global.PlanetoidList = new List<Planetoid>();
            #endregion


            // Kept for LoadContent, which decides there whether to create a starting BuildBot and
            // which file to load.
            isNewNotLoad = isNew;
            loadFile = loFile;

            // The world has a zero gravity vector, so bodies move only through impulses,
            // velocities and contacts set elsewhere.
            Global.world = new World(new Vector2(0, 0));

            // Ghost sprite shown while Global.showTrans is non-zero. It is created at BreakerBot
            // size with BreakerBot's asset name. HandleInput keeps it centred on the cursor, and
            // its rotation becomes the orientation of placed frames.
            Global.transparentBuy = new TransparentSprite(BreakerBot.BREAKERBOT_SIZE, BreakerBot.BREAKERBOT_SIZE, BreakerBot.BREAKERBOT_ASSETNAME);

            // Fade-in takes 1.5 seconds and fade-out 0.5 seconds, as used by the screen manager's
            // transitions.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // The debug view wraps the world created above, so it must be built after the World
            // construction.
            DebugViewXNA = new DebugViewXNA(Global.world);
            // Read by LoadContent to choose the plan-loading path.
            fromFileSys = fromFileSystem;
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            #region Make Missile Textures
            // This call receives whatever ContentManager Global.content held before the next line
            // replaces it with a new one rooted at "Content".
            DebugViewXNA.LoadContent(ScreenManager.GraphicsDevice, Global.content);
            Global.content = new ContentManager(ScreenManager.Game.Services, "Content");

            Global.content.RootDirectory = "Content";
            // The camera is first set to half the viewport. Further down, once content and files
            // are loaded, it is reset to zero.
            Global.cameraPosition.X = ScreenManager.GraphicsDevice.Viewport.Width / 2;
            Global.cameraPosition.Y = ScreenManager.GraphicsDevice.Viewport.Height / 2;

            // Two shared fonts. Draw uses the larger one for alerts, sector and debug text, and
            // Update uses the small one for bot list labels.
            Global.fn = Global.content.Load<SpriteFont>("font");
            Global.smallFn = Global.content.Load<SpriteFont>("smallfont");

            // The research, map and journal menus are laid out against the display mode size
            // rather than the window viewport.
            ResearchList.SetupResearch(Global.content, ScreenManager.GraphicsDevice.DisplayMode.Width, ScreenManager.GraphicsDevice.DisplayMode.Height);
            MapMenu.Setup(ScreenManager.GraphicsDevice.DisplayMode.Width, ScreenManager.GraphicsDevice.DisplayMode.Height,null);
            JournalMenu.Setup(ScreenManager.GraphicsDevice.DisplayMode.Width, ScreenManager.GraphicsDevice.DisplayMode.Height);
            // The shared particle renderer needs its content before any effect is rendered in
            // Draw.
            Global.renderer.LoadContent(Global.content);

            Global.gui.SetTheme(new NewTheme(Global.content, Global.gui));

            transparent30 = Global.content.Load<Texture2D>("Sprites/transparent30");

            // The loaded effect is deep-copied, so this session's emitters are kept apart from the
            // cached asset. The empty ParticleEffect created on the line above is discarded
            // straight away.
            Global.resEffect = new ParticleEffect();
            Global.resEffect = Global.content.Load<ParticleEffect>("Particles/plus").DeepCopy();
            Global.resEffect.LoadContent(Global.content);
            Global.resEffect.Initialise();

            // The shipyard uses a grid image as its base background layer and normal play uses
            // another. The four coloured layers below are shared and fade in by distance in
            // DrawBackground.
            if (Global.shipyard)
            {
                spBackground = Global.content.Load<Texture2D>("Sprites/backgridtess");
            }
            else
            {
                spBackground = Global.content.Load<Texture2D>("Sprites/back3tess");
            }
            spBackgroundGreen = Global.content.Load<Texture2D>("Sprites/back7tess");
            spBackgroundYellow = Global.content.Load<Texture2D>("Sprites/back2tess");
            spBackgroundRed = Global.content.Load<Texture2D>("Sprites/back6tess");
            spBackgroundWhite = Global.content.Load<Texture2D>("Sprites/backtess8");

            minimapTex = Global.content.Load<Texture2D>("Sprites/minimap");
            veil = Global.content.Load<Texture2D>("Sprites/veil");

            texBlack = Global.content.Load<Texture2D>("Sprites/blackSquare");
            #endregion
            #region OTHER LOADS
            // File-system start: the plan in loadFile is built for the current player at the
            // origin. loadFile is then cleared so the save load below is skipped. If the plan did
            // not leave a BuildBot at index 0, one is inserted there, because Update ends the
            // session when the first bot is anything else.
            if (fromFileSys)
            {
                SaveLoad.LoadBattleship(loadFile, Global.currentPlayer, new Vector2(), true);
                loadFile = "";

                if (Global.BotList.Count == 0 || Global.BotList[0].GetType() != typeof(BuildBot))
                {
                    // Starting BuildBot at (25, 25). The three click handlers give it the same
                    // selection and command behaviour that every player bot gets.
                    BuildBot bd = new BuildBot(25, 25);
                    bd.LoadContent(Global.content, Global.world, ScreenManager.GraphicsDevice.Viewport.Width - 200, 0, 0);

                    bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                    bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);
                    bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                    bd.owner = Global.currentPlayer;
                    Global.BotList.Insert(0, bd);
                }
            }

            // An empty name means there is no save to load. Any other name is passed to
            // SaveLoad.Load, which fills the Global lists from the file.
            if (loadFile.Equals(""))
            {

            }
            else
            {
                SaveLoad.Load(loadFile);
            }

            #endregion


            // The view stays the identity until the first HandleInput builds the real camera
            // transform, and the camera restarts at the origin.
            _view = Matrix.Identity;
            Global.cameraPosition = Vector2.Zero;

            // Screen centre in pixels. HandleInput later recomputes it divided by zoom.
            screenCenter = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2f, ScreenManager.GraphicsDevice.Viewport.Height / 2f);

            // The screen manager's shared SpriteBatch. Draw opens and closes it many times per
            // frame.
            batch = ScreenManager.SpriteBatch;

            // A new game appends a BuildBot. If a save was also loaded, the new bot lands after
            // whatever bots the save created.
            if (isNewNotLoad)
            {
                BuildBot b = new BuildBot(25, 25);
                b.LoadContent(Global.content, Global.world, ScreenManager.GraphicsDevice.Viewport.Width - 200, 0, 0);

                b.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                b.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);
                b.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                b.owner = Global.currentPlayer;
                Global.BotList.Add(b);
            }

            #region Shipyard Load
            // Shipyard stocking: all nine resource point slots are set to 10000, every canister
            // beacon is lit, every research entry is unlocked, and the first bot's hopper gets
            // 5000 of each of nine ore types, 45000 blocks in all. BotList[0] must already exist
            // here, so a shipyard session needs a new game, a plan or a save that creates a bot.
            if (Global.shipyard)
            {
                ResearchList.resPoints[0] = 10000;
                ResearchList.resPoints[1] = 10000;
                ResearchList.resPoints[2] = 10000;
                ResearchList.resPoints[3] = 10000;
                ResearchList.resPoints[4] = 10000;
                ResearchList.resPoints[5] = 10000;
                ResearchList.resPoints[6] = 10000;
                ResearchList.resPoints[7] = 10000;
                ResearchList.resPoints[8] = 10000;
                for (int i = 0; i < Global.CanList.Count; i++)
                {
                    Global.CanList[i].beaconOn = true;
                }
                for (int i = 0; i < ResearchList.resList.Count; i++)
                {
                    ResearchList.resList[i].isResearched = true;
                }
                for (int i = 0; i < 5000; i++)
                {
                    RedOre ro = new RedOre();
                    GreenOre go = new GreenOre();
                    BlueOre bo = new BlueOre();
                    YellowOre yo = new YellowOre();
                    CyanOre cy = new CyanOre();
                    PinkOre pi = new PinkOre();
                    OrangeOre or = new OrangeOre();
                    PurpleOre pu = new PurpleOre();
                    WhiteOre wi = new WhiteOre();
                    // Each ore block only has its content loaded at 0,0 and is stored in the
                    // hopper. None is placed in the physics world.
                    ro.LoadContent(Global.content, 0, 0); ;
                    go.LoadContent(Global.content, 0, 0); ;
                    bo.LoadContent(Global.content, 0, 0); ;
                    yo.LoadContent(Global.content, 0, 0); ;
                    cy.LoadContent(Global.content, 0, 0); ;
                    pi.LoadContent(Global.content, 0, 0); ;
                    or.LoadContent(Global.content, 0, 0); ;
                    pu.LoadContent(Global.content, 0, 0); ;
                    wi.LoadContent(Global.content, 0, 0); ;
                    Global.BotList[0].Hopper.Add(ro);
                    Global.BotList[0].Hopper.Add(go);
                    Global.BotList[0].Hopper.Add(bo);
                    Global.BotList[0].Hopper.Add(yo);
                    Global.BotList[0].Hopper.Add(cy);
                    Global.BotList[0].Hopper.Add(pi);
                    Global.BotList[0].Hopper.Add(or);
                    Global.BotList[0].Hopper.Add(pu);
                    Global.BotList[0].Hopper.Add(wi);
                }
            }
            #endregion

            // The ghost sprite's texture loads here, after the content manager has been replaced.
            Global.transparentBuy.LoadContent(Global.content);
            Texture2D dicon = Global.content.Load<Texture2D>("Sprites/dollar");
            Texture2D mapicon = Global.content.Load<Texture2D>("Sprites/radar");
            Texture2D fleeticon = Global.content.Load<Texture2D>("Sprites/fleet");
            Texture2D oreicon = Global.content.Load<Texture2D>("Sprites/greenoreicon");
            Texture2D spannericon = Global.content.Load<Texture2D>("Sprites/spannericon");

            // Scrollable bot list at the top left, 200 by 200. Update refills it with three
            // children per player bot whenever its child count no longer matches.
            Global.botPanel = new ScrollBars(0, 0, 200, 200);
            // Every panel toggle is an ImageButton with a four-space label and an icon.
            botPanelButton = new ImageButton(0, 0, "    ", null, fleeticon, false);
            // Each panel toggle ignores clicks while control mode is on. It flips its show flag
            // and plays the open or close sound that matches the new state.
            botPanelButton.ClickEvent = delegate(Element a)
            {
                if (!Global.controlMode)
                {
                    Global.showbotPanel = !Global.showbotPanel;
                    if (Global.showbotPanel)
                        SoundEffects.PlayEffect(SoundEffects.menuOpen);
                    else
                        SoundEffects.PlayEffect(SoundEffects.menuClose);
                }
            };

            // Minimap panel in the bottom-left 200-pixel square. Its button sits 30 pixels above
            // the bottom edge.
            mapPanel = new Panel(0, ScreenManager.GraphicsDevice.Viewport.Height - 200, 200, 200);
            mapPanelButton = new ImageButton(0, ScreenManager.GraphicsDevice.Viewport.Height - 30, "    ", null, mapicon, false);
            mapPanelButton.ClickEvent = delegate(Element a)
            {
                if (!Global.controlMode)
                {
                    showMapPanel = !showMapPanel;
                    if (showMapPanel)
                        SoundEffects.PlayEffect(SoundEffects.menuOpen);
                    else
                        SoundEffects.PlayEffect(SoundEffects.menuClose);
                }
            };

            // Buy menu in the right-hand column, 200 wide, from y 250 to the bottom of the
            // viewport. Its button sits in the bottom-right corner.
            BuyMenu.Setup(new ScrollBars(Global.graphics.GraphicsDevice.Viewport.Width - 200, 250, 200, Global.graphics.GraphicsDevice.Viewport.Height - 250));
            buyPanelButton = new ImageButton(ScreenManager.GraphicsDevice.Viewport.Width - 30, ScreenManager.GraphicsDevice.Viewport.Height - 30,
                "    ", null, dicon, false);
            buyPanelButton.ClickEvent = delegate(Element a)
            {
                if (!Global.controlMode)
                {
                    Global.showBuyPanel = !Global.showBuyPanel;
                    if (Global.showBuyPanel)
                        SoundEffects.PlayEffect(SoundEffects.menuOpen);
                    else
                        SoundEffects.PlayEffect(SoundEffects.menuClose);
                    // On opening, the active buy tab is found from children 4 to 7 of the main
                    // panel. The first one whose Tag is 1 gives index 0 to 3, and 0 is used if
                    // none does. SetPanel runs only when that index differs from
                    // Global.lastBuyPane. Example: child 6 tagged 1 and last pane 0 gives index 2,
                    // so pane 2 is set and remembered.
                    if (Global.showBuyPanel)
                    {
                        int index = 0;
                        if (((ImageButton)BuyMenu.mainPanel.Children[4]).Tag == 1)
                        {
                            index = 0;
                        }
                        else if (((ImageButton)BuyMenu.mainPanel.Children[5]).Tag == 1)
                        {
                            index = 1;
                        }
                        else if (((ImageButton)BuyMenu.mainPanel.Children[6]).Tag == 1)
                        {
                            index = 2;
                        }
                        else if (((ImageButton)BuyMenu.mainPanel.Children[7]).Tag == 1)
                        {
                            index = 3;
                        }
                        if (index != Global.lastBuyPane)
                        {
                            Global.lastBuyPane = index;
                            BuyMenu.SetPanel(index);
                        }
                    }
                }
            };
            buyPanel = BuyMenu.mainPanel;
            buyPanel2 = BuyMenu.panel;

            // Ore panel in the top-right 200-pixel square. Its button is in the top-right corner.
            OreMenu.Setup(new Panel(ScreenManager.GraphicsDevice.Viewport.Width - 200, 0, 200, 200));
            orePanelButton = new ImageButton(ScreenManager.GraphicsDevice.Viewport.Width - 30, 0, "    ", null, oreicon, false);
            orePanelButton.ClickEvent = delegate(Element a)
            {
                if (!Global.controlMode)
                {
                    Global.showOrePanel = !Global.showOrePanel;
                    if (Global.showOrePanel)
                        SoundEffects.PlayEffect(SoundEffects.menuOpen);
                    else
                        SoundEffects.PlayEffect(SoundEffects.menuClose);
                }
            };

            orePanel = OreMenu.panel;

            // Shipyard panel at x 0, y 200, 200 wide and 320 tall. isInGUI tests this same strip
            // as y between 200 and 520.
            ShipyardMenu.Setup(new Panel(0, 200, 200, 320));
            shipyardButton = new ImageButton(0, 200, "    ", null, spannericon, false);
            shipyardButton.ClickEvent = delegate(Element a)
            {
                if (!Global.controlMode)
                {
                    Global.showShipyardPanel = !Global.showShipyardPanel;
                    if (Global.showShipyardPanel)
                        SoundEffects.PlayEffect(SoundEffects.menuOpen);
                    else
                        SoundEffects.PlayEffect(SoundEffects.menuClose);
                    // When the panel closes, every expanded combo box is collapsed through
                    // AddComboMenu with false and its flag is cleared, so no dropdown stays open
                    // behind the hidden panel.
                    if (!Global.showShipyardPanel)
                    {
                        for (int i = 0; i < ShipyardMenu.comboBoxes.Count; i++)
                        {
                            if (ShipyardMenu.comboBoxes[i].expanded)
                            {
                                ShipyardMenu.AddComboMenu(ShipyardMenu.comboBoxes[i], !ShipyardMenu.comboBoxes[i].expanded);
                                ShipyardMenu.comboBoxes[i].expanded = !ShipyardMenu.comboBoxes[i].expanded;
                            }
                        }
                    }
                }
            };
            // Both the button and the panel start hidden. Update shows them in shipyard sessions
            // or dev mode.
            shipyardButton.Visible = false;
            Global.shipyardPanel = ShipyardMenu.panel;
            Global.shipyardPanel.Visible = false;

            // Every panel starts hidden. Update shows each one from its show flag on the next
            // active call.
            Global.botPanel.Visible = false;
            mapPanel.Visible = false;
            buyPanel.Visible = false;
            buyPanel2.Visible = false;
            orePanel.Visible = false;
            // The toggle buttons are added after their panels.
            Global.gui.AddElement(Global.botPanel);
            Global.gui.AddElement(botPanelButton);
            Global.gui.AddElement(mapPanel);
            Global.gui.AddElement(mapPanelButton);
            Global.gui.AddElement(buyPanel);
            Global.gui.AddElement(buyPanel2);
            Global.gui.AddElement(buyPanelButton);
            Global.gui.AddElement(orePanel);
            Global.gui.AddElement(orePanelButton);
            Global.gui.AddElement(Global.shipyardPanel);
            Global.gui.AddElement(shipyardButton);      
            // ResetElapsedTime keeps the time spent loading from arriving as one large elapsed
            // step in the first Update, which would otherwise feed the physics step and the
            // autosave test.
            ScreenManager.Game.ResetElapsedTime();


            // In normal play a hint fades in over 100 Draw calls and back out over 100.
            if (!Global.shipyard)
            {
                Global.totalAlert = 100;
                Global.showAlert = 0;
                Global.fadeOut = false;
                Global.alertMessage = "Press Tab to Check Journal";
            }
            // Music and sound effects switch to their in-game state once loading is done.
            Music.StartGame();
            SoundEffects.StartGame();
        }

        /// <summary>
        /// Takes every panel and button this screen added out of the shared GUI, plus the shipyard
        /// combo scroll area. Global.gui outlives the screen, so Update calls this before handing
        /// over to the main menu.
        /// </summary>
        public void RemoveGUI()
        {
            Global.gui.RemoveElement(mapPanel);
            Global.gui.RemoveElement(botPanelButton);
            Global.gui.RemoveElement(Global.botPanel);
            Global.gui.RemoveElement(mapPanelButton);
            Global.gui.RemoveElement(buyPanel);
            Global.gui.RemoveElement(buyPanel2);
            Global.gui.RemoveElement(buyPanelButton);
            Global.gui.RemoveElement(orePanel);
            Global.gui.RemoveElement(orePanelButton);
            Global.gui.RemoveElement(shipyardButton);
            Global.gui.RemoveElement(Global.shipyardPanel);
            Global.gui.RemoveElement(ShipyardMenu.comboScroll);

            mapPanel = null;
            botPanelButton = null;
            mapPanelButton = null;
            buyPanel = null;
            buyPanel2 = null;
            buyPanelButton = null;
            orePanel = null;
            orePanelButton = null;
        }
        #endregion

        #region Update


        /// <summary>
        /// Reports whether the mouse lies in the rectangle of any open panel. Placement on left
        /// release is skipped when it does. All bounds are strict: bot list x&lt;200 and y&lt;200;
        /// shipyard x&lt;200 and 200&lt;y&lt;520; minimap x&lt;200 and y&gt;height-200; ore
        /// x&gt;width-200 and y&lt;200; buy x&gt;width-200 and y&gt;200. Example: width 1280 with
        /// the buy panel open, (1100, 400) is inside but (1080, 400) is not.
        /// </summary>
        public bool isInGUI(MouseState m)
        {
            bool isInGUI = false;
            if (Global.showbotPanel)
            {
                if (m.X < 200 && m.Y < 200)
                {
                    isInGUI = true;
                }
            }
            if (Global.showShipyardPanel)
            {
                if (m.X < 200 && m.Y > 200 && m.Y < 520)
                {
                    isInGUI = true;
                }
            }
            if (showMapPanel)
            {
                if (m.X < 200 && m.Y > Global.graphics.GraphicsDevice.Viewport.Height - 200)
                {
                    isInGUI = true;
                }
            }
            if (Global.showOrePanel)
            {
                if (m.X > Global.graphics.GraphicsDevice.Viewport.Width - 200 && m.Y < 200)
                {
                    isInGUI = true;
                }
            }
            if (Global.showBuyPanel)
            {
                if (m.X > Global.graphics.GraphicsDevice.Viewport.Width - 200 && m.Y > 200)
                {
                    isInGUI = true;
                }
            }
            return isInGUI;
        }

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {

            // Every hardpoint's power and draw flags are cleared, and Global.powerList starts
            // empty, before UpdatePower runs further down in this call.
            for (int f = 0; f < Global.FrameList.Count; f++)
            {
                for (int h = 0; h < Global.FrameList[f].Hardpoints.Count; h++)
                {
                    Global.FrameList[f].Hardpoints[h].isPowered = false;
                    Global.FrameList[f].Hardpoints[h].powerDrawn = false;
                    Global.FrameList[f].Hardpoints[h].pointDrawn = false;
                }
            }

            Global.powerList = new List<Hardpoint>();

            #region Disable Offscreen Processing
            // Bodies within one zoomed viewport of the visible area on each side stay enabled. All
            // others are disabled, so the physics step skips them. The visible world x runs from
            // -2*camera.X to that plus width/zoom. Example: camera X -500, width 1280, zoom 1:
            // visible x 1000 to 2280, bodies enabled from x -280 to 3560. This runs even while the
            // screen is inactive.
            if (Global.world.BodyList.Count > 0)
            {
                for (int i = Global.world.BodyList.Count - 1; i >= 0; i--)
                {
                    if ((Global.world.BodyList[i].Position.X + Global.cameraPosition.X + ScreenManager.GraphicsDevice.Viewport.Width / (Global.zoom) > -Global.cameraPosition.X &&
                        Global.world.BodyList[i].Position.X + Global.cameraPosition.X - ScreenManager.GraphicsDevice.Viewport.Width / (Global.zoom) < -Global.cameraPosition.X + ScreenManager.GraphicsDevice.Viewport.Width / (Global.zoom) &&
                        Global.world.BodyList[i].Position.Y + Global.cameraPosition.Y + ScreenManager.GraphicsDevice.Viewport.Height / (Global.zoom) > -Global.cameraPosition.Y &&
                        Global.world.BodyList[i].Position.Y + Global.cameraPosition.Y - ScreenManager.GraphicsDevice.Viewport.Height / (Global.zoom) < -Global.cameraPosition.Y + ScreenManager.GraphicsDevice.Viewport.Height / (Global.zoom)))
                    {
                        Global.world.BodyList[i].Enabled = true;
                    }
                    else
                    {
                        Global.world.BodyList[i].Enabled = false;
                    }
                }
            }
            #endregion
            // Warm-up: the counter drops once per call from 5. When it reaches zero, isBlack is
            // cleared once, every frame body becomes dynamic and gets a small velocity of (0.1,
            // 0.1), and Draw starts drawing the world.
            if (startCounter > 0)
            {
                startCounter--;
            }
            else
            {
                    if (Global.isBlack)
                {
                    Global.isBlack = false;
                    for (int i = 0; i < Global.FrameList.Count; i++)
                    {
                        Global.FrameList[i].frameBody.IsStatic = false;
                        Global.FrameList[i].frameBody.LinearVelocity = new Vector2(.1f, .1f);
                    }
                }
            }

            // Autosave on the first update after total game time crosses a multiple of 300
            // seconds, because only then is the remainder smaller than the elapsed frame time.
            // Example: 1/60-second frames and total 300.01 s give a remainder of 0.01, which is
            // below 0.0167. This runs even when the screen is inactive.
            if (gameTime.TotalGameTime.TotalSeconds % 300 < gameTime.ElapsedGameTime.TotalSeconds)
            {
                SaveLoad.Save(Global.fileName_auto);
            }

            //Main bot destroyed
            if (Global.BotList.Count == 0 || Global.BotList[0].GetType() != typeof(BuildBot) ||
                Global.BotList[0].owner != Global.currentPlayer)
            {
                // Session over: the GUI pieces are removed, a loading screen leads back to the
                // main menu, and the manager's screen at index 0 is removed. The rest of this
                // Update still runs afterwards.
                RemoveGUI();
                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                ScreenManager.RemoveScreen(ScreenManager.GetScreens()[0]);
                Music.GameOver();
            }

            // The raw flags are kept for Draw, which needs the real covered state.
            _otherScreenHasFocus = otherScreenHasFocus;
            _coveredByOtherScreen = coveredByOtherScreen;


            // The base update always receives false for coveredByOtherScreen. The real value is in
            // _coveredByOtherScreen.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Panel layout, ore labels, minimap, physics step, spawning and all entity updates run
            // only while the screen is active. Culling, autosave and the closing lines below this
            // block run on every call.
            if (IsActive)
            {

                // While a panel is open, its toggle is placed 200 pixels in from its edge, or 230
                // from the right edge for right-hand panels (panel 200 plus button 30), so it sits
                // against the panel. The location is written only when it differs. The cast
                // assumes each button's location component is an Offset.
                if (Global.showbotPanel)
                {
                    Global.botPanel.Visible = true;
                    if (botPanelButton.LocationComponent.Location != new Vector2(200, 0))
                    {
                        ((Offset)botPanelButton.LocationComponent).Location = new Vector2(200, 0);
                    }
                }
                else
                {
                    Global.botPanel.Visible = false;
                    if (botPanelButton.LocationComponent.Location != new Vector2(0, 0))
                    {
                        ((Offset)botPanelButton.LocationComponent).Location = new Vector2(0, 0);
                    }
                }
                if (showMapPanel)
                {
                    mapPanel.Visible = true;
                    if (mapPanelButton.LocationComponent.Location != new Vector2(200, ScreenManager.GraphicsDevice.Viewport.Height - 30))
                    {
                        ((Offset)mapPanelButton.LocationComponent).Location = new Vector2(200, ScreenManager.GraphicsDevice.Viewport.Height - 30);
                    }
                }
                else
                {
                    mapPanel.Visible = false;
                    if (mapPanelButton.LocationComponent.Location != new Vector2(0, ScreenManager.GraphicsDevice.Viewport.Height - 30))
                    {
                        ((Offset)mapPanelButton.LocationComponent).Location = new Vector2(0, ScreenManager.GraphicsDevice.Viewport.Height - 30);
                    }
                }
                // The buy and ore panels are only hidden here. Whether they show is decided
                // further down together with showBuyStuff and showOreStuff.
                if (Global.showBuyPanel)
                {
                    if (buyPanelButton.LocationComponent.Location != new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 230, ScreenManager.GraphicsDevice.Viewport.Height - 30))
                    {
                        ((Offset)buyPanelButton.LocationComponent).Location = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 230, ScreenManager.GraphicsDevice.Viewport.Height - 30);
                    }
                }
                else
                {
                    buyPanel.Visible = false;
                    if (buyPanelButton.LocationComponent.Location != new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 30, ScreenManager.GraphicsDevice.Viewport.Height - 30))
                    {
                        ((Offset)buyPanelButton.LocationComponent).Location = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 30, ScreenManager.GraphicsDevice.Viewport.Height - 30);
                    }
                }
                if (Global.showOrePanel)
                {
                    if (orePanelButton.LocationComponent.Location != new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 230, 0))
                    {
                        ((Offset)orePanelButton.LocationComponent).Location = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 230, 0);
                    }
                }
                else
                {
                    orePanel.Visible = false;
                    if (orePanelButton.LocationComponent.Location != new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 30, 0))
                    {
                        ((Offset)orePanelButton.LocationComponent).Location = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 30, 0);
                    }
                }
                // The shipyard button moves only in shipyard sessions or dev mode. Otherwise it is
                // hidden further down.
                if (Global.shipyard || devMode)
                {
                    if (Global.showShipyardPanel)
                    {
                        if (shipyardButton.LocationComponent.Location != new Vector2(200, 200))
                        {
                            ((Offset)shipyardButton.LocationComponent).Location = new Vector2(200, 200);
                        }
                    }
                    else
                    {
                        Global.shipyardPanel.Visible = false;
                        if (shipyardButton.LocationComponent.Location != new Vector2(0, 200))
                        {
                            ((Offset)shipyardButton.LocationComponent).Location = new Vector2(0, 200);
                        }
                    }
                }

                bool showOreStuff = true;
                bool showBuyStuff = true;

                #region Checking Settings
                // The ore check runs on every 21st active call. It looks at each selected bot, and
                // the labels are rebuilt only when something relevant changed.
                if (oreTimer == 0)
                {
                    oreTimer = 20;
                    for (int i = 0; i < Global.BotList.Count; i++)
                    {
                        if (Global.BotList[i].isSelected)
                        {
                            #region OreMenuSelect
                            // Labels are rebuilt when Global.refreshOre is set, when the hopper
                            // size differs from the last count, or when a different bot is now
                            // selected. The flag and the count are reset first so the next check
                            // compares against this state.
                            if (Global.refreshOre || Global.lastOreCount != Global.BotList[i].Hopper.Count ||
                                Global.BotList[i] != lastSelected)
                            {
                                Global.refreshOre = false;
                                Global.lastOreCount = Global.BotList[i].Hopper.Count;
                                
                                // Each of the nine ore rows (icon, stock label, balance label, up
                                // and down buttons) is shown only if the bot's flag for that
                                // colour is set. The other rows are hidden.
                                if (Global.BotList[i].ORE_GREEN)
                                {
                                    OreMenu.green.Visible = true;
                                    Global.labelG.Visible = true;
                                    Global.labelG2.Visible = true;
                                    Global.greenUp.Visible = true;
                                    Global.greenDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.green.Visible = false;
                                    Global.labelG.Visible = false;
                                    Global.labelG2.Visible = false;
                                    Global.greenUp.Visible = false;
                                    Global.greenDown.Visible = false;
                                }

                                if (Global.BotList[i].ORE_BLUE)
                                {
                                    OreMenu.blue.Visible = true;
                                    Global.labelB.Visible = true;
                                    Global.labelB2.Visible = true;
                                    Global.blueUp.Visible = true;
                                    Global.blueDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.blue.Visible = false;
                                    Global.labelB.Visible = false;
                                    Global.labelB2.Visible = false;
                                    Global.blueUp.Visible = false;
                                    Global.blueDown.Visible = false;
                                }

                                if (Global.BotList[i].ORE_YELLOW)
                                {
                                    OreMenu.yellow.Visible = true;
                                    Global.labelY.Visible = true;
                                    Global.labelY2.Visible = true;
                                    Global.yellowUp.Visible = true;
                                    Global.yellowDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.yellow.Visible = false;
                                    Global.labelY.Visible = false;
                                    Global.labelY2.Visible = false;
                                    Global.yellowUp.Visible = false;
                                    Global.yellowDown.Visible = false;
                                }

                                if (Global.BotList[i].ORE_RED)
                                {
                                    OreMenu.red.Visible = true;
                                    Global.labelR.Visible = true;
                                    Global.labelR2.Visible = true;
                                    Global.redUp.Visible = true;
                                    Global.redDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.red.Visible = false;
                                    Global.labelR.Visible = false;
                                    Global.labelR2.Visible = false;
                                    Global.redUp.Visible = false;
                                    Global.redDown.Visible = false;
                                }

                                if (Global.BotList[i].ORE_CYAN)
                                {
                                    OreMenu.cyan.Visible = true;
                                    Global.labelC.Visible = true;
                                    Global.labelC2.Visible = true;
                                    Global.cyanUp.Visible = true;
                                    Global.cyanDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.cyan.Visible = false;
                                    Global.labelC.Visible = false;
                                    Global.labelC2.Visible = false;
                                    Global.cyanUp.Visible = false;
                                    Global.cyanDown.Visible = false;
                                }

                                if (Global.BotList[i].ORE_PINK)
                                {
                                    OreMenu.pink.Visible = true;
                                    Global.labelP.Visible = true;
                                    Global.labelP2.Visible = true;
                                    Global.pinkUp.Visible = true;
                                    Global.pinkDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.pink.Visible = false;
                                    Global.labelP.Visible = false;
                                    Global.labelP2.Visible = false;
                                    Global.pinkUp.Visible = false;
                                    Global.pinkDown.Visible = false;
                                }

                                if (Global.BotList[i].ORE_ORANGE)
                                {
                                    OreMenu.orange.Visible = true;
                                    Global.labelO.Visible = true;
                                    Global.labelO2.Visible = true;
                                    Global.orangeUp.Visible = true;
                                    Global.orangeDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.orange.Visible = false;
                                    Global.labelO.Visible = false;
                                    Global.labelO2.Visible = false;
                                    Global.orangeUp.Visible = false;
                                    Global.orangeDown.Visible = false;
                                }

                                if (Global.BotList[i].ORE_PURPLE)
                                {
                                    OreMenu.purple.Visible = true;
                                    Global.labelPu.Visible = true;
                                    Global.labelPu2.Visible = true;
                                    Global.purpleUp.Visible = true;
                                    Global.purpleDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.purple.Visible = false;
                                    Global.labelPu.Visible = false;
                                    Global.labelPu2.Visible = false;
                                    Global.purpleUp.Visible = false;
                                    Global.purpleDown.Visible = false;
                                }

                                if (Global.BotList[i].ORE_WHITE)
                                {
                                    OreMenu.white.Visible = true;
                                    Global.labelW.Visible = true;
                                    Global.labelW2.Visible = true;
                                    Global.whiteUp.Visible = true;
                                    Global.whiteDown.Visible = true;
                                }
                                else
                                {
                                    OreMenu.white.Visible = false;
                                    Global.labelW.Visible = false;
                                    Global.labelW2.Visible = false;
                                    Global.whiteUp.Visible = false;
                                    Global.whiteDown.Visible = false;
                                }
                            #endregion

                                // balance ends up referring to the bot's own hopper list. It is
                                // only read below.
                                List<Block> balance = new List<Block>();
                                balance = Global.BotList[i].Hopper;
                                // Selecting a BuildBot makes the buy button visible. The ore
                                // button becomes visible for any selected bot.
                                if (Global.BotList[i].GetType() == typeof(BuildBot))
                                {
                                    showBuyStuff = true;
                                    buyPanelButton.Visible = true;
                                }
                                orePanelButton.Visible = true;

                                // bal lists the ore types this bot accepts, in the same colour
                                // order as the rows above. GetAvailableOre takes it to return the
                                // usable subset of the hopper.
                                List<Type> bal = new List<Type>();

                                if (Global.BotList[i].ORE_GREEN)
                                {
                                    bal.Add(typeof(GreenOre));
                                }
                                if (Global.BotList[i].ORE_BLUE)
                                {
                                    bal.Add(typeof(BlueOre));
                                }
                                if (Global.BotList[i].ORE_YELLOW)
                                {
                                    bal.Add(typeof(YellowOre));
                                }
                                if (Global.BotList[i].ORE_RED)
                                {
                                    bal.Add(typeof(RedOre));
                                }
                                if (Global.BotList[i].ORE_CYAN)
                                {
                                    bal.Add(typeof(CyanOre));
                                }
                                if (Global.BotList[i].ORE_PINK)
                                {
                                    bal.Add(typeof(PinkOre));
                                }
                                if (Global.BotList[i].ORE_ORANGE)
                                {
                                    bal.Add(typeof(OrangeOre));
                                }
                                if (Global.BotList[i].ORE_PURPLE)
                                {
                                    bal.Add(typeof(PurpleOre));
                                }
                                if (Global.BotList[i].ORE_WHITE)
                                {
                                    bal.Add(typeof(WhiteOre));
                                }

                                List<Block> balance2 = Global.BotList[i].GetAvailableOre(bal);

                                int gcount = 0;
                                int bcount = 0;
                                int ycount = 0;
                                int rcount = 0;
                                int ccount = 0;
                                int pcount = 0;
                                int ocount = 0;
                                int pucount = 0;
                                int wcount = 0;
                                // Hopper blocks are counted by exact runtime type through GetType,
                                // so each block adds to exactly one of the nine colour counts.
                                for (int j = 0; j < balance.Count; j++)
                                {
                                    if (balance[j].GetType().Equals(typeof(RedOre)))
                                    {
                                        rcount++;
                                    }
                                    else if (balance[j].GetType().Equals(typeof(GreenOre)))
                                    {
                                        gcount++;
                                    }
                                    else if (balance[j].GetType().Equals(typeof(BlueOre)))
                                    {
                                        bcount++;
                                    }
                                    else if (balance[j].GetType().Equals(typeof(YellowOre)))
                                    {
                                        ycount++;
                                    }
                                    else if (balance[j].GetType().Equals(typeof(OrangeOre)))
                                    {
                                        ocount++;
                                    }
                                    else if (balance[j].GetType().Equals(typeof(PurpleOre)))
                                    {
                                        pucount++;
                                    }
                                    else if (balance[j].GetType().Equals(typeof(CyanOre)))
                                    {
                                        ccount++;
                                    }
                                    else if (balance[j].GetType().Equals(typeof(PinkOre)))
                                    {
                                        pcount++;
                                    }
                                    else if (balance[j].GetType().Equals(typeof(WhiteOre)))
                                    {
                                        wcount++;
                                    }
                                }
                                // The second count starts at minus the hopper count and adds one
                                // per available block. It therefore shows available minus held for
                                // each colour. Example: 5 red in the hopper with 3 returned by
                                // GetAvailableOre gives "(-2)".
                                int rcount2 = -rcount;
                                int bcount2 = -bcount;
                                int gcount2 = -gcount;
                                int ycount2 = -ycount;
                                int ccount2 = -ccount;
                                int pcount2 = -pcount;
                                int ocount2 = -ocount;
                                int pucount2 = -pucount;
                                int wcount2 = -wcount;
                                for (int j = 0; j < balance2.Count; j++)
                                {
                                    if (balance2[j].GetType().Equals(typeof(RedOre)))
                                    {
                                        rcount2++;
                                    }
                                    else if (balance2[j].GetType().Equals(typeof(GreenOre)))
                                    {
                                        gcount2++;
                                    }
                                    else if (balance2[j].GetType().Equals(typeof(BlueOre)))
                                    {
                                        bcount2++;
                                    }
                                    else if (balance2[j].GetType().Equals(typeof(YellowOre)))
                                    {
                                        ycount2++;
                                    }
                                    else if (balance2[j].GetType().Equals(typeof(OrangeOre)))
                                    {
                                        ocount2++;
                                    }
                                    else if (balance2[j].GetType().Equals(typeof(PurpleOre)))
                                    {
                                        pucount2++;
                                    }
                                    else if (balance2[j].GetType().Equals(typeof(CyanOre)))
                                    {
                                        ccount2++;
                                    }
                                    else if (balance2[j].GetType().Equals(typeof(PinkOre)))
                                    {
                                        pcount2++;
                                    }
                                    else if (balance2[j].GetType().Equals(typeof(WhiteOre)))
                                    {
                                        wcount2++;
                                    }
                                }
                                // The first label of each row shows the raw hopper count for that
                                // colour.
                                Global.labelG.Value = gcount.ToString();
                                Global.labelB.Value = bcount.ToString();
                                Global.labelY.Value = ycount.ToString();
                                Global.labelR.Value = rcount.ToString();
                                Global.labelC.Value = ccount.ToString();
                                Global.labelP.Value = pcount.ToString();
                                Global.labelO.Value = ocount.ToString();
                                Global.labelPu.Value = pucount.ToString();
                                Global.labelW.Value = wcount.ToString();

                                // The second label shows the signed balance in parentheses, for
                                // example "(0)" when every held block of a colour is available.
                                Global.labelG2.Value = "(" + gcount2.ToString() + ")";
                                Global.labelB2.Value = "(" + bcount2.ToString() + ")";
                                Global.labelY2.Value = "(" + ycount2.ToString() + ")";
                                Global.labelR2.Value = "(" + rcount2.ToString() + ")";
                                Global.labelC2.Value = "(" + ccount2.ToString() + ")";
                                Global.labelP2.Value = "(" + pcount2.ToString() + ")";
                                Global.labelO2.Value = "(" + ocount2.ToString() + ")";
                                Global.labelPu2.Value = "(" + pucount2.ToString() + ")";
                                Global.labelW2.Value = "(" + wcount2.ToString() + ")";
                            }
                            // Recorded for every selected bot visited, even when no refresh
                            // happened.
                            lastSelected = Global.BotList[i];

                        }


                    }
                }
                else
                {
                    // Not yet time for the ore check.
                    oreTimer--;
                }
                #endregion



                if (!showOreStuff)
                {
                    orePanelButton.Visible = false;
                }
                if (!showBuyStuff)
                {
                    buyPanelButton.Visible = false;
                    orePanel.Visible = false;
                }

                // The shipyard button exists only for the shipyard or dev mode. Outside those,
                // both the button and its panel are forced hidden every call.
                if (Global.shipyard || devMode)
                {
                    shipyardButton.Visible = true;
                }
                else
                {
                    shipyardButton.Visible = false;
                    Global.shipyardPanel.Visible = false;
                }

                #region Set Visible of Panels
                // In shipyard or dev mode the shipyard panel follows Global.showShipyardPanel.
                if (Global.shipyard || devMode)
                {
                    if (Global.showShipyardPanel)
                    {
                        Global.shipyardPanel.Visible = true;
                    }
                    else
                    {
                        Global.shipyardPanel.Visible = false;
                    }
                }

                // The ore panel shows while its flag is set.
                if (Global.showOrePanel &&
                    showOreStuff)
                {
                    orePanel.Visible = true;
                }
                else
                {
                    orePanel.Visible = false;
                }

                // The buy main panel and its scrolling part are always shown or hidden together.
                if (Global.showBuyPanel &&
                    showBuyStuff)
                {
                    buyPanel.Visible = true;

                    buyPanel2.Visible = true;
                }
                else
                {
                    buyPanel.Visible = false;
                    buyPanel2.Visible = false;
                }
                #endregion

                // The bot list button appears only once research entry 1 is done.
                if (ResearchList.resList[1].isResearched)
                {
                    botPanelButton.Visible = true;
                }
                else
                {
                    botPanelButton.Visible = false;
                }

                // The GUI runs its update here and again in Draw, once per call each.
                Global.gui.Update();

                //Update MiniMap
                for (int i = mapPanel.Children.Count - 1; i >= 0; i--)
                {
                    // Children are removed from the end, so indexes not yet visited do not shift.
                    mapPanel.RemoveChild(mapPanel.Children[i]);
                }
                // Backdrop image of 188 by 188 at the panel origin. Markers added after it draw on
                // top.
                mapPanel.AddChild(new Image(0, 0, 188, 188, minimapTex));
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    // Each marker's screen position (world times zoom plus twice the camera times
                    // zoom) is taken relative to the screen centre, shrunk 50 times, and placed
                    // around the panel centre at 100. Player bots and stars get 10-pixel icons
                    // shifted back by 10. Example: a bot exactly at screen centre gets its icon at
                    // (90, 90).
                    if (Global.BotList[i].owner == Global.currentPlayer)
                        mapPanel.AddChild(new Image((int)((Global.BotList[i].botBody.Position.X * Global.zoom + 2 * Global.cameraPosition.X * Global.zoom -
                            ScreenManager.GraphicsDevice.Viewport.Width / 2) / 50) + 100 - 5 - 5,
                            (int)((Global.BotList[i].botBody.Position.Y * Global.zoom + 2 * Global.cameraPosition.Y * Global.zoom - ScreenManager.GraphicsDevice.Viewport.Height / 2) / 50) + 100 - 5 - 5, 10, 10, Global.BotList[i].singleTex));
                }
                // Every star is marked, whether or not it is on screen.
                for (int i = 0; i < Global.StarList.Count; i++)
                {
                    mapPanel.AddChild(new Image((int)((Global.StarList[i].circleBody.Position.X * Global.zoom + 2 * Global.cameraPosition.X * Global.zoom -
                            ScreenManager.GraphicsDevice.Viewport.Width / 2) / 50) + 100 - 5 - 5,
                            (int)((Global.StarList[i].circleBody.Position.Y * Global.zoom + 2 * Global.cameraPosition.Y * Global.zoom - ScreenManager.GraphicsDevice.Viewport.Height / 2) / 50) + 100 - 5 - 5, 10, 10, Global.StarList[i].circleSprite));
                }
                // Only canisters whose beacon is on are marked, with 4-pixel icons shifted by 2,
                // so a canister at screen centre is drawn centred on (100, 100).
                for (int i = 0; i < Global.CanList.Count; i++)
                {
                    if (Global.CanList[i].beaconOn)
                    {
                        mapPanel.AddChild(new Image((int)((Global.CanList[i].canBody.Position.X * Global.zoom + 2 * Global.cameraPosition.X * Global.zoom -
                                ScreenManager.GraphicsDevice.Viewport.Width / 2) / 50) + 100 - 2,
                                (int)((Global.CanList[i].canBody.Position.Y * Global.zoom + 2 * Global.cameraPosition.Y * Global.zoom - ScreenManager.GraphicsDevice.Viewport.Height / 2) / 50) + 100 - 2, 4, 4, Global.CanList[i].tex));
                    }
                }

                // One physics step per update, using the real elapsed time converted from
                // milliseconds to seconds.
                Global.world.Step((float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f);

                #region Min-max location for ScreenManager.GraphicsDevice.Viewport

                // Walked backwards so RemoveAt does not skip entries. A destroyed canister has its
                // collision categories cleared, its body removed from the world, and a sound
                // chosen by its type before it leaves the list.
                for (int i = Global.CanList.Count - 1; i >= 0; i--)
                {
                    if (Global.CanList[i].isDestroyed)
                    {
                        Global.CanList[i].canBody.CollisionCategories = Category.None;
                        Global.CanList[i].canBody.CollidesWith = Category.None;
                        Global.world.RemoveBody(Global.CanList[i].canBody);
                        if (Global.CanList[i].CAN_TYPE == CanisterType.Beacon)
                        {
                            Music.Tada();
                        }
                        else if (Global.CanList[i].CAN_TYPE == CanisterType.Message)
                        {
                            Music.DingDong();
                        }
                        else if (Global.CanList[i].CAN_TYPE == CanisterType.Ore)
                        {
                            Music.Ore(); 
                        }
                        Global.CanList.RemoveAt(i);
                    }
                }
                #endregion

                // The bot list is rebuilt when its child count differs from three times the number
                // of player-owned bots that are not Probes. Each player bot adds an icon button, a
                // name label and a health bar, in rows 50 pixels apart.
                if (Global.botPanel.Children.Count != Global.BotList.Where(x => x.owner == Global.currentPlayer && x.GetType() != typeof(Probe)).Count() * 3)
                {
                    #region Update Botlist GUI
                    int current = 0;
                    for (int i = Global.botPanel.Children.Count - 1; i >= 0; i--)
                    {
                        Global.botPanel.RemoveChild(Global.botPanel.Children[i]);
                    }

                    for (int i = 0; i < Global.BotList.Count; i++)
                    {
                        if (Global.BotList[i].owner == Global.currentPlayer)
                        {
                            ImageButton b = new ImageButton(5, current * 50 + 5, "    ", null, Global.BotList[i].singleTex, false);
                            // The click handler finds which row's icon button has focus by testing
                            // every third child. It then walks BotList counting player-owned bots.
                            // The bot whose count matches that row is selected, and every other
                            // bot, of any owner, is deselected. Example: focus on the second row
                            // selects the second player-owned bot in list order.
                            b.ClickEvent = delegate(Element a)
                            {
                                int current2 = 0;
                                bool done = false;
                                for (int j = 0; j < Global.botPanel.Children.Count / 3; j++)
                                {
                                    if (Global.botPanel.Children[j * 3].IsFocused)
                                    {
                                        for (int k = 0; k < Global.BotList.Count; k++)
                                        {
                                            if (Global.BotList[k].owner == Global.currentPlayer)
                                            {
                                                current2++;
                                            }
                                            if (current2 - 1 == j && !done)
                                            {
                                                done = true;
                                                Global.BotList[k].isSelected = true;
                                            }
                                            else
                                            {
                                                Global.BotList[k].isSelected = false;
                                            }
                                        }
                                    }
                                }
                            };
                            // Each row's children are added in the order button, label, health
                            // image. The handler above depends on the button being every third
                            // child.
                            Global.botPanel.AddChild(b);
                            ColouredLabel label = new ColouredLabel(45, current * 50 + 5, Global.BotList[i].botName, Color.White, Global.smallFn);
                            Global.botPanel.AddChild(label);

                            HealthImage im = new HealthImage(45, current * 50 + 30, Global.BotList[i]);
                            Global.botPanel.AddChild(im);
                            current++;
                        }
                    }
                    // The panel is taken out of the GUI and added again once its rows have been
                    // rebuilt.
                    Global.gui.RemoveElement(Global.botPanel);
                    Global.gui.AddElement(Global.botPanel);
                    #endregion
                }

                #region Spawn Mobs
                // Random mobs, asteroid fields, meteors and comets are spawned only in normal
                // play.
                if (!Global.shipyard)
                {
                    Spawner.SpawnMobs();
                    Spawner.AsteroidField();
                    Spawner.MeteorComet();
                }
                #endregion

                #region Update Planets and Projectiles
                // Nebulae, mobs, stars and planetoids get a full Update only while on screen.
                // Off-screen ones run only UpdateEffect. The on-screen test uses the viewport size
                // divided by zoom.
                for (int i = 0; i < Global.NebulaeList.Count; i++)
                {
                    if (Global.NebulaeList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.NebulaeList[i].Update(gameTime);
                    }
                    else
                    {
                        Global.NebulaeList[i].UpdateEffect(gameTime);
                    }
                }
                // Power is resolved on all frames before any frame updates, after the
                // per-hardpoint flags were cleared at the top of this call.
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    Global.FrameList[i].UpdatePower();
                }
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    Global.FrameList[i].Update(gameTime, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y, Global.world);
                }
                for (int i = 0; i < Global.ProjList.Count; i++)
                {
                    Global.ProjList[i].Update(gameTime, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y, Global.world);
                }
                for (int i = 0; i < Global.CanList.Count; i++)
                {
                    Global.CanList[i].Update(gameTime, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                }
                // Walked backwards with a bounds check, so indexes past the end are skipped if
                // updates shrink the list. BoomerBot replicas are appended at the end and are not
                // updated until the next call.
                for (int i = Global.BotList.Count - 1; i >= 0; i--)
                {
                    if (i < Global.BotList.Count)
                    {
                        if (Global.BotList[i].GetType() == typeof(BoomerBot))
                        {
                            // A zero vector from Replicate means no copy this call. Otherwise a
                            // new player-owned BoomerBot is centred on the returned point, and
                            // both it and the source bot refer to it through repliBot.
                            Vector2 pos = ((BoomerBot)Global.BotList[i]).Replicate();
                            if (pos != Vector2.Zero)
                            {
                                BoomerBot bd = new BoomerBot((int)(pos.X - BoomerBot.BOOMERBOT_SIZE / 2), (int)(pos.Y - BoomerBot.BOOMERBOT_SIZE / 2));
                                bd.owner = Global.currentPlayer;
                                bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                bd.repliBot = bd;
                                ((BoomerBot)Global.BotList[i]).repliBot = bd;
                                Global.BotList.Add(bd);
                            }
                        }
                        // Each bot gets its full Update, on screen or not.
                        Global.BotList[i].Update(gameTime, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                    }
                }
                for (int i = 0; i < Global.MobList.Count; i++)
                {
                    if (Global.MobList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.MobList[i].Update(gameTime, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y, Global.world);
                    }
                    else
                    {
                        Global.MobList[i].UpdateEffect(gameTime);
                    }
                }
                for (int i = 0; i < Global.StarList.Count; i++)
                {
                    if (Global.StarList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.StarList[i].Update(gameTime, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                    }
                    else
                    {
                        Global.StarList[i].UpdateEffect(gameTime);
                    }
                }
                for (int i = 0; i < Global.PlanetoidList.Count; i++)
                {
                    if (Global.PlanetoidList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.PlanetoidList[i].Update(gameTime);
                    }
                    else
                    {
                        Global.PlanetoidList[i].UpdateEffect(gameTime);
                    }
                    // Every planetoid body is set dynamic on every call, whether or not it is on
                    // screen.
                    Global.PlanetoidList[i].circleBody.IsStatic = false;
                }
                // An explosion whose updateCount is zero or below is replaced by a new one at the
                // same place and size. Each explosion emits particles while updateCount is below
                // 20, then is terminated and removed once updateCount reaches 150. The loop runs
                // backwards because of the removals.
                for (int i = Global.ExpList.Count - 1; i >= 0; i--)
                {
                    if (Global.ExpList[i].updateCount <= 0)
                    {
                        Global.ExpList[i] = new Explosion(Global.ExpList[i].location, Global.ExpList[i].size);
                        Global.ExpList[i].LoadContent(Global.content);
                    }
                    // The trigger point is the explosion's location offset by the camera position.
                    Vector2 loc = Global.ExpList[i].location + new Vector2(Global.cameraPosition.X, Global.cameraPosition.Y);
                    if(Global.ExpList[i].updateCount < 20)
                    ExtendedParticleEffect.Trigger(
                        Global.ExpList[i].expEffect, ref loc,
                        Global.ExpList[i].size * 4, 0, 0,
                        Vector2.Zero, false, 1.0f);
                    Global.ExpList[i].Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                    if (Global.ExpList[i].updateCount >= 150)
                    {
                        Global.ExpList[i].expEffect.Terminate();
                        Global.ExpList.RemoveAt(i);
                    }
                }
                // cView records whether any selected on-screen bot is docked at a control
                // hardpoint. If none is, controlPoint is cleared, which hides the channel label
                // and blocks the control mode key and channel keys.
                bool cView = false;
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (Global.BotList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        if (Global.BotList[i].isSelected && Global.BotList[i].dock != null && Global.BotList[i].dock.isControl)
                        {
                            cView = true;
                            Global.controlPoint = Global.BotList[i].dock;
                        }
                        if (Global.BotList[i].isSelected)
                        {
                            double speed = Math.Sqrt(Global.BotList[i].botBody.LinearVelocity.X * Global.BotList[i].botBody.LinearVelocity.X + 
                                Global.BotList[i].botBody.LinearVelocity.Y * Global.BotList[i].botBody.LinearVelocity.Y);
                            // Speed music plays while a selected on-screen bot moves at 90% or
                            // more of BOT_MAXSPEED. Example: max 10 and speed 9.2 starts it, and
                            // speed 8.5 stops it.
                            if (Global.BotList[i].BOT_MAXSPEED * .9 <= speed)
                            {
                                Music.Speed();
                            }
                            else
                            {
                                Music.StopSpeed();
                            }
                        }
                    }
                }
                if (!cView)
                {
                    Global.controlPoint = null;
                }
                Global.transparentBuy.Update(gameTime);

                // pauseAlpha steps 1/32 per call, clamped to the range 0 to 1.
                if (coveredByOtherScreen)
                    this.pauseAlpha = Math.Min(this.pauseAlpha + 1f / 32, 1);
                else
                    this.pauseAlpha = Math.Max(this.pauseAlpha - 1f / 32, 0);
                #endregion
            }
            // Music and sound bookkeeping runs every call, active or not.
            Music.CheckFlourish();
            SoundEffects.CleanupEffects();
            // The previous camera position is saved for code that compares camera movement between
            // frames.
            Global.prevCameraPosition = Global.cameraPosition;
            // Countdown decremented once per call down to zero.
            if (Global.selectBotCountdown > 0)
            {
                Global.selectBotCountdown--;
            }
            
                float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
                // The research plus effect is advanced every call, using elapsed seconds.
                Global.resEffect.Update(elapsedTime);
        }
        #endregion

        #region HandleInput
        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(GameStateManagement.InputState input)
        {
            // Mouse and keyboard are read directly from the devices. The InputState argument is
            // used only for the pause check.
            MouseState aMouse = Mouse.GetState();
            KeyboardState aKeyState = Keyboard.GetState();
            // Editor dragging: with the left button held outside control mode, move mode or resize
            // mode acts on modifyBody. Releasing the button or entering control mode drops the
            // body.
            if (!Global.controlMode && aMouse.LeftButton == ButtonState.Pressed)
            {
                if (ShipyardMenu.moveMode)
                {
                    if (modifyBody == null)
                    {
                        // A body is picked only on the first frame of a press, from a 2 by 2 world
                        // box around the cursor's world point.
                        if (mPreviousMouseState.LeftButton == ButtonState.Released)
                        {
                            Vector2 lower = new Vector2((int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X), (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y)) + new Vector2(-1, -1);
                            Vector2 upper = new Vector2((int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X), (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y)) + new Vector2(1, 1);
                            AABB aabb = new AABB(ref lower, ref upper);

                            Global.world.QueryAABB((fixture) =>
                                {
                                    // A hit body in Cat1 is taken only if it belongs to an
                                    // unselected bot. A body in any other category is taken as
                                    // hit. The taken body jumps to the cursor. The callback always
                                    // returns true, so when several fixtures overlap, the last
                                    // match reported becomes modifyBody.
                                    if (fixture.Body.FixtureList[0].CollisionCategories == Category.Cat1)
                                    {
                                        for (int i = 0; i < Global.BotList.Count; i++)
                                        {
                                            if (Global.BotList[i].botBody == fixture.Body && !Global.BotList[i].isSelected)
                                            {
                                                modifyBody = fixture.Body;
                                                fixture.Body.Position = new Vector2((int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X),
                                                    (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        modifyBody = fixture.Body;
                                        fixture.Body.Position = new Vector2((int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X),
                                            (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y));
                                    }
                                    return true;
                                }, ref aabb);
                        }
                    }
                    else
                    {
                        // While the button stays down, the body follows the cursor each frame and
                        // receives an impulse of (1, 1). A null FixtureList ends the drag.
                        if (modifyBody.FixtureList != null)
                        {
                            modifyBody.Position = new Vector2((int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X),
                                (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y));
                            modifyBody.ApplyLinearImpulse(new Vector2(1, 1));
                        }
                        else
                        {
                            modifyBody = null;
                        }
                    }
                }
                else if (ShipyardMenu.resizeMode)
                {
                    if (modifyBody == null)
                    {
                        if (mPreviousMouseState.LeftButton == ButtonState.Released)
                        {
                            Vector2 lower = new Vector2((int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X), (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y)) + new Vector2(-1, -1);
                            Vector2 upper = new Vector2((int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X), (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y)) + new Vector2(1, 1);
                            AABB aabb = new AABB(ref lower, ref upper);

                            Global.world.QueryAABB((fixture) =>
                                {
                                    // Resize mode only takes fixtures in Cat10 or Cat3, the
                                    // categories the branches below test against the star and
                                    // planetoid bodies.
                                    if (fixture.CollisionCategories == Category.Cat10 || fixture.CollisionCategories == Category.Cat3)
                                    {
                                        modifyBody = fixture.Body;
                                    }
                                    return true;
                                }, ref aabb);
                        }
                    }
                    else
                    {
                        // A dragged star is replaced each frame: it is removed, and a new star
                        // with the same position, type and colour is added, with a diameter of
                        // twice the cursor distance and at least 200. The right-click handler is
                        // attached again, and modifyBody moves to the new body so the drag
                        // continues. Example: centre (1000, 1000) and cursor (1060, 1080) give
                        // distance 100, so diameter 200. The new star goes to the end of StarList.
                        for (int i = 0; i < Global.StarList.Count; i++)
                        {
                            if (Global.StarList[i].circleBody == modifyBody)
                            {
                                float dx = (int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X) - Global.StarList[i].circleBody.Position.X;
                                float dy = (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y) - Global.StarList[i].circleBody.Position.Y;
                                double size = Math.Sqrt(dx * dx + dy * dy);
                                if (size < 100)
                                {
                                    size = 100;
                                }
                                int tempx = (int)Global.StarList[i].circleBody.Position.X, tempy = (int)Global.StarList[i].circleBody.Position.Y;
                                StarColour temp2 = Global.StarList[i].colour;
                                StarType temp3 = Global.StarList[i].type;
                                // Collisions are cleared on the old body before it is removed from
                                // the world.
                                Global.StarList[i].circleBody.CollisionCategories = Category.None;
                                Global.StarList[i].circleBody.CollidesWith = Category.None;
                                Global.world.RemoveBody(modifyBody);
                                Global.StarList.RemoveAt(i);
                                Star b = new Star(tempx, tempy, (int)size * 2, temp3, temp2);
                                b.LoadContent(Global.content);
                                b.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                Global.StarList.Add(b);
                                modifyBody = b.circleBody;
                                break;
                            }
                        }
                        // Planetoids other than debris are rebuilt the same way. The radius floor
                        // is 50, or 14 for asteroids. Type, region and position are kept, and the
                        // new planetoid goes to the end of PlanetoidList.
                        for (int i = 0; i < Global.PlanetoidList.Count; i++)
                        {
                            if (Global.PlanetoidList[i].circleBody == modifyBody && Global.PlanetoidList[i].type != PlanetoidType.Debris)
                            {
                                float dx = (int)(aMouse.X / Global.zoom - 2 * Global.cameraPosition.X) - Global.PlanetoidList[i].circleBody.Position.X;
                                float dy = (int)(aMouse.Y / Global.zoom - 2 * Global.cameraPosition.Y) - Global.PlanetoidList[i].circleBody.Position.Y;
                                double size = Math.Sqrt(dx * dx + dy * dy);
                                int tempx = (int)Global.PlanetoidList[i].circleBody.Position.X, 
                                    tempy = (int)Global.PlanetoidList[i].circleBody.Position.Y;
                                PlanetoidType tempType = Global.PlanetoidList[i].type;
                                RegionGenerator.RegionType temp3 = Global.PlanetoidList[i].regionType;
                                if (Global.PlanetoidList[i].type != PlanetoidType.Asteroid)
                                {
                                    if (size < 50)
                                    {
                                        size = 50;
                                    }
                                }
                                else
                                {
                                    if (size < 14)
                                    {
                                        size = 14;
                                    }
                                }
                                Global.PlanetoidList[i].circleBody.CollisionCategories = Category.None;
                                Global.PlanetoidList[i].circleBody.CollidesWith = Category.None;
                                Global.world.RemoveBody(modifyBody);
                                Global.PlanetoidList.RemoveAt(i);
                                Planetoid b = new Planetoid(tempx, tempy, (int)size * 2, tempType, temp3);
                                b.LoadContent(Global.content, Global.world);
                                Global.PlanetoidList.Add(b);
                                modifyBody = b.circleBody;
                                break;
                            }
                        }                        
                    }
                }
            }
            else
            {
                // With no left press, or in control mode, any drag in progress ends.
                modifyBody = null;
            }
            #region Zoom Vars
            // Zooming out stops at 0.6, or at 0.2 once research entry 55 is done. Zooming in stops
            // at 1.
            float maxZ = .6f;
            if (ResearchList.resList[55].isResearched)
            {
                maxZ = .2f;
            }
            #endregion
            // With no cooldown, a wheel move sets the target 0.1 away and starts a 30-call
            // cooldown. During the cooldown the zoom moves 0.01 per call toward the target and
            // snaps to it when closer than 0.01. Example: zoom 1.0 and wheel down gives target
            // 0.9, reached in about ten calls.
            if (zoomCooldown == 0)
            {
                if (aMouse.ScrollWheelValue > prevScroll)
                {
                    //zoom in

                    if (Global.zoom < 1)
                    {
                        zoomCooldown = 30;
                        targetZoom = Global.zoom + .1f;
                    }
                }
                else if (aMouse.ScrollWheelValue < prevScroll)
                {
                    //zoom out
                    if (Global.zoom > maxZ)
                    {
                        zoomCooldown = 30;
                        targetZoom = Global.zoom - .1f;
                    }
                }
                prevScroll = aMouse.ScrollWheelValue;
            }
            else
            {
                if (targetZoom != Global.zoom)
                {
                    if (targetZoom - Global.zoom > 0 && targetZoom - Global.zoom < .01f)
                    {
                        Global.zoom = targetZoom;
                    }
                    else if (Global.zoom - targetZoom > 0 && Global.zoom - targetZoom < .01f)
                    {
                        Global.zoom = targetZoom;
                    }
                    else if (Global.zoom > targetZoom)
                    {
                        Global.zoom -= .01f;
                    }
                    else if (Global.zoom < targetZoom)
                    {
                        Global.zoom += .01f;
                    }
                }
                zoomCooldown--;
            }

            // Pausing stacks the pause menu on top and passes it this screen.
            if (input.IsPauseGame(ControllingPlayer))
            { 
                ScreenManager.AddScreen(new PauseMenuScreen(this), ControllingPlayer); 
            }


            #region Journal
            // The journal is a held-key overlay. On the first frame the key is down, a
            // JournalScreen is added, the journal menu is rebuilt into the GUI, and Global.draw is
            // cleared. It is not available in the shipyard.
            if (aKeyState.IsKeyDown(KeyControls.journal) && !Global.shipyard)
            {
                if (!showJournal)
                {
                    showJournal = true;
                    ScreenManager.AddScreen(new JournalScreen(), ControllingPlayer);
                    JournalMenu.Setup(ScreenManager.GraphicsDevice.DisplayMode.Width, ScreenManager.GraphicsDevice.DisplayMode.Height);
                    JournalMenu.AddToGui(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height);
                    Global.draw = false;
                }
            }
            else if (aKeyState.IsKeyUp(KeyControls.journal))
            {
                // Releasing the key turns drawing back on, but only if this overlay had been
                // opened.
                if (showJournal)
                {
                    Global.draw = true;
                }
                showJournal = false;

                // RemoveFromGui runs on every call while the key is up, not only on the release
                // frame.
                JournalMenu.RemoveFromGui();
            }
            #endregion
            #region Research
            // Research overlay, held the same way as the journal and also not available in the
            // shipyard.
            if (aKeyState.IsKeyDown(KeyControls.research) && !Global.shipyard)
            {
                if (!showResearch)
                {
                    showResearch = true;
                    ScreenManager.AddScreen(new ResearchScreen(), ControllingPlayer);
                    ResearchList.AddToGui(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height);
                    Global.draw = false;
                }
            }
            else if (aKeyState.IsKeyUp(KeyControls.research))
            {
                if (showResearch)
                {
                    // On release, the buy tab is found again from children 4 to 7 of the main
                    // panel. The first child whose Tag is 1 gives index 0 to 3, with 0 if none
                    // does. SetPanel then runs unconditionally, unlike the buy button handler,
                    // which skips it when the index is unchanged.
                    int index = 0;
                    if (((ImageButton)BuyMenu.mainPanel.Children[4]).Tag == 1)
                    {
                        index = 0;
                    }
                    else if (((ImageButton)BuyMenu.mainPanel.Children[5]).Tag == 1)
                    {
                        index = 1;
                    }
                    else if (((ImageButton)BuyMenu.mainPanel.Children[6]).Tag == 1)
                    {
                        index = 2;
                    }
                    else if (((ImageButton)BuyMenu.mainPanel.Children[7]).Tag == 1)
                    {
                        index = 3;
                    }
                    BuyMenu.SetPanel(index);
                    Global.draw = true;
                }

                ResearchList.RemoveFromGui();
                showResearch = false;
            }
            #endregion
            #region Map
            // Map overlay, held the same way. The map is set up with the dock of the last selected
            // BuildBot or BrainerBot in list order that has a dock, or null when there is none.
            if (aKeyState.IsKeyDown(KeyControls.map) && !Global.shipyard)
            {
                if (!showMap)
                {
                    showMap = true;
                    ScreenManager.AddScreen(new MapScreen(), ControllingPlayer);
                    Hardpoint holder = null;
                    for (int j = 0; j < Global.BotList.Count; j++)
                    {
                        if ((Global.BotList[j].GetType() == typeof(BuildBot) || Global.BotList[j].GetType() == typeof(BrainerBot)) 
                            && Global.BotList[j].isSelected && Global.BotList[j].dock != null)
                        {
                            holder = Global.BotList[j].dock;
                        }
                    }
                    Global.draw = false;
                    MapMenu.Setup(ScreenManager.GraphicsDevice.DisplayMode.Width, ScreenManager.GraphicsDevice.DisplayMode.Height, holder);
                    MapMenu.AddToGui(ScreenManager.GraphicsDevice.DisplayMode.Width, ScreenManager.GraphicsDevice.DisplayMode.Height);
                }
            }
            else if (aKeyState.IsKeyUp(KeyControls.map))
            {
                if (showMap)
                {
                    Global.draw = true;
                    MapMenu.RemoveFromGui();
                    showMap = false;
                }
            }
            #endregion
            #region Check Control Mode
            // Control mode flips once per key press, and only while a control hardpoint is set.
            if (Global.controlPoint != null && aKeyState.IsKeyDown(KeyControls.controlMode))
            {
                if (!showControl)
                {
                    showControl = true;

                    Global.controlMode = !Global.controlMode;
                }
            }
            else if (aKeyState.IsKeyUp(KeyControls.controlMode))
            {
                showControl = false;
            }
            #endregion

            // The ghost follows the cursor, centred on it, except during a rotation drag, when it
            // stays where the drag began. Subtracting the camera position cancels the camera
            // translation of the unscaled transform Draw uses for it, so it appears under the
            // cursor at any zoom.
            if (Global.frameTurn == Vector2.Zero)
            {
                Global.transparentBuy.Position.X = aMouse.X - Global.transparentBuy.Size.Width / 2 - Global.cameraPosition.X;
                Global.transparentBuy.Position.Y = aMouse.Y - Global.transparentBuy.Size.Height / 2 - Global.cameraPosition.Y;
            }

            #region Camera Movement
            // Unless the camera is locked to a bot, the movement keys pan the camera 2 units per
            // call. The same keys also steer the selected bot further down.
            if (!Global.botCamLock)
            {
                if (aKeyState.IsKeyDown(KeyControls.turnLeft))
                {
                    Global.cameraPosition.X += 2;
                }

                if (aKeyState.IsKeyDown(KeyControls.turnRight))
                {
                    Global.cameraPosition.X -= 2;
                }

                if (aKeyState.IsKeyDown(KeyControls.forwardThrust))
                {
                    Global.cameraPosition.Y += 2;
                }

                if (aKeyState.IsKeyDown(KeyControls.backwardThrust))
                {
                    Global.cameraPosition.Y -= 2;
                }

            }
            #endregion

            // The screenCenter terms cancel, so the view is a translation by cameraPosition
            // followed by scaling by zoom. Draw uses this matrix for most of its batches.
            screenCenter = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2f / Global.zoom, ScreenManager.GraphicsDevice.Viewport.Height / 2f / Global.zoom);
            _view = Matrix.CreateTranslation(new Vector3(Global.cameraPosition - screenCenter, 0f)) *
                               Matrix.CreateTranslation(new Vector3(screenCenter, 0f));
            _view = _view * Matrix.CreateScale(new Vector3(Global.zoom, Global.zoom, 1));

            #region Debug Menu
            // w becomes true if any bot in the list is selected. If none is by the end of
            // HandleInput, the first bot is selected.
            bool w = false;
            // The cheat latch opens again only when F1, F7 and F8 are all released.
            if (aKeyState.IsKeyUp(Keys.F1) && aKeyState.IsKeyUp(Keys.F7) && aKeyState.IsKeyUp(Keys.F8))
            {
                cheatKeyDown = false;
            }
            if (aKeyState.IsKeyDown(Keys.F1) && !cheatKeyDown)
            {
                devMode = !devMode;
                cheatKeyDown = true;
            }
            if (devMode)
            {
                // Debug text and the physics overlay are shown only while F2 is held.
                if (aKeyState.IsKeyDown(Keys.F2))
                {
                    debugOn = true;
                }
                else if (aKeyState.IsKeyUp(Keys.F2))
                {
                    debugOn = false;
                }

                // F3 sets all nine resource point slots to 10000 on every call while it is held.
                if (aKeyState.IsKeyDown(Keys.F3))
                {
                    ResearchList.resPoints[0] = 10000;
                    ResearchList.resPoints[1] = 10000;
                    ResearchList.resPoints[2] = 10000;
                    ResearchList.resPoints[3] = 10000;
                    ResearchList.resPoints[4] = 10000;
                    ResearchList.resPoints[5] = 10000;
                    ResearchList.resPoints[6] = 10000;
                    ResearchList.resPoints[7] = 10000;
                    ResearchList.resPoints[8] = 10000;
                }
                // F5 lights every canister beacon, which puts every canister on the minimap.
                if (aKeyState.IsKeyDown(Keys.F5))
                {
                    for (int i = 0; i < Global.CanList.Count; i++)
                    {
                        Global.CanList[i].beaconOn = true;
                    }
                }

                // F4 marks every research entry as done.
                if (aKeyState.IsKeyDown(Keys.F4))
                {
                    for (int i = 0; i < ResearchList.resList.Count; i++)
                    {
                        ResearchList.resList[i].isResearched = true;
                    }
                }

                // F6 adds five of each of nine ore types to the first bot's hopper on every call
                // while it is held, 45 blocks per call. F7 and F8 sit in the same else-if chain,
                // so they are ignored while F6 is held.
                if (aKeyState.IsKeyDown(Keys.F6))
                {
                    for (int i = 0; i < 5; i++)
                    {
                        RedOre ro = new RedOre();
                        GreenOre go = new GreenOre();
                        BlueOre bo = new BlueOre();
                        YellowOre yo = new YellowOre();
                        CyanOre cy = new CyanOre();
                        PinkOre pi = new PinkOre();
                        OrangeOre or = new OrangeOre();
                        PurpleOre pu = new PurpleOre();
                        WhiteOre wi = new WhiteOre();

                        ro.LoadContent(Global.content, 0, 0);
                        go.LoadContent(Global.content, 0, 0);
                        bo.LoadContent(Global.content, 0, 0);
                        yo.LoadContent(Global.content, 0, 0);
                        cy.LoadContent(Global.content, 0, 0);
                        pi.LoadContent(Global.content, 0, 0);
                        or.LoadContent(Global.content, 0, 0);
                        pu.LoadContent(Global.content, 0, 0);
                        wi.LoadContent(Global.content, 0, 0);

                        Global.BotList[0].Hopper.Add(ro);
                        Global.BotList[0].Hopper.Add(go);
                        Global.BotList[0].Hopper.Add(bo);
                        Global.BotList[0].Hopper.Add(yo);
                        Global.BotList[0].Hopper.Add(cy);
                        Global.BotList[0].Hopper.Add(pi);
                        Global.BotList[0].Hopper.Add(or);
                        Global.BotList[0].Hopper.Add(pu);
                        Global.BotList[0].Hopper.Add(wi);
                    }
                }
                else if (aKeyState.IsKeyDown(Keys.F7) && !cheatKeyDown)
                {
                    // F7 flips Global.AIon once per press.
                    Global.AIon = !Global.AIon;
                    cheatKeyDown = true;
                }
                else if (aKeyState.IsKeyDown(Keys.F8) && !cheatKeyDown)
                {
                    // F8 flips Global.InvulCheat once per press.
                    Global.InvulCheat = !Global.InvulCheat;
                    cheatKeyDown = true;
                }                
            }
            #endregion

            // Releasing the right button ends any rotation drag. The ghost then follows the cursor
            // again and the drop uses the cursor position.
            if (aMouse.RightButton == ButtonState.Released)
            {
                Global.frameTurn = Vector2.Zero;
            }

            if (!Global.controlMode)
            {
                if (aMouse.RightButton == ButtonState.Pressed)
                {
                    // Rotation drag works only for frame codes 100 to 1999, and only once research
                    // entry 71 is done. The first frame stores the anchor world point and the
                    // camera. Later frames measure Atan2(dx, dy) from cursor to anchor and set the
                    // ghost rotation to the first angle minus the current one. Example: first
                    // angle 0.3 rad and now 0.8 give rotation -0.5.
                    if (ResearchList.resList[71].isResearched && Global.showTrans > 99 && Global.showTrans < 2000)
                    {
                        if (Global.frameTurn == Vector2.Zero)
                        {
                            initCam = Global.cameraPosition;
                            Global.frameTurn = new Vector2(aMouse.X, aMouse.Y) / (Global.zoom) - 2 * Global.cameraPosition;
                            initRotation = 0;
                        }
                        else if (Global.frameTurn != new Vector2(aMouse.X, aMouse.Y) / (Global.zoom) - 2 * Global.cameraPosition)
                        {
                            double dx = 0;
                            dx = Global.frameTurn.X - (int)(aMouse.X / (Global.zoom) - 2 * Global.cameraPosition.X);
                            double dy = 0;
                            dy = Global.frameTurn.Y - (int)(aMouse.Y / (Global.zoom) - 2 * Global.cameraPosition.Y);
                            double tan = dx / dy;
                            double angle = Math.Atan2(dx, dy);
                            if (initRotation == 0)
                            {
                                initRotation = (float)angle;
                            }
                            Global.transparentBuy.rotation = (float)-angle + initRotation;
                        }
                    }
                }

                // The delete callback is created the first time it is needed and reused through ??
                // on later loop iterations.
                Func<Fixture, bool> callback = null;

                // Placement, firing and steering all run inside one loop over every bot. Placement
                // runs only for BuildBot entries, and only on the frame the left button is
                // released.
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    #region Make Structure Check
                    if (Global.BotList[i].GetType() == typeof(BuildBot))
                    {
                        if (aMouse.LeftButton == ButtonState.Released && mPreviousMouseState.LeftButton == ButtonState.Pressed)
                        {
                            // Codes in Global.showTrans: 2000 deletes, 1 to 11 place bots, 101 to
                            // 137 place frames, and 2001 to 2023 place stars, planetoids, debris,
                            // mobs, ship plans or custom debris. Nothing happens while the cursor
                            // is over an open panel.
                            if (Global.showTrans != 0)
                            {
                                Vector2 temp = new Vector2(aMouse.X, aMouse.Y);
                                if (!isInGUI(aMouse))
                                {
                                    // Delete tool: every fixture in a 2 by 2 box at the click is
                                    // handled. Cat10 fixtures belonging to a star remove that star
                                    // from the world and list. Every other fixture's body takes
                                    // 10000 damage attributed to the world. The tool is then
                                    // cleared.
                                    if (Global.showTrans == 2000)
                                    {
                                        Vector2 lower = temp / Global.zoom - 2 * Global.cameraPosition + new Vector2(-1, -1);
                                        Vector2 upper = temp / Global.zoom - 2 * Global.cameraPosition + new Vector2(1, 1);
                                        AABB aabb = new AABB(ref lower, ref upper);

                                        Global.world.QueryAABB(callback ?? (callback = (fixture) =>
                                        {
                                            if (fixture.CollisionCategories == Category.Cat10)
                                            {
                                                for (int j = 0; j < Global.StarList.Count; j++)
                                                {
                                                    if (Global.StarList[j].circleBody == fixture.Body)
                                                    {
                                                        Global.StarList[j].circleBody.CollisionCategories = Category.None;
                                                        Global.StarList[j].circleBody.CollidesWith = Category.None;
                                                        Global.world.RemoveBody(Global.StarList[j].circleBody);
                                                        Global.StarList.RemoveAt(j);
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                Damage.DamageBody(fixture.Body, 10000, BotOwner.World);
                                            }
                                            return true;
                                        }), ref aabb);
                                        Global.showTrans = 0;
                                    }
                                    // After a rotation drag, temp becomes the anchor converted
                                    // back to screen pixels and shifted by the camera movement
                                    // since the drag began. The piece is therefore placed where
                                    // the drag started, not where the button was released.
                                    if (Global.frameTurn != Vector2.Zero)
                                    {
                                        temp = (Global.frameTurn + 2 * Global.cameraPosition) * (Global.zoom) + initCam - Global.cameraPosition;
                                    }
                                    // ok1 allows at most one bot to be placed per release when
                                    // there are several BuildBots. It is set by the first BuildBot
                                    // that passes the range check, whether or not the purchase
                                    // then succeeds.
                                    bool ok1 = false;
                                    for (int j = 0; j < Global.BotList.Count; j++)
                                    {
                                        if (Global.BotList[j].GetType() == typeof(BuildBot))
                                        {
                                            bool canBuild = false;
                                            // A drop is in range if it lies within 700 world units
                                            // of a visible ConZone frame's centre, or inside this
                                            // BuildBot's own drop range. Example: ConZone at (0,
                                            // 0) and drop at (400, 500) gives distance about 640,
                                            // which is allowed.
                                            for (int k = 0; k < Global.FrameList.Count; k++)
                                            {
                                                if (Global.FrameList[k].FRAME_TYPE == FrameType.ConZone && Global.FrameList[k].showCircle)
                                                {
                                                    float dx = Global.FrameList[k].frameBody.Position.X - (temp.X / (Global.zoom) - 2 * Global.cameraPosition.X);
                                                    float dy2 = Global.FrameList[k].frameBody.Position.Y - (temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y);
                                                    double dist = Math.Sqrt(dx * dx + dy2 * dy2);
                                                    if (dist < 700)
                                                    {
                                                        canBuild = true;
                                                    }
                                                }
                                            }
                                            if (!ok1 && (canBuild || ((BuildBot)Global.BotList[j]).IsInDropRange(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X, temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y)))
                                            {
                                                bool add = false;
                                                // A drop is blocked if the ghost's box, from the
                                                // drop point extended by the ghost's size, overlaps
                                                // any block of any planetoid that is not destroyed.
                                                for (int k = 0; k < Global.PlanetoidList.Count; k++)
                                                {
                                                    for (int l = 0; l < Global.PlanetoidList[k].Blocks.Count; l++)
                                                    {
                                                        BoundingBox bot = new BoundingBox(
                                                            new Vector3(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X, temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y, 0),
                                                            new Vector3(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Global.transparentBuy.Size.Width, temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Global.transparentBuy.Size.Height, 0));
                                                        BoundingBox sun = new BoundingBox(
                                                            new Vector3(Global.PlanetoidList[k].Blocks[l].Position.X, Global.PlanetoidList[k].Blocks[l].Position.Y, 0),
                                                            new Vector3(Global.PlanetoidList[k].Blocks[l].Position.X + Global.PlanetoidList[k].Blocks[l].Size.Width, Global.PlanetoidList[k].Blocks[l].Position.Y + Global.PlanetoidList[k].Blocks[l].Size.Height, 0));
                                                        if (bot.Intersects(sun) && !Global.PlanetoidList[k].Blocks[l].isDestroyed)
                                                        {
                                                            add = true;
                                                        }
                                                    }
                                                }
                                                // It is also blocked by overlap with any bot's box,
                                                // which is centred on that bot's position.
                                                for (int k = 0; k < Global.BotList.Count; k++)
                                                {
                                                    BoundingBox bot = new BoundingBox(
                                                      new Vector3(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X, temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y, 0),
                                                      new Vector3(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Global.transparentBuy.Size.Width, temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Global.transparentBuy.Size.Height, 0));
                                                    BoundingBox sun = new BoundingBox(
                                                        new Vector3(Global.BotList[k].Position.X - Global.BotList[k].Size.Width / 2, Global.BotList[k].Position.Y - Global.BotList[k].Size.Height / 2, 0),
                                                        new Vector3(Global.BotList[k].Position.X + Global.BotList[k].Size.Width / 2, Global.BotList[k].Position.Y + Global.BotList[k].Size.Height / 2, 0));
                                                    if (bot.Intersects(sun))
                                                    {
                                                        add = true;
                                                    }
                                                }
                                                if (!add)
                                                {
                                                    // With research entry 47 done, no purchase is
                                                    // needed. Otherwise TryToBuy must succeed, given the
                                                    // type code and whether more than one bot exists.
                                                    if (ResearchList.resList[47].isResearched ||
                                                        ((BuildBot)Global.BotList[j]).TryToBuy(Global.showTrans, (Global.BotList.Count > 1)))
                                                    {
                                                        // The owner defaults to the current player.
                                                        // ShipyardMenu.companyMode 1, 2 or 3 picks one of
                                                        // three other BotOwner values instead.
                                                        BotOwner owner = Global.currentPlayer;
                                                        if (ShipyardMenu.companyMode == 1)
                                                        {
                                                            owner = BotOwner.OreQward;
                                                        }
                                                        else if (ShipyardMenu.companyMode == 2)
                                                        {
                                                            owner = BotOwner.OreStruck;
                                                        }
                                                        else if (ShipyardMenu.companyMode == 3)
                                                        {
                                                            owner = BotOwner.OreFull;
                                                        }
                                                        // The drop sound plays at the new bot's intended
                                                        // position.
                                                        SoundEffects.PlayEffect(SoundEffects.drop,
                                                            new Vector2((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BreakerBot.BREAKERBOT_SIZE / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BreakerBot.BREAKERBOT_SIZE / 2)));
                                                        // Codes 1 to 11 each create one bot type at the drop
                                                        // point, offset by half a size constant. Each bot is
                                                        // given the owner, loaded into the world, given the
                                                        // three click handlers and, where its type has one,
                                                        // a collision handler. Emplacement mode sets the
                                                        // Emplacement task.
                                                        if (Global.showTrans == 1)
                                                        {
                                                            BreakerBot bd = new BreakerBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X +
                                                                        BreakerBot.BREAKERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BreakerBot.BREAKERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 2)
                                                        {
                                                            // The booster bot gets its own collision handler,
                                                            // then the Emplacement task if that mode is on.
                                                            BoosterBot bd = new BoosterBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BoosterBot.BOOSTERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BoosterBot.BOOSTERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            bd.botBody.OnCollision += new OnCollisionEventHandler(Collision.booster_OnCollision);
                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 3)
                                                        {
                                                            // The binder bot gets a collision handler. It is the
                                                            // one bot type here that is not given the
                                                            // Emplacement task.
                                                            BinderBot bd = new BinderBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BinderBot.BINDERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BinderBot.BINDERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            bd.botBody.OnCollision += new OnCollisionEventHandler(Collision.binder_OnCollision);
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 4)
                                                        {
                                                            // The brainer bot gets its own collision handler and
                                                            // follows emplacement mode.
                                                            BrainerBot bd = new BrainerBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BrainerBot.BRAINERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BrainerBot.BRAINERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            bd.botBody.OnCollision += new OnCollisionEventHandler(Collision.brainer_OnCollision);
                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 5)
                                                        {
                                                            // The blaster bot gets its own collision handler and
                                                            // follows emplacement mode.
                                                            BlasterBot bd = new BlasterBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BlasterBot.BLASTERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BlasterBot.BLASTERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            bd.botBody.OnCollision += new OnCollisionEventHandler(Collision.blaster_OnCollision);
                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 6)
                                                        {
                                                            // The boomer bot gets no collision handler here. Its
                                                            // replication is handled in Update.
                                                            BoomerBot bd = new BoomerBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BoomerBot.BOOMERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BoomerBot.BOOMERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 7)
                                                        {
                                                            // The bouncer bot gets no collision handler here and
                                                            // follows emplacement mode.
                                                            BouncerBot bd = new BouncerBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BouncerBot.BOUNCERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BouncerBot.BOUNCERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 8)
                                                        {
                                                            // The buffer bot gets no collision handler here and
                                                            // follows emplacement mode.
                                                            BufferBot bd = new BufferBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BufferBot.BUFFERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BufferBot.BUFFERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 9)
                                                        {
                                                            // Codes 9, 10 and 11 offset their drop point by half
                                                            // of BufferBot's size constant.
                                                            BlowerBot bd = new BlowerBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BufferBot.BUFFERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BufferBot.BUFFERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 10)
                                                        {
                                                            // The bonder bot gets its own collision handler and
                                                            // follows emplacement mode.
                                                            BonderBot bd = new BonderBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BufferBot.BUFFERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BufferBot.BUFFERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            bd.botBody.OnCollision += new OnCollisionEventHandler(Collision.bonder_OnCollision);
                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                        else if (Global.showTrans == 11)
                                                        {
                                                            // The bridger bot gets no collision handler here and
                                                            // follows emplacement mode.
                                                            BridgerBot bd = new BridgerBot((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + BufferBot.BUFFERBOT_SIZE / 2),
                                                                        (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + BufferBot.BUFFERBOT_SIZE / 2));
                                                            bd.owner = owner;
                                                            bd.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);

                                                            bd.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                                                            bd.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                                                            bd.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);

                                                            if (Global.emplacementMode)
                                                            {
                                                                bd.task = BotTask.Emplacement;
                                                            }
                                                            Global.BotList.Add(bd);
                                                        }
                                                    }
                                                }
                                                // Set only after the first in-range BuildBot, so
                                                // later BuildBots in the list do not place another
                                                // bot.
                                                ok1 = true;
                                            }
                                        }
                                    }

                                    // Frames repeat the ConZone range test, and fall back to the
                                    // first bot's drop range. That cast relies on BotList[0] being
                                    // a BuildBot, which is also the condition Update checks before
                                    // ending the session.
                                    bool canBuild2 = false;
                                    for (int k = 0; k < Global.FrameList.Count; k++)
                                    {
                                        if (Global.FrameList[k].FRAME_TYPE == FrameType.ConZone && Global.FrameList[k].showCircle)
                                        {
                                            float dx = Global.FrameList[k].frameBody.Position.X - (temp.X / (Global.zoom) - 2 * Global.cameraPosition.X);
                                            float dy2 = Global.FrameList[k].frameBody.Position.Y - (temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y);
                                            double dist = Math.Sqrt(dx * dx + dy2 * dy2);
                                            if (dist < 700)
                                            {
                                                canBuild2 = true;
                                            }
                                        }
                                    }

                                    if (canBuild2 || ((BuildBot)Global.BotList[0]).IsInDropRange(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X, temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y))
                                    {
                                        // The drop sound plays for any code once the range test
                                        // passes.
                                        SoundEffects.PlayEffect(SoundEffects.drop,
                                            new Vector2((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_2COMMANDWIDTH / 2),
                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_2COMMANDHEIGHT / 2)));
                                        #region Orient Piece
                                        // Frames take their rotation from the ghost, so a rotation
                                        // drag sets the placed frame's orientation.
                                        float tempY = 0;
                                        tempY = Global.transparentBuy.rotation;
                                        #endregion
                                        // The frame owner is chosen by the same companyMode rule
                                        // as for bots.
                                        BotOwner owner = Global.currentPlayer;
                                        if (ShipyardMenu.companyMode == 1)
                                        {
                                            owner = BotOwner.OreQward;
                                        }
                                        else if (ShipyardMenu.companyMode == 2)
                                        {
                                            owner = BotOwner.OreStruck;
                                        }
                                        else if (ShipyardMenu.companyMode == 3)
                                        {
                                            owner = BotOwner.OreFull;
                                        }
                                        {
                                            // Codes 101 to 137 each build one FrameType at the
                                            // drop point, offset by half that type's width and
                                            // height constants. The frame's owner is set, it is
                                            // loaded with the ghost rotation, and it is appended
                                            // to FrameList. No purchase or overlap check is made
                                            // for frames in this code.
                                            if (Global.showTrans == 101)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_2COMMANDWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_2COMMANDHEIGHT / 2), FrameType.TwoCommand);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 102)
                                            {
                                                // 102 places a two-way connector.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_2CONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_2CONNECTHEIGHT / 2), FrameType.TwoConnect);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 103)
                                            {
                                                // 103 places a four-way connector.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_4CONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_4CONNECTHEIGHT / 2), FrameType.FourConnect);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 104)
                                            {
                                                // 104, 105 and 106 place L, T and Y connectors, each
                                                // with its own size constants.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_LCONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_LCONNECTHEIGHT / 2), FrameType.LConnect);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 105)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_TCONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_TCONNECTHEIGHT / 2), FrameType.TConnect);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 106)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_YCONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_YCONNECTHEIGHT / 2), FrameType.YConnect);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 107)
                                            {
                                                // 107 to 110 place Solar, Anchor, Nuke and Hopper
                                                // frames, all offset by the two-way connector's
                                                // size.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_2CONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_2CONNECTHEIGHT / 2), FrameType.Solar);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 108)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_2CONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_2CONNECTHEIGHT / 2), FrameType.Anchor);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 109)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_2CONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_2CONNECTHEIGHT / 2), FrameType.Nuke);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 110)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_2CONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_2CONNECTHEIGHT / 2), FrameType.Hopper);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 111)
                                            {
                                                // 111 places a Freighter frame.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_FREIGHTERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_FREIGHTERHEIGHT / 2), FrameType.Freighter);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 112)
                                            {
                                                // 112 places a Battle frame. Draw renders the green
                                                // lasers of its turrets.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_BATTLEWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_BATTLEHEIGHT / 2), FrameType.Battle);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 113)
                                            {
                                                // 113 places a Power frame and 114 a Block frame,
                                                // both offset by the power frame's size.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_POWERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_POWERHEIGHT / 2), FrameType.Power);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 114)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_POWERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_POWERHEIGHT / 2), FrameType.Block);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 115)
                                            {
                                                // 115 places a JumpDrive frame.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_JUMPDRIVEWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_JUMPDRIVEHEIGHT / 2), FrameType.JumpDrive);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 116)
                                            {
                                                // 116 to 120 (Bombard, Ram, Claw, Engine, Mining)
                                                // share one width constant and differ only in their
                                                // height constant.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_SUPERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_BOMBARDHEIGHT / 2), FrameType.Bombard);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 117)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_SUPERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_RAMHEIGHT / 2), FrameType.Ram);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 118)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_SUPERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_CLAWHEIGHT / 2), FrameType.Claw);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 119)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_SUPERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_ENGINEHEIGHT / 2), FrameType.Engine);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 120)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_SUPERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_MININGHEIGHT / 2), FrameType.Mining);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 121)
                                            {
                                                // 121 places a Tractor frame. Draw renders its first
                                                // frame effect in a batch of its own.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_TRACTORWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_TRACTORHEIGHT / 2), FrameType.Tractor);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 122)
                                            {
                                                // 122 places a Speed frame, offset by the two-way
                                                // connector's size.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_2CONNECTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_2CONNECTHEIGHT / 2), FrameType.Speed);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 123)
                                            {
                                                // 123 places a Catapult and 124 a Recycler.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_CATAPULTWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_CATAPULTHEIGHT / 2), FrameType.Catapult);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 124)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_RECYCLERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_RECYCLERHEIGHT / 2), FrameType.Recycler);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 125)
                                            {
                                                // 125 places a Beacon frame.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_BEACONWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_BEACONHEIGHT / 2), FrameType.Beacon);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 126)
                                            {
                                                // 126 places a ConZone frame. While its circle is
                                                // shown, it widens the build range to 700 units
                                                // around its centre.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_CONZONEWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_CONZONEHEIGHT / 2), FrameType.ConZone);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 127)
                                            {
                                                // 127 places a Detector and 128 an AntiSpawn frame.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_DETECTORWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_DETECTORHEIGHT / 2), FrameType.Detector);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 128)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_ANTISPAWNWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_ANTISPAWNHEIGHT / 2), FrameType.AntiSpawn);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 129)
                                            {
                                                // 129 places a Splitter frame, sized by the switch
                                                // constants.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_SWITCHWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_SWITCHHEIGHT / 2), FrameType.Splitter);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 130)
                                            {
                                                // 130 to 137 place AIZone, Launcher, Overloader,
                                                // Carrier, DataBrain, Wall, Invulnerablity and
                                                // BlackHole frames.
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_AIZONEWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_AIZONEHEIGHT / 2), FrameType.AIZone);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 131)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_LAUNCHERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_LAUNCHERHEIGHT / 2), FrameType.Launcher);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 132)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_OVERLOADERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_OVERLOADERHEIGHT / 2), FrameType.Overloader);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 133)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_CARRIERWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_CARRIERHEIGHT / 2), FrameType.Carrier);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 134)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_DATABRAINWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_DATABRAINHEIGHT / 2), FrameType.DataBrain);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 135)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_WALLWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_WALLHEIGHT / 2), FrameType.Wall);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 136)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_INVULNWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_INVULNHEIGHT / 2), FrameType.Invulnerablity);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                            else if (Global.showTrans == 137)
                                            {
                                                Frame bd = new Frame((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X + Frame.FRAME_BLACKHOLEWIDTH / 2),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y + Frame.FRAME_BLACKHOLEHEIGHT / 2), FrameType.BlackHole);
                                                bd.setOwner(owner);
                                                bd.LoadContent(Global.content, Global.world, tempY);
                                                Global.FrameList.Add(bd);
                                            }
                                        }
                                    }
                                    // Codes from 2001 are editor objects. They are placed centred
                                    // on the drop point without a range, overlap or purchase
                                    // check.
                                    if (Global.showTrans == 2001)
                                    {
                                        // 2001 to 2003 place yellow, red and blue stars of size
                                        // 300. Each gets the star right-click handler.
                                        Star bd = new Star((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y),
                                            300, StarType.Star, StarColour.Yellow);
                                        bd.LoadContent(Global.content);
                                        bd.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                        Global.StarList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2002)
                                    {
                                        Star bd = new Star((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y),
                                            300, StarType.Star, StarColour.Red);
                                        bd.LoadContent(Global.content);
                                        bd.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                        Global.StarList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2003)
                                    {
                                        Star bd = new Star((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y),
                                            300, StarType.Star, StarColour.Blue);
                                        bd.LoadContent(Global.content);
                                        bd.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                        Global.StarList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2004)
                                    {
                                        // 2004 places a green star of size 200.
                                        Star bd = new Star((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y),
                                            200, StarType.Star, StarColour.Green);
                                        bd.LoadContent(Global.content);
                                        bd.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                        Global.StarList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2005)
                                    {
                                        // 2005 and 2006 place blue and red pulsars, and 2007 a
                                        // black hole, all of size 300.
                                        Star bd = new Star((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y),
                                            300, StarType.Pulsar, StarColour.Blue);
                                        bd.LoadContent(Global.content);
                                        bd.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                        Global.StarList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2006)
                                    {
                                        Star bd = new Star((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y),
                                            300, StarType.Pulsar, StarColour.Red);
                                        bd.LoadContent(Global.content);
                                        bd.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                        Global.StarList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2007)
                                    {
                                        Star bd = new Star((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y),
                                            300, StarType.BlackHole, StarColour.Yellow);
                                        bd.LoadContent(Global.content);
                                        bd.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                        Global.StarList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2008)
                                    {
                                        // 2008 places a planet of size 200 in an uncharted region.
                                        // 2009 and 2010 place a meteor and a comet in the central
                                        // region.
                                        Planetoid bd = new Planetoid((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y), 200, PlanetoidType.Planet, RegionGenerator.RegionType.Uncharted);
                                        bd.LoadContent(Global.content, Global.world);
                                        Global.PlanetoidList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2009)
                                    {
                                        Planetoid bd = new Planetoid((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y), 200, PlanetoidType.Meteor, RegionGenerator.RegionType.Central);
                                        bd.LoadContent(Global.content, Global.world);
                                        Global.PlanetoidList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2010)
                                    {
                                        Planetoid bd = new Planetoid((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y), 200, PlanetoidType.Comet, RegionGenerator.RegionType.Central);
                                        bd.LoadContent(Global.content, Global.world);
                                        Global.PlanetoidList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2011)
                                    {
                                        // 2011 places a size-100 asteroid and gives its body a
                                        // random rotation between 0 and 2π.
                                        Planetoid bd = new Planetoid((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y), 100, PlanetoidType.Asteroid, RegionGenerator.RegionType.Central);
                                        bd.LoadContent(Global.content, Global.world);
                                        double asteroidAngle = Global.rand.NextDouble() * Math.PI * 2;
                                        Global.PlanetoidList.Add(bd);
                                        Global.PlanetoidList[Global.PlanetoidList.Count - 1].circleBody.Rotation = (float)asteroidAngle;
                                    }
                                    else if (Global.showTrans == 2012)
                                    {
                                        // 2012 loads the chosen debris image from Settlements, and
                                        // from Debris if that load throws. The texture width
                                        // becomes the planetoid size, and the same path is then
                                        // set as its texture.
                                        string loadIt = "Settlements/" + ShipyardMenu.debrisCombo.Label;
                                        Texture2D loader;
                                        try
                                        {
                                            loader = Global.content.Load<Texture2D>(loadIt);
                                        }
                                        catch
                                        {
                                            loadIt = "Debris/" + ShipyardMenu.debrisCombo.Label;
                                            loader = Global.content.Load<Texture2D>(loadIt);
                                        }
                                        int size = loader.Width;
                                        Planetoid bd = new Planetoid((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y), size, PlanetoidType.Debris, RegionGenerator.RegionType.Central);
                                        bd.LoadContent(Global.content, Global.world);
                                        bd.setTexture(loadIt, null);
                                        Global.PlanetoidList.Add(bd);
                                    }
                                    #region Mobs
                                    else if (Global.showTrans == 2013)
                                    {
                                        // 2013 to 2016 place mobs that get their type's collision
                                        // handler. Each mob is set active before it loads.
                                        SpikerMob bd = new SpikerMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        bd.mobBody.OnCollision += new OnCollisionEventHandler(Collision.spiker_OnCollision);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2014)
                                    {
                                        BouncerMob bd = new BouncerMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        bd.mobBody.OnCollision += new OnCollisionEventHandler(Collision.bouncer_OnCollision);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2015)
                                    {
                                        LatcherMob bd = new LatcherMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        bd.mobBody.OnCollision += new OnCollisionEventHandler(Collision.latcher_OnCollision);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2016)
                                    {
                                        DrifterMob bd = new DrifterMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        bd.mobBody.OnCollision += new OnCollisionEventHandler(Collision.drifter_OnCollision);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2017)
                                    {
                                        // 2017 to 2021 place mobs without a collision handler
                                        // here.
                                        BobMob bd = new BobMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2018)
                                    {
                                        SamMob bd = new SamMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2019)
                                    {
                                        RayMob bd = new RayMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2020)
                                    {
                                        StuMob bd = new StuMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                                                (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2021)
                                    {
                                        MawMob bd = new MawMob((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                            (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y));
                                        bd.Active = true;
                                        bd.LoadContent(Global.content, Global.world);
                                        Global.MobList.Add(bd);
                                    }
                                    else if (Global.showTrans == 2022)
                                    {
                                        // 2022 places a saved ship plan at the drop point, owned
                                        // as chosen by companyMode.
                                        BotOwner owner2 = Global.currentPlayer;
                                        if (ShipyardMenu.companyMode == 1)
                                        {
                                            owner2 = BotOwner.OreQward;
                                        }
                                        else if (ShipyardMenu.companyMode == 2)
                                        {
                                            owner2 = BotOwner.OreStruck;
                                        }
                                        else if (ShipyardMenu.companyMode == 3)
                                        {
                                            owner2 = BotOwner.OreFull;
                                        }
                                        // Plans are looked for beside the executable.
                                        string pathDir = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory);
                                        pathDir = pathDir + "/Plans/" + ShipyardMenu.planCombo.Label;

                                        // A plan is looked for directly under Plans and then under
                                        // Plans/Bases. If neither file exists, nothing is placed.
                                        if (File.Exists(pathDir))
                                        {
                                            // The label is passed bare for a plan directly under
                                            // Plans, and with a "Bases/" prefix when it is found
                                            // under Plans/Bases.
                                            SaveLoad.LoadBattleship(ShipyardMenu.planCombo.Label,
                                                owner2, new Vector2((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y)), false);
                                        }
                                        else
                                        {
                                            pathDir = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory);
                                            pathDir = pathDir + "/Plans/Bases/" + ShipyardMenu.planCombo.Label;

                                            if (File.Exists(pathDir))
                                            {
                                                SaveLoad.LoadBattleship("Bases/" + ShipyardMenu.planCombo.Label,
                                                    owner2, new Vector2((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X), (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y)), false);
                                            }
                                        }
                                    }
                                    else if (Global.showTrans == 2023)
                                    {
                                        // 2023 makes debris from an image file in a Custom folder
                                        // beside the executable. A missing file places nothing.
                                        string pathDir = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory);
                                        pathDir = pathDir + "/Custom/" + ShipyardMenu.customCombo.Label;


                                        if (File.Exists(pathDir))
                                        {
                                            // The texture is read straight from the file stream.
                                            // The finally block disposes the stream even if
                                            // decoding or setup throws.
                                            FileStream fileStream = new FileStream(pathDir, FileMode.Open);
                                            try
                                            {
                                                Texture2D t = Texture2D.FromStream(Global.graphics.GraphicsDevice, fileStream);
                                                // The image width becomes the planetoid size, and
                                                // the loaded texture is handed over with its path.
                                                int size = t.Width;
                                                Planetoid bd = new Planetoid((int)(temp.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                                    (int)(temp.Y / (Global.zoom) - 2 * Global.cameraPosition.Y), size, PlanetoidType.Debris, RegionGenerator.RegionType.Central);
                                                bd.LoadContent(Global.content, Global.world);
                                                bd.setTexture(pathDir, t);
                                                Global.PlanetoidList.Add(bd);
                                            }
                                            finally
                                            {
                                                if (fileStream != null) ((IDisposable)fileStream).Dispose();
                                            }
                                        }
                                    }
                                    #endregion

                                }
                                // After any release with a tool chosen, the tool is cleared even
                                // if nothing was placed, so each selection places at most once.
                                Global.showTrans = 0;
                            }
                        }
                    }
                    #endregion
                    #region Firing Control
                    // Firing: while a control hardpoint has a non-zero channel and the left button
                    // is held, the hardpoint's commandable bots on other channels are removed from
                    // the list it returned. The rest turn toward the cursor's world point.
                    if (Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
                    {
                        if (aMouse.LeftButton == ButtonState.Pressed)
                        {
                            List<Bot> list = new List<Bot>();
                            List<Hardpoint> bodl = new List<Hardpoint>();
                            bodl.Add(Global.controlPoint);
                            list = Global.controlPoint.CommandableBots;
                            for (int j = list.Count - 1; j >= 0; j--)
                            {
                                if (!(list[j].Channel == Global.controlPoint.currentChannel))
                                {
                                    list.Remove(list[j]);
                                }
                            }
                            for (int j = list.Count - 1; j >= 0; j--)
                            {
                                list[j].TurnTowards(new Vector2((int)(aMouse.X / (Global.zoom) - 2 * Global.cameraPosition.X),
                                    (int)(aMouse.Y / (Global.zoom) - 2 * Global.cameraPosition.Y)), false);
                            }
                        }
                    }
                    #endregion

                    // The selected bot is steered directly. Every movement or ability key first
                    // clears its beacon target, so manual input overrides any beacon it was
                    // heading for.
                    if (Global.BotList[i].isSelected)
                    {
                        w = true;
                        if (aKeyState.IsKeyDown(KeyControls.turnLeft))
                        {
                            Global.BotList[i].beaconBody = null;
                            Action.TurnBotLeft(Global.BotList[i]);
                        }

                        if (aKeyState.IsKeyDown(KeyControls.turnRight))
                        {
                            Global.BotList[i].beaconBody = null;
                            Action.TurnBotRight(Global.BotList[i]);
                        }

                        if (aKeyState.IsKeyDown(KeyControls.forwardThrust))
                        {
                            Global.BotList[i].beaconBody = null;
                            Action.BotForwardThrust(Global.BotList[i]);
                        }

                        if (aKeyState.IsKeyDown(KeyControls.backwardThrust))
                        {
                            Global.BotList[i].beaconBody = null;
                            Action.BotBackwardThrust(Global.BotList[i]);
                        }

                        if (aKeyState.IsKeyDown(KeyControls.leftThrust))
                        {
                            Global.BotList[i].beaconBody = null;
                            Action.BotLeftThrust(Global.BotList[i]);
                        }

                        if (aKeyState.IsKeyDown(KeyControls.rightThrust))
                        {
                            Global.BotList[i].beaconBody = null;
                            Action.BotRightThrust(Global.BotList[i]);
                        }

                        if (aKeyState.IsKeyDown(KeyControls.stop))
                        {
                            Global.BotList[i].beaconBody = null;
                            Action.BotBrake(Global.BotList[i]);
                        }

                        if (aKeyState.IsKeyDown(KeyControls.ability))
                        {
                            Global.BotList[i].beaconBody = null;
                            Action.ActiveAbility(Global.BotList[i]);
                        }

                        // The engine sound stops once none of the six movement keys is down.
                        if (!aKeyState.IsKeyDown(KeyControls.forwardThrust) && !aKeyState.IsKeyDown(KeyControls.backwardThrust) && 
                            !aKeyState.IsKeyDown(KeyControls.turnLeft) && !aKeyState.IsKeyDown(KeyControls.turnRight) &&
                            !aKeyState.IsKeyDown(KeyControls.leftThrust) && !aKeyState.IsKeyDown(KeyControls.rightThrust))
                        {
                            SoundEffects.StopEngine();
                        }
                    }
                    // Releasing the ability key stops the deep engine, building and mining sounds.
                    // For each bot without a powered dock, its own ability is switched off by
                    // type: beams stop, drilling and electro pulling end, and the bouncer shield
                    // is reset. This runs for every bot in the list, not just the selected one.
                    if (aKeyState.IsKeyUp(KeyControls.ability))
                    {
                        SoundEffects.StopEngineDeep();
                        Music.StopBuilding();
                        Music.StopMining();
                        if (Global.BotList[i].dock == null || !Global.BotList[i].dock.isPowered)
                        {
                            if (Global.BotList[i].GetType() == typeof(BlasterBot))
                            {
                                ((BlasterBot)Global.BotList[i]).fireBeam = false;
                            }
                            else if (Global.BotList[i].GetType() == typeof(BonderBot))
                            {
                                ((BonderBot)Global.BotList[i]).fireBeam = false;
                            }
                            else if (Global.BotList[i].GetType() == typeof(BlowerBot))
                            {
                                ((BlowerBot)Global.BotList[i]).fireBeam = false;
                            }
                            else if (Global.BotList[i].GetType() == typeof(BreakerBot))
                            {
                                if (((BreakerBot)Global.BotList[i]).isDrilling)
                                {
                                    ((BreakerBot)Global.BotList[i]).StopBore(false);
                                }
                            }
                            else if (Global.BotList[i].GetType() == typeof(BuildBot))
                            {
                                if (((BuildBot)Global.BotList[i]).isDrilling)
                                {
                                    ((BuildBot)Global.BotList[i]).StopBore(false);
                                }
                            }
                            else if (Global.BotList[i].GetType() == typeof(BinderBot))
                            {
                                if (((BinderBot)Global.BotList[i]).isElectroPull)
                                {
                                    ((BinderBot)Global.BotList[i]).StopElectroPull();
                                }
                            }
                            else if (Global.BotList[i].GetType() == typeof(BouncerBot))
                            {
                                ((BouncerBot)Global.BotList[i]).isOvercharged = false;
                                ((BouncerBot)Global.BotList[i]).shieldCount = 11;
                                // A shield that was still going up is turned into a pending
                                // attempt, after the overcharge is cleared and shieldCount is set
                                // to 11.
                                if (((BouncerBot)Global.BotList[i]).shieldGoingUp)
                                {
                                    ((BouncerBot)Global.BotList[i]).shieldGoingUp = false;
                                    ((BouncerBot)Global.BotList[i]).shieldAttempt = true;
                                }
                                ((BouncerBot)Global.BotList[i]).RemoveRamShield();
                            }

                        }
                    }
                }

            }
            else
            {
                // In control mode the movement keys only pan the camera, 2 units per call, even
                // when the camera is locked to a bot.
                if (aKeyState.IsKeyDown(KeyControls.turnLeft))
                {
                    Global.cameraPosition.X += 2;
                }

                if (aKeyState.IsKeyDown(KeyControls.turnRight))
                {
                    Global.cameraPosition.X -= 2;
                }

                if (aKeyState.IsKeyDown(KeyControls.forwardThrust))
                {
                    Global.cameraPosition.Y += 2;
                }

                if (aKeyState.IsKeyDown(KeyControls.backwardThrust))
                {
                    Global.cameraPosition.Y -= 2;
                }
            }

            // With a control hardpoint set, number keys 1 to 4 choose a firing channel and 0
            // chooses none, which disables firing control.
            if (Global.controlPoint != null)
            {
                if (aKeyState.IsKeyDown(Keys.D1))
                    Global.controlPoint.currentChannel = 1;
                if (aKeyState.IsKeyDown(Keys.D2))
                    Global.controlPoint.currentChannel = 2;
                if (aKeyState.IsKeyDown(Keys.D3))
                    Global.controlPoint.currentChannel = 3;
                if (aKeyState.IsKeyDown(Keys.D4))
                    Global.controlPoint.currentChannel = 4;
                if (aKeyState.IsKeyDown(Keys.D0))
                    Global.controlPoint.currentChannel = 0;
            }

            // If no bot is selected outside control mode, the first bot is selected and every
            // nebula effect is terminated. With the camera lock on, the camera is centred on that
            // bot at zoom 1. Example: bot at (2000, 1500) on a 1280 by 720 viewport gives camera
            // (-680, -570).
            if (!w && !Global.controlMode && Global.BotList.Count > 0)
            {
                Global.BotList[0].isSelected = true;
                for (int i = 0; i < Global.NebulaeList.Count; i++)
                {
                    Global.NebulaeList[i].neb.Terminate();
                }
                if (Global.botCamLock)
                {
                    Global.selectedBot = Global.BotList[0];
                    Global.cameraPosition.X = -((Global.BotList[0].botBody.Position.X - ScreenManager.GraphicsDevice.Viewport.Width / 2) / 2);
                    Global.cameraPosition.Y = -((Global.BotList[0].botBody.Position.Y - ScreenManager.GraphicsDevice.Viewport.Height / 2) / 2);
                }
            }
            // Saved so the next call can find press and release edges.
            mPreviousMouseState = aMouse;

            _oldKeyState = aKeyState;
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Losing window focus stops drawing. Regaining it turns drawing back on once, unless
            // another screen is covering this one.
            if (!Global.gameReference.IsActive)
            {
                focus = false;
                Global.draw = false;
            }
            else if (!focus && Global.gameReference.IsActive && !_coveredByOtherScreen)
            {
                focus = true;
                Global.draw = true;
            }
            // Clears to black every frame, before anything else is drawn.
            ScreenManager.GraphicsDevice.Clear(Color.Black);

            // fade = Lerp(1 - TransitionAlpha, 1, pauseAlpha / 2). Example: fully transitioned on
            // with pauseAlpha 1 gives 0.5, half-dark.
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                float fadeAlpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);
                ScreenManager.FadeBackBufferToBlack(fadeAlpha);
            }
            // The world is drawn only after the warm-up in Update has cleared isBlack.
            if (!Global.isBlack)
            {
                // With the camera locked, the camera is re-centred on the first selected bot at
                // the current zoom before anything is drawn. Example: bot x 2000, width 1280, zoom
                // 0.5 gives camera x (-2000 + 1280) / 2 = -360.
                if (Global.botCamLock && !Global.controlMode)
                {
                    bool found = false;
                    for (int j = 0; j < Global.BotList.Count; j++)
                    {
                        if (Global.BotList[j].isSelected && !found)
                        {
                            Global.cameraPosition = new Vector2(
                                 (-Global.BotList[j].botBody.Position.X + ScreenManager.GraphicsDevice.Viewport.Width / 2 / Global.zoom) / 2,
                                (-Global.BotList[j].botBody.Position.Y + ScreenManager.GraphicsDevice.Viewport.Height / 2 / Global.zoom) / 2);
                            found = true;
                        }
                    }
                }
                // The background uses the camera translation but a weaker scale, 1 - (1 - zoom) /
                // 1.4. Example: zoom 0.6 scales it by about 0.714.
                Matrix backgroundTransform = Matrix.CreateTranslation(new Vector3(Global.cameraPosition - screenCenter, 0f)) *
                                      Matrix.CreateTranslation(new Vector3(screenCenter, 0f));
                backgroundTransform = backgroundTransform * Matrix.CreateScale(new Vector3(1 - ((1 - Global.zoom) / 1.4f), 1 - ((1 - Global.zoom) / 1.4f), 1));


                batch.Begin(
                        SpriteSortMode.Deferred,
                         BlendState.AlphaBlend,
                        null,
                        null,
                        null,
                        null, backgroundTransform);

                // Background tiles are four viewports wide and high. The tile index is taken from
                // the point half a viewport past the negated camera position, and neighbour tiles
                // are added when the camera passes the 3.5-viewport thresholds below. Example:
                // width 1280 and camera x -3000 give (3000 + 640) / 5120 = 0.71, so tile column 0.
                int width = ScreenManager.GraphicsDevice.Viewport.Width * 4;
                int xindex = (int)(Math.Floor((-Global.cameraPosition.X + ScreenManager.GraphicsDevice.Viewport.Width * .5) / width));
                int height = ScreenManager.GraphicsDevice.Viewport.Height * 4;
                int yindex = (int)(Math.Floor((-Global.cameraPosition.Y + ScreenManager.GraphicsDevice.Viewport.Height * .5) / height));
                DrawBackground(xindex * (ScreenManager.GraphicsDevice.Viewport.Width * 4), yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4));
                // Right-hand neighbour column, with its lower and upper diagonal neighbours tested
                // on the y thresholds.
                if (Global.cameraPosition.X > -(xindex * (ScreenManager.GraphicsDevice.Viewport.Width * 4) + ScreenManager.GraphicsDevice.Viewport.Width * 3.5))
                {
                    DrawBackground((xindex + 1) * ScreenManager.GraphicsDevice.Viewport.Width * 4, yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4));
                    if (Global.cameraPosition.Y > -(yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4) + ScreenManager.GraphicsDevice.Viewport.Height * 3.5))
                        DrawBackground((xindex + 1) * ScreenManager.GraphicsDevice.Viewport.Width * 4, (yindex + 1) * (ScreenManager.GraphicsDevice.Viewport.Height * 4));

                    if (Global.cameraPosition.Y < -(yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4) - ScreenManager.GraphicsDevice.Viewport.Height * 3.5))
                        DrawBackground((xindex + 1) * ScreenManager.GraphicsDevice.Viewport.Width * 4, (yindex - 1) * (ScreenManager.GraphicsDevice.Viewport.Height * 4));
                }
                // Left-hand neighbour column, with the same diagonal tests.
                if (Global.cameraPosition.X < -(xindex * (ScreenManager.GraphicsDevice.Viewport.Width * 4) - ScreenManager.GraphicsDevice.Viewport.Width * 3.5))
                {
                    DrawBackground((xindex - 1) * ScreenManager.GraphicsDevice.Viewport.Width * 4, yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4));
                    if (Global.cameraPosition.Y > -(yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4) + ScreenManager.GraphicsDevice.Viewport.Height * 3.5))
                        DrawBackground((xindex - 1) * ScreenManager.GraphicsDevice.Viewport.Width * 4, (yindex + 1) * (ScreenManager.GraphicsDevice.Viewport.Height * 4));

                    if (Global.cameraPosition.Y < -(yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4) - ScreenManager.GraphicsDevice.Viewport.Height * 3.5))
                        DrawBackground((xindex - 1) * ScreenManager.GraphicsDevice.Viewport.Width * 4, (yindex - 1) * (ScreenManager.GraphicsDevice.Viewport.Height * 4));
                }
                // Neighbours directly below and above the current tile.
                if (Global.cameraPosition.Y > -(yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4) + ScreenManager.GraphicsDevice.Viewport.Height * 3.5))
                    DrawBackground(xindex * ScreenManager.GraphicsDevice.Viewport.Width * 4, (yindex + 1) * (ScreenManager.GraphicsDevice.Viewport.Height * 4));

                if (Global.cameraPosition.Y < -(yindex * (ScreenManager.GraphicsDevice.Viewport.Height * 4) - ScreenManager.GraphicsDevice.Viewport.Height * 3.5))
                    DrawBackground(xindex * ScreenManager.GraphicsDevice.Viewport.Width * 4, (yindex - 1) * (ScreenManager.GraphicsDevice.Viewport.Height * 4));

                batch.End();

                // Nebulae are drawn additively in immediate mode, each sprite followed by its
                // particle effect, and only when on screen.
                batch.Begin(SpriteSortMode.Immediate,
                         BlendState.Additive,
                        null,
                        null,
                        null,
                        null, _view);

                for (int i = 0; i < Global.NebulaeList.Count; i++)
                {
                    if (Global.NebulaeList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.NebulaeList[i].Draw(batch);
                        Global.renderer.RenderEffect(Global.NebulaeList[i].neb, batch);
                    }
                }

                batch.End();
                // Planetoid and star sprites are alpha blended under everything drawn after them.
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.AlphaBlend,
                        null,
                        null,
                        null,
                        null, _view);

                for (int i = 0; i < Global.PlanetoidList.Count; i++)
                {
                    if (Global.PlanetoidList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.PlanetoidList[i].Draw(gameTime, batch, Global.cameraPosition.X, Global.cameraPosition.Y);
                    }
                }
                for (int i = 0; i < Global.StarList.Count; i++)
                {
                    if (Global.StarList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.StarList[i].Draw(gameTime, batch, Global.cameraPosition.X, Global.cameraPosition.Y);
                    }
                }
                batch.End();
                // Additive pass for planetoid particle effects and the five per-hardpoint effects
                // of every on-screen frame, drawn before the frame sprites.
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.Additive,
                        null,
                        null,
                        null,
                        null, _view);

                for (int i = 0; i < Global.PlanetoidList.Count; i++)
                {
                    if (Global.PlanetoidList[i].planEffect != null)
                    {
                        if (Global.PlanetoidList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                            (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                            (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                        {
                            Global.renderer.RenderEffect(Global.PlanetoidList[i].planEffect, batch);
                        }
                    }
                }
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    if (Global.FrameList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        for (int j = 0; j < Global.FrameList[i].Hardpoints.Count; j++)
                        {
                            Global.renderer.RenderEffect(Global.FrameList[i].Hardpoints[j].pointEffect, batch);
                            Global.renderer.RenderEffect(Global.FrameList[i].Hardpoints[j].disableEffect, batch);
                            Global.renderer.RenderEffect(Global.FrameList[i].Hardpoints[j].modeEffect, batch);
                            Global.renderer.RenderEffect(Global.FrameList[i].Hardpoints[j].powerEffect, batch);
                            Global.renderer.RenderEffect(Global.FrameList[i].Hardpoints[j].zapEffect, batch);
                        }
                    }
                }

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.AlphaBlend,
                        null,
                        null,
                        null,
                        null, _view);

                // Frame sprites, over their hardpoint effects.
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    if (Global.FrameList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.FrameList[i].Draw(batch);
                    }
                }

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.AlphaBlend,
                        null,
                        null,
                        null,
                        null, _view);

                // Mob sprites.
                for (int i = 0; i < Global.MobList.Count; i++)
                {
                    if (Global.MobList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.MobList[i].Draw(batch);
                    }
                }

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.NonPremultiplied,
                        null,
                        null,
                        null,
                        null, _view);

                // Each mob's angry effect is drawn with non-premultiplied blending for every mob,
                // with no on-screen test.
                for (int i = 0; i < Global.MobList.Count; i++)
                {
                    {
                        if (Global.MobList[i].angry != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].angry, batch);
                        }                        
                    }
                }
                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.AlphaBlend,
                        null,
                        null,
                        null,
                        null, _view);

                // Alpha-blended mob effects (vein, eight numbered effects, attack), skipped for
                // off-screen mobs and for null slots.
                for (int i = 0; i < Global.MobList.Count; i++)
                {
                    if (Global.MobList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        if (Global.MobList[i].vein != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].vein, batch);
                        }
                        if (Global.MobList[i].mobeffect1 != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].mobeffect1, batch);
                        }
                        if (Global.MobList[i].mobeffect2 != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].mobeffect2, batch);
                        }
                        if (Global.MobList[i].mobeffect3 != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].mobeffect3, batch);
                        }
                        if (Global.MobList[i].mobeffect4 != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].mobeffect4, batch);
                        }
                        if (Global.MobList[i].mobeffect5 != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].mobeffect5, batch);
                        }
                        if (Global.MobList[i].mobeffect6 != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].mobeffect6, batch);
                        }
                        if (Global.MobList[i].mobeffect7 != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].mobeffect7, batch);
                        }
                        if (Global.MobList[i].mobeffect8 != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].mobeffect8, batch);
                        }
                        if (Global.MobList[i].attack != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].attack, batch);
                        }
                    }
                }

                batch.End();

                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.Additive,
                        null,
                        null,
                        null,
                        null, _view);
                // Additive ray beams and teleport effects for every mob, with no on-screen test.
                for (int i = 0; i < Global.MobList.Count; i++)
                {
                    if (Global.MobList[i].rayBeam != null)
                    {
                        Global.renderer.RenderEffect(Global.MobList[i].rayBeam, batch);
                    }
                    if (Global.MobList[i].rayBeam2 != null)
                    {
                        Global.renderer.RenderEffect(Global.MobList[i].rayBeam2, batch);
                    }
                    if (Global.MobList[i].rayBeam3 != null)
                    {
                        Global.renderer.RenderEffect(Global.MobList[i].rayBeam3, batch);
                    }
                    if (Global.MobList[i].rayBeam4 != null)
                    {
                        Global.renderer.RenderEffect(Global.MobList[i].rayBeam4, batch);
                    }
                    if (Global.MobList[i].teleport != null)
                    {
                        Global.renderer.RenderEffect(Global.MobList[i].teleport, batch);
                    }
                }
                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.Additive,
                        null,
                        null,
                        null,
                        null, _view);
                // The attack effect of each on-screen mob is also rendered additively.
                for (int i = 0; i < Global.MobList.Count; i++)
                {
                    if (Global.MobList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        if (Global.MobList[i].attack != null)
                        {
                            Global.renderer.RenderEffect(Global.MobList[i].attack, batch);
                        }
                    }
                }

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.AlphaBlend,
                        null,
                        null,
                        null,
                        null, _view);

                // Tentacles are drawn over the mob effects.
                for (int i = 0; i < Global.MobList.Count; i++)
                {
                    if (Global.MobList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                    (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                    (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.MobList[i].DrawTentacles(batch);
                    }
                }

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.AlphaBlend,
                        null,
                        null,
                        null,
                        null, _view);
                // Every canister is drawn with no on-screen test. Each Draw call decides for
                // itself how to render.
                for (int i = 0; i < Global.CanList.Count; i++)
                {
                    Global.CanList[i].Draw(batch);
                }

                batch.End();

                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.Additive,
                        null,
                        null,
                        null,
                        null, _view);
                // Tractor frames get their first effect in a separate additive batch.
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    if (Global.FrameList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        if (Global.FrameList[i].FRAME_TYPE == FrameType.Tractor)
                        {
                            Global.renderer.RenderEffect(Global.FrameList[i].frameeffect1, batch);
                        }
                    }
                }

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                      BlendState.Additive,
                     null,
                     null,
                     null,
                     null, _view);
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    if (Global.FrameList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        // Frame types that render their effect list and two numbered effects, then
                        // types that render only the first effect, then Battle turret lasers.
                        // Every on-screen frame also renders its stasis and teleport effects, plus
                        // a power effect when it has one.
                        if (Global.FrameList[i].FRAME_TYPE == FrameType.Beacon || Global.FrameList[i].FRAME_TYPE == FrameType.BlackHole ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.Invulnerablity || Global.FrameList[i].FRAME_TYPE == FrameType.Recycler ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.Wall || Global.FrameList[i].FRAME_TYPE == FrameType.Claw ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.Speed || Global.FrameList[i].FRAME_TYPE == FrameType.Detector ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.Engine || Global.FrameList[i].FRAME_TYPE == FrameType.Anchor ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.Solar)
                        {
                            for (int j = 0; j < Global.FrameList[i].frameeffects.Count; j++)
                                Global.renderer.RenderEffect(Global.FrameList[i].frameeffects[j], batch);
                            Global.renderer.RenderEffect(Global.FrameList[i].frameeffect1, batch);
                            Global.renderer.RenderEffect(Global.FrameList[i].frameeffect2, batch);
                        }
                        if (Global.FrameList[i].FRAME_TYPE == FrameType.Overloader || Global.FrameList[i].FRAME_TYPE == FrameType.AIZone ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn || Global.FrameList[i].FRAME_TYPE == FrameType.ConZone ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.Mining || Global.FrameList[i].FRAME_TYPE == FrameType.Bombard ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.Ram || Global.FrameList[i].FRAME_TYPE == FrameType.Nuke ||
                            Global.FrameList[i].FRAME_TYPE == FrameType.JumpDrive)
                        {
                            Global.renderer.RenderEffect(Global.FrameList[i].frameeffect1, batch);
                        }
                        if (Global.FrameList[i].FRAME_TYPE == FrameType.Battle)
                        {
                            for (int j = 0; j < Global.FrameList[i].turretList.Count; j++)
                                Global.renderer.RenderEffect(Global.FrameList[i].turretList[j].greenLaser, batch);
                        }
                        Global.renderer.RenderEffect(Global.FrameList[i].stasisEffect, batch);
                        Global.renderer.RenderEffect(Global.FrameList[i].cyanteleport, batch);
                        if (Global.FrameList[i].powerEffect != null)
                        {
                            Global.renderer.RenderEffect(Global.FrameList[i].powerEffect, batch);
                        }
                    }
                }

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                      BlendState.NonPremultiplied,
                     null,
                     null,
                     null,
                     null, _view);
                // Ore effects of all frames, drawn with non-premultiplied blending and no
                // on-screen test.
                for (int i = 0; i < Global.FrameList.Count; i++)
                {
                    Global.renderer.RenderEffect(Global.FrameList[i].oreEffect, batch);
                }

                batch.End();

                #region HEAVY
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.Additive,
                        null,
                        null,
                        null,
                        null, _view);

                // Engine trails of the five projectile types that carry one, drawn additively
                // before all projectile sprites.
                for (int i = 0; i < Global.ProjList.Count; i++)
                {
                    if (Global.ProjList[i].GetType() == typeof(RocketProj))
                    {
                        Global.renderer.RenderEffect(((RocketProj)Global.ProjList[i]).engine, batch);
                    }
                    else if (Global.ProjList[i].GetType() == typeof(SamProj))
                    {
                        Global.renderer.RenderEffect(((SamProj)Global.ProjList[i]).engine, batch);
                    }
                    else if (Global.ProjList[i].GetType() == typeof(PlanetProj))
                    {
                        Global.renderer.RenderEffect(((PlanetProj)Global.ProjList[i]).engine, batch);
                    }
                    else if (Global.ProjList[i].GetType() == typeof(StarProj))
                    {
                        Global.renderer.RenderEffect(((StarProj)Global.ProjList[i]).engine, batch);
                    }
                    else if (Global.ProjList[i].GetType() == typeof(NebProj))
                    {
                        Global.renderer.RenderEffect(((NebProj)Global.ProjList[i]).engine, batch);
                    }
                }
                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.AlphaBlend,
                        null,
                        null,
                        null,
                        null, _view);
                for (int i = 0; i < Global.ProjList.Count; i++)
                {
                    {
                        Global.ProjList[i].Draw(batch);
                    }
                }
                // In control mode a veil covers the whole visible world area, over the projectiles
                // and under later effects.
                if (Global.controlMode)
                {
                    batch.Draw(veil, new Rectangle((int)(0 - Global.cameraPosition.X),
                        (int)(0 - Global.cameraPosition.Y),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom), (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)), Color.White);
                }

                batch.End();

                batch.Begin(SpriteSortMode.Deferred,
                        BlendState.Additive,
                       null,
                       null,
                       null,
                       null, _view);
                // Explosion particles that exist are drawn additively.
                for (int i = 0; i < Global.ExpList.Count; i++)
                {
                    if (Global.ExpList[i].expEffect != null)
                    {
                        Global.renderer.RenderEffect(Global.ExpList[i].expEffect, batch);
                    }
                }
                batch.End();
                #endregion
                batch.Begin(SpriteSortMode.Deferred,
                        BlendState.Additive,
                       null,
                       null,
                       null,
                       null, _view);

                // Star glow and any star beam, for on-screen stars.
                for (int i = 0; i < Global.StarList.Count; i++)
                {
                    if (Global.StarList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        Global.renderer.RenderEffect(Global.StarList[i].starEffect, batch);
                        if (Global.StarList[i].beam != null)
                        {
                            Global.renderer.RenderEffect(Global.StarList[i].beam, batch);
                        }
                    }
                }

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                        BlendState.Additive,
                       null,
                       null,
                       null,
                       null, _view);
                // Additive bot effects for on-screen bots: type-specific rings, lasers and fields,
                // then the engine, buff, control, brake and teleport effects that every bot
                // carries, then booster afterburn or binder bindings.
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (Global.BotList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {
                        if (Global.BotList[i].GetType() == typeof(BufferBot))
                        {
                            Global.renderer.RenderEffect(((BufferBot)Global.BotList[i]).ring, batch);
                        }
                        if (Global.BotList[i].GetType() == typeof(BlasterBot))
                        {
                            Global.renderer.RenderEffect(((BlasterBot)Global.BotList[i]).greenLaser, batch);
                            Global.renderer.RenderEffect(((BlasterBot)Global.BotList[i]).greenLaserSmall, batch);
                        }
                        if (Global.BotList[i].GetType() == typeof(BrainerBot))
                        {
                            Global.renderer.RenderEffect(((BrainerBot)Global.BotList[i]).field, batch);
                        }
                        Global.renderer.RenderEffect(Global.BotList[i].engine, batch);
                        Global.renderer.RenderEffect(Global.BotList[i].buff, batch);
                        Global.renderer.RenderEffect(Global.BotList[i].controlledEffect, batch);
                        Global.renderer.RenderEffect(Global.BotList[i].brake, batch);
                        Global.renderer.RenderEffect(Global.BotList[i].cyanteleport, batch);
                        if (Global.BotList[i].GetType() == typeof(BoosterBot))
                        {
                            Global.renderer.RenderEffect(((BoosterBot)Global.BotList[i]).afterburn, batch);
                        }
                        else if (Global.BotList[i].GetType() == typeof(BinderBot))
                        {
                            Global.renderer.RenderEffect(((BinderBot)Global.BotList[i]).sunbinding, batch);
                            Global.renderer.RenderEffect(((BinderBot)Global.BotList[i]).binding, batch);
                            Global.renderer.RenderEffect(((BinderBot)Global.BotList[i]).triggerbinding1, batch);
                            Global.renderer.RenderEffect(((BinderBot)Global.BotList[i]).triggerbinding2, batch);
                            Global.renderer.RenderEffect(((BinderBot)Global.BotList[i]).electrobinding, batch);
                        }
                    }
                }

                batch.End();

                batch.Begin(SpriteSortMode.Deferred,
                         BlendState.NonPremultiplied,
                        null,
                        null,
                        null,
                        null, _view);
                // Bonder beams and binder ore effects use non-premultiplied blending, for
                // on-screen bots only.
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (Global.BotList[i].GetType() == typeof(BonderBot))
                    {
                        if (Global.BotList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                            (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                            (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                        { 
                            Global.renderer.RenderEffect(((BonderBot)Global.BotList[i]).bondBeam, batch);
                            Global.renderer.RenderEffect(((BonderBot)Global.BotList[i]).suckEffect, batch);
                        }
                    }
                    else if (Global.BotList[i].GetType() == typeof(BinderBot))
                    {
                        if (Global.BotList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                            (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                            (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                        { 
                            Global.renderer.RenderEffect(((BinderBot)Global.BotList[i]).oreEffect, batch);
                        }
                    }
                }

                batch.End();

                batch.Begin(SpriteSortMode.Deferred,
                        BlendState.AlphaBlend,
                       null,
                       null,
                       null,
                       null, _view);
                // Bot sprites are drawn after all of their underlying effects.
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (Global.BotList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    { 
                        Global.BotList[i].Draw(batch);                      
                    }
                }

                batch.End();

                batch.Begin(SpriteSortMode.Deferred,
                        BlendState.NonPremultiplied,
                       null,
                       null,
                       null,
                       null, _view);
                // Planetoid tunnel effects are drawn over the bots, followed by the shared
                // research plus effect.
                for (int i = 0; i < Global.PlanetoidList.Count; i++)
                {
                    if (Global.PlanetoidList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    { 
                        Global.renderer.RenderEffect(Global.PlanetoidList[i].tunnel, batch);
                    }
                }
                Global.renderer.RenderEffect(Global.resEffect, batch);

                batch.End();
                batch.Begin(SpriteSortMode.Deferred,
                        BlendState.Additive,
                       null,
                       null,
                       null,
                       null, _view);

                // Final additive pass of type-specific bot effects (drilling, bonds, push pulses,
                // shields, shine, blower pulses), on top of the bot sprites.
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (Global.BotList[i].isOnScreen((int)Global.cameraPosition.X, (int)Global.cameraPosition.Y,
                        (int)(ScreenManager.GraphicsDevice.Viewport.Width / Global.zoom),
                        (int)(ScreenManager.GraphicsDevice.Viewport.Height / Global.zoom)))
                    {                         
                            
                        if (Global.BotList[i].GetType() == typeof(BreakerBot))
                        {
                            Global.renderer.RenderEffect(((BreakerBot)Global.BotList[i]).redbore, batch);
                            Global.renderer.RenderEffect(((BreakerBot)Global.BotList[i]).redteleport, batch);
                        }
                        else if (Global.BotList[i].GetType() == typeof(BonderBot))
                        {
                            Global.renderer.RenderEffect(((BonderBot)Global.BotList[i]).bond, batch);
                        }
                        else if (Global.BotList[i].GetType() == typeof(BuildBot))
                        {
                            Global.renderer.RenderEffect(((BuildBot)Global.BotList[i]).redbore, batch);
                            Global.renderer.RenderEffect(((BuildBot)Global.BotList[i]).redteleport, batch);
                            Global.renderer.RenderEffect(((BuildBot)Global.BotList[i]).pushPulse, batch);
                        }
                        else if (Global.BotList[i].GetType() == typeof(BouncerBot))
                        {
                            Global.renderer.RenderEffect(((BouncerBot)Global.BotList[i]).spark, batch);
                            Global.renderer.RenderEffect(((BouncerBot)Global.BotList[i]).shield, batch);
                            Global.renderer.RenderEffect(((BouncerBot)Global.BotList[i]).shieldovercharge, batch);
                        }
                        else if (Global.BotList[i].GetType() == typeof(BridgerBot))
                        {
                            Global.renderer.RenderEffect(((BridgerBot)Global.BotList[i]).shine, batch);
                        }
                        else if (Global.BotList[i].GetType() == typeof(BlowerBot))
                        {
                            Global.renderer.RenderEffect(((BlowerBot)Global.BotList[i]).blow, batch);
                            Global.renderer.RenderEffect(((BlowerBot)Global.BotList[i]).blowPulse, batch);
                            Global.renderer.RenderEffect(((BlowerBot)Global.BotList[i]).synergyEffect, batch);
                        }
                    }
                }

                batch.End();
            }
            // The GUI is updated and drawn only outside control mode. Control mode shows only the
            // world under the veil.
            if (!Global.controlMode)
            {
                Global.gui.Update();
                Global.gui.Draw();
                if (Global.showShipyardPanel && Global.emplacementMode)
                {
                    batch.Begin(SpriteSortMode.Deferred,
                        BlendState.AlphaBlend,
                       null,
                       null,
                       null,
                       null, _view);
                    // With the shipyard panel open in emplacement mode, a lock icon is drawn at a
                    // fixed screen spot near the panel. Multiplying the camera by zoom cancels the
                    // view transform there.
                    batch.Draw(ShipyardMenu.lockTex, new Rectangle(200 - 64 - (int)(Global.cameraPosition.X * Global.zoom),
                        250 - 32 - 3 - (int)(Global.cameraPosition.Y * Global.zoom), 30, 30), Color.White);
                    batch.End();
                }
            }

            // Translation by the camera only, without zoom, so the alert and ghost sprite keep
            // their pixel size at any zoom.
            Matrix unscaledTransform = Matrix.CreateTranslation(new Vector3(Global.cameraPosition - screenCenter, 0f)) *
                                      Matrix.CreateTranslation(new Vector3(screenCenter, 0f));
            batch.Begin(SpriteSortMode.Deferred,
                        BlendState.AlphaBlend,
                       null,
                       null,
                       null,
                       null, unscaledTransform);

            // The alert brightens by one step per Draw until showAlert reaches totalAlert, then
            // dims back to zero, and then it is switched off. Example: totalAlert 100 gives 100
            // draws in and 100 out, with opacity showAlert / 100.
            if (Global.totalAlert != 0)
            {
                Color c = new Color(255, 255, 255) * ((float)Global.showAlert / Global.totalAlert);
                if (Global.showAlert != Global.totalAlert && !Global.fadeOut)
                {
                    Global.showAlert++;
                }
                else
                {
                    Global.fadeOut = true;
                    Global.showAlert--;
                }

                if (Global.showAlert == 0)
                {
                    Global.totalAlert = 0;
                    Global.fadeOut = false;
                }
                // Centred on screen by subtracting half the measured text width. The negated
                // camera offsets cancel the camera translation.
                batch.DrawString(Global.fn, Global.alertMessage, new Vector2(-Global.cameraPosition.X + (ScreenManager.GraphicsDevice.Viewport.Width / 2) - Global.fn.MeasureString(Global.alertMessage).X / 2,
                -Global.cameraPosition.Y + ScreenManager.GraphicsDevice.Viewport.Height / 2), c);
            }

            if (Global.showTrans != 0)
            {
                Global.transparentBuy.Draw(batch);
            }
            batch.End();

            batch.Begin(SpriteSortMode.Deferred,
                      BlendState.AlphaBlend,
                     null,
                     null,
                     null,
                     null, _view);

            if (Global.controlPoint != null)
            {
                // Scaling by 1 / zoom and placing at 200 / zoom make the channel label land 200
                // pixels from the left at a fixed size under the zoomed view.
                batch.DrawString(Global.fn, "Channel: " + Global.controlPoint.currentChannel.ToString(), new Vector2(-Global.cameraPosition.X + 200 / Global.zoom, -Global.cameraPosition.Y), Color.White,
                    0f, new Vector2(), 1 / Global.zoom, SpriteEffects.None, 0f);
            }

            if (!Global.shipyard)
            {
                // The sector name is centred at the top of the screen in normal play.
                batch.DrawString(Global.fn, Global.sector, new Vector2(-Global.cameraPosition.X + ScreenManager.GraphicsDevice.Viewport.Width / 2 / Global.zoom - (int)(Global.fn.MeasureString(Global.sector).X / 2), -Global.cameraPosition.Y), Color.White);
            }

            #region Debugging Text
            if (debugOn)
            {
                // Shows the world point under the screen centre as it would be at zoom 1, and the
                // current FPS, at fixed screen size.
                batch.DrawString(Global.fn, "X: " + Math.Floor(Global.cameraPosition.X * -2 + ScreenManager.GraphicsDevice.Viewport.Width / 2) +
                    "    Y: " + Math.Floor(Global.cameraPosition.Y * -2 + ScreenManager.GraphicsDevice.Viewport.Height / 2),
                       new Vector2(-Global.cameraPosition.X, -Global.cameraPosition.Y), Color.White, 0f, new Vector2(0, 0), 1 / Global.zoom, SpriteEffects.None, 0f);
                batch.DrawString(Global.fn, "FPS: " + Global.FPS, new Vector2(-Global.cameraPosition.X, -Global.cameraPosition.Y + 20 / Global.zoom), Color.White, 0f, new Vector2(0, 0), 1 / Global.zoom, SpriteEffects.None, 0f);
            }
            #endregion
            batch.End();

            // The base draw runs after all world and HUD batches.
            base.Draw(gameTime);
            // The physics overlay is drawn last, on top of everything, while F2 is held in dev
            // mode.
            if (debugOn)
            {
                batch.Begin();
                DebugDraw();
                batch.End();
            }
        }

        protected void DebugDraw()
        {
            // Drawn only while a bot is selected. The orthographic projection has a negated height
            // so y grows downward, and the view is centred on that bot's body.
            Matrix projection;
            Matrix view;
            if (Global.selectedBot != null)
            {
                projection = Matrix.CreateOrthographic(ScreenManager.GraphicsDevice.Viewport.Width, -ScreenManager.GraphicsDevice.Viewport.Height, 0, 1000000);
                view = Matrix.CreateTranslation(new Vector3(-Global.selectedBot.botBody.Position.X, -Global.selectedBot.botBody.Position.Y, 0));
                DebugViewXNA.RenderDebugData(ref projection, ref view);
            }
        }

        private void DrawBackground(int x, int y)
        {
            // Distance of the camera from the world origin drives the blend of the five background
            // layers.
            double dist = Math.Sqrt(Global.cameraPosition.X * Global.cameraPosition.X + Global.cameraPosition.Y * Global.cameraPosition.Y);
            const int FIRST_LIMIT = 20000;
            const int SECOND_LIMIT = 40000;
            const int THIRD_LIMIT = 61600;
            const int FADE_RANGE = 4000;
            const int WHITE_PEAK = 280;
            const int COLOUR_MAX = 255;

            // Each coloured layer ramps linearly from zero over FADE_RANGE units past its start
            // distance: 0 for green, then the three limits. The Color constructor clamps every
            // channel to 0 to 255. Example: distance 22000 gives green 255, yellow 127, and red
            // and white 0.
            int regular = COLOUR_MAX;
            int green = (int)(COLOUR_MAX * dist / FADE_RANGE);
            int yellow = (int)(COLOUR_MAX * (dist - FIRST_LIMIT) / FADE_RANGE);
            int red = (int)(COLOUR_MAX * (dist - SECOND_LIMIT) / FADE_RANGE);
            int white = (int)(COLOUR_MAX * (dist - THIRD_LIMIT) / FADE_RANGE);
            // Once the white ramp passes WHITE_PEAK, it turns back down as 560 minus the raw
            // value. The coloured layers are dropped and the base layer follows white, never below
            // 50. Example: distance 66700 gives raw white 325, so white and the base layer are
            // both 235.
            if ((int)(COLOUR_MAX * (dist - THIRD_LIMIT) / FADE_RANGE) > WHITE_PEAK)
            {
                white = WHITE_PEAK - (white - WHITE_PEAK);
                red = 0;
                yellow = 0;
                green = 0;
                if (white < 50)
                {
                    regular = 50;
                }
                else
                {
                    regular = white;
                }
            }
            // The shipyard always shows only the base layer at full strength.
            if (Global.shipyard)
            {
                regular = COLOUR_MAX;
                green = 0;
                yellow = 0;
                red = 0;
                white = 0;
            }
            // All five layers cover the same four-viewport tile, shifted 1000 up and left. Each
            // layer's colour uses the same value in every channel, alpha included, so it scales
            // that layer's brightness.
            batch.Draw(spBackground, new Rectangle(x - 1000, y - 1000, ScreenManager.GraphicsDevice.Viewport.Width * 4, ScreenManager.GraphicsDevice.Viewport.Height * 4), new Color(regular, regular, regular, regular));
            batch.Draw(spBackgroundGreen, new Rectangle(x - 1000, y - 1000, ScreenManager.GraphicsDevice.Viewport.Width * 4, ScreenManager.GraphicsDevice.Viewport.Height * 4), new Color(green, green, green, green));
            batch.Draw(spBackgroundYellow, new Rectangle(x - 1000, y - 1000, ScreenManager.GraphicsDevice.Viewport.Width * 4, ScreenManager.GraphicsDevice.Viewport.Height * 4), new Color(yellow, yellow, yellow, yellow));
            batch.Draw(spBackgroundRed, new Rectangle(x - 1000, y - 1000, ScreenManager.GraphicsDevice.Viewport.Width * 4, ScreenManager.GraphicsDevice.Viewport.Height * 4), new Color(red, red, red, red));
            batch.Draw(spBackgroundWhite, new Rectangle(x - 1000, y - 1000, ScreenManager.GraphicsDevice.Viewport.Width * 4, ScreenManager.GraphicsDevice.Viewport.Height * 4), new Color(white, white, white, white));
        } 
        #endregion
    }
}

/*
 * Copies game state into plain data classes and back. Options, controls and whole games go through
 * Write and Read on the save device, while ship plans are serialized straight to their own files.
 * Save and SaveBattleship both hand frames and bots to Collect, which numbers frames by list
 * position. Load and LoadBattleship hand them to Place, which rebuilds frames in that same order
 * so joints and docks can find them again. Ore in hoppers and on planetoids is stored as indices
 * into OreTypes, with MakeOre turning each index back into a block. Load appends to the Global
 * lists rather than replacing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using EasyStorage;

namespace OreSome
{
    /// <summary>
    /// Keeps options, controls and whole games as XML files in Global.containerName on the save device, and ship plans
    /// as XML files of their own (Plans/ beside the executable, or any path). Every object is written as a plain data
    /// class below and rebuilt through the game's own constructors and LoadContent calls.
    /// </summary>
    public static class SaveLoad
    {
        #region Data classes

        public class Options
        {
            /// <summary>
            /// ScreenMode 1 means full screen to LoadOptions. The initial values stay for any
            /// element a file lacks, since XmlSerializer only sets the fields it finds.
            /// </summary>
            public int Width = 1280, Height = 720, ScreenMode, MusicVolume = 5, EffectVolume = 5;
            public bool LowQuality = true;
        }

        public class Controls
        {
            /// <summary>
            /// Each field mirrors the KeyControls field of the same name, one key per action.
            /// </summary>
            public Keys ForwardThrust, BackwardThrust, TurnLeft, TurnRight, LeftThrust, RightThrust,
                Ability, Stop, Research, ControlMode, Journal, Map;
        }

        /// <summary>
        /// X and Y are the body's position (in a plan, from the plan's top-left corner). Ore holds one digit per hopper
        /// block, the block's index in OreTypes, in hopper order.
        /// </summary>
        public class FrameData
        {
            public FrameType Type;
            public BotOwner Owner;
            public float X, Y, Rotation;
            /// <summary>
            /// Place reads Health, Build and SwitchMode back only when it has no owner; a plan
            /// placed for an owner starts at the frame's maximum build.
            /// </summary>
            public int Health, Build, SwitchMode;
            /// <summary>
            /// AddOre reads ore.Length, so this starts as an empty string; when a file has no Ore
            /// element, nothing is added.
            /// </summary>
            public string Ore = "";
        }

        /// <summary>
        /// Type is the bot's class name. DockFrame and DockPoint name the frame (index in the frame list) and the
        /// hardpoint the bot is docked on; DockFrame is -1 when it is not docked.
        /// </summary>
        public class BotData
        {
            public string Type;
            public BotOwner Owner;
            public float X, Y, Rotation;
            public int Health;
            public string Name;
            public BotTask Task;
            public BotState State;
            public string Ore = "";
            /// <summary>
            /// Indices count in the plan's own Frames list, not in Global.FrameList. Collect leaves
            /// -1 when the dock's frame is not among the collected frames, so such a bot comes back
            /// undocked.
            /// </summary>
            public int DockFrame = -1, DockPoint;
        }

        /// <summary>
        /// Two joined hardpoints, each as frame index and hardpoint index. Welded is the pair's isMode.
        /// </summary>
        public class JointData
        {
            /// <summary>
            /// Collect writes each pair so that (FrameA, PointA) comes before (FrameB, PointB) in
            /// frame-then-hardpoint order, and Place joins them from the A end.
            /// </summary>
            public int FrameA, PointA, FrameB, PointB;
            public bool Welded;
        }

        /// <summary>
        /// A ship plan: frames, bots and the joints between them.
        /// </summary>
        public class Plan
        {
            public List<FrameData> Frames = new List<FrameData>();
            public List<BotData> Bots = new List<BotData>();
            public List<JointData> Joints = new List<JointData>();
        }

        public class OreData
        {
            /// <summary>
            /// Written as attributes to keep the many blocks of a planetoid short in the file. Type
            /// is the index in OreTypes, and X and Y are the block's own position.
            /// </summary>
            [XmlAttribute] public int Type;
            [XmlAttribute] public float X, Y;
        }

        public class PlanetoidData
        {
            public PlanetoidType Type;
            public RegionGenerator.RegionType Region;
            public float X, Y;
            public int Diameter, MaxOre;
            /// <summary>
            /// The planetoid's assetName. Load treats it as a file path when a file exists there,
            /// and otherwise as a content asset.
            /// </summary>
            public string Asset;
            public bool Untouched;
            /// <summary>
            /// The planetoid's infectedOpacity, put back unchanged on load.
            /// </summary>
            public float Infected;
            public List<OreData> Blocks = new List<OreData>();
        }

        public class StarData
        {
            public StarType Type;
            public StarColour Colour;
            public float X, Y;
            public int Diameter;
        }

        public class NebulaeData
        {
            public NebulaeType Type;
            public float X, Y;
            public int Size;
        }

        public class MobData
        {
            /// <summary>
            /// The mob's class name without namespace; Load prefixes "OreSome." to find the type.
            /// </summary>
            public string Type;
            public float X, Y;
        }

        public class CanisterData
        {
            public CanisterType Type;
            public float X, Y;
            public int Red, Green, Yellow, Blue, Tech, MissionNumber, MissionOrder;
            public bool LastInMission, BeaconOn;
            /// <summary>
            /// Beacon is the full name of the CAN_BEACON type, or null when there is none. Ore is
            /// the hopper as a digit string.
            /// </summary>
            public string Title, Message, Beacon;
            public string Ore = "";
        }

        /// <summary>
        /// A whole game: the player's and everyone's frames and bots (BotList order kept, so the player's BuildBot
        /// stays at index 0), the world, research, journal and map.
        /// </summary>
        public class SavedGame : Plan
        {
            public List<PlanetoidData> Planetoids = new List<PlanetoidData>();
            public List<StarData> Stars = new List<StarData>();
            public List<NebulaeData> Nebulae = new List<NebulaeData>();
            public List<MobData> Mobs = new List<MobData>();
            public List<CanisterData> Canisters = new List<CanisterData>();
            /// <summary>
            /// Save puts Global.JournalList itself here, and Load puts the loaded list in its
            /// place.
            /// </summary>
            public List<JournalEntry> Journal = new List<JournalEntry>();
            /// <summary>
            /// One flag per ResearchList.resList entry, in list order.
            /// </summary>
            public bool[] Researched, Unlocked;
            public int[] ResPoints;
            /// <summary>
            /// MapMenu.terrainDiscovery and terrainGenerated. Load copies them into the existing
            /// arrays using the saved shape, so the saved arrays may be no larger than the current
            /// ones, and Generated must have Discovery's shape.
            /// </summary>
            public int[][] Discovery, Generated;
        }

        #endregion

        /// <summary>
        /// A type's position here is the ore digit written to files and the index in OreData.Type.
        /// MakeOre's cases follow the same order, and any index from 8 up becomes WhiteOre there. A
        /// block whose type is not listed gets index -1 and is left out on save.
        /// </summary>
        static readonly Type[] OreTypes = { typeof(GreenOre), typeof(BlueOre), typeof(YellowOre), typeof(RedOre),
            typeof(CyanOre), typeof(PinkOre), typeof(OrangeOre), typeof(PurpleOre), typeof(WhiteOre) };

        #region Options and controls

        public static void SaveOptions()
        {
            Options o = new Options();
            // Reads the preferred back buffer size, which is the setting LoadOptions restores.
            o.Width = Global.graphics.PreferredBackBufferWidth;
            o.Height = Global.graphics.PreferredBackBufferHeight;
            o.ScreenMode = Global.screenMode;
            o.MusicVolume = Music.MusicVolume;
            o.EffectVolume = SoundEffects.EffectVolume;
            o.LowQuality = Global.lowQuality;
            Write(Global.fileName_options, o);
        }

        /// <summary>
        /// Without saved options nothing changes. The resolution and full screen go to Global.graphics' preferred
        /// settings when it exists; they take effect when the device is made, or at the caller's ApplyChanges.
        /// </summary>
        public static void LoadOptions()
        {
            Options o = Read<Options>(Global.fileName_options);
            if (o == null)
                return;
            Global.screenMode = o.ScreenMode;
            Music.MusicVolume = o.MusicVolume;
            SoundEffects.EffectVolume = o.EffectVolume;
            Global.lowQuality = o.LowQuality;
            if (Global.graphics != null)
            {
                Global.graphics.PreferredBackBufferWidth = o.Width;
                Global.graphics.PreferredBackBufferHeight = o.Height;
                // Only ScreenMode 1 turns full screen on; any other value leaves the game
                // windowed.
                Global.graphics.IsFullScreen = o.ScreenMode == 1;
            }
        }

        public static void SaveControls()
        {
            Controls c = new Controls();
            c.ForwardThrust = KeyControls.forwardThrust;
            c.BackwardThrust = KeyControls.backwardThrust;
            c.TurnLeft = KeyControls.turnLeft;
            c.TurnRight = KeyControls.turnRight;
            c.LeftThrust = KeyControls.leftThrust;
            c.RightThrust = KeyControls.rightThrust;
            c.Ability = KeyControls.ability;
            c.Stop = KeyControls.stop;
            c.Research = KeyControls.research;
            c.ControlMode = KeyControls.controlMode;
            c.Journal = KeyControls.journal;
            c.Map = KeyControls.map;
            Write(Global.fileName_controls, c);
        }

        public static void LoadControls()
        {
            Controls c = Read<Controls>(Global.fileName_controls);
            // A missing or unreadable controls file keeps the current key bindings.
            if (c == null)
                return;
            KeyControls.forwardThrust = c.ForwardThrust;
            KeyControls.backwardThrust = c.BackwardThrust;
            KeyControls.turnLeft = c.TurnLeft;
            KeyControls.turnRight = c.TurnRight;
            KeyControls.leftThrust = c.LeftThrust;
            KeyControls.rightThrust = c.RightThrust;
            KeyControls.ability = c.Ability;
            KeyControls.stop = c.Stop;
            KeyControls.research = c.Research;
            KeyControls.controlMode = c.ControlMode;
            KeyControls.journal = c.Journal;
            KeyControls.map = c.Map;
        }

        #endregion

        #region Games

        public static void Save(string fileName)
        {
            SavedGame g = new SavedGame();
            // A zero corner leaves frame and bot positions absolute. Frames and bots go first,
            // then each world list is copied field by field.
            Collect(g, Global.FrameList, Global.BotList, Vector2.Zero);

            for (int i = 0; i < Global.PlanetoidList.Count; i++)
            {
                Planetoid p = Global.PlanetoidList[i];
                PlanetoidData d = new PlanetoidData();
                d.Type = p.type;
                d.Region = p.regionType;
                d.X = p.circleBody.Position.X;
                d.Y = p.circleBody.Position.Y;
                d.Diameter = p.diameter;
                d.MaxOre = p.MAX_ORE;
                d.Asset = p.assetName;
                d.Untouched = p.isUntouched;
                d.Infected = p.infectedOpacity;
                for (int j = 0; j < p.Blocks.Count; j++)
                {
                    OreData o = new OreData();
                    o.Type = Array.IndexOf(OreTypes, p.Blocks[j].GetType());
                    o.X = p.Blocks[j].Position.X;
                    o.Y = p.Blocks[j].Position.Y;
                    // Blocks whose type is outside OreTypes have index -1 and are dropped, so a
                    // planetoid can reload with fewer blocks than it had.
                    if (o.Type >= 0)
                        d.Blocks.Add(o);
                }
                g.Planetoids.Add(d);
            }

            for (int i = 0; i < Global.StarList.Count; i++)
            {
                Star s = Global.StarList[i];
                StarData d = new StarData();
                d.Type = s.type;
                d.Colour = s.colour;
                d.X = s.circleBody.Position.X;
                d.Y = s.circleBody.Position.Y;
                d.Diameter = s.diameter;
                g.Stars.Add(d);
            }

            for (int i = 0; i < Global.NebulaeList.Count; i++)
            {
                NebulaeData d = new NebulaeData();
                d.Type = Global.NebulaeList[i].type;
                d.X = Global.NebulaeList[i].Position.X;
                d.Y = Global.NebulaeList[i].Position.Y;
                d.Size = Global.NebulaeList[i].size;
                g.Nebulae.Add(d);
            }

            for (int i = 0; i < Global.MobList.Count; i++)
            {
                MobData d = new MobData();
                // Only the short class name is kept; Load resolves it again in the OreSome
                // namespace.
                d.Type = Global.MobList[i].GetType().Name;
                d.X = Global.MobList[i].mobBody.Position.X;
                d.Y = Global.MobList[i].mobBody.Position.Y;
                g.Mobs.Add(d);
            }

            for (int i = 0; i < Global.CanList.Count; i++)
            {
                Canister c = Global.CanList[i];
                CanisterData d = new CanisterData();
                d.Type = c.CAN_TYPE;
                d.X = c.canBody.Position.X;
                d.Y = c.canBody.Position.Y;
                d.Red = c.CAN_REDORE;
                d.Green = c.CAN_GREENORE;
                d.Yellow = c.CAN_YELLOWORE;
                d.Blue = c.CAN_BLUEORE;
                d.Tech = c.CAN_TECH;
                d.MissionNumber = c.missionNumber;
                d.MissionOrder = c.missionOrder;
                d.LastInMission = c.lastInMission;
                d.BeaconOn = c.beaconOn;
                d.Title = c.CAN_TITLE;
                d.Message = c.CAN_MESSAGE;
                // The full type name lets Load find the type with Assembly.GetType.
                d.Beacon = c.CAN_BEACON == null ? null : c.CAN_BEACON.FullName;
                d.Ore = OreString(c.CanHopper);
                g.Canisters.Add(d);
            }

            g.Journal = Global.JournalList;
            g.Researched = new bool[ResearchList.resList.Count];
            g.Unlocked = new bool[ResearchList.resList.Count];
            for (int i = 0; i < ResearchList.resList.Count; i++)
            {
                g.Researched[i] = ResearchList.resList[i].isResearched;
                g.Unlocked[i] = ResearchList.resList[i].unlocked;
            }
            // These arrays are handed to the serializer as they are, not copied.
            g.ResPoints = ResearchList.resPoints;
            g.Discovery = MapMenu.terrainDiscovery;
            g.Generated = MapMenu.terrainGenerated;

            Write(fileName, g);
        }

        /// <summary>
        /// Called from GameplayScreen.LoadContent once the screen has cleared the lists and set up research, so the
        /// saved state is laid over a fresh world. A missing file loads nothing.
        /// </summary>
        public static void Load(string fileName)
        {
            SavedGame g = Read<SavedGame>(fileName);
            if (g == null)
                return;

            // The saved arrays decide the loop bounds, so the live map arrays must be at least as
            // large.
            for (int i = 0; i < g.Discovery.Length; i++)
            {
                for (int j = 0; j < g.Discovery[i].Length; j++)
                {
                    MapMenu.terrainDiscovery[i][j] = g.Discovery[i][j];
                    MapMenu.terrainGenerated[i][j] = g.Generated[i][j];
                }
            }
            // Both counts bound the loop, so a save with a different number of entries restores
            // only the common prefix. Unlocked is read at the same indices as Researched, so it
            // must be at least as long.
            for (int i = 0; i < g.Researched.Length && i < ResearchList.resList.Count; i++)
            {
                ResearchList.resList[i].isResearched = g.Researched[i];
                ResearchList.resList[i].unlocked = g.Unlocked[i];
            }
            // Likewise, only the points both arrays have room for are copied.
            for (int i = 0; i < g.ResPoints.Length && i < ResearchList.resPoints.Length; i++)
                ResearchList.resPoints[i] = g.ResPoints[i];
            Global.JournalList = g.Journal;

            for (int i = 0; i < g.Planetoids.Count; i++)
            {
                PlanetoidData d = g.Planetoids[i];
                // The constructor takes whole numbers, so the saved fractional position is set on
                // Position afterwards.
                Planetoid p = new Planetoid((int)d.X, (int)d.Y, d.Diameter, d.Type, d.Region);
                p.Position = new Vector2(d.X, d.Y);
                // Any blocks the constructor made are replaced by the saved blocks, at their saved
                // positions.
                p.Blocks.Clear();
                for (int j = 0; j < d.Blocks.Count; j++)
                    p.Blocks.Add(MakeOre(d.Blocks[j].Type, d.Blocks[j].X, d.Blocks[j].Y));
                p.LoadContent(Global.content, Global.world);
                // A custom debris image is read from its file; every other asset comes from the content.
                Texture2D custom = null;
                if (File.Exists(d.Asset))
                {
                    using (FileStream stream = File.OpenRead(d.Asset))
                        custom = Texture2D.FromStream(Global.graphics.GraphicsDevice, stream);
                }
                // An empty name keeps whatever texture LoadContent chose. For a content asset,
                // custom stays null.
                if (!string.IsNullOrEmpty(d.Asset))
                    p.setTexture(d.Asset, custom);
                p.MAX_ORE = d.MaxOre;
                p.isUntouched = d.Untouched;
                p.infectedOpacity = d.Infected;
                Global.PlanetoidList.Add(p);
            }

            for (int i = 0; i < g.Stars.Count; i++)
            {
                StarData d = g.Stars[i];
                Star s = new Star((int)d.X, (int)d.Y, d.Diameter, d.Type, d.Colour);
                s.Position = new Vector2(d.X, d.Y);
                s.LoadContent(Global.content);
                s.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                Global.StarList.Add(s);
            }

            for (int i = 0; i < g.Nebulae.Count; i++)
            {
                // Nebulae get only whole-number positions, so the fractional part of the saved X
                // and Y is dropped.
                Nebulae n = new Nebulae((int)g.Nebulae[i].X, (int)g.Nebulae[i].Y, g.Nebulae[i].Size, g.Nebulae[i].Type);
                n.LoadContent();
                Global.NebulaeList.Add(n);
            }

            for (int i = 0; i < g.Mobs.Count; i++)
            {
                // The mob is built with (0, 0) and moved to its saved position next. A name that
                // no longer resolves makes GetType return null, and CreateInstance then throws.
                Mob m = (Mob)Activator.CreateInstance(typeof(Mob).Assembly.GetType("OreSome." + g.Mobs[i].Type), 0, 0);
                m.Position = new Vector2(g.Mobs[i].X, g.Mobs[i].Y);
                m.LoadContent(Global.content, Global.world);
                // The same collision handlers as the spawner gives these mobs.
                if (m is SpikerMob)
                    m.mobBody.OnCollision += new OnCollisionEventHandler(Collision.spiker_OnCollision);
                else if (m is BouncerMob)
                    m.mobBody.OnCollision += new OnCollisionEventHandler(Collision.bouncer_OnCollision);
                else if (m is LatcherMob)
                    m.mobBody.OnCollision += new OnCollisionEventHandler(Collision.latcher_OnCollision);
                else if (m is DrifterMob)
                    m.mobBody.OnCollision += new OnCollisionEventHandler(Collision.drifter_OnCollision);
                Global.MobList.Add(m);
            }

            for (int i = 0; i < g.Canisters.Count; i++)
            {
                CanisterData d = g.Canisters[i];
                Canister c = new Canister();
                c.CAN_TYPE = d.Type;
                // Setup runs with no ore counts, so the hopper holds only the saved blocks.
                c.Setup((int)d.X, (int)d.Y);
                c.Position = new Vector2(d.X, d.Y);
                c.CAN_REDORE = d.Red;
                c.CAN_GREENORE = d.Green;
                c.CAN_YELLOWORE = d.Yellow;
                c.CAN_BLUEORE = d.Blue;
                c.CAN_TECH = d.Tech;
                c.missionNumber = d.MissionNumber;
                c.missionOrder = d.MissionOrder;
                c.lastInMission = d.LastInMission;
                c.beaconOn = d.BeaconOn;
                c.CAN_TITLE = d.Title;
                c.CAN_MESSAGE = d.Message;
                // A beacon type that no longer exists in the assembly comes back as null.
                c.CAN_BEACON = d.Beacon == null ? null : typeof(Canister).Assembly.GetType(d.Beacon);
                AddOre(c.CanHopper, d.Ore);
                c.LoadContent(Global.content, Global.world);
                c.canBody.OnCollision += Collision.oreCan_OnCollision;
                Global.CanList.Add(c);
            }

            // Frames and bots come last, at the absolute positions Save wrote. With no owner,
            // Place keeps each one's saved owner.
            Place(g, Vector2.Zero, null);
        }

        #endregion

        #region Ship plans

        /// <summary>
        /// Saves the player's frames and bots with the joints between them, positions taken from the top-left corner
        /// of their bodies' positions.
        /// </summary>
        public static void SaveBattleship(string path)
        {
            List<Frame> frames = Global.FrameList.FindAll(f => f.frameOwner == Global.currentPlayer);
            List<Bot> bots = Global.BotList.FindAll(b => b.owner == Global.currentPlayer);

            // This is a componentwise minimum over every body, so X and Y may come from different
            // bodies. Example: frames at (100, 50) and (40, 200) give corner (40, 50) and stored
            // offsets (60, 0) and (0, 150). With no frames and no bots, it stays at
            // float.MaxValue.
            Vector2 corner = new Vector2(float.MaxValue, float.MaxValue);
            for (int i = 0; i < frames.Count; i++)
                corner = Vector2.Min(corner, frames[i].frameBody.Position);
            for (int i = 0; i < bots.Count; i++)
                corner = Vector2.Min(corner, bots[i].botBody.Position);

            Plan plan = new Plan();
            Collect(plan, frames, bots, corner);
            // Written straight to the path rather than through the save device; File.Create
            // replaces an existing file.
            using (FileStream stream = File.Create(path))
                new XmlSerializer(typeof(Plan)).Serialize(stream, plan);
        }

        /// <summary>
        /// Places a plan's frames (fully built) and bots, with their joints, for owner with the plan's top-left corner
        /// at position. The frames go to the end of Global.FrameList and the bots to the end of Global.BotList. A name
        /// is looked up under Plans/ beside the executable; fromFileSystem means it is a full path. A missing or
        /// unreadable plan places nothing.
        /// </summary>
        public static void LoadBattleship(string nameOrPath, BotOwner owner, Vector2 position, bool fromFileSystem)
        {
            string path = fromFileSystem ? nameOrPath : Path.Combine(AppContext.BaseDirectory, "Plans", nameOrPath);
            Plan plan;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                    plan = (Plan)new XmlSerializer(typeof(Plan)).Deserialize(stream);
            }
            catch (Exception e)
            {
                Console.WriteLine("Plan file error: " + e.Message);
                return;
            }
            Place(plan, position, owner);
        }

        #endregion

        #region Frames, bots and joints

        /// <summary>
        /// Subtracts corner from each body position and refers to frames by their index in frames.
        /// Place depends on that index when it rebuilds joints and docks.
        /// </summary>
        static void Collect(Plan plan, List<Frame> frames, List<Bot> bots, Vector2 corner)
        {
            for (int i = 0; i < frames.Count; i++)
            {
                Frame f = frames[i];
                FrameData d = new FrameData();
                d.Type = f.FRAME_TYPE;
                d.Owner = f.frameOwner;
                d.X = f.frameBody.Position.X - corner.X;
                d.Y = f.frameBody.Position.Y - corner.Y;
                d.Rotation = f.frameBody.Rotation;
                d.Health = f.FRAME_CURRENTHEALTH;
                d.Build = f.FRAME_CURRENTBUILD;
                d.SwitchMode = f.switchMode;
                d.Ore = OreString(f.Hopper);
                plan.Frames.Add(d);

                // Both hardpoints of a pair point at each other; the pair is kept once, from its first end.
                for (int h = 0; h < f.Hardpoints.Count; h++)
                {
                    Hardpoint other = f.Hardpoints[h].joined;
                    if (other == null)
                        continue;
                    // j is -1 when the other frame is not in frames, for example a ship joined to
                    // a frame outside the plan. Such a pair fails the test below and is not saved.
                    int j = frames.IndexOf(other.parentFrame);
                    int k = other.parentFrame.Hardpoints.IndexOf(other);
                    // Example: frame 0 hardpoint 2 joined to frame 1 hardpoint 0 is kept when i is
                    // 0 (j is 1) and skipped when i is 1 (j is 0). A pair within one frame, say
                    // hardpoints 1 and 3, is kept only from hardpoint 1.
                    if (j > i || (j == i && k > h))
                    {
                        JointData joint = new JointData();
                        joint.FrameA = i;
                        joint.PointA = h;
                        joint.FrameB = j;
                        joint.PointB = k;
                        // The A end's isMode stands for the whole pair.
                        joint.Welded = f.Hardpoints[h].isMode;
                        plan.Joints.Add(joint);
                    }
                }
            }

            for (int i = 0; i < bots.Count; i++)
            {
                Bot b = bots[i];
                BotData d = new BotData();
                d.Type = b.GetType().Name;
                d.Owner = b.owner;
                d.X = b.botBody.Position.X - corner.X;
                d.Y = b.botBody.Position.Y - corner.Y;
                d.Rotation = b.botBody.Rotation;
                d.Health = b.BOT_CURRENTHEALTH;
                d.Name = b.botName;
                d.Task = b.task;
                d.State = b.state;
                d.Ore = OreString(b.Hopper);
                // A bot docked on a frame outside frames keeps DockFrame at -1.
                if (b.dock != null && frames.Contains(b.dock.parentFrame))
                {
                    d.DockFrame = frames.IndexOf(b.dock.parentFrame);
                    d.DockPoint = b.dock.parentFrame.Hardpoints.IndexOf(b.dock);
                }
                plan.Bots.Add(d);
            }
        }

        /// <summary>
        /// Builds the frames and bots at offset, as the game builds bought ones. With an owner (a plan) everything
        /// belongs to it and starts fully built and new; without one (a saved game) each keeps its saved owner, build,
        /// health, ore and orders.
        /// </summary>
        static void Place(Plan plan, Vector2 offset, BotOwner? owner)
        {
            // Whole-number camera coordinates, passed to frame Update and to bot LoadContent.
            int camX = (int)Global.cameraPosition.X;
            int camY = (int)Global.cameraPosition.Y;

            List<Frame> frames = new List<Frame>();
            for (int i = 0; i < plan.Frames.Count; i++)
            {
                FrameData d = plan.Frames[i];
                Frame f = new Frame(0, 0, d.Type);
                // LoadContent puts the body at Position less the camera.
                f.Position = new Vector2(d.X, d.Y) + offset + Global.cameraPosition;
                f.setOwner(owner ?? d.Owner);
                f.LoadContent(Global.content, Global.world, d.Rotation);
                if (owner == null)
                {
                    f.FRAME_CURRENTBUILD = d.Build;
                    f.FRAME_CURRENTHEALTH = d.Health;
                    f.switchMode = d.SwitchMode;
                    AddOre(f.Hopper, d.Ore);
                }
                else
                {
                    // Health is left as the frame's own value here, and no saved ore is added.
                    f.FRAME_CURRENTBUILD = f.FRAME_MAXBUILD;
                }
                Global.FrameList.Add(f);
                frames.Add(f);
            }

            // A built frame makes its hardpoints on its first update.
            for (int i = 0; i < frames.Count; i++)
                frames[i].Update(new GameTime(), camX, camY, Global.world);

            // FrameA and FrameB are positions in frames, which was filled in the same order as
            // plan.Frames.
            for (int i = 0; i < plan.Joints.Count; i++)
            {
                JointData j = plan.Joints[i];
                Hardpoint a = frames[j.FrameA].Hardpoints[j.PointA];
                a.JoinHardpoint(frames[j.FrameB].Hardpoints[j.PointB]);
                // A welded pair is switched by the hardpoint's next update.
                a.preMode = j.Welded;
            }

            for (int i = 0; i < plan.Bots.Count; i++)
            {
                BotData d = plan.Bots[i];
                // The bot's type is found by name in the OreSome namespace and built with (0, 0).
                Bot b = (Bot)Activator.CreateInstance(typeof(Bot).Assembly.GetType("OreSome." + d.Type), 0, 0);
                b.owner = owner ?? d.Owner;
                // LoadContent puts the body at Position.
                b.Position = new Vector2(d.X, d.Y) + offset;
                if (b is BuildBot)
                    ((BuildBot)b).LoadContent(Global.content, Global.world, 0, camX, camY);
                else
                    b.LoadContent(Global.content, Global.world, camX, camY);
                // Rotation is set on the body after LoadContent rather than passed in as it is for
                // frames.
                b.botBody.Rotation = d.Rotation;
                if (owner == null)
                {
                    b.BOT_CURRENTHEALTH = d.Health;
                    b.botName = d.Name;
                    b.task = d.Task;
                    b.state = d.State;
                    AddOre(b.Hopper, d.Ore);
                }
                // Only the current player's bots get click handlers.
                if (b.owner == Global.currentPlayer)
                {
                    b.clickable.OnClick += new Button.Click(Clickable.clickable_OnClick);
                    b.clickable.OnRightHeld += new Button.RightHeld(Clickable.clickable_OnRightHeld);
                    b.clickable.OnRightClick += new Button.RightClick(Clickable.clickable_OnRightClick);
                }
                Global.BotList.Add(b);
                // Docking waits until the bot's body exists and the bot is in BotList. DockFrame
                // indexes the frames built above.
                if (d.DockFrame >= 0)
                    frames[d.DockFrame].Hardpoints[d.DockPoint].JoinBot(b);
            }
        }

        #endregion

        #region Ore

        /// <summary>
        /// Writes one char per block, '0' plus its OreTypes index, and skips blocks of other types,
        /// so the result can be shorter than the list. Example: Green, Red, Purple gives "037".
        /// </summary>
        static string OreString(List<Block> blocks)
        {
            char[] ore = new char[blocks.Count];
            int n = 0;
            for (int i = 0; i < blocks.Count; i++)
            {
                int type = Array.IndexOf(OreTypes, blocks[i].GetType());
                if (type >= 0)
                    ore[n++] = (char)('0' + type);
            }
            return new string(ore, 0, n);
        }

        /// <summary>
        /// Turns each char back into an index by subtracting '0' and adds a block at (0, 0). An
        /// empty string adds nothing.
        /// </summary>
        static void AddOre(List<Block> blocks, string ore)
        {
            for (int i = 0; i < ore.Length; i++)
                blocks.Add(MakeOre(ore[i] - '0', 0, 0));
        }

        /// <summary>
        /// The cases follow OreTypes order. Any other number, including a negative one, becomes
        /// WhiteOre. Each block gets LoadContent at the given position.
        /// </summary>
        static Block MakeOre(int type, float x, float y)
        {
            switch (type)
            {
                case 0: { GreenOre o = new GreenOre(); o.LoadContent(Global.content, x, y); return o; }
                case 1: { BlueOre o = new BlueOre(); o.LoadContent(Global.content, x, y); return o; }
                case 2: { YellowOre o = new YellowOre(); o.LoadContent(Global.content, x, y); return o; }
                case 3: { RedOre o = new RedOre(); o.LoadContent(Global.content, x, y); return o; }
                case 4: { CyanOre o = new CyanOre(); o.LoadContent(Global.content, x, y); return o; }
                case 5: { PinkOre o = new PinkOre(); o.LoadContent(Global.content, x, y); return o; }
                case 6: { OrangeOre o = new OrangeOre(); o.LoadContent(Global.content, x, y); return o; }
                case 7: { PurpleOre o = new PurpleOre(); o.LoadContent(Global.content, x, y); return o; }
                default: { WhiteOre o = new WhiteOre(); o.LoadContent(Global.content, x, y); return o; }
            }
        }

        #endregion

        #region Files

        /// <summary>
        /// The device the menus chose, or, before any was chosen (as at start-up), one chosen here at once.
        /// </summary>
        static IAsyncSaveDevice Device()
        {
            // Prompts once, updates the new device at once with a fresh GameTime, and keeps it in
            // Global.SaveDevice for every later call.
            if (Global.SaveDevice == null)
            {
                SharedSaveDevice device = new SharedSaveDevice();
                device.PromptForDevice();
                device.Update(new GameTime());
                Global.SaveDevice = device;
            }
            return Global.SaveDevice;
        }

        static void Write(string fileName, object data)
        {
            IAsyncSaveDevice device = Device();
            // Report is attached only around this one SaveAsync call, so it sees only completions
            // raised before SaveAsync returns.
            device.SaveCompleted += Report;
            // The serializer uses data's runtime type, such as SavedGame or Options, not object.
            device.SaveAsync(Global.containerName, fileName, stream => new XmlSerializer(data.GetType()).Serialize(stream, data));
            device.SaveCompleted -= Report;
        }

        /// <summary>
        /// Null when the file is missing or unreadable.
        /// </summary>
        static T Read<T>(string fileName) where T : class
        {
            T data = null;
            IAsyncSaveDevice device = Device();
            device.LoadCompleted += Report;
            // data is set only by this callback. Read returns whatever data holds once LoadAsync
            // returns, which is null if the callback did not run or failed.
            device.LoadAsync(Global.containerName, fileName, stream => data = (T)new XmlSerializer(typeof(T)).Deserialize(stream));
            device.LoadCompleted -= Report;
            return data;
        }

        /// <summary>
        /// A file that is not there yet is no error: there is simply nothing to load.
        /// </summary>
        static void Report(object sender, FileActionCompletedEventArgs args)
        {
            // Other errors are only printed; the caller of Read still gets null.
            if (args.Error != null && !(args.Error is FileNotFoundException))
                Console.WriteLine("Save file error: " + args.Error.Message);
        }

        #endregion
    }
}

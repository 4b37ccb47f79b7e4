using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;

namespace OreSome
{
    /// <summary>
    /// The galaxy map: 27 x 27 sectors of 10000 units. Sector 13 covers -5000 to 5000, so a world
    /// coordinate v lies in sector floor(13 + (v + 5000) / 10000); the tables are indexed
    /// [sector from Y][sector from X], as Bot and RegionGenerator index them. terrain holds each
    /// sector's region: 0 beyond the outer rim, 1 Central, 2 Badlands, 3 Uncharted, 4 Endgame
    /// (the Chaotic Regions), 5 PortalWorld (The Edge). terrainDiscovery and terrainGenerated are
    /// 0/1 flags that Bot sets when a bot first enters a sector. The map panel is shown while the
    /// map key is held; with a docked ship (Setup's dock) a click on a discovered sector jumps the
    /// ship there.
    /// </summary>
    public static class MapMenu
    {
        public static int[][] terrain = MakeTerrain();
        public static int[][] terrainDiscovery = MakeTable();
        public static int[][] terrainGenerated = MakeTable();

        public static Panel mapPanel;

        static Hardpoint jumpDock;
        static Texture2D[] regionTex;
        static Texture2D unknownTex;
        static Texture2D hereTex;
        static string[] regionNames = { "", "Central", "Badlands", "Uncharted", "Chaotic Regions", "The Edge" };

        static int[][] MakeTable()
        {
            int[][] table = new int[27][];
            for (int i = 0; i < 27; i++)
                table[i] = new int[27];
            return table;
        }

        /// <summary>
        /// A round galaxy in rings around the centre sector: Central within 1.5 sectors, then
        /// Badlands, Uncharted, the Chaotic Regions and The Edge; the corners are beyond the rim.
        /// </summary>
        static int[][] MakeTerrain()
        {
            int[][] table = MakeTable();
            for (int i = 0; i < 27; i++)
            {
                for (int j = 0; j < 27; j++)
                {
                    double d = Math.Sqrt((i - 13) * (i - 13) + (j - 13) * (j - 13));
                    if (d < 1.5)
                        table[i][j] = 1;
                    else if (d < 4.5)
                        table[i][j] = 2;
                    else if (d < 8.5)
                        table[i][j] = 3;
                    else if (d < 12)
                        table[i][j] = 4;
                    else if (d < 13.5)
                        table[i][j] = 5;
                    else
                        table[i][j] = 0;
                }
            }
            return table;
        }

        static int SectorIndex(float v)
        {
            return (int)Math.Floor(13 + (v + 5000) / 10000);
        }

        /// <summary>
        /// The region type of the sector holding a world position; None outside the map and
        /// beyond the outer rim.
        /// </summary>
        public static RegionGenerator.RegionType GetRegion(Vector2 position)
        {
            int row = SectorIndex(position.Y);
            int col = SectorIndex(position.X);
            if (row < 0 || row >= 27 || col < 0 || col >= 27)
                return RegionGenerator.RegionType.None;

            switch (terrain[row][col])
            {
                case 1: return RegionGenerator.RegionType.Central;
                case 2: return RegionGenerator.RegionType.Badlands;
                case 3: return RegionGenerator.RegionType.Uncharted;
                case 4: return RegionGenerator.RegionType.Endgame;
                case 5: return RegionGenerator.RegionType.PortalWorld;
                default: return RegionGenerator.RegionType.None;
            }
        }

        /// <summary>
        /// Loads the map textures and remembers the dock of the selected ship (null when none),
        /// which the map's jump clicks use.
        /// </summary>
        public static void Setup(int Width, int Height, Hardpoint dock)
        {
            jumpDock = dock;
            regionTex = new Texture2D[]
            {
                null,
                Global.content.Load<Texture2D>("Sprites/greensquare"),
                Global.content.Load<Texture2D>("Sprites/yellowsquare"),
                Global.content.Load<Texture2D>("Sprites/orangesquare"),
                Global.content.Load<Texture2D>("Sprites/redsquare"),
                Global.content.Load<Texture2D>("Sprites/purplesquare")
            };
            unknownTex = Global.content.Load<Texture2D>("Sprites/greysquare");
            hereTex = Global.content.Load<Texture2D>("Sprites/selectsquare");
        }

        public static void AddToGui(int Width, int Height)
        {
            // The grid starts at (20, 60) inside the panel, with a legend 20 pixels to its right.
            // For 1280x720 a sector is min(980 / 27, 600 / 27) = 22 pixels.
            mapPanel = new Panel(20, 20, Width - 40, Height - 40);
            int cell = Math.Max(4, Math.Min((Width - 40 - 260) / 27, (Height - 40 - 80) / 27));
            int left = 20;
            int top = 60;

            mapPanel.AddChild(new ColouredLabel(20, 20, "Galaxy Map   " + Global.sector, Color.White, Global.fn));

            for (int i = 0; i < 27; i++)
            {
                for (int j = 0; j < 27; j++)
                {
                    if (terrain[i][j] == 0)
                        continue;

                    bool discovered = terrainDiscovery[i][j] == 1;
                    Texture2D t = discovered ? regionTex[terrain[i][j]] : unknownTex;
                    int x = left + j * cell;
                    int y = top + i * cell;
                    if (jumpDock != null && discovered)
                    {
                        int row = i;
                        int col = j;
                        ImageButton b = new ImageButton(x, y, "", null, t, false);
                        b.width = cell - 1;
                        b.height = cell - 1;
                        b.LocationComponent.Size = new Vector2(cell - 1, cell - 1);
                        b.ClickEvent = new ElementEvent((Element e) => { JumpTo(row, col); });
                        mapPanel.AddChild(b);
                    }
                    else
                    {
                        mapPanel.AddChild(new Image(x, y, cell - 1, cell - 1, t));
                    }
                }
            }

            // Marks the sector of the selected bot, or of the player's first bot.
            Bot here = Global.selectedBot;
            if (here == null && Global.BotList.Count > 0)
                here = Global.BotList[0];
            if (here != null && here.botBody != null)
            {
                int row = SectorIndex(here.botBody.Position.Y);
                int col = SectorIndex(here.botBody.Position.X);
                if (row >= 0 && row < 27 && col >= 0 && col < 27)
                {
                    mapPanel.AddChild(new Image(left + col * cell, top + row * cell, cell - 1, cell - 1, hereTex));
                }
            }

            // Legend: one row of 30 pixels per region, then undiscovered and the marker.
            int lx = left + 27 * cell + 20;
            for (int k = 1; k <= 5; k++)
            {
                mapPanel.AddChild(new Image(lx, top + (k - 1) * 30, 20, 20, regionTex[k]));
                mapPanel.AddChild(new ColouredLabel(lx + 30, top + (k - 1) * 30, regionNames[k], Color.White, Global.fn));
            }
            mapPanel.AddChild(new Image(lx, top + 150, 20, 20, unknownTex));
            mapPanel.AddChild(new ColouredLabel(lx + 30, top + 150, "Undiscovered", Color.White, Global.fn));
            mapPanel.AddChild(new Image(lx, top + 180, 20, 20, hereTex));
            mapPanel.AddChild(new ColouredLabel(lx + 30, top + 180, "You are here", Color.White, Global.fn));
            if (jumpDock != null)
            {
                mapPanel.AddChild(new ColouredLabel(lx, top + 230, "Click a discovered", Color.White, Global.fn));
                mapPanel.AddChild(new ColouredLabel(lx, top + 250, "sector to jump there", Color.White, Global.fn));
            }

            Global.gui.AddElement(mapPanel);
        }

        public static void RemoveFromGui()
        {
            if (mapPanel != null)
            {
                Global.gui.RemoveElement(mapPanel);
                mapPanel = null;
            }
        }

        /// <summary>
        /// Jumps the docked ship by whole sectors, so it keeps its place within the sector.
        /// AttemptJumpTo moves everything by minus its arguments, and refuses a ship without one
        /// Jump Drive and one bound star per 10 frames.
        /// </summary>
        static void JumpTo(int row, int col)
        {
            Vector2 p = jumpDock.parentFrame.frameBody.Position;
            int x = (SectorIndex(p.X) - col) * 10000;
            int y = (SectorIndex(p.Y) - row) * 10000;
            if (x == 0 && y == 0)
                return;

            Global.totalAlert = 100;
            Global.showAlert = 0;
            Global.fadeOut = false;
            if (jumpDock.AttemptJumpTo(x, y))
            {
                Global.alertMessage = "Jumped to " + regionNames[terrain[row][col]] + ": (" + (col - 13) + "," + (row - 13) + ")";
            }
            else
            {
                Global.alertMessage = "Jump Failed: the ship needs a control dock and one Jump Drive and bound Star per 10 Frames";
            }
        }
    }
}

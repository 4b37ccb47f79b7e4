/*
 * Builds the shipyard editor's tool panel: a column of combo boxes, filled from fixed lists and
 * from files found on disk, each paired with an image button, plus resize, move, destruct and
 * company buttons along the top. The buttons talk to the rest of the game only through shared
 * static state: move and resize set the two mode flags, and the placement buttons write a numeric
 * code into Global.showTrans and replace Global.transparentBuy with a new sprite. Setup must run
 * with the target panel before AddComboMenu, which reads comboBoxes and each combo's items to open
 * a scrolling list below that combo.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Ruminate.GUI.Content;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

namespace OreSome
{
    public static class ShipyardMenu
    {
        /// <summary>
        /// Set by the move and resize buttons, which always leave exactly one of these two flags
        /// true.
        /// </summary>
        public static bool moveMode;
        public static bool resizeMode;
        /// <summary>
        /// These static initializers call Global.content.Load the first time the class is touched,
        /// so Global.content must already be assigned by then.
        /// </summary>
        public static Texture2D lockTex = Global.content.Load<Texture2D>("Sprites/lockicon");

        private static Texture2D greyTex = Global.content.Load<Texture2D>("Sprites/greysquare");
        private static Texture2D brownTex = Global.content.Load<Texture2D>("Sprites/brownsquare");
        private static Texture2D whiteTex = Global.content.Load<Texture2D>("Sprites/whitesquare");
        private static Texture2D blackTex = Global.content.Load<Texture2D>("Sprites/blacksquare");
        /// <summary>
        /// Highlight frame drawn over whichever of the move or resize buttons was pressed last.
        /// </summary>
        private static Texture2D selectTex = Global.content.Load<Texture2D>("Sprites/selectSquare30");
        private static Texture2D destructTex = Global.content.Load<Texture2D>("Sprites/destruct");
        private static Texture2D resizeTex = Global.content.Load<Texture2D>("Sprites/resizeicon");
        private static Texture2D moveTex = Global.content.Load<Texture2D>("Sprites/moveicon");

        private static Texture2D sunTex = Global.content.Load<Texture2D>("Sprites/sunicon");
        private static Texture2D planetTex = Global.content.Load<Texture2D>("Planets/planet13small");
        private static Texture2D debrisTex = Global.content.Load<Texture2D>("Debris/blasterbotdamage2");
        private static Texture2D mobTex = Global.content.Load<Texture2D>("Sprites/virussmall");
        private static Texture2D planTex = Global.content.Load<Texture2D>("Sprites/scripticon");
        private static Texture2D customTex = Global.content.Load<Texture2D>("Sprites/questionicon");

        /// <summary>
        /// These three combos are kept in fields, unlike the sun, planet and mob combos, because
        /// their items come from files on disk.
        /// </summary>
        public static ComboBox debrisCombo;
        public static ComboBox customCombo;
        public static ComboBox planCombo;
        public static ImageButton resizeButton;
        public static ImageButton moveButton;
        public static ImageButton companyButton;
        public static ImageButton destructButton;
        public static ImageButton sunButton;
        public static ImageButton planetButton;
        public static ImageButton debrisButton;
        public static ImageButton mobButton;
        public static ImageButton planButton;
        public static ImageButton customButton;
        public static Panel panel;
        /// <summary>
        /// Every combo built by Setup, searched by AddComboMenu to see whether another combo is
        /// already open.
        /// </summary>
        public static List<ComboBox> comboBoxes = new List<ComboBox>();
        public static ScrollBars comboScroll;
        /// <summary>
        /// Cycles through 0 to 3 on each left click of the company button; the value picks the
        /// button's colour.
        /// </summary>
        public static int companyMode = 0;

        #region Setup
        /// <summary>
        /// Directory.GetFiles throws DirectoryNotFoundException if any of the Settlements, Debris,
        /// Plans, Plans/Bases or Custom folders is missing, so all of them must exist.
        /// </summary>
        public static void Setup(Panel pan)
        {
            panel = pan;

            // Each combo is 130 by 30 and sits 40 pixels below the previous one, so its Y of 50,
            // 90, 130, 170, 210 or 250 lines up with its button in the X = 150 column.
            ComboBox sunCombo = new ComboBox(10, 50, "Yellow Sun", null);
            sunCombo.LocationComponent.Size = new Vector2(130, 30);
            sunCombo.items.Add("Yellow Sun");
            sunCombo.items.Add("Red Sun");
            sunCombo.items.Add("Blue Sun");
            sunCombo.items.Add("White Dwarf");
            sunCombo.items.Add("Cyan Pulsar");
            sunCombo.items.Add("Pink Quasar");
            sunCombo.items.Add("Black Hole");
            panel.AddChild(sunCombo);

            ComboBox planetCombo = new ComboBox(10, 90, "Planetoid", null);
            planetCombo.LocationComponent.Size = new Vector2(130, 30);
            planetCombo.items.Add("Planetoid");
            planetCombo.items.Add("Meteor");
            planetCombo.items.Add("Comet");
            planetCombo.items.Add("Asteroid");
            panel.AddChild(planetCombo);

            // Despite its name, this combo lists the settlement file names first and the debris
            // file names after them.
            debrisCombo = new ComboBox(10, 130, "frametown1", null);
            debrisCombo.LocationComponent.Size = new Vector2(130, 30);

            string path = Global.content.RootDirectory;
            path += "/Settlements/";
            string[] settlements = Directory.GetFiles(path);

            path = Global.content.RootDirectory;
            path += "/Debris/";
            string[] debris = Directory.GetFiles(path);

            for (int i = 0; i < settlements.Length; i++)
            {
                // Keeps the file name after the last slash and drops a four-character
                // extension, so ".../Settlements/frametown1.xnb" becomes "frametown1".
                debrisCombo.items.Add(settlements[i].Substring(settlements[i].LastIndexOf("/") + 1, settlements[i].Length - settlements[i].LastIndexOf("/") - 1 - 4));
            }
            // Uses the same slicing as the settlement loop above, so debris names also lose their
            // last four characters.
            for (int i = 0; i < debris.Length; i++)
            {
                debrisCombo.items.Add(debris[i].Substring(debris[i].LastIndexOf("/") + 1, debris[i].Length - debris[i].LastIndexOf("/") - 1 - 4));
            }
            panel.AddChild(debrisCombo);

            ComboBox mobCombo = new ComboBox(10, 170, "Spiker", null);
            mobCombo.LocationComponent.Size = new Vector2(130, 30);
            mobCombo.items.Add("Spiker");
            mobCombo.items.Add("Bouncer");
            mobCombo.items.Add("Latcher");
            mobCombo.items.Add("Drifter");
            mobCombo.items.Add("Bob");
            mobCombo.items.Add("Sam");
            mobCombo.items.Add("Ray");
            mobCombo.items.Add("Stu");
            mobCombo.items.Add("Maw");
            panel.AddChild(mobCombo);

            planCombo = new ComboBox(10, 210, "BaseAsteroid", null);
            planCombo.LocationComponent.Size = new Vector2(130, 30);

            string s = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory);
            s += "/Plans/";
            // GetFiles returns only files directly in Plans, so plans inside the Bases subfolder
            // are not listed twice.
            string[] shipyardPlans = Directory.GetFiles(s);

            s = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory);
            s += "/Plans/Bases/";
            string[] basePlans = Directory.GetFiles(s);

            // Base plans are added before shipyard plans; unlike debris names, plan names keep
            // their extension.
            for (int i = 0; i < basePlans.Length; i++)
            {
                planCombo.items.Add(basePlans[i].Substring(basePlans[i].LastIndexOf("/") + 1, basePlans[i].Length - basePlans[i].LastIndexOf("/") - 1));
            }
            for (int i = 0; i < shipyardPlans.Length; i++)
            {
                planCombo.items.Add(shipyardPlans[i].Substring(shipyardPlans[i].LastIndexOf("/") + 1, shipyardPlans[i].Length - shipyardPlans[i].LastIndexOf("/") - 1));
            }

            panel.AddChild(planCombo);

            customCombo = new ComboBox(10, 250, "redball.png", null);
            customCombo.LocationComponent.Size = new Vector2(130, 30);

            s = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory);
            s += "/Custom/";
            string[] customFiles = Directory.GetFiles(s);

            for (int i = 0; i < customFiles.Length; i++)
            {
                customCombo.items.Add(customFiles[i].Substring(customFiles[i].LastIndexOf("/") + 1, customFiles[i].Length - customFiles[i].LastIndexOf("/") - 1));
            }
            
            // The combo and its button (added further down) appear only when the Custom folder
            // holds a file, but the combo is still put into comboBoxes below in every case.
            if (customFiles.Length > 0)
            {
                panel.AddChild(customCombo);
            }

            comboBoxes.Add(sunCombo);
            comboBoxes.Add(planetCombo);
            comboBoxes.Add(debrisCombo);
            comboBoxes.Add(mobCombo);
            comboBoxes.Add(planCombo);
            comboBoxes.Add(customCombo);


            #region Buttons
            // Hidden at first and placed at the move button's spot; it becomes visible once move
            // or resize is pressed.
            Image select = new Image(50, 10, selectTex);
            select.Visible = false;

            companyButton = new ImageButton(130, 10, "    ", null, greyTex, false);
            // Wraps companyMode past 3 back to 0 and shows the matching colour, so four clicks
            // starting from grey go brown, white, black, then grey again.
            companyButton.ClickEvent = (a) =>
            {
                companyMode++;
                if (companyMode > 3)
                {
                    companyMode = 0;
                }

                if (companyMode == 0)
                {
                    companyButton.texture = greyTex;
                }
                else if (companyMode == 1)
                {
                    companyButton.texture = brownTex;
                }
                else if (companyMode == 2)
                {
                    companyButton.texture = whiteTex;
                }
                else if (companyMode == 3)
                {
                    companyButton.texture = blackTex;
                }
            };
            // A right click only toggles Global.emplacementMode and leaves companyMode and the
            // colour unchanged.
            companyButton.ClickRightEvent = (a) =>
            {
                Global.emplacementMode = !Global.emplacementMode;
            };
            panel.AddChild(companyButton);

            destructButton = new ImageButton(90, 10, "    ", null, destructTex, false);
            destructButton.MouseDownEvent = (a) =>
            {
                // Each placement button follows the same pattern: set a code in Global.showTrans,
                // build a 30 by 30 TransparentSprite from the button's own icon, load it, then set
                // its Position to a large fixed coordinate.
                Global.showTrans = 2000;
                Global.transparentBuy = new TransparentSprite(30, 30, "Sprites/destruct");
                Global.transparentBuy.LoadContent(Global.content);
                Global.transparentBuy.Position = new Vector2(100000000, 10000000);
            };
            panel.AddChild(destructButton);

            moveButton = new ImageButton(50, 10, "    ", null, moveTex, false);
            // Selecting move clears resize and moves the highlight to X = 50, over this button.
            moveButton.MouseDownEvent = (a) =>
            {
                moveMode = true;
                resizeMode = false;
                select.LocationComponent.Location = new Vector2(50, 10);
                select.Visible = true;
            };
            panel.AddChild(moveButton);

            resizeButton = new ImageButton(10, 10, "    ", null, resizeTex, false);
            // Selecting resize clears move and moves the highlight to X = 10, over this button.
            resizeButton.MouseDownEvent = (a) =>
            {
                moveMode = false;
                resizeMode = true;
                select.LocationComponent.Location = new Vector2(10, 10);
                select.Visible = true;
            };
            panel.AddChild(resizeButton);

            // Added after the move and resize buttons so the highlight is a later child than the
            // buttons it frames.
            panel.AddChild(select);

            sunButton = new ImageButton(150, 50, "    ", null, sunTex, false);
            sunButton.MouseDownEvent = (a) =>
            {
                // The code comes from the combo's current label; if the label matches none of
                // these seven names, showTrans keeps whatever value it already had.
                if (sunCombo.Label == "Yellow Sun")
                {
                    Global.showTrans = 2001;
                }
                else if (sunCombo.Label == "Red Sun")
                {
                    Global.showTrans = 2002;
                }
                else if (sunCombo.Label == "Blue Sun")
                {
                    Global.showTrans = 2003;
                }
                else if (sunCombo.Label == "White Dwarf")
                {
                    Global.showTrans = 2004;
                }
                else if (sunCombo.Label == "Cyan Pulsar")
                {
                    Global.showTrans = 2005;
                }
                else if (sunCombo.Label == "Pink Quasar")
                {
                    Global.showTrans = 2006;
                }
                else if (sunCombo.Label == "Black Hole")
                {
                    Global.showTrans = 2007;
                }
                Global.transparentBuy = new TransparentSprite(30, 30, "Sprites/sunicon");
                Global.transparentBuy.LoadContent(Global.content);
                Global.transparentBuy.Position = new Vector2(100000000, 10000000);
            };
            panel.AddChild(sunButton);

            planetButton = new ImageButton(150, 90, "    ", null, planetTex, false);
            planetButton.MouseDownEvent = (a) =>
            {
                // Same label-to-code lookup as the sun button, with four planet names instead.
                if (planetCombo.Label == "Planetoid")
                {
                    Global.showTrans = 2008;
                }
                else if (planetCombo.Label == "Meteor")
                {
                    Global.showTrans = 2009;
                }
                else if (planetCombo.Label == "Comet")
                {
                    Global.showTrans = 2010;
                }
                else if (planetCombo.Label == "Asteroid")
                {
                    Global.showTrans = 2011;
                }
                Global.transparentBuy = new TransparentSprite(30, 30, "Planets/planet13small");
                Global.transparentBuy.LoadContent(Global.content);
                Global.transparentBuy.Position = new Vector2(100000000, 10000000);
            };
            panel.AddChild(planetButton);

            debrisButton = new ImageButton(150, 130, "    ", null, debrisTex, false);
            debrisButton.MouseDownEvent = (a) =>
            {
                // The debris button sets one code whatever debrisCombo shows.
                Global.showTrans = 2012;
                Global.transparentBuy = new TransparentSprite(30, 30, "Debris/blasterbotdamage2");
                Global.transparentBuy.LoadContent(Global.content);
                Global.transparentBuy.Position = new Vector2(100000000, 10000000);
            };
            panel.AddChild(debrisButton);

            mobButton = new ImageButton(150, 170, "    ", null, mobTex, false);
            mobButton.MouseDownEvent = (a) =>
            {
                // Nine mob names map to consecutive codes, so "Maw", the ninth, gives 2021.
                if (mobCombo.Label == "Spiker")
                {
                    Global.showTrans = 2013;
                }
                else if (mobCombo.Label == "Bouncer")
                {
                    Global.showTrans = 2014;
                }
                else if (mobCombo.Label == "Latcher")
                {
                    Global.showTrans = 2015;
                }
                else if (mobCombo.Label == "Drifter")
                {
                    Global.showTrans = 2016;
                }
                else if (mobCombo.Label == "Bob")
                {
                    Global.showTrans = 2017;
                }
                else if (mobCombo.Label == "Sam")
                {
                    Global.showTrans = 2018;
                }
                else if (mobCombo.Label == "Ray")
                {
                    Global.showTrans = 2019;
                }
                else if (mobCombo.Label == "Stu")
                {
                    Global.showTrans = 2020;
                }
                else if (mobCombo.Label == "Maw")
                {
                    Global.showTrans = 2021;
                }
                Global.transparentBuy = new TransparentSprite(30, 30, "Sprites/virussmall");
                Global.transparentBuy.LoadContent(Global.content);
                Global.transparentBuy.Position = new Vector2(100000000, 10000000);
            };
            panel.AddChild(mobButton);

            planButton = new ImageButton(150, 210, "    ", null, planTex, false);
            planButton.MouseDownEvent = (a) =>
            {
                // Like the debris and custom buttons, this one ignores its combo's selection and
                // always sets the same code.
                Global.showTrans = 2022;
                Global.transparentBuy = new TransparentSprite(30, 30, "Sprites/scripticon");
                Global.transparentBuy.LoadContent(Global.content);
                Global.transparentBuy.Position = new Vector2(100000000, 10000000);
            };
            panel.AddChild(planButton);

            customButton = new ImageButton(150, 250, "    ", null, customTex, false);
            customButton.MouseDownEvent = (a) =>
            {
                Global.showTrans = 2023;
                Global.transparentBuy = new TransparentSprite(30, 30, "Sprites/questionicon");
                Global.transparentBuy.LoadContent(Global.content);
                Global.transparentBuy.Position = new Vector2(100000000, 10000000);
            };

            if (customFiles.Length > 0)
            {
                panel.AddChild(customButton);
            }
            #endregion
        }
        #endregion

        #region Combo Menus
        /// <summary>
        /// Closes the open list when opening is false; otherwise opens a list for c only if no
        /// other combo in comboBoxes is expanded.
        /// </summary>
        public static void AddComboMenu(ComboBox c, bool opening)
        {
            bool atLeastOneExpanded = false;
            bool canOpen = true;

            for (int i = 0; i < comboBoxes.Count; i++)
            {
                // Any expanded combo other than c blocks opening, so at most one list is shown at
                // a time.
                if (c != comboBoxes[i] && comboBoxes[i].expanded)
                {
                    canOpen = false;
                }

                if (comboBoxes[i].expanded)
                {
                    atLeastOneExpanded = true;
                }
            }

            // Closing removes whatever comboScroll was made last, whichever combo is passed in.
            if (!opening)
            {
                Global.gui.RemoveElement(comboScroll);
            }
            else if (canOpen)
            {
                // Each item takes 30 pixels of viewport, capped at 240: the nine mob names would
                // need 270, so they get 240 and scroll.
                int height = 30 * c.items.Count;
                if (height > 240)
                {
                    height = 240;
                }
                // X is fixed at 15; Y is the combo's Y plus the shipyard panel's Y plus 30, the
                // combo's height, so the list opens just below it.
                comboScroll = new ScrollBars(15, (int)c.LocationComponent.Location.Y + (int)Global.shipyardPanel.LocationComponent.Location.Y + 30, 130, height);

                for (int i = 0; i < c.items.Count; i++)
                {
                    // Items are stacked 28 pixels apart from Y = 3, and each one keeps a reference
                    // to c.
                    ComboBoxItem item = new ComboBoxItem(10, 3 + i * 28, c.items[i], null, Global.content.Load<Texture2D>("Sprites/transparent30wide"), c);
                    comboScroll.AddChild(item);
                }

                // A one-pixel image placed right after the last item, at 3 + 28 times the item
                // count (255 for nine items), so the scroll content reaches past the final entry.
                Image blank = new Image(10, 3 + c.items.Count * 28, Global.content.Load<Texture2D>("Sprites/transparent1"));
                comboScroll.AddChild(blank);

                Global.gui.AddElement(comboScroll);
            }
        }
        #endregion
    }
}

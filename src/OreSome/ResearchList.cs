#region File Description
//-----------------------------------------------------------------------------
// ResearchList.cs
//
// List of all the research objects, with each one having methods that allow
// for the unlocking and buying of research.
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Ruminate.GUI.Framework;
using Ruminate.GUI.Content;
using Ruminate.Utils;
#endregion

namespace OreSome
{
    /// <summary>
    /// Static holder for the research grid: SetupResearch fills resList and resPoints, AddToGui
    /// builds resPanel from them, and Unlock and RefreshActive recompute and repaint unlock state.
    /// All of these work by index arithmetic on resList (ten entries per colour group) and on
    /// resPanel's children (four per entry, then TransButton, then 18 bar and icon images), so
    /// SetupResearch must run before AddToGui, and AddToGui must run before RefreshActive.
    /// </summary>
    public static class ResearchList
    {
        #region Fields

        /// <summary>
        /// Holds 90 entries after SetupResearch, in nine colour groups of ten. Each group runs
        /// Buy1, Up1, Buy2, Up2 … Buy5, Up5, so index 10g + 2(t - 1) is the buy entry of group g,
        /// tier t, and the next index is its upgrade. Unlock, RefreshActive and AddToGui depend on
        /// this order; for example, index 23 is yellow (group 2), tier 2, upgrade.
        /// </summary>
        public static List<Research> resList = new List<Research>();

        /// <summary>
        /// One point total per colour group, indexed the same way as resList / 10: 0 green, 1 blue,
        /// 2 yellow, 3 red, 4 cyan, 5 pink, 6 orange, 7 purple, 8 white. Both the unlock level and
        /// the bar height come from round(log10(points * 10)).
        /// </summary>
        public static int[] resPoints = new int[9];

        /// <summary>
        /// Image button with a transparent texture. It is placed one column step to the right of
        /// the last column and is added to resPanel straight after the 360 per-entry children, so
        /// it sits at child index 360.
        /// </summary>
        public static ImageButton TransButton;

        /// <summary>
        /// Scrollable container built by AddToGui. RefreshActive reads its Children by position, so
        /// nothing may be inserted among the children AddToGui adds.
        /// </summary>
        public static ScrollBars resPanel;

        /// <summary>
        /// True once resPanel has been built from the current resList. SetupResearch clears it so
        /// that the next AddToGui rebuilds the panel; AddToGui sets it so that later calls reuse
        /// the same panel.
        /// </summary>
        public static bool added = false;

        #endregion

        #region AddResearch

        /// <summary>
        /// Rebuilds all 90 research entries, each with its button, label, description and click
        /// handler, and lays them out on a grid. Columns step by 220 px, with two columns per
        /// colour group; rows step 100 px upward from Height - 550. Width is unused here. Textures
        /// come from the given ContentManager, which caches loads by asset name, so repeated
        /// sprites such as bomberbot share one asset.
        /// </summary>
        public static void SetupResearch(ContentManager c, int Width, int Height)
        {
            // A fresh array resets all nine groups to zero points, so Unlock and the bars start
            // from an empty state after each setup.
            resPoints = new int[9];
            // A new list instead of appending, so the Adds below produce exactly 90 entries
            // starting at index 0, which the fixed indices 9, 10, 20 … 80 used by AddToGui and
            // RefreshActive rely on.
            resList = new List<Research>();

            // Column n of the grid starts at l + i * n. Even n is a group's buy column and odd n
            // its upgrade column, so group g uses columns 2g and 2g + 1: green at 20 and 240, blue
            // at 460 and 680, white at 3540 and 3760.
            int i = 220; //Global placement variable
            // Each tier moves up one row: tier t sits at Height - k - j * (t - 1), so rows are at
            // Height - 550, -650, -750, -850 and -950.
            int j = 100; //Global height placement variable
            // With Height 720 the rows come to Y = 170, 70, -30, -130 and -230. Upper tiers get
            // negative Y for any Height below 950 and lie above the panel origin.
            int k = 550; //Global Y subtraction variable
            // Buttons sit at the column X. Labels go 34 px to the right of it and descriptions 36
            // px to the right and 20 px lower, so each text block sits beside its icon.
            int l = 20; //Global x placement variable

            // Ten entries per colour group are declared up front. Their order in resList comes
            // from the Add calls below, which alternate buy and upgrade tier by tier.
            Research GreenBuy1 = new Research();
            Research GreenUp1 = new Research();
            Research GreenBuy2 = new Research();
            Research GreenUp2 = new Research();
            Research GreenBuy3 = new Research();
            Research GreenUp3 = new Research();
            Research GreenBuy4 = new Research();
            Research GreenUp4 = new Research();
            Research GreenBuy5 = new Research();
            Research GreenUp5 = new Research();

            //Buying new bot - boomerbot
            Research temp = GreenBuy1;
            // Index 0: green tier 1 buy, at (20, Height - 550). Unlock enables it once
            // resPoints[0] is at least 1, since round(log10(10)) = 1.
            ImageButton availableSpaceButton0 = new ImageButton(l, Height - k, "",
                null, c.Load<Texture2D>("Sprites/bomberbot"), false);
            // The delegate captures the local GreenBuy1 itself, so the click always acts on this
            // entry. A click on a locked entry does nothing. A click on an unlocked one marks it
            // researched and repaints the whole panel. Clicking again only repeats the repaint.
            availableSpaceButton0.ClickEvent =
                delegate(Element e)
                {
                    if (GreenBuy1.unlocked)
                    {
                        // The flag is set before RefreshActive so that the repaint gives this
                        // entry the selectSquare backing.
                        GreenBuy1.isResearched = true;
                        // RefreshActive re-runs Unlock first, so any point changes made since the
                        // last refresh also show up on this click.
                        RefreshActive();
                    }
                };
            // temp holds the same Research reference as GreenBuy1, so this assignment gives
            // GreenBuy1 its button. AddToGui later reads resButton for both placement and the
            // child order.
            temp.resButton = availableSpaceButton0;
            // The label starts in the group colour. RefreshActive repaints it grey while the entry
            // is locked, so this colour is what shows before the first refresh.
            GreenBuy1.resLabel = new ColouredLabel(l + 34, Height - k, "Boomer Bot", Color.Green, Global.fn);
            GreenBuy1.resDesc = new ColouredLabel(l + 36, Height - k + 20, "Mine! No, yours!", Color.White, Global.smallFn);
            // Added at index 0. It also becomes the X reference for the green bar in AddToGui and
            // RefreshActive (button X + 183).
            resList.Add(GreenBuy1);

            //Upgrade - Fleet Button
            temp = GreenUp1;
            // Index 1: green tier 1 upgrade, at (240, Height - 550). Same threshold as index 0:
            // resPoints[0] ≥ 1.
            ImageButton availableSpaceButton1 = new ImageButton(l + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/fleet"), false);
            // Like the other handlers, this one checks only its own entry's unlocked flag. Nothing
            // here requires the buy entry of the same tier to be researched first.
            availableSpaceButton1.ClickEvent =
                delegate(Element e)
                {
                    if (GreenUp1.unlocked)
                    {
                        GreenUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton1;
            GreenUp1.resLabel = new ColouredLabel(l + i + 34, Height - k, "Bot Menu", Color.Green, Global.fn);
            GreenUp1.resDesc = new ColouredLabel(l + i + 36, Height - k + 20, "Are you there?", Color.White, Global.smallFn);
            // Index 1. The alternating Add order is what lets Unlock give each tier a pair of
            // consecutive indices.
            resList.Add(GreenUp1);

            //Buying new bot - Solar Frame
            temp = GreenBuy2;
            // Index 2: green tier 2 buy, at (20, Height - 650), one row step above tier 1. It
            // unlocks at resPoints[0] ≥ 4, since log10(40) ≈ 1.60 rounds to 2 while log10(30) ≈
            // 1.48 rounds to 1.
            ImageButton availableSpaceButton2 = new ImageButton(l, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/framesolaricon"), false);
            availableSpaceButton2.ClickEvent =
                delegate(Element e)
                {
                    if (GreenBuy2.unlocked)
                    {
                        GreenBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton2;
            GreenBuy2.resLabel = new ColouredLabel(l + 34, Height - k - j, "Solar Frame", Color.Green, Global.fn);
            // The description Y is Height - k + 20 - j, i.e. the row Y plus 20, the same offset
            // used on every row.
            GreenBuy2.resDesc = new ColouredLabel(l + 36, Height - k + 20 - j, "Glorious sunshine!", Color.White, Global.smallFn);
            resList.Add(GreenBuy2);

            //Upgrade - Red Boomer bots
            temp = GreenUp2;
            // Index 3: green tier 2 upgrade, at (240, Height - 650). Unlocks at resPoints[0] ≥ 4.
            ImageButton availableSpaceButton3 = new ImageButton(l + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/bomberbot"), false);
            availableSpaceButton3.ClickEvent =
                delegate(Element e)
                {
                    if (GreenUp2.unlocked)
                    {
                        GreenUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton3;
            GreenUp2.resLabel = new ColouredLabel(l + i + 34, Height - k - j, "Red Ore Bomb", Color.Green, Global.fn);
            GreenUp2.resDesc = new ColouredLabel(l + i + 36, Height - k + 20 - j, "More kablooey now?", Color.White, Global.smallFn);
            resList.Add(GreenUp2);

            //Buying new bot - Blaster
            temp = GreenBuy3;
            // Index 4: green tier 3 buy, at (20, Height - 750). Tier 3 needs level 3: log10(320) ≈
            // 2.505 rounds up, log10(310) ≈ 2.49 does not, so 32 points is the minimum.
            ImageButton availableSpaceButton4 = new ImageButton(l, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/blasterbotsingle"), false);
            availableSpaceButton4.ClickEvent =
                delegate(Element e)
                {
                    if (GreenBuy3.unlocked)
                    {
                        GreenBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton4;
            GreenBuy3.resLabel = new ColouredLabel(l + 34, Height - k - j * 2, "Blaster Bot", Color.Green, Global.fn);
            GreenBuy3.resDesc = new ColouredLabel(l + 36, Height - k + 20 - j * 2, "Pew! Pew pew!", Color.White, Global.smallFn);
            resList.Add(GreenBuy3);

            //Upgrade - Solar Pumps
            temp = GreenUp3;
            // Index 5: green tier 3 upgrade, at (240, Height - 750). Unlocks at resPoints[0] ≥ 32.
            ImageButton availableSpaceButton5 = new ImageButton(l + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/powericon"), false);
            availableSpaceButton5.ClickEvent =
                delegate(Element e)
                {
                    if (GreenUp3.unlocked)
                    {
                        GreenUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton5;
            GreenUp3.resLabel = new ColouredLabel(l + i + 34, Height - k - j * 2, "Powered Frames", Color.Green, Global.fn);
            GreenUp3.resDesc = new ColouredLabel(l + i + 36, Height - k + 20 - j * 2, "Throw ze switch!", Color.White, Global.smallFn);
            resList.Add(GreenUp3);

            //Buying new bot - Battle Frame
            temp = GreenBuy4;
            // Index 6: green tier 4 buy, at (20, Height - 850). Level 4 needs log10(10p) ≥ 3.5,
            // first met at p = 317 (log10(3170) ≈ 3.501).
            ImageButton availableSpaceButton6 = new ImageButton(l, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/framebattleicon"), false);
            availableSpaceButton6.ClickEvent =
                delegate(Element e)
                {
                    if (GreenBuy4.unlocked)
                    {
                        GreenBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton6;
            GreenBuy4.resLabel = new ColouredLabel(l + 34, Height - k - j * 3, "Battle Frame", Color.Green, Global.fn);
            GreenBuy4.resDesc = new ColouredLabel(l + 36, Height - k + 20 - j * 3, "Fight, fight, fight!", Color.White, Global.smallFn);
            resList.Add(GreenBuy4);

            //Upgrade - Super Blaster
            temp = GreenUp4;
            // Index 7: green tier 4 upgrade, at (240, Height - 850). Unlocks at resPoints[0] ≥
            // 317.
            ImageButton availableSpaceButton7 = new ImageButton(l + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/blasterbotsingle"), false);
            availableSpaceButton7.ClickEvent =
                delegate(Element e)
                {
                    if (GreenUp4.unlocked)
                    {
                        GreenUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton7;
            GreenUp4.resLabel = new ColouredLabel(l + i + 34, Height - k - j * 3, "Superlaser", Color.Green, Global.fn);
            GreenUp4.resDesc = new ColouredLabel(l + i + 36, Height - k + 20 - j * 3, "PEEEEEEEW!", Color.White, Global.smallFn);
            resList.Add(GreenUp4);

            //Buying new bot - Bomb Frame
            temp = GreenBuy5;
            // Index 8: green tier 5 buy, at (20, Height - 950). Level 5 first holds at p = 3163
            // (log10(31630) ≈ 4.5001); 3162 still rounds to 4.
            ImageButton availableSpaceButton8 = new ImageButton(l, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/framebombardicon"), false);
            availableSpaceButton8.ClickEvent =
                delegate(Element e)
                {
                    if (GreenBuy5.unlocked)
                    {
                        GreenBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton8;
            GreenBuy5.resLabel = new ColouredLabel(l + 34, Height - k - j * 4, "Bombard Frame", Color.Green, Global.fn);
            GreenBuy5.resDesc = new ColouredLabel(l + 36, Height - k + 20 - j * 4, "Bring in the artillery!", Color.White, Global.smallFn);
            resList.Add(GreenBuy5);

            //Upgrade - Critical Hits
            temp = GreenUp5;
            // Index 9: green tier 5 upgrade, at (240, Height - 950). Unlocks at resPoints[0] ≥
            // 3163.
            ImageButton availableSpaceButton9 = new ImageButton(l + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/dice"), false);
            availableSpaceButton9.ClickEvent =
                delegate(Element e)
                {
                    if (GreenUp5.unlocked)
                    {
                        GreenUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton9;
            GreenUp5.resLabel = new ColouredLabel(l + i + 34, Height - k - j * 4, "Critical Hits", Color.Green, Global.fn);
            GreenUp5.resDesc = new ColouredLabel(l + i + 36, Height - k + 20 - j * 4, "Roll those dice!", Color.White, Global.smallFn);
            // Index 9. AddToGui and RefreshActive use this button's Y (the top row) as the
            // vertical anchor for every group's bar and icon, so it has to stay in the top row.
            resList.Add(GreenUp5);

            //*******BLUE*******

            Research BlueBuy1 = new Research();
            Research BlueUp1 = new Research();
            Research BlueBuy2 = new Research();
            Research BlueUp2 = new Research();
            Research BlueBuy3 = new Research();
            Research BlueUp3 = new Research();
            Research BlueBuy4 = new Research();
            Research BlueUp4 = new Research();
            Research BlueBuy5 = new Research();
            Research BlueUp5 = new Research();

            //Buying new bot - binderbot
            temp = BlueBuy1;
            // Index 10: blue tier 1 buy, at (460, Height - 550), column 2 = l + i * 2. Its X is
            // the anchor for the blue bar. Unlocks at resPoints[1] ≥ 1.
            ImageButton availableSpaceButton10 = new ImageButton(l + i * 2, Height - k, "",
                null, c.Load<Texture2D>("Sprites/binderbotsingle"), false);
            // Same pattern as the green handlers: it acts only on BlueBuy1 and only when it is
            // unlocked.
            availableSpaceButton10.ClickEvent =
                delegate(Element e)
                {
                    if (BlueBuy1.unlocked)
                    {
                        BlueBuy1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton10;
            // CornflowerBlue here matches the colour RefreshActive gives unlocked labels at
            // indices 10–19.
            BlueBuy1.resLabel = new ColouredLabel(l + i * 2 + 34, Height - k, "Binder Bot", Color.CornflowerBlue, Global.fn);
            BlueBuy1.resDesc = new ColouredLabel(l + i * 2 + 36, Height - k + 20, "In a bind?", Color.White, Global.smallFn);
            resList.Add(BlueBuy1);

            //Upgrade - Weld Button
            temp = BlueUp1;
            // Index 11: blue tier 1 upgrade, at (680, Height - 550); l + i * 2 + i is column 3.
            // Unlocks at resPoints[1] ≥ 1.
            ImageButton availableSpaceButton11 = new ImageButton(l + i * 2 + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/weldicon"), false);
            availableSpaceButton11.ClickEvent =
                delegate(Element e)
                {
                    if (BlueUp1.unlocked)
                    {
                        BlueUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton11;
            BlueUp1.resLabel = new ColouredLabel(l + i * 2 + i + 34, Height - k, "Weld Hardpoints", Color.CornflowerBlue, Global.fn);
            BlueUp1.resDesc = new ColouredLabel(l + i * 2 + i + 36, Height - k + 20, "Not budging.", Color.White, Global.smallFn);
            resList.Add(BlueUp1);

            //Buying new bot - Anchor frame
            temp = BlueBuy2;
            // Index 12: blue tier 2 buy, at (460, Height - 650). Unlocks at resPoints[1] ≥ 4.
            ImageButton availableSpaceButton12 = new ImageButton(l + i * 2, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/frameanchoricon"), false);
            availableSpaceButton12.ClickEvent =
                delegate(Element e)
                {
                    if (BlueBuy2.unlocked)
                    {
                        BlueBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton12;
            BlueBuy2.resLabel = new ColouredLabel(l + i * 2 + 34, Height - k - j, "Anchor Frame", Color.CornflowerBlue, Global.fn);
            BlueBuy2.resDesc = new ColouredLabel(l + i * 2 + 36, Height - k + 20 - j, "Land ho!", Color.White, Global.smallFn);
            resList.Add(BlueBuy2);

            //Upgrade - Binder Bot
            temp = BlueUp2;
            // Index 13: blue tier 2 upgrade, at (680, Height - 650). Unlocks at resPoints[1] ≥ 4.
            ImageButton availableSpaceButton13 = new ImageButton(l + i * 2 + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/binderbotsingle"), false);
            availableSpaceButton13.ClickEvent =
                delegate(Element e)
                {
                    if (BlueUp2.unlocked)
                    {
                        BlueUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton13;
            BlueUp2.resLabel = new ColouredLabel(l + i * 2 + i + 34, Height - k - j, "Electro-Bind", Color.CornflowerBlue, Global.fn);
            BlueUp2.resDesc = new ColouredLabel(l + i * 2 + i + 36, Height - k + 20 - j, "Pull damn you, pull!", Color.White, Global.smallFn);
            resList.Add(BlueUp2);

            //Buying new bot - Bouncer Bot
            temp = BlueBuy3;
            // Index 14: blue tier 3 buy, at (460, Height - 750). Unlocks at resPoints[1] ≥ 32.
            ImageButton availableSpaceButton14 = new ImageButton(l + i * 2, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/bouncerbotsingle"), false);
            availableSpaceButton14.ClickEvent =
                delegate(Element e)
                {
                    if (BlueBuy3.unlocked)
                    {
                        BlueBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton14;
            BlueBuy3.resLabel = new ColouredLabel(l + i * 2 + 34, Height - k - j * 2, "Barrier Bot", Color.CornflowerBlue, Global.fn);
            BlueBuy3.resDesc = new ColouredLabel(l + i * 2 + 36, Height - k + 20 - j * 2, "Alert, shields up!", Color.White, Global.smallFn);
            resList.Add(BlueBuy3);

            //Upgrade - Gravity Bot
            temp = BlueUp3;
            // Index 15: blue tier 3 upgrade, at (680, Height - 750). Unlocks at resPoints[1] ≥ 32.
            ImageButton availableSpaceButton15 = new ImageButton(l + i * 2 + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/sunicon"), false);
            availableSpaceButton15.ClickEvent =
                delegate(Element e)
                {
                    if (BlueUp3.unlocked)
                    {
                        BlueUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton15;
            BlueUp3.resLabel = new ColouredLabel(l + i * 2 + i + 34, Height - k - j * 2, "Celestial Binding", Color.CornflowerBlue, Global.fn);
            BlueUp3.resDesc = new ColouredLabel(l + i * 2 + i + 36, Height - k + 20 - j * 2, "Steal that star!", Color.White, Global.smallFn);
            resList.Add(BlueUp3);

            //Buying new bot - Ram Frame
            temp = BlueBuy4;
            // Index 16: blue tier 4 buy, at (460, Height - 850). Unlocks at resPoints[1] ≥ 317.
            ImageButton availableSpaceButton16 = new ImageButton(l + i * 2, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/frameramicon"), false);
            availableSpaceButton16.ClickEvent =
                delegate(Element e)
                {
                    if (BlueBuy4.unlocked)
                    {
                        BlueBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton16;
            BlueBuy4.resLabel = new ColouredLabel(l + i * 2 + 34, Height - k - j * 3, "Force Ram", Color.CornflowerBlue, Global.fn);
            BlueBuy4.resDesc = new ColouredLabel(l + i * 2 + 36, Height - k + 20 - j * 3, "Time for a ram raid.", Color.White, Global.smallFn);
            resList.Add(BlueBuy4);

            //Upgrade - Lock bots
            temp = BlueUp4;
            // Index 17: blue tier 4 upgrade, at (680, Height - 850). Unlocks at resPoints[1] ≥
            // 317.
            ImageButton availableSpaceButton17 = new ImageButton(l + i * 2 + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/bouncerbotsingle"), false);
            availableSpaceButton17.ClickEvent =
                delegate(Element e)
                {
                    if (BlueUp4.unlocked)
                    {
                        BlueUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton17;
            BlueUp4.resLabel = new ColouredLabel(l + i * 2 + i + 34, Height - k - j * 3, "Overcharge", Color.CornflowerBlue, Global.fn);
            BlueUp4.resDesc = new ColouredLabel(l + i * 2 + i + 36, Height - k + 20 - j * 3, "And stay out!", Color.White, Global.smallFn);
            resList.Add(BlueUp4);

            //Buying new bot - Claw Frame
            temp = BlueBuy5;
            // Index 18: blue tier 5 buy, at (460, Height - 950). Unlocks at resPoints[1] ≥ 3163.
            ImageButton availableSpaceButton18 = new ImageButton(l + i * 2, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/frameclawicon"), false);
            availableSpaceButton18.ClickEvent =
                delegate(Element e)
                {
                    if (BlueBuy5.unlocked)
                    {
                        BlueBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton18;
            BlueBuy5.resLabel = new ColouredLabel(l + i * 2 + 34, Height - k - j * 4, "Capture Claw", Color.CornflowerBlue, Global.fn);
            BlueBuy5.resDesc = new ColouredLabel(l + i * 2 + 36, Height - k + 20 - j * 4, "The Claaaaaaw!", Color.White, Global.smallFn);
            resList.Add(BlueBuy5);

            //Upgrade - Binder/BInder vision
            temp = BlueUp5;
            // Index 19: blue tier 5 upgrade, at (680, Height - 950). Unlocks at resPoints[1] ≥
            // 3163.
            ImageButton availableSpaceButton19 = new ImageButton(l + i * 2 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/binderbotsingle"), false);
            availableSpaceButton19.ClickEvent =
                delegate(Element e)
                {
                    if (BlueUp5.unlocked)
                    {
                        BlueUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton19;
            BlueUp5.resLabel = new ColouredLabel(l + i * 2 + i + 34, Height - k - j * 4, "Wall Bindings", Color.CornflowerBlue, Global.fn);
            BlueUp5.resDesc = new ColouredLabel(l + i * 2 + i + 36, Height - k + 20 - j * 4, "Touch the electric fence?", Color.White, Global.smallFn);
            resList.Add(BlueUp5);

            //*******YELLOW*******

            Research YellowBuy1 = new Research();
            Research YellowUp1 = new Research();
            Research YellowBuy2 = new Research();
            Research YellowUp2 = new Research();
            Research YellowBuy3 = new Research();
            Research YellowUp3 = new Research();
            Research YellowBuy4 = new Research();
            Research YellowUp4 = new Research();
            Research YellowBuy5 = new Research();
            Research YellowUp5 = new Research();

            //Buying new bot - Boosterbot
            temp = YellowBuy1;
            // Index 20: yellow tier 1 buy, at (900, Height - 550), column 4 = l + i * 4. Its X
            // anchors the yellow bar. Unlocks at resPoints[2] ≥ 1.
            ImageButton availableSpaceButton20 = new ImageButton(l + i * 4, Height - k, "",
                null, c.Load<Texture2D>("Sprites/boosterbotsingle"), false);
            availableSpaceButton20.ClickEvent =
                delegate(Element e)
                {
                    if (YellowBuy1.unlocked)
                    {
                        YellowBuy1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton20;
            YellowBuy1.resLabel = new ColouredLabel(l + i * 4 + 34, Height - k, "Booster Bot", Color.Yellow, Global.fn);
            YellowBuy1.resDesc = new ColouredLabel(l + i * 4 + 36, Height - k + 20, "Speed! To the max!", Color.White, Global.smallFn);
            resList.Add(YellowBuy1);

            //Upgrade - Fly to realativity
            temp = YellowUp1;
            // Index 21: yellow tier 1 upgrade, at (1120, Height - 550). Unlocks at resPoints[2] ≥
            // 1.
            ImageButton availableSpaceButton21 = new ImageButton(l + i * 4 + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/lateralicon"), false);
            availableSpaceButton21.ClickEvent =
                delegate(Element e)
                {
                    if (YellowUp1.unlocked)
                    {
                        YellowUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton21;
            YellowUp1.resLabel = new ColouredLabel(l + i * 4 + i + 34, Height - k, "Lateral Thrusters", Color.Yellow, Global.fn);
            YellowUp1.resDesc = new ColouredLabel(l + i * 4 + i + 36, Height - k + 20, "Sideways thinking needed.", Color.White, Global.smallFn);
            resList.Add(YellowUp1);

            //Buying new bot - Connect Frame
            temp = YellowBuy2;
            // Index 22: yellow tier 2 buy, at (900, Height - 650). Unlocks at resPoints[2] ≥ 4.
            ImageButton availableSpaceButton22 = new ImageButton(l + i * 4, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/frame2connecticon"), false);
            availableSpaceButton22.ClickEvent =
                delegate(Element e)
                {
                    if (YellowBuy2.unlocked)
                    {
                        YellowBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton22;
            YellowBuy2.resLabel = new ColouredLabel(l + i * 4 + 34, Height - k - j, "Connect Frame", Color.Yellow, Global.fn);
            YellowBuy2.resDesc = new ColouredLabel(l + i * 4 + 36, Height - k + 20 - j, "Scaffolding going up!", Color.White, Global.smallFn);
            resList.Add(YellowBuy2);

            //Upgrade - Boost Afterburn
            temp = YellowUp2;
            // Index 23: yellow tier 2 upgrade, at (1120, Height - 650). Unlocks at resPoints[2] ≥
            // 4.
            ImageButton availableSpaceButton23 = new ImageButton(l + i * 4 + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/boosterbotsingle"), false);
            availableSpaceButton23.ClickEvent =
                delegate(Element e)
                {
                    if (YellowUp2.unlocked)
                    {
                        YellowUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton23;
            YellowUp2.resLabel = new ColouredLabel(l + i * 4 + i + 34, Height - k - j, "Afterburn", Color.Yellow, Global.fn);
            YellowUp2.resDesc = new ColouredLabel(l + i * 4 + i + 36, Height - k + 20 - j, "Burn. BURN! BURRRRRN!", Color.White, Global.smallFn);
            resList.Add(YellowUp2);

            //Buying new bot - Higher Command Frame
            temp = YellowBuy3;
            // Index 24: yellow tier 3 buy, at (900, Height - 750). Unlocks at resPoints[2] ≥ 32.
            ImageButton availableSpaceButton24 = new ImageButton(l + i * 4, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/frame2commandicon"), false);
            availableSpaceButton24.ClickEvent =
                delegate(Element e)
                {
                    if (YellowBuy3.unlocked)
                    {
                        YellowBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton24;
            YellowBuy3.resLabel = new ColouredLabel(l + i * 4 + 34, Height - k - j * 2, "Command Frame", Color.Yellow, Global.fn);
            YellowBuy3.resDesc = new ColouredLabel(l + i * 4 + 36, Height - k + 20 - j * 2, "I'm in charge!", Color.White, Global.smallFn);
            resList.Add(YellowBuy3);

            //Upgrade - Vast Frame Variety
            temp = YellowUp3;
            // Index 25: yellow tier 3 upgrade, at (1120, Height - 750). Unlocks at resPoints[2] ≥
            // 32.
            ImageButton availableSpaceButton25 = new ImageButton(l + i * 4 + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/frame4connecticon"), false);
            availableSpaceButton25.ClickEvent =
                delegate(Element e)
                {
                    if (YellowUp3.unlocked)
                    {
                        YellowUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton25;
            YellowUp3.resLabel = new ColouredLabel(l + i * 4 + i + 34, Height - k - j * 2, "Frame Variants", Color.Yellow, Global.fn);
            YellowUp3.resDesc = new ColouredLabel(l + i * 4 + i + 36, Height - k + 20 - j * 2, "The spice of life.", Color.White, Global.smallFn);
            resList.Add(YellowUp3);

            //Buying new bot - Engine Frame
            temp = YellowBuy4;
            // Index 26: yellow tier 4 buy, at (900, Height - 850). Unlocks at resPoints[2] ≥ 317.
            ImageButton availableSpaceButton26 = new ImageButton(l + i * 4, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/frameengineicon"), false);
            availableSpaceButton26.ClickEvent =
                delegate(Element e)
                {
                    if (YellowBuy4.unlocked)
                    {
                        YellowBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton26;
            YellowBuy4.resLabel = new ColouredLabel(l + i * 4 + 34, Height - k - j * 3, "Planetary Engine", Color.Yellow, Global.fn);
            YellowBuy4.resDesc = new ColouredLabel(l + i * 4 + 36, Height - k + 20 - j * 3, "Heavy movers ready.", Color.White, Global.smallFn);
            resList.Add(YellowBuy4);

            //Upgrade - Trigger Bot
            temp = YellowUp4;
            // Index 27: yellow tier 4 upgrade, at (1120, Height - 850). Unlocks at resPoints[2] ≥
            // 317.
            ImageButton availableSpaceButton27 = new ImageButton(l + i * 4 + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/binderbotsingle"), false);
            availableSpaceButton27.ClickEvent =
                delegate(Element e)
                {
                    if (YellowUp4.unlocked)
                    {
                        YellowUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton27;
            YellowUp4.resLabel = new ColouredLabel(l + i * 4 + i + 34, Height - k - j * 3, "Trigger Bindings", Color.Yellow, Global.fn);
            YellowUp4.resDesc = new ColouredLabel(l + i * 4 + i + 36, Height - k + 20 - j * 3, "Now? Now? Now!", Color.White, Global.smallFn);
            resList.Add(YellowUp4);

            //Buying new bot - Planet generation
            temp = YellowBuy5;
            // Index 28: yellow tier 5 buy, at (900, Height - 950). It loads a texture from the
            // planets folder, not Sprites. Unlocks at resPoints[2] ≥ 3163.
            ImageButton availableSpaceButton28 = new ImageButton(l + i * 4, Height - k - j * 4, "",
                null, c.Load<Texture2D>("planets/planet13small"), false);
            availableSpaceButton28.ClickEvent =
                delegate(Element e)
                {
                    if (YellowBuy5.unlocked)
                    {
                        YellowBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton28;
            YellowBuy5.resLabel = new ColouredLabel(l + i * 4 + 34, Height - k - j * 4, "Planet Generator", Color.Yellow, Global.fn);
            YellowBuy5.resDesc = new ColouredLabel(l + i * 4 + 36, Height - k + 20 - j * 4, "Genesis of a world!", Color.White, Global.smallFn);
            resList.Add(YellowBuy5);

            //Upgrade - Ore to Ore
            temp = YellowUp5;
            // Index 29: yellow tier 5 upgrade, at (1120, Height - 950). Unlock sets its flag at
            // resPoints[2] ≥ 3163.
            ImageButton availableSpaceButton29 = new ImageButton(l + i * 4 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/massenergyicon"), false);
            availableSpaceButton29.ClickEvent =
                delegate(Element e)
                {
                    if (YellowBuy5.unlocked)
                    {
                        YellowUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton29;
            YellowUp5.resLabel = new ColouredLabel(l + i * 4 + i + 34, Height - k - j * 4, "E-M Converter", Color.Yellow, Global.fn);
            YellowUp5.resDesc = new ColouredLabel(l + i * 4 + i + 36, Height - k + 20 - j * 4, "Einstein was right!", Color.White, Global.smallFn);
            resList.Add(YellowUp5);

            //*******RED*******

            Research RedBuy1 = new Research();
            Research RedUp1 = new Research();
            Research RedBuy2 = new Research();
            Research RedUp2 = new Research();
            Research RedBuy3 = new Research();
            Research RedUp3 = new Research();
            Research RedBuy4 = new Research();
            Research RedUp4 = new Research();
            Research RedBuy5 = new Research();
            Research RedUp5 = new Research();

            //Buying new bot - Breakerbot
            temp = RedBuy1;
            // Index 30: red tier 1 buy, at (1340, Height - 550), column 6. Its X anchors the red
            // bar. Unlocks at resPoints[3] ≥ 1.
            ImageButton availableSpaceButton30 = new ImageButton(l + i * 6, Height - k, "",
                null, c.Load<Texture2D>("Sprites/breakerbotsingle"), false);
            availableSpaceButton30.ClickEvent =
                delegate(Element e)
                {
                    if (RedBuy1.unlocked)
                    {
                        RedBuy1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton30;
            RedBuy1.resLabel = new ColouredLabel(l + i * 6 + 34, Height - k, "Breaker Bot", Color.Red, Global.fn);
            RedBuy1.resDesc = new ColouredLabel(l + i * 6 + 36, Height - k + 20, "Drill baby, drill!", Color.White, Global.smallFn);
            resList.Add(RedBuy1);

            //Upgrade - Faster Drills
            temp = RedUp1;
            // Index 31: red tier 1 upgrade, at (1560, Height - 550). Unlocks at resPoints[3] ≥ 1.
            ImageButton availableSpaceButton31 = new ImageButton(l + i * 6 + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/breakerbotsingle"), false);
            availableSpaceButton31.ClickEvent =
                delegate(Element e)
                {
                    if (RedUp1.unlocked)
                    {
                        RedUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton31;
            RedUp1.resLabel = new ColouredLabel(l + i * 6 + i + 34, Height - k, "Enhanced Drills", Color.Red, Global.fn);
            RedUp1.resDesc = new ColouredLabel(l + i * 6 + i + 36, Height - k + 20, "More drilley now?", Color.White, Global.smallFn);
            resList.Add(RedUp1);

            //Buying new bot - Hopper Frame
            temp = RedBuy2;
            // Index 32: red tier 2 buy, at (1340, Height - 650). Unlocks at resPoints[3] ≥ 4.
            ImageButton availableSpaceButton32 = new ImageButton(l + i * 6, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/framehoppericon"), false);
            availableSpaceButton32.ClickEvent =
                delegate(Element e)
                {
                    if (RedBuy2.unlocked)
                    {
                        RedBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton32;
            RedBuy2.resLabel = new ColouredLabel(l + i * 6 + 34, Height - k - j, "Hopper Frame", Color.Red, Global.fn);
            RedBuy2.resDesc = new ColouredLabel(l + i * 6 + 36, Height - k + 20 - j, "Hold, don't bounce!", Color.White, Global.smallFn);
            resList.Add(RedBuy2);

            //Upgrade - Rocket technology
            temp = RedUp2;
            // Index 33: red tier 2 upgrade, at (1560, Height - 650). Unlocks at resPoints[3] ≥ 4.
            ImageButton availableSpaceButton33 = new ImageButton(l + i * 6 + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/rocketstorm"), false);
            availableSpaceButton33.ClickEvent =
                delegate(Element e)
                {
                    if (RedUp2.unlocked)
                    {
                        RedUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton33;
            RedUp2.resLabel = new ColouredLabel(l + i * 6 + i + 34, Height - k - j, "Builder Rocket Storm", Color.Red, Global.fn);
            RedUp2.resDesc = new ColouredLabel(l + i * 6 + i + 36, Height - k + 20 - j, "Weather looks boomey out.", Color.White, Global.smallFn);
            resList.Add(RedUp2);

            //Buying new bot - Freighter Frame
            temp = RedBuy3;
            // Index 34: red tier 3 buy, at (1340, Height - 750). Unlocks at resPoints[3] ≥ 32.
            ImageButton availableSpaceButton34 = new ImageButton(l + i * 6, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/framefreightericon"), false);
            availableSpaceButton34.ClickEvent =
                delegate(Element e)
                {
                    if (RedBuy3.unlocked)
                    {
                        RedBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton34;
            RedBuy3.resLabel = new ColouredLabel(l + i * 6 + 34, Height - k - j * 2, "Freighter Frame", Color.Red, Global.fn);
            RedBuy3.resDesc = new ColouredLabel(l + i * 6 + 36, Height - k + 20 - j * 2, "Just haulin'", Color.White, Global.smallFn);
            resList.Add(RedBuy3);

            //Upgrade - Restock missiles
            temp = RedUp3;
            // Index 35: red tier 3 upgrade, at (1560, Height - 750). Unlocks at resPoints[3] ≥ 32.
            ImageButton availableSpaceButton35 = new ImageButton(l + i * 6 + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/bomberbot"), false);
            availableSpaceButton35.ClickEvent =
                delegate(Element e)
                {
                    if (RedUp3.unlocked)
                    {
                        RedUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton35;
            RedUp3.resLabel = new ColouredLabel(l + i * 6 + i + 34, Height - k - j * 2, "Boomer Replenish", Color.Red, Global.fn);
            RedUp3.resDesc = new ColouredLabel(l + i * 6 + i + 36, Height - k + 20 - j * 2, "Replicate. Replicate.", Color.White, Global.smallFn);
            resList.Add(RedUp3);

            //Buying new bot - Nuke Frame
            temp = RedBuy4;
            // Index 36: red tier 4 buy, at (1340, Height - 850). Unlocks at resPoints[3] ≥ 317.
            ImageButton availableSpaceButton36 = new ImageButton(l + i * 6, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/framenukeicon"), false);
            availableSpaceButton36.ClickEvent =
                delegate(Element e)
                {
                    if (RedBuy4.unlocked)
                    {
                        RedBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton36;
            RedBuy4.resLabel = new ColouredLabel(l + i * 6 + 34, Height - k - j * 3, "Nuke Frame", Color.Red, Global.fn);
            RedBuy4.resDesc = new ColouredLabel(l + i * 6 + 36, Height - k + 20 - j * 3, "By the power of the atom!", Color.White, Global.smallFn);
            resList.Add(RedBuy4);

            //Upgrade - Institute Mine AI
            temp = RedUp4;
            // Index 37: red tier 4 upgrade, at (1560, Height - 850). Unlocks at resPoints[3] ≥
            // 317.
            ImageButton availableSpaceButton37 = new ImageButton(l + i * 6 + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/breakerbotsingle"), false);
            availableSpaceButton37.ClickEvent =
                delegate(Element e)
                {
                    if (RedUp4.unlocked)
                    {
                        RedUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton37;
            RedUp4.resLabel = new ColouredLabel(l + i * 6 + i + 34, Height - k - j * 3, "Auto-Mining", Color.Red, Global.fn);
            RedUp4.resDesc = new ColouredLabel(l + i * 6 + i + 36, Height - k + 20 - j * 3, "Beep, boop.", Color.White, Global.smallFn);
            resList.Add(RedUp4);

            //Buying new bot - Mining frame
            temp = RedBuy5;
            // Index 38: red tier 5 buy, at (1340, Height - 950). Unlocks at resPoints[3] ≥ 3163.
            ImageButton availableSpaceButton38 = new ImageButton(l + i * 6, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/frameminingicon"), false);
            availableSpaceButton38.ClickEvent =
                delegate(Element e)
                {
                    if (RedBuy5.unlocked)
                    {
                        RedBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton38;
            RedBuy5.resLabel = new ColouredLabel(l + i * 6 + 34, Height - k - j * 4, "Mining Frame", Color.Red, Global.fn);
            RedBuy5.resDesc = new ColouredLabel(l + i * 6 + 36, Height - k + 20 - j * 4, "Big mine!", Color.White, Global.smallFn);
            resList.Add(RedBuy5);

            //Upgrade - Reduce Explosive Radius
            temp = RedUp5;
            // Index 39: red tier 5 upgrade, at (1560, Height - 950). Unlocks at resPoints[3] ≥
            // 3163.
            ImageButton availableSpaceButton39 = new ImageButton(l + i * 6 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/redcircicon"), false);
            availableSpaceButton39.ClickEvent =
                delegate(Element e)
                {
                    if (RedUp5.unlocked)
                    {
                        RedUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton39;
            RedUp5.resLabel = new ColouredLabel(l + i * 6 + i + 34, Height - k - j * 4, "No Friendly Fire", Color.Red, Global.fn);
            RedUp5.resDesc = new ColouredLabel(l + i * 6 + i + 36, Height - k + 20 - j * 4, "It's too unfriendly!", Color.White, Global.smallFn);
            resList.Add(RedUp5);

            //*******CYAN*******

            Research CyanBuy1 = new Research();
            Research CyanUp1 = new Research();
            Research CyanBuy2 = new Research();
            Research CyanUp2 = new Research();
            Research CyanBuy3 = new Research();
            Research CyanUp3 = new Research();
            Research CyanBuy4 = new Research();
            Research CyanUp4 = new Research();
            Research CyanBuy5 = new Research();
            Research CyanUp5 = new Research();

            //Buying new bot - Bufferbot
            temp = CyanBuy1;
            // Index 40: cyan tier 1 buy, at (1780, Height - 550), column 8. Its X anchors the cyan
            // bar. Unlocks at resPoints[4] ≥ 1.
            ImageButton availableSpaceButton40 = new ImageButton(l + i * 8, Height - k, "",
                null, c.Load<Texture2D>("Sprites/bufferbotsingle"), false);
            availableSpaceButton40.ClickEvent =
                delegate(Element e)
                {
                    if (CyanBuy1.unlocked)
                    {
                        CyanBuy1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton40;
            CyanBuy1.resLabel = new ColouredLabel(l + i * 8 + 34, Height - k, "Buffer Bot", Color.Cyan, Global.fn);
            CyanBuy1.resDesc = new ColouredLabel(l + i * 8 + 36, Height - k + 20, "Heal me up!", Color.White, Global.smallFn);
            resList.Add(CyanBuy1);

            //Upgrade - Buildbot Sphere
            temp = CyanUp1;
            // Index 41: cyan tier 1 upgrade, at (2000, Height - 550). Unlocks at resPoints[4] ≥ 1.
            ImageButton availableSpaceButton41 = new ImageButton(l + i * 8 + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/buildbotsingle"), false);
            availableSpaceButton41.ClickEvent =
                delegate(Element e)
                {
                    if (CyanUp1.unlocked)
                    {
                        CyanUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton41;
            CyanUp1.resLabel = new ColouredLabel(l + i * 8 + i + 34, Height - k, "Double Build Sphere", Color.Cyan, Global.fn);
            CyanUp1.resDesc = new ColouredLabel(l + i * 8 + i + 36, Height - k + 20, "Build? Far out!", Color.White, Global.smallFn);
            resList.Add(CyanUp1);

            //Buying new bot - Recycler
            temp = CyanBuy2;
            // Index 42: cyan tier 2 buy, at (1780, Height - 650). Unlocks at resPoints[4] ≥ 4.
            ImageButton availableSpaceButton42 = new ImageButton(l + i * 8, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/framerecyclericon"), false);
            availableSpaceButton42.ClickEvent =
                delegate(Element e)
                {
                    if (CyanBuy2.unlocked)
                    {
                        CyanBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton42;
            CyanBuy2.resLabel = new ColouredLabel(l + i * 8 + 34, Height - k - j, "Recycler Frame", Color.Cyan, Global.fn);
            CyanBuy2.resDesc = new ColouredLabel(l + i * 8 + 36, Height - k + 20 - j, "Go green!", Color.White, Global.smallFn);
            resList.Add(CyanBuy2);

            //Upgrade - Buff
            temp = CyanUp2;
            // Index 43: cyan tier 2 upgrade, at (2000, Height - 650). Unlocks at resPoints[4] ≥ 4.
            ImageButton availableSpaceButton43 = new ImageButton(l + i * 8 + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/bufferbotsingle"), false);
            availableSpaceButton43.ClickEvent =
                delegate(Element e)
                {
                    if (CyanUp2.unlocked)
                    {
                        CyanUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton43;
            CyanUp2.resLabel = new ColouredLabel(l + i * 8 + i + 34, Height - k - j, "Ability Buffer", Color.Cyan, Global.fn);
            CyanUp2.resDesc = new ColouredLabel(l + i * 8 + i + 36, Height - k + 20 - j, "Better. Faster. Stronger.", Color.White, Global.smallFn);
            resList.Add(CyanUp2);

            //Buying new bot - Zone frame
            temp = CyanBuy3;
            // Index 44: cyan tier 3 buy, at (1780, Height - 750). Unlocks at resPoints[4] ≥ 32.
            ImageButton availableSpaceButton44 = new ImageButton(l + i * 8, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/frameconzoneicon"), false);
            availableSpaceButton44.ClickEvent =
                delegate(Element e)
                {
                    if (CyanBuy3.unlocked)
                    {
                        CyanBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton44;
            CyanBuy3.resLabel = new ColouredLabel(l + i * 8 + 34, Height - k - j * 2, "Build Zone", Color.Cyan, Global.fn);
            CyanBuy3.resDesc = new ColouredLabel(l + i * 8 + 36, Height - k + 20 - j * 2, "Hard hat area.", Color.White, Global.smallFn);
            resList.Add(CyanBuy3);

            //Upgrade - Heal field
            temp = CyanUp3;
            // Index 45: cyan tier 3 upgrade, at (2000, Height - 750). Unlocks at resPoints[4] ≥
            // 32.
            ImageButton availableSpaceButton45 = new ImageButton(l + i * 8 + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/buildbotsingle"), false);
            availableSpaceButton45.ClickEvent =
                delegate(Element e)
                {
                    if (CyanUp3.unlocked)
                    {
                        CyanUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton45;
            CyanUp3.resLabel = new ColouredLabel(l + i * 8 + i + 34, Height - k - j * 2, "Builder Heal Field", Color.Cyan, Global.fn);
            CyanUp3.resDesc = new ColouredLabel(l + i * 8 + i + 36, Height - k + 20 - j * 2, "Repairing.", Color.White, Global.smallFn);
            resList.Add(CyanUp3);

            //Buying new bot - OverLoader Frame
            temp = CyanBuy4;
            // Index 46: cyan tier 4 buy, at (1780, Height - 850). Unlocks at resPoints[4] ≥ 317.
            ImageButton availableSpaceButton46 = new ImageButton(l + i * 8, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/overloadericon"), false);
            availableSpaceButton46.ClickEvent =
                delegate(Element e)
                {
                    if (CyanBuy4.unlocked)
                    {
                        CyanBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton46;
            CyanBuy4.resLabel = new ColouredLabel(l + i * 8 + 34, Height - k - j * 3, "Overloader Frame", Color.Cyan, Global.fn);
            CyanBuy4.resDesc = new ColouredLabel(l + i * 8 + 36, Height - k + 20 - j * 3, "Increase the voltage!", Color.White, Global.smallFn);
            resList.Add(CyanBuy4);

            //Upgrade - Breakers Lose mines
            temp = CyanUp4;
            // Index 47: cyan tier 4 upgrade, at (2000, Height - 850). Unlocks at resPoints[4] ≥
            // 317.
            ImageButton availableSpaceButton47 = new ImageButton(l + i * 8 + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/breakerbotsingle"), false);
            availableSpaceButton47.ClickEvent =
                delegate(Element e)
                {
                    if (CyanUp4.unlocked)
                    {
                        CyanUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton47;
            CyanUp4.resLabel = new ColouredLabel(l + i * 8 + i + 34, Height - k - j * 3, "Free Bots", Color.Cyan, Global.fn);
            CyanUp4.resDesc = new ColouredLabel(l + i * 8 + i + 36, Height - k + 20 - j * 3, "Freedom!", Color.White, Global.smallFn);
            resList.Add(CyanUp4);

            //Buying new bot - Carrier Frame
            temp = CyanBuy5;
            // Index 48: cyan tier 5 buy, at (1780, Height - 950). Unlocks at resPoints[4] ≥ 3163.
            ImageButton availableSpaceButton48 = new ImageButton(l + i * 8, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/framecarriericon"), false);
            availableSpaceButton48.ClickEvent =
                delegate(Element e)
                {
                    if (CyanBuy5.unlocked)
                    {
                        CyanBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton48;
            CyanBuy5.resLabel = new ColouredLabel(l + i * 8 + 34, Height - k - j * 4, "Carrier Frame", Color.Cyan, Global.fn);
            CyanBuy5.resDesc = new ColouredLabel(l + i * 8 + 36, Height - k + 20 - j * 4, "Launch all fighters!", Color.White, Global.smallFn);
            resList.Add(CyanBuy5);

            //Upgrade - Faster Frame Connections
            temp = CyanUp5;
            // Index 49: cyan tier 5 upgrade, at (2000, Height - 950). Unlocks at resPoints[4] ≥
            // 3163.
            ImageButton availableSpaceButton49 = new ImageButton(l + i * 8 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/frame2connecticon"), false);
            availableSpaceButton49.ClickEvent =
                delegate(Element e)
                {
                    if (CyanUp5.unlocked)
                    {
                        CyanUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton49;
            CyanUp5.resLabel = new ColouredLabel(l + i * 8 + i + 34, Height - k - j * 4, "Instant Frames", Color.Cyan, Global.fn);
            CyanUp5.resDesc = new ColouredLabel(l + i * 8 + i + 36, Height - k + 20 - j * 4, "Building in a flash!", Color.White, Global.smallFn);
            resList.Add(CyanUp5);

            //*******PINK*******

            Research PinkBuy1 = new Research();
            Research PinkUp1 = new Research();
            Research PinkBuy2 = new Research();
            Research PinkUp2 = new Research();
            Research PinkBuy3 = new Research();
            Research PinkUp3 = new Research();
            Research PinkBuy4 = new Research();
            Research PinkUp4 = new Research();
            Research PinkBuy5 = new Research();
            Research PinkUp5 = new Research();

            //Buying new bot - Brainerbot
            temp = PinkBuy1;
            // Index 50: pink tier 1 buy, at (2220, Height - 550), column 10. Its X anchors the
            // pink bar. Unlocks at resPoints[5] ≥ 1.
            ImageButton availableSpaceButton50 = new ImageButton(l + i * 10, Height - k, "",
                null, c.Load<Texture2D>("Sprites/brainerbotsingle"), false);
            availableSpaceButton50.ClickEvent =
                delegate(Element e)
                {
                    if (PinkBuy1.unlocked)
                    {
                        PinkBuy1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton50;
            // Color.Pink is used only until the first refresh: RefreshActive paints unlocked
            // labels at indices 50–59 DeepPink and locked ones grey.
            PinkBuy1.resLabel = new ColouredLabel(l + i * 10 + 34, Height - k, "Brainer Bot", Color.Pink, Global.fn);
            PinkBuy1.resDesc = new ColouredLabel(l + i * 10 + 36, Height - k + 20, "Deep thought.", Color.White, Global.smallFn);
            resList.Add(PinkBuy1);

            //Upgrade - Formation button
            temp = PinkUp1;
            // Index 51: pink tier 1 upgrade, at (2440, Height - 550). Unlocks at resPoints[5] ≥ 1.
            ImageButton availableSpaceButton51 = new ImageButton(l + i * 10 + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/frame2commandicon"), false);
            availableSpaceButton51.ClickEvent =
                delegate(Element e)
                {
                    if (PinkUp1.unlocked)
                    {
                        PinkUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton51;
            PinkUp1.resLabel = new ColouredLabel(l + i * 10 + i + 34, Height - k, "Command Mode", Color.Pink, Global.fn);
            PinkUp1.resDesc = new ColouredLabel(l + i * 10 + i + 36, Height - k + 20, "Orders?", Color.White, Global.smallFn);
            resList.Add(PinkUp1);

            //Buying new bot - probes
            temp = PinkBuy2;
            // Index 52: pink tier 2 buy, at (2220, Height - 650). Unlocks at resPoints[5] ≥ 4.
            ImageButton availableSpaceButton52 = new ImageButton(l + i * 10, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/probeicon"), false);
            availableSpaceButton52.ClickEvent =
                delegate(Element e)
                {
                    if (PinkBuy2.unlocked)
                    {
                        PinkBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton52;
            PinkBuy2.resLabel = new ColouredLabel(l + i * 10 + 34, Height - k - j, "Probes", Color.Pink, Global.fn);
            PinkBuy2.resDesc = new ColouredLabel(l + i * 10 + 36, Height - k + 20 - j, "Where's that going?!", Color.White, Global.smallFn);
            resList.Add(PinkBuy2);

            //Upgrade - FollowField
            temp = PinkUp2;
            // Index 53: pink tier 2 upgrade, at (2440, Height - 650). Unlocks at resPoints[5] ≥ 4.
            ImageButton availableSpaceButton53 = new ImageButton(l + i * 10 + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/brainerbotsingle"), false);
            availableSpaceButton53.ClickEvent =
                delegate(Element e)
                {
                    if (PinkUp2.unlocked)
                    {
                        PinkUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton53;
            PinkUp2.resLabel = new ColouredLabel(l + i * 10 + i + 34, Height - k - j, "Follow Field", Color.Pink, Global.fn);
            PinkUp2.resDesc = new ColouredLabel(l + i * 10 + i + 36, Height - k + 20 - j, "This way!", Color.White, Global.smallFn);
            resList.Add(PinkUp2);

            //Buying new bot - Detector Frame
            temp = PinkBuy3;
            // Index 54: pink tier 3 buy, at (2220, Height - 750). Unlocks at resPoints[5] ≥ 32.
            ImageButton availableSpaceButton54 = new ImageButton(l + i * 10, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/framedetectoricon"), false);
            availableSpaceButton54.ClickEvent =
                delegate(Element e)
                {
                    if (PinkBuy3.unlocked)
                    {
                        PinkBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton54;
            PinkBuy3.resLabel = new ColouredLabel(l + i * 10 + 34, Height - k - j * 2, "Detector Frame", Color.Pink, Global.fn);
            PinkBuy3.resDesc = new ColouredLabel(l + i * 10 + 36, Height - k + 20 - j * 2, "I see them!", Color.White, Global.smallFn);
            resList.Add(PinkBuy3);

            //Upgrade - Bot Heathren!
            temp = PinkUp3;
            // Index 55: pink tier 3 upgrade, at (2440, Height - 750). Unlocks at resPoints[5] ≥
            // 32.
            ImageButton availableSpaceButton55 = new ImageButton(l + i * 10 + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/zoomicon"), false);
            availableSpaceButton55.ClickEvent =
                delegate(Element e)
                {
                    if (PinkUp3.unlocked)
                    {
                        PinkUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton55;
            PinkUp3.resLabel = new ColouredLabel(l + i * 10 + i + 34, Height - k - j * 2, "Zoom Out", Color.Pink, Global.fn);
            PinkUp3.resDesc = new ColouredLabel(l + i * 10 + i + 36, Height - k + 20 - j * 2, "See the big picture.", Color.White, Global.smallFn);
            resList.Add(PinkUp3);

            //Buying new bot - ai zone
            temp = PinkBuy4;
            // Index 56: pink tier 4 buy, at (2220, Height - 850). Unlocks at resPoints[5] ≥ 317.
            ImageButton availableSpaceButton56 = new ImageButton(l + i * 10, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/frameaizoneicon"), false);
            availableSpaceButton56.ClickEvent =
                delegate(Element e)
                {
                    if (PinkBuy4.unlocked)
                    {
                        PinkBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton56;
            PinkBuy4.resLabel = new ColouredLabel(l + i * 10 + 34, Height - k - j * 3, "AI Zone", Color.Pink, Global.fn);
            PinkBuy4.resDesc = new ColouredLabel(l + i * 10 + 36, Height - k + 20 - j * 3, "Leave it to us.", Color.White, Global.smallFn);
            resList.Add(PinkBuy4);

            //Upgrade - Drag Select
            temp = PinkUp4;
            // Index 57: pink tier 4 upgrade, at (2440, Height - 850). Unlocks at resPoints[5] ≥
            // 317.
            ImageButton availableSpaceButton57 = new ImageButton(l + i * 10 + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/breakerbotsingle"), false);
            availableSpaceButton57.ClickEvent =
                delegate(Element e)
                {
                    if (PinkUp4.unlocked)
                    {
                        PinkUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton57;
            PinkUp4.resLabel = new ColouredLabel(l + i * 10 + i + 34, Height - k - j * 3, "Drag Select", Color.Pink, Global.fn);
            PinkUp4.resDesc = new ColouredLabel(l + i * 10 + i + 36, Height - k + 20 - j * 3, "Such a drag.", Color.White, Global.smallFn);
            resList.Add(PinkUp4);

            //Buying new bot - DataBrain Frame
            temp = PinkBuy5;
            // Index 58: pink tier 5 buy, at (2220, Height - 950). Unlocks at resPoints[5] ≥ 3163.
            ImageButton availableSpaceButton58 = new ImageButton(l + i * 10, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/framedatabrainicon"), false);
            availableSpaceButton58.ClickEvent =
                delegate(Element e)
                {
                    if (PinkBuy5.unlocked)
                    {
                        PinkBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton58;
            PinkBuy5.resLabel = new ColouredLabel(l + i * 10 + 34, Height - k - j * 4, "DataBrain", Color.Pink, Global.fn);
            PinkBuy5.resDesc = new ColouredLabel(l + i * 10 + 36, Height - k + 20 - j * 4, "Deeper thought.", Color.White, Global.smallFn);
            resList.Add(PinkBuy5);

            //Upgrade - Bot Script
            temp = PinkUp5;
            // Index 59: pink tier 5 upgrade, at (2440, Height - 950). Unlocks at resPoints[5] ≥
            // 3163.
            ImageButton availableSpaceButton59 = new ImageButton(l + i * 10 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/scripticon"), false);
            availableSpaceButton59.ClickEvent =
                delegate(Element e)
                {
                    if (PinkUp5.unlocked)
                    {
                        PinkUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton59;
            PinkUp5.resLabel = new ColouredLabel(l + i * 10 + i + 34, Height - k - j * 4, "Script Mode", Color.Pink, Global.fn);
            PinkUp5.resDesc = new ColouredLabel(l + i * 10 + i + 36, Height - k + 20 - j * 4, "Stick to the script!", Color.White, Global.smallFn);
            resList.Add(PinkUp5);

            //*******ORANGE*******

            Research OrangeBuy1 = new Research();
            Research OrangeUp1 = new Research();
            Research OrangeBuy2 = new Research();
            Research OrangeUp2 = new Research();
            Research OrangeBuy3 = new Research();
            Research OrangeUp3 = new Research();
            Research OrangeBuy4 = new Research();
            Research OrangeUp4 = new Research();
            Research OrangeBuy5 = new Research();
            Research OrangeUp5 = new Research();

            //Buying new bot - Blower Bot
            temp = OrangeBuy1;
            // Index 60: orange tier 1 buy, at (2660, Height - 550), column 12. Its X anchors the
            // orange bar. Unlocks at resPoints[6] ≥ 1.
            ImageButton availableSpaceButton60 = new ImageButton(l + i * 12, Height - k, "",
                null, c.Load<Texture2D>("Sprites/blowerbotsingle"), false);
            availableSpaceButton60.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeBuy1.unlocked)
                    {
                        OrangeBuy1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton60;
            OrangeBuy1.resLabel = new ColouredLabel(l + i * 12 + 34, Height - k, "Blower Bot", Color.Orange, Global.fn);
            OrangeBuy1.resDesc = new ColouredLabel(l + i * 12 + 36, Height - k + 20, "That's a blow.", Color.White, Global.smallFn);
            resList.Add(OrangeBuy1);

            //Upgrade - Push Pulse
            temp = OrangeUp1;
            // Index 61: orange tier 1 upgrade, at (2880, Height - 550). Unlocks at resPoints[6] ≥
            // 1.
            ImageButton availableSpaceButton61 = new ImageButton(l + i * 12 + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/pushicon"), false);
            availableSpaceButton61.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeUp1.unlocked)
                    {
                        OrangeUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton61;
            OrangeUp1.resLabel = new ColouredLabel(l + i * 12 + i + 34, Height - k, "Push Pulse", Color.Orange, Global.fn);
            OrangeUp1.resDesc = new ColouredLabel(l + i * 12 + i + 36, Height - k + 20, "Get Lost!", Color.White, Global.smallFn);
            resList.Add(OrangeUp1);

            //Buying new bot - Mass reducer
            temp = OrangeBuy2;
            // Index 62: orange tier 2 buy, at (2660, Height - 650). Unlocks at resPoints[6] ≥ 4.
            ImageButton availableSpaceButton62 = new ImageButton(l + i * 12, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/framespeedicon"), false);
            availableSpaceButton62.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeBuy2.unlocked)
                    {
                        OrangeBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton62;
            OrangeBuy2.resLabel = new ColouredLabel(l + i * 12 + 34, Height - k - j, "Mass Reducer", Color.Orange, Global.fn);
            OrangeBuy2.resDesc = new ColouredLabel(l + i * 12 + 36, Height - k + 20 - j, "Lighten up!", Color.White, Global.smallFn);
            resList.Add(OrangeBuy2);

            //Upgrade - Blower barrel
            temp = OrangeUp2;
            // Index 63: orange tier 2 upgrade, at (2880, Height - 650). Unlocks at resPoints[6] ≥
            // 4.
            ImageButton availableSpaceButton63 = new ImageButton(l + i * 12 + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/blowerbotsingle"), false);
            availableSpaceButton63.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeUp2.unlocked)
                    {
                        OrangeUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton63;
            OrangeUp2.resLabel = new ColouredLabel(l + i * 12 + i + 34, Height - k - j, "Blow Cannon", Color.Orange, Global.fn);
            OrangeUp2.resDesc = new ColouredLabel(l + i * 12 + i + 36, Height - k + 20 - j, "Blast away!", Color.White, Global.smallFn);
            resList.Add(OrangeUp2);

            //Buying new bot - Anti-Spawn zone
            temp = OrangeBuy3;
            // Index 64: orange tier 3 buy, at (2660, Height - 750). Unlocks at resPoints[6] ≥ 32.
            ImageButton availableSpaceButton64 = new ImageButton(l + i * 12, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/frameantispawnicon"), false);
            availableSpaceButton64.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeBuy3.unlocked)
                    {
                        OrangeBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton64;
            OrangeBuy3.resLabel = new ColouredLabel(l + i * 12 + 34, Height - k - j * 2, "No-Spawn Zone", Color.Orange, Global.fn);
            OrangeBuy3.resDesc = new ColouredLabel(l + i * 12 + 36, Height - k + 20 - j * 2, "Not on my lawn!", Color.White, Global.smallFn);
            resList.Add(OrangeBuy3);

            //Upgrade - Gravity launch
            temp = OrangeUp3;
            // Index 65: orange tier 3 upgrade, at (2880, Height - 750). Unlocks at resPoints[6] ≥
            // 32.
            ImageButton availableSpaceButton65 = new ImageButton(l + i * 12 + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/blowerbotsingle"), false);
            availableSpaceButton65.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeUp3.unlocked)
                    {
                        OrangeUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton65;
            OrangeUp3.resLabel = new ColouredLabel(l + i * 12 + i + 34, Height - k - j * 2, "Celestial Synergy", Color.Orange, Global.fn);
            OrangeUp3.resDesc = new ColouredLabel(l + i * 12 + i + 36, Height - k + 20 - j * 2, "Star power", Color.White, Global.smallFn);
            resList.Add(OrangeUp3);

            //Buying new bot - Catapult
            temp = OrangeBuy4;
            // Index 66: orange tier 4 buy, at (2660, Height - 850). Unlocks at resPoints[6] ≥ 317.
            ImageButton availableSpaceButton66 = new ImageButton(l + i * 12, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/framecatapulticon"), false);
            availableSpaceButton66.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeBuy4.unlocked)
                    {
                        OrangeBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton66;
            OrangeBuy4.resLabel = new ColouredLabel(l + i * 12 + 34, Height - k - j * 3, "Catapult", Color.Orange, Global.fn);
            OrangeBuy4.resDesc = new ColouredLabel(l + i * 12 + 36, Height - k + 20 - j * 3, "In position!", Color.White, Global.smallFn);
            resList.Add(OrangeBuy4);

            //Upgrade - Launcher power
            temp = OrangeUp4;
            // Index 67: orange tier 4 upgrade, at (2880, Height - 850). Unlocks at resPoints[6] ≥
            // 317.
            ImageButton availableSpaceButton67 = new ImageButton(l + i * 12 + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/framelaunchericon"), false);
            availableSpaceButton67.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeUp4.unlocked)
                    {
                        OrangeUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton67;
            OrangeUp4.resLabel = new ColouredLabel(l + i * 12 + i + 34, Height - k - j * 3, "Power Launcher", Color.Orange, Global.fn);
            OrangeUp4.resDesc = new ColouredLabel(l + i * 12 + i + 36, Height - k + 20 - j * 3, "On my mark!", Color.White, Global.smallFn);
            resList.Add(OrangeUp4);

            //Buying new bot - Explosive Wall
            temp = OrangeBuy5;
            // Index 68: orange tier 5 buy, at (2660, Height - 950). Unlocks at resPoints[6] ≥
            // 3163.
            ImageButton availableSpaceButton68 = new ImageButton(l + i * 12, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/wallicon"), false);
            availableSpaceButton68.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeBuy5.unlocked)
                    {
                        OrangeBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton68;
            OrangeBuy5.resLabel = new ColouredLabel(l + i * 12 + 34, Height - k - j * 4, "Explosive Wall", Color.Orange, Global.fn);
            OrangeBuy5.resDesc = new ColouredLabel(l + i * 12 + 36, Height - k + 20 - j * 4, "A firewall.", Color.White, Global.smallFn);
            resList.Add(OrangeBuy5);

            //Upgrade - Nebula Exploder
            temp = OrangeUp5;
            // Index 69: orange tier 5 upgrade, at (2880, Height - 950). Unlocks at resPoints[6] ≥
            // 3163.
            ImageButton availableSpaceButton69 = new ImageButton(l + i * 12 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/nebulaicon"), false);
            availableSpaceButton69.ClickEvent =
                delegate(Element e)
                {
                    if (OrangeUp5.unlocked)
                    {
                        OrangeUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton69;
            OrangeUp5.resLabel = new ColouredLabel(l + i * 12 + i + 34, Height - k - j * 4, "Nebula Exploder", Color.Orange, Global.fn);
            OrangeUp5.resDesc = new ColouredLabel(l + i * 12 + i + 36, Height - k + 20 - j * 4, "Ooh, pretty colours.", Color.White, Global.smallFn);
            resList.Add(OrangeUp5);

            //*******PURPLE*******

            Research PurpleBuy1 = new Research();
            Research PurpleUp1 = new Research();
            Research PurpleBuy2 = new Research();
            Research PurpleUp2 = new Research();
            Research PurpleBuy3 = new Research();
            Research PurpleUp3 = new Research();
            Research PurpleBuy4 = new Research();
            Research PurpleUp4 = new Research();
            Research PurpleBuy5 = new Research();
            Research PurpleUp5 = new Research();

            //Buying new bot - Bonder Bot
            temp = PurpleBuy1;
            // Index 70: purple tier 1 buy, at (3100, Height - 550), column 14. Its X anchors the
            // purple bar. Unlocks at resPoints[7] ≥ 1.
            ImageButton availableSpaceButton70 = new ImageButton(l + i * 14, Height - k, "",
                null, c.Load<Texture2D>("Sprites/bonderbotsingle"), false);
            availableSpaceButton70.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleBuy1.unlocked)
                    {
                        PurpleBuy1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton70;
            // Color.Purple is used only until the first refresh: RefreshActive paints unlocked
            // labels at indices 70–79 MediumPurple.
            PurpleBuy1.resLabel = new ColouredLabel(l + i * 14 + 34, Height - k, "Bonder Bot", Color.Purple, Global.fn);
            PurpleBuy1.resDesc = new ColouredLabel(l + i * 14 + 36, Height - k + 20, "Attached to it.", Color.White, Global.smallFn);
            resList.Add(PurpleBuy1);

            //Upgrade - Frame manager
            temp = PurpleUp1;
            // Index 71: purple tier 1 upgrade, at (3320, Height - 550). Unlocks at resPoints[7] ≥
            // 1.
            ImageButton availableSpaceButton71 = new ImageButton(l + i * 14 + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/frame2connecticon"), false);
            availableSpaceButton71.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleUp1.unlocked)
                    {
                        PurpleUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton71;
            PurpleUp1.resLabel = new ColouredLabel(l + i * 14 + i + 34, Height - k, "Frame Management", Color.Purple, Global.fn);
            PurpleUp1.resDesc = new ColouredLabel(l + i * 14 + i + 36, Height - k + 20, "I'm managing!", Color.White, Global.smallFn);
            resList.Add(PurpleUp1);

            //Buying new bot - Beacon Frame
            temp = PurpleBuy2;
            // Index 72: purple tier 2 buy, at (3100, Height - 650). Unlocks at resPoints[7] ≥ 4.
            ImageButton availableSpaceButton72 = new ImageButton(l + i * 14, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/framebeaconicon"), false);
            availableSpaceButton72.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleBuy2.unlocked)
                    {
                        PurpleBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton72;
            PurpleBuy2.resLabel = new ColouredLabel(l + i * 14 + 34, Height - k - j, "Path Beacon", Color.Purple, Global.fn);
            PurpleBuy2.resDesc = new ColouredLabel(l + i * 14 + 36, Height - k + 20 - j, "I see the way!", Color.White, Global.smallFn);
            resList.Add(PurpleBuy2);

            //Upgrade - Grav helper
            temp = PurpleUp2;
            // Index 73: purple tier 2 upgrade, at (3320, Height - 650). Unlocks at resPoints[7] ≥
            // 4.
            ImageButton availableSpaceButton73 = new ImageButton(l + i * 14 + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/bonderbotsingle"), false);
            availableSpaceButton73.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleUp2.unlocked)
                    {
                        PurpleUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton73;
            PurpleUp2.resLabel = new ColouredLabel(l + i * 14 + i + 34, Height - k - j, "Grav Launcher", Color.Purple, Global.fn);
            PurpleUp2.resDesc = new ColouredLabel(l + i * 14 + i + 36, Height - k + 20 - j, "You're going nowhere.", Color.White, Global.smallFn);
            resList.Add(PurpleUp2);

            //Buying new bot - Switch Frame
            temp = PurpleBuy3;
            // Index 74: purple tier 3 buy, at (3100, Height - 750). Unlocks at resPoints[7] ≥ 32.
            ImageButton availableSpaceButton74 = new ImageButton(l + i * 14, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/frameswitchicon"), false);
            availableSpaceButton74.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleBuy3.unlocked)
                    {
                        PurpleBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton74;
            PurpleBuy3.resLabel = new ColouredLabel(l + i * 14 + 34, Height - k - j * 2, "Power Switch", Color.Purple, Global.fn);
            PurpleBuy3.resDesc = new ColouredLabel(l + i * 14 + 36, Height - k + 20 - j * 2, "On. Off. On. Off.", Color.White, Global.smallFn);
            resList.Add(PurpleBuy3);

            //Upgrade - slow fields
            temp = PurpleUp3;
            // Index 75: purple tier 3 upgrade, at (3320, Height - 750). Unlocks at resPoints[7] ≥
            // 32.
            ImageButton availableSpaceButton75 = new ImageButton(l + i * 14 + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/bonderbotsingle"), false);
            availableSpaceButton75.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleUp3.unlocked)
                    {
                        PurpleUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton75;
            PurpleUp3.resLabel = new ColouredLabel(l + i * 14 + i + 34, Height - k - j * 2, "Sink Hole Field", Color.Purple, Global.fn);
            PurpleUp3.resDesc = new ColouredLabel(l + i * 14 + i + 36, Height - k + 20 - j * 2, "Slow down!", Color.White, Global.smallFn);
            resList.Add(PurpleUp3);

            //Buying new bot - Tractor Frame
            temp = PurpleBuy4;
            // Index 76: purple tier 4 buy, at (3100, Height - 850). Unlocks at resPoints[7] ≥ 317.
            ImageButton availableSpaceButton76 = new ImageButton(l + i * 14, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/frametractoricon"), false);
            availableSpaceButton76.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleBuy4.unlocked)
                    {
                        PurpleBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton76;
            PurpleBuy4.resLabel = new ColouredLabel(l + i * 14 + 34, Height - k - j * 3, "Tractor Frame", Color.Purple, Global.fn);
            PurpleBuy4.resDesc = new ColouredLabel(l + i * 14 + 36, Height - k + 20 - j * 3, "It's no moon!", Color.White, Global.smallFn);
            resList.Add(PurpleBuy4);

            //Upgrade - negate trail
            temp = PurpleUp4;
            // Index 77: purple tier 4 upgrade, at (3320, Height - 850). Unlocks at resPoints[7] ≥
            // 317.
            ImageButton availableSpaceButton77 = new ImageButton(l + i * 14 + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/stasisicon"), false);
            availableSpaceButton77.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleUp4.unlocked)
                    {
                        PurpleUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton77;
            PurpleUp4.resLabel = new ColouredLabel(l + i * 14 + i + 34, Height - k - j * 3, "Stasis", Color.Purple, Global.fn);
            PurpleUp4.resDesc = new ColouredLabel(l + i * 14 + i + 36, Height - k + 20 - j * 3, "Lock it down!", Color.White, Global.smallFn);
            resList.Add(PurpleUp4);

            //Buying new bot - Collapser Frame
            temp = PurpleBuy5;
            // Index 78: purple tier 5 buy, at (3100, Height - 950). Unlocks at resPoints[7] ≥
            // 3163.
            ImageButton availableSpaceButton78 = new ImageButton(l + i * 14, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/staricon"), false);
            availableSpaceButton78.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleBuy5.unlocked)
                    {
                        PurpleBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton78;
            PurpleBuy5.resLabel = new ColouredLabel(l + i * 14 + 34, Height - k - j * 4, "Star Collapser", Color.Purple, Global.fn);
            PurpleBuy5.resDesc = new ColouredLabel(l + i * 14 + 36, Height - k + 20 - j * 4, "Shhhhluuup!", Color.White, Global.smallFn);
            resList.Add(PurpleBuy5);

            //Upgrade - Asteroids
            temp = PurpleUp5;
            // Index 79: purple tier 5 upgrade, at (3320, Height - 950). Unlocks at resPoints[7] ≥
            // 3163.
            ImageButton availableSpaceButton79 = new ImageButton(l + i * 14 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/asteroidicon"), false);
            availableSpaceButton79.ClickEvent =
                delegate(Element e)
                {
                    if (PurpleUp5.unlocked)
                    {
                        PurpleUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton79;
            PurpleUp5.resLabel = new ColouredLabel(l + i * 14 + i + 34, Height - k - j * 4, "Asteroid Storm", Color.Purple, Global.fn);
            PurpleUp5.resDesc = new ColouredLabel(l + i * 14 + i + 36, Height - k + 20 - j * 4, "Umbrellas are useless.", Color.White, Global.smallFn);
            resList.Add(PurpleUp5);

            //*******WHITE*******

            Research WhiteBuy1 = new Research();
            Research WhiteUp1 = new Research();
            Research WhiteBuy2 = new Research();
            Research WhiteUp2 = new Research();
            Research WhiteBuy3 = new Research();
            Research WhiteUp3 = new Research();
            Research WhiteBuy4 = new Research();
            Research WhiteUp4 = new Research();
            Research WhiteBuy5 = new Research();
            Research WhiteUp5 = new Research();

            //Buying new bot - Bridger Bot
            temp = WhiteBuy1;
            // Index 80: white tier 1 buy, at (3540, Height - 550), column 16. Its X anchors the
            // white bar and icon. Unlocks at resPoints[8] ≥ 1.
            ImageButton availableSpaceButton80 = new ImageButton(l + i * 16, Height - k, "",
                null, c.Load<Texture2D>("Sprites/bridgerbotsingle"), false);
            availableSpaceButton80.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteBuy1.unlocked)
                    {
                        WhiteBuy1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton80;
            // The white label stays white whether or not the refresh counts it unlocked; only the
            // locked grey changes it.
            WhiteBuy1.resLabel = new ColouredLabel(l + i * 16 + 34, Height - k, "Bridger Bot", Color.White, Global.fn);
            WhiteBuy1.resDesc = new ColouredLabel(l + i * 16 + 36, Height - k + 20, "Open the gate!", Color.White, Global.smallFn);
            resList.Add(WhiteBuy1);

            //Upgrade - Bubble Shield
            temp = WhiteUp1;
            // Index 81: white tier 1 upgrade, at (3760, Height - 550). Unlocks at resPoints[8] ≥
            // 1.
            ImageButton availableSpaceButton81 = new ImageButton(l + i * 16 + i, Height - k, "",
                null, c.Load<Texture2D>("Sprites/buildbotsingle"), false);
            availableSpaceButton81.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteUp1.unlocked)
                    {
                        WhiteUp1.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton81;
            WhiteUp1.resLabel = new ColouredLabel(l + i * 16 + i + 34, Height - k, "Bubble Shield", Color.White, Global.fn);
            WhiteUp1.resDesc = new ColouredLabel(l + i * 16 + i + 36, Height - k + 20, "Safe in here.", Color.White, Global.smallFn);
            resList.Add(WhiteUp1);

            //Buying new bot - Jump Drive Frame
            temp = WhiteBuy2;
            // Index 82: white tier 2 buy, at (3540, Height - 650). Unlocks at resPoints[8] ≥ 4.
            ImageButton availableSpaceButton82 = new ImageButton(l + i * 16, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/framejumpdriveicon"), false);
            availableSpaceButton82.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteBuy2.unlocked)
                    {
                        WhiteBuy2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton82;
            WhiteBuy2.resLabel = new ColouredLabel(l + i * 16 + 34, Height - k - j, "Jump Drive", Color.White, Global.fn);
            WhiteBuy2.resDesc = new ColouredLabel(l + i * 16 + 36, Height - k + 20 - j, "Rabbity.", Color.White, Global.smallFn);
            resList.Add(WhiteBuy2);

            //Upgrade - Random Teleport
            temp = WhiteUp2;
            // Index 83: white tier 2 upgrade, at (3760, Height - 650). Unlocks at resPoints[8] ≥
            // 4.
            ImageButton availableSpaceButton83 = new ImageButton(l + i * 16 + i, Height - k - j, "",
                null, c.Load<Texture2D>("Sprites/bridgerbotsingle"), false);
            availableSpaceButton83.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteUp2.unlocked)
                    {
                        WhiteUp2.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton83;
            WhiteUp2.resLabel = new ColouredLabel(l + i * 16 + i + 34, Height - k - j, "Random Teleport", Color.White, Global.fn);
            WhiteUp2.resDesc = new ColouredLabel(l + i * 16 + i + 36, Height - k + 20 - j, "You're not wanted.", Color.White, Global.smallFn);
            resList.Add(WhiteUp2);

            //Buying new bot - Grav Gun Frame
            temp = WhiteBuy3;
            // Index 84: white tier 3 buy, at (3540, Height - 750). Unlocks at resPoints[8] ≥ 32.
            ImageButton availableSpaceButton84 = new ImageButton(l + i * 16, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/framegravgunicon"), false);
            availableSpaceButton84.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteBuy3.unlocked)
                    {
                        WhiteBuy3.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton84;
            WhiteBuy3.resLabel = new ColouredLabel(l + i * 16 + 34, Height - k - j * 2, "Gravity Cannon", Color.White, Global.fn);
            WhiteBuy3.resDesc = new ColouredLabel(l + i * 16 + 36, Height - k + 20 - j * 2, "BFG.", Color.White, Global.smallFn);
            resList.Add(WhiteBuy3);

            // WhiteUp3 gets its labels and its list slot (index 85) before its button exists. The
            // list stores the reference, so the button assigned a few lines down is still the one
            // AddToGui reads, as long as setup finishes before AddToGui runs.
            WhiteUp3.resLabel = new ColouredLabel(l + i * 16 + i + 34, Height - k - j * 2, "Cloak", Color.White, Global.fn);
            WhiteUp3.resDesc = new ColouredLabel(l + i * 16 + i + 36, Height - k + 20 - j * 2, "I'm not here.", Color.White, Global.smallFn);
            // Index 85, which keeps the Buy/Up alternation that Unlock and RefreshActive expect.
            resList.Add(WhiteUp3);

            //Upgrade - Invuln engine
            temp = WhiteUp3;
            // Button for index 85, white tier 3 upgrade, at (3760, Height - 750). Unlocks at
            // resPoints[8] ≥ 32.
            ImageButton availableSpaceButton85 = new ImageButton(l + i * 16 + i, Height - k - j * 2, "",
                null, c.Load<Texture2D>("Sprites/buildbotsingle"), false);
            availableSpaceButton85.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteUp3.unlocked)
                    {
                        WhiteUp3.isResearched = true;
                        RefreshActive();
                    }
                };
            // Through temp this sets WhiteUp3.resButton, completing the entry already added at
            // index 85.
            temp.resButton = availableSpaceButton85;

            //Buying new bot - BFG
            temp = WhiteBuy4;
            // Index 86: white tier 4 buy, at (3540, Height - 850). The local's number is out of
            // sequence, but the order of the Add calls is what sets the index. Unlocks at
            // resPoints[8] ≥ 317.
            ImageButton availableSpaceButton87 = new ImageButton(l + i * 16, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/frameinvulnicon"), false);
            availableSpaceButton87.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteBuy4.unlocked)
                    {
                        WhiteBuy4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton87;
            WhiteBuy4.resLabel = new ColouredLabel(l + i * 16 + 34, Height - k - j * 3, "Invulnerability Engine", Color.White, Global.fn);
            WhiteBuy4.resDesc = new ColouredLabel(l + i * 16 + 36, Height - k + 20 - j * 3, "Can't touch this.", Color.White, Global.smallFn);
            resList.Add(WhiteBuy4);

            //Upgrade - Invulerability Cloak
            temp = WhiteUp4;
            // Index 87: white tier 4 upgrade, at (3760, Height - 850). Unlocks at resPoints[8] ≥
            // 317.
            ImageButton availableSpaceButton88 = new ImageButton(l + i * 16 + i, Height - k - j * 3, "",
                null, c.Load<Texture2D>("Sprites/buildbotsingle"), false);
            availableSpaceButton88.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteUp4.unlocked)
                    {
                        WhiteUp4.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton88;
            WhiteUp4.resLabel = new ColouredLabel(l + i * 16 + i + 34, Height - k - j * 3, "Intangibility", Color.White, Global.fn);
            WhiteUp4.resDesc = new ColouredLabel(l + i * 16 + i + 36, Height - k + 20 - j * 3, "Just passing through.", Color.White, Global.smallFn);
            resList.Add(WhiteUp4);

            //Buying new bot - Portal Pieces
            temp = WhiteBuy5;
            // Index 88: white tier 5 buy, at (3540, Height - 950). Unlocks at resPoints[8] ≥ 3163.
            ImageButton availableSpaceButton86 = new ImageButton(l + i * 16, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/frameminingicon"), false);
            availableSpaceButton86.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteBuy5.unlocked)
                    {
                        WhiteBuy5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton86;
            WhiteBuy5.resLabel = new ColouredLabel(l + i * 16 + 34, Height - k - j * 4, "Portal Pieces", Color.White, Global.fn);
            WhiteBuy5.resDesc = new ColouredLabel(l + i * 16 + 36, Height - k + 20 - j * 4, "For the big finish.", Color.White, Global.smallFn);
            resList.Add(WhiteBuy5);

            //Upgrade - Leviticus
            temp = WhiteUp5;
            // Index 89, the last entry: white tier 5 upgrade, at (3760, Height - 950). Unlocks at
            // resPoints[8] ≥ 3163.
            ImageButton availableSpaceButton89 = new ImageButton(l + i * 16 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/buildbotsingle"), false);
            availableSpaceButton89.ClickEvent =
                delegate(Element e)
                {
                    if (WhiteUp5.unlocked)
                    {
                        WhiteUp5.isResearched = true;
                        RefreshActive();
                    }
                };
            temp.resButton = availableSpaceButton89;
            WhiteUp5.resLabel = new ColouredLabel(l + i * 16 + i + 34, Height - k - j * 4, "Builder Redemption", Color.White, Global.fn);
            WhiteUp5.resDesc = new ColouredLabel(l + i * 16 + i + 36, Height - k + 20 - j * 4, "Saved at the last second!", Color.White, Global.smallFn);
            resList.Add(WhiteUp5);

            // X = 20 + 220 * 18 = 3980, one column step past the white upgrade column at 3760, in
            // the top row. It has no click handler here and does not belong to resList.
            TransButton = new ImageButton(l + i*17 + i, Height - k - j * 4, "",
                null, c.Load<Texture2D>("Sprites/transparent"), false);

            // Forces the next AddToGui to build a new panel from the entries just created, not
            // reuse a panel whose children belong to the previous set.
            added = false;
        }

        #endregion

        #region AddToGui

        /// <summary>
        /// Shows the research panel. On the first call after SetupResearch it builds resPanel: four
        /// children per entry, then TransButton, then a bar and an icon for each of the nine
        /// groups. Every call then refreshes colours and bars and adds the panel to the GUI. Needs
        /// SetupResearch to have filled resList, because indices 0, 9, 10 … 80 are read directly.
        /// </summary>
        public static void AddToGui(int Width, int Height)
        {
            // Building only once per setup keeps the child positions that RefreshActive indexes
            // stable across repeated show/hide cycles.
            if (!added)
            {
                // Leaves a 20 px margin on every side. For example, Width 1280 and Height 720 give
                // a 1240 × 680 panel at (20, 20). Content beyond that area, such as columns up to
                // X 3980 and rows at negative Y, relies on the scroll container.
                resPanel = new ScrollBars(20, 20, Width - 40, Height - 40);
                {
                    // Each entry adds exactly four children in a fixed order, label at 4i,
                    // description at 4i + 1, backing image at 4i + 2 and button at 4i + 3, which
                    // RefreshActive depends on. Entry 90 would start at 360, which is where
                    // TransButton lands.
                    for (int i = 0; i < resList.Count; i++)
                    {
                        resPanel.AddChild(resList[i].resLabel);
                        resPanel.AddChild(resList[i].resDesc);
                        // A 36 × 36 backing image offset 3 px up and left of the button.
                        // RefreshActive swaps its texture to show the locked, unlocked and
                        // researched states. It is added before the button so that it sits under
                        // it in child order.
                        resPanel.AddChild(new Image((int)resList[i].resButton.LocationComponent.Location.X - 3,
                        (int)resList[i].resButton.LocationComponent.Location.Y - 3, 36, 36, 
                        Global.content.Load<Texture2D>("Sprites/transparent30")));
                        // The button comes last in the group of four, at 4i + 3, which is the
                        // child RefreshActive casts to ImageButton.
                        resPanel.AddChild(resList[i].resButton);
                    }
                    // At child index 360. The 18 images that follow are the last children, which
                    // is why RefreshActive can find them by counting back from Children.Count.
                    resPanel.AddChild(TransButton);
                }

                // Green bar height = round(log10(points × 10)) × 100, the same level that Unlock
                // uses, in 100 px steps. For example, 4 points gives log10(40) ≈ 1.60 → 2 → 200,
                // and 31 points gives log10(310) ≈ 2.49 → 2 → 200.
                int height = (int)Math.Round(Math.Log((double)(resPoints[0] * 10), 10d)) * 100;
                // Clamps to 0–500 so that the bar never exceeds five row steps. For example, 5000
                // points gives log10(50000) ≈ 4.70 → 5 → 500, and anything larger stays at 500.
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The bar's bottom edge is fixed at the index 9 button Y + 500, which is Height -
                // 450, one row below tier 1. It grows upward by height, so level n reaches the top
                // of tier n's row: 500 px reaches Height - 950, the tier 5 row. X is the green buy
                // column + 183 (203), between the buy text and the upgrade column.
                resPanel.AddChild(new Image((int)resList[0].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                    Global.content.Load<Texture2D>("Sprites/greensquare")));
                // A 20 × 20 icon at column X + 177 spans 177–197, so it is centred on the 8 px bar
                // (183–191). Its Y, Height - 465 to Height - 445, straddles the bar's fixed bottom
                // at Height - 450.
                resPanel.AddChild(new Image((int)resList[0].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/virusspike")));

                // The same height formula is applied to the blue group's points.
                height = (int)Math.Round(Math.Log((double)(resPoints[1] * 10), 10d)) * 100;
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The blue bar is anchored to index 10's X (460 + 183 = 643). Every group shares
                // the index 9 Y anchor, so all bars start from the same baseline.
                resPanel.AddChild(new Image((int)resList[10].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                    Global.content.Load<Texture2D>("Sprites/bluesquare")));
                // Blue group icon, centred on the bar the same way as the green one.
                resPanel.AddChild(new Image((int)resList[10].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/spikesmall")));

                // The same height formula is applied to the yellow group's points.
                height = (int)Math.Round(Math.Log((double)(resPoints[2] * 10), 10d)) * 100;
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The yellow bar is anchored to index 20's X (900 + 183 = 1083).
                resPanel.AddChild(new Image((int)resList[20].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                    Global.content.Load<Texture2D>("Sprites/yellowsquare")));
                // Yellow group icon at X 1077, centred on its bar.
                resPanel.AddChild(new Image((int)resList[20].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/virusgrab")));

                // The same height formula is applied to the red group's points.
                height = (int)Math.Round(Math.Log((double)(resPoints[3] * 10), 10d)) * 100;
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The red bar is anchored to index 30's X (1340 + 183 = 1523).
                resPanel.AddChild(new Image((int)resList[30].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                    Global.content.Load<Texture2D>("Sprites/redsquare")));
                // Red group icon at X 1517.
                resPanel.AddChild(new Image((int)resList[30].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/virussmall")));

                // The same height formula is applied to the cyan group's points.
                height = (int)Math.Round(Math.Log((double)(resPoints[4] * 10), 10d)) * 100;
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The cyan bar is anchored to index 40's X (1780 + 183 = 1963).
                resPanel.AddChild(new Image((int)resList[40].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                    Global.content.Load<Texture2D>("Sprites/cyansquare")));
                // Cyan group icon at X 1957.
                resPanel.AddChild(new Image((int)resList[40].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/bob")));

                // The same height formula is applied to the pink group's points.
                height = (int)Math.Round(Math.Log((double)(resPoints[5] * 10), 10d)) * 100;
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The pink bar is anchored to index 50's X (2220 + 183 = 2403).
                resPanel.AddChild(new Image((int)resList[50].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                    Global.content.Load<Texture2D>("Sprites/pinksquare")));
                // Pink group icon at X 2397.
                resPanel.AddChild(new Image((int)resList[50].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/sam")));

                // The same height formula is applied to the orange group's points.
                height = (int)Math.Round(Math.Log((double)(resPoints[6] * 10), 10d)) * 100;
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The orange bar is anchored to index 60's X (2660 + 183 = 2843).
                resPanel.AddChild(new Image((int)resList[60].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                    Global.content.Load<Texture2D>("Sprites/orangesquare")));
                // Orange group icon at X 2837.
                resPanel.AddChild(new Image((int)resList[60].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/ray")));

                // The same height formula is applied to the purple group's points.
                height = (int)Math.Round(Math.Log((double)(resPoints[7] * 10), 10d)) * 100;
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The purple bar is anchored to index 70's X (3100 + 183 = 3283). Once all nine
                // pairs are in, it sits at Children.Count - 4, the last bar RefreshActive moves.
                resPanel.AddChild(new Image((int)resList[70].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                    Global.content.Load<Texture2D>("Sprites/purplesquare")));
                // Purple group icon at X 3277.
                resPanel.AddChild(new Image((int)resList[70].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/stu")));

                // The same height formula is applied to the white group's points.
                height = (int)Math.Round(Math.Log((double)(resPoints[8] * 10), 10d)) * 100;
                if (height < 0)
                    height = 0;
                else if (height > 500)
                    height = 500;
                // The white bar uses the transparent30 texture and is anchored to index 80's X
                // (3540 + 183 = 3723). It ends up at Children.Count - 2, an offset RefreshActive
                // does not update, so it keeps the size computed here.
                resPanel.AddChild(new Image((int)resList[80].resButton.LocationComponent.Location.X + 183,
                   (int)resList[9].resButton.LocationComponent.Location.Y - height + 500, 8, height,
                   Global.content.Load<Texture2D>("Sprites/transparent30")));
                // The white group's icon also uses transparent30. It is the last child of the
                // panel.
                resPanel.AddChild(new Image((int)resList[80].resButton.LocationComponent.Location.X + 177,
                    (int)resList[9].resButton.LocationComponent.Location.Y + 485, 20, 20,
                    Global.content.Load<Texture2D>("Sprites/transparent30")));

                // Set only after every child has been added, so a later call reuses this panel.
                added = true;
            }

            // Called before the panel is shown, so that unlock colours and bar heights reflect the
            // current points both when the panel is first built and when it is shown again.
            RefreshActive();
            // The panel is added on every call, so each AddToGui is meant to be paired with a
            // RemoveFromGui before the next one.
            Global.gui.AddElement(resPanel);
        }

        #endregion

        #region Unlock

        //Update unlockable research
        public static void Unlock()
        {
            // j is the tier (1–5) of the current index. It rises on each even index, the buy
            // entry, and the odd upgrade entry that follows shares it.
            int j = 0;
            // key marks that tier 5 has been seen once, so the reset happens after both tier 5
            // entries, not after the buy alone.
            bool key = false;
            // Trace over one group: i = 0,1 → j = 1; i = 2,3 → 2; …; i = 8 → 5 and key becomes
            // true; i = 9 → j stays 5, key is cleared and j resets to 0, so i = 10 starts the next
            // group at tier 1.
            for (int i = 0; i < resList.Count; i++)
            {
                if (i % 2 == 0)
                {
                    j += 1;
                }
                // floor(i / 10) picks the group's points (i / 10 is already integer division). The
                // entry unlocks when round(log10(points × 10)) ≥ j. With blue at 40 points,
                // log10(400) ≈ 2.60 → 3, so indices 10–15 (tiers 1–3) unlock and 16–19 do not.
                if (!((int)Math.Round(Math.Log((double)(resPoints[(int)Math.Floor((double)(i/10))] * 10), 10d)) < j))
                {
                    // The flag is only ever set to true here, so an unlocked entry stays unlocked
                    // even if its group's points later drop. Only SetupResearch, by creating new
                    // entries, starts over.
                    resList[i].unlocked = true;
                }

                // j reaches 5 on the buy entry of the last tier; the key toggle lets the following
                // upgrade entry keep j = 5 before the reset.
                if (j == 5)
                {
                    if (!key)
                    {
                        key = true;
                    }
                    else
                    {
                        // After the tier 5 upgrade, j restarts at 0, so the next even index
                        // increments it to 1 for the next group.
                        key = false;
                        j = 0;
                    }
                }
            }
        }

        #endregion

        #region RefreshActive
        /// <summary>
        /// Recomputes unlock flags and then restyles every entry's label, button tint and backing
        /// image by child position, and resizes the bars for groups 0–7. Needs resPanel to have
        /// been built by AddToGui with its fixed child order. Called from AddToGui and from every
        /// research button click. Loading textures here on each call relies on the ContentManager
        /// returning the cached asset for names it has already loaded.
        /// </summary>
        public static void RefreshActive()
        {
            // Unlock runs first so that a point change made elsewhere is reflected in the colours
            // below.
            Unlock();
            // The Children indices below follow AddToGui's order: 4i label, 4i + 2 backing image,
            // 4i + 3 button. Entry 5, for example, uses children 20, 22 and 23.
            for (int i = 0; i < resList.Count; i++)
            {
                // Locked entries get the unselectSquare30 backing, and both the button tint and
                // the label become Color(55, 55, 55, 1), dark grey with an alpha component of 1.
                if (!resList[i].unlocked)
                {
                    ((Image)resPanel.Children[(i * 4) + 2]).Texture =
                        Global.content.Load<Texture2D>("Sprites/unselectSquare30");
                    ((ImageButton)resPanel.Children[(i * 4) + 3]).col = new Color(55, 55, 55, 1);
                    ((ColouredLabel)resPanel.Children[(i * 4)]).colorText = new Color(55, 55, 55, 1);
                }
                else
                {
                    ((Image)resPanel.Children[(i * 4) + 2]).Texture =
                        Global.content.Load<Texture2D>("Sprites/transparent30");
                    ((ImageButton)resPanel.Children[(i * 4) + 3]).col = Color.White;
                    // Unlocked entries get a transparent backing and a white button tint. The
                    // label takes the group colour from the index range below.
                    Color buttonCol = Color.White;
                    // The ranges follow resList's ten-per-group layout: for example, i = 57 falls
                    // in 50–59 and gets DeepPink. Pink and purple use DeepPink and MediumPurple
                    // here instead of the Pink and Purple used at setup, and 80–89 falls through
                    // to White.
                    if (i < 10)
                        buttonCol = Color.Green;
                    else if (i < 20)
                        buttonCol = Color.CornflowerBlue;
                    else if (i < 30)
                        buttonCol = Color.Yellow;
                    else if (i < 40)
                        buttonCol = Color.Red;
                    else if (i < 50)
                        buttonCol = Color.Cyan;
                    else if (i < 60)
                        buttonCol = Color.DeepPink;
                    else if (i < 70)
                        buttonCol = Color.Orange;
                    else if (i < 80)
                        buttonCol = Color.MediumPurple;
                    else if (i < 90)
                        buttonCol = Color.White;
                    ((ColouredLabel)resPanel.Children[(i * 4)]).colorText = buttonCol;
                }
                // Checked after the locked/unlocked branch, so a researched entry's selectSquare
                // backing replaces whichever backing was just set. Clicks set isResearched only on
                // unlocked entries, which normally puts it on top of the transparent backing.
                if (resList[i].isResearched)
                {
                    ((Image)resPanel.Children[(i * 4) + 2]).Texture =
                        Global.content.Load<Texture2D>("Sprites/selectSquare");
                }
            }

            // The same formula and clamp as in AddToGui, so a bar resized here matches the one
            // AddToGui first created. For example, 317 green points gives log10(3170) ≈ 3.50 → 4 →
            // 400 px.
            int height = (int)Math.Round(Math.Log((double)(resPoints[0] * 10), 10d)) * 100;
            if (height < 0)
                height = 0;
            else if (height > 500)
                height = 500;
            // The 18 bar and icon images are the last children, so Count - 18 is the green bar.
            // Its location is recomputed because the bar grows upward from a fixed bottom: a
            // taller bar needs a smaller Y.
            resPanel.Children[resPanel.Children.Count - 18].LocationComponent.Location =
                new Vector2((int)resList[0].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500);
            // Width stays 8 and height becomes the new value. Setting location and size together
            // keeps the bottom edge at the index 9 Y + 500.
            resPanel.Children[resPanel.Children.Count - 18].LocationComponent.Size = new Vector2(8, height);

            // The same calculation for the blue group.
            height = (int)Math.Round(Math.Log((double)(resPoints[1] * 10), 10d)) * 100;
            if (height < 0)
                height = 0;
            else if (height > 500)
                height = 500;
            // The blue bar is at Count - 16. Bars sit at even offsets from the end and icons at
            // the odd offsets between them.
            resPanel.Children[resPanel.Children.Count - 16].LocationComponent.Location =
                new Vector2((int)resList[10].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500);
            // Resizes the blue bar to its new height.
            resPanel.Children[resPanel.Children.Count - 16].LocationComponent.Size = new Vector2(8, height);

            // The same calculation for the yellow group.
            height = (int)Math.Round(Math.Log((double)(resPoints[2] * 10), 10d)) * 100;
            if (height < 0)
                height = 0;
            else if (height > 500)
                height = 500;
            // The yellow bar is at Count - 14.
            resPanel.Children[resPanel.Children.Count - 14].LocationComponent.Location =
                new Vector2((int)resList[20].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500);
            // Resizes the yellow bar to its new height.
            resPanel.Children[resPanel.Children.Count - 14].LocationComponent.Size = new Vector2(8, height);

            // The same calculation for the red group.
            height = (int)Math.Round(Math.Log((double)(resPoints[3] * 10), 10d)) * 100;
            if (height < 0)
                height = 0;
            else if (height > 500)
                height = 500;
            // The red bar is at Count - 12.
            resPanel.Children[resPanel.Children.Count - 12].LocationComponent.Location =
                new Vector2((int)resList[30].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500);
            // Resizes the red bar to its new height.
            resPanel.Children[resPanel.Children.Count - 12].LocationComponent.Size = new Vector2(8, height);

            // The same calculation for the cyan group.
            height = (int)Math.Round(Math.Log((double)(resPoints[4] * 10), 10d)) * 100;
            if (height < 0)
                height = 0;
            else if (height > 500)
                height = 500;
            // The cyan bar is at Count - 10.
            resPanel.Children[resPanel.Children.Count - 10].LocationComponent.Location =
                new Vector2((int)resList[40].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500);
            // Resizes the cyan bar to its new height.
            resPanel.Children[resPanel.Children.Count - 10].LocationComponent.Size = new Vector2(8, height);

            // The same calculation for the pink group.
            height = (int)Math.Round(Math.Log((double)(resPoints[5] * 10), 10d)) * 100;
            if (height < 0)
                height = 0;
            else if (height > 500)
                height = 500;
            // The pink bar is at Count - 8.
            resPanel.Children[resPanel.Children.Count - 8].LocationComponent.Location =
                new Vector2((int)resList[50].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500);
            // Resizes the pink bar to its new height.
            resPanel.Children[resPanel.Children.Count - 8].LocationComponent.Size = new Vector2(8, height);

            // The same calculation for the orange group.
            height = (int)Math.Round(Math.Log((double)(resPoints[6] * 10), 10d)) * 100;
            if (height < 0)
                height = 0;
            else if (height > 500)
                height = 500;
            // The orange bar is at Count - 6.
            resPanel.Children[resPanel.Children.Count - 6].LocationComponent.Location =
                new Vector2((int)resList[60].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500);
            // Resizes the orange bar to its new height.
            resPanel.Children[resPanel.Children.Count - 6].LocationComponent.Size = new Vector2(8, height);

            // The same calculation for the purple group.
            height = (int)Math.Round(Math.Log((double)(resPoints[7] * 10), 10d)) * 100;
            if (height < 0)
                height = 0;
            else if (height > 500)
                height = 500;
            // The purple bar is at Count - 4. The white bar at Count - 2 is not touched here.
            resPanel.Children[resPanel.Children.Count - 4].LocationComponent.Location =
                new Vector2((int)resList[70].resButton.LocationComponent.Location.X + 183,
                    (int)resList[9].resButton.LocationComponent.Location.Y - height + 500);
            // Resizes the purple bar, the last one updated by this method.
            resPanel.Children[resPanel.Children.Count - 4].LocationComponent.Size = new Vector2(8, height);
        }
        #endregion

        #region RemoveFromGui

        /// <summary>
        /// Takes the panel off the GUI but keeps resPanel and the added flag, so the next AddToGui
        /// shows the same panel after a refresh instead of rebuilding it.
        /// </summary>
        public static void RemoveFromGui()
        {
            // Guards the case where the panel was never built, for example when this runs before
            // the first AddToGui.
            if (resPanel != null)
            {
                // Only detaches the panel from the GUI. Its children and state stay as they are
                // for the next AddToGui.
                Global.gui.RemoveElement(resPanel);
            }
        }

        #endregion
    }
}

/*
 * Builds a panel of controls for nine ore types and moves ore between the selected bots and a
 * store. Setup must run once, after Global.content and Global.fn exist, and before any of its
 * buttons can fire. For each ore it adds an icon that toggles a Global flag, two coloured labels,
 * and an up and a down arrow. The up arrow calls OreFromStore and the down arrow calls OreToStore
 * with that ore's type. Both act on every bot in Global.BotList whose isSelected is true. The
 * labels and arrows are stored on Global so other code can reach them; the icons stay here.
 */
using System;
using System.Collections.Generic;
using Ruminate.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;
using Ruminate.Utils;
using Microsoft.Xna.Framework.Input;

namespace OreSome
{
    /// <summary>
    /// Static holder for the ore panel, so there is a single panel and one set of icon buttons for
    /// the whole program.
    /// </summary>
    public static class OreMenu
    {
        /// <summary>
        /// The panel passed to Setup; it is null until Setup has run.
        /// </summary>
        public static Panel panel;

        /// <summary>
        /// Kept as fields rather than locals because each icon's click lambda sets the texture of
        /// its own button through the field, which is already assigned by the time a click can
        /// happen.
        /// </summary>
        public static ImageButton green, blue, yellow, red, cyan, pink, orange, purple, white;

        /// <summary>
        /// For each selected bot, finds a hopper entry whose runtime type is exactly oreType and
        /// passes its index to AttemptPush. Because GetType() is compared with ==, an instance of a
        /// subclass of oreType does not match.
        /// </summary>
        public static void OreToStore(Type oreType)
        {
            for(int i = 0; i < Global.BotList.Count; i++)
            {
                if (Global.BotList[i].isSelected)
                {
                    // -1 marks "no matching ore", so a selected bot that holds none of this type
                    // is skipped without calling AttemptPush.
                    int index = -1;
                    // The loop never breaks, so index ends at the last match: with a hopper of
                    // [GreenOre, BlueOre, GreenOre] and GreenOre, index becomes 2.
                    for (int n = 0; n < Global.BotList[i].Hopper.Count; n++)
                    {
                        if (Global.BotList[i].Hopper[n].GetType() == oreType)
                        {
                            index = n;
                        }
                    }
                    if (index != -1)
                    {
                        // AttemptPush is called at most once per selected bot for each call of
                        // this method.
                        Global.BotList[i].AttemptPush(index);
                    }
                }
            }
        }

        /// <summary>
        /// For each selected bot, asks AttemptPull for ore of the single type oreType. Unselected
        /// bots are not touched, and nothing is returned to the caller.
        /// </summary>
        public static void OreFromStore(Type oreType)
        {
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (Global.BotList[i].isSelected)
                {
                    // A new one-element list is built for every bot, so each AttemptPull call gets
                    // its own list.
                    List<Type> types = new List<Type>();
                    types.Add(oreType);
                    Global.BotList[i].AttemptPull(types);

                }
            }
        }

        /// <summary>
        /// Stores pan in the static panel, then adds all controls to it as children. The icons form
        /// two columns with 35 pixels between rows: four in the left column at x=10 (y 10, 45, 80,
        /// 115) and five in the right at x=100 (y 10 to 150). Calling Setup again would create a
        /// second set of controls and replace the Global references.
        /// </summary>
        public static void Setup(Panel pan)
        {
            // Both arrow textures are loaded once here, and all eighteen arrow buttons share them.
            Texture2D arrowUp = Global.content.Load<Texture2D>("Sprites/arrowUpicon");
            Texture2D arrowDown = Global.content.Load<Texture2D>("Sprites/arrowDownicon");
            panel = pan;

            // Each ore row uses the same offsets from its icon at (x, y): the first label at
            // (x+40, y-2), the up arrow at (x+32, y+8), the down arrow at (x+32, y+18) and the
            // second label at (x+40, y+13). For green at (10, 10) this gives 50,8 / 42,18 / 42,28
            // / 50,23.
            Texture2D image0 = Global.content.Load<Texture2D>("Sprites/greenoreicon");
            // Each click flips Global.boolG and shows the "select" texture while the flag is true
            // and the plain icon while it is false. The texture is loaded through Global.content
            // on every click instead of being cached.
            green = new ImageButton(10, 10, "", null, image0, false) { ClickEvent = (e) => { Global.boolG = !Global.boolG; if (Global.boolG) { green.texture = Global.content.Load<Texture2D>("Sprites/greenoreiconselect"); } else { green.texture = Global.content.Load<Texture2D>("Sprites/greenoreicon"); } } };
            panel.AddChild(green);
            // The count label starts at "0"; the code that updates it is elsewhere.
            Global.labelG = new ColouredLabel(50, 8, "0", Color.Green, Global.fn);
            panel.AddChild(Global.labelG);
            // The arrows act through MouseHoverEvent combined with polling the left mouse button,
            // not through ClickEvent. The transfer runs whenever the hover event is raised while
            // the button is down, not once per click.
            Global.greenUp = new ImageButton(42, 18, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(GreenOre)); } } };
            // The size is set in three places, LocationComponent.Size, width and height. All three
            // must be changed together if the arrow size changes.
            Global.greenUp.LocationComponent.Size = new Vector2(5, 5);
            Global.greenUp.width = 5;
            Global.greenUp.height = 5;
            panel.AddChild(Global.greenUp);
            // The down arrow mirrors the up arrow but sends the ore type to OreToStore, pushing it
            // out of the selected bots' hoppers.
            Global.greenDown = new ImageButton(42, 28, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(GreenOre)); } } };
            Global.greenDown.LocationComponent.Size = new Vector2(5, 5);
            Global.greenDown.width = 5;
            Global.greenDown.height = 5;
            panel.AddChild(Global.greenDown);
            // The second label starts at "(0)" and sits 15 pixels below the first one.
            Global.labelG2 = new ColouredLabel(50, 23, "(0)", Color.Green, Global.fn);
            panel.AddChild(Global.labelG2);

            Texture2D image1 = Global.content.Load<Texture2D>("Sprites/blueoreicon");
            // Same toggle as green, using Global.boolB and the blue textures.
            blue = new ImageButton(10, 45, "", null, image1, false) { ClickEvent = (e) => { Global.boolB = !Global.boolB; if (Global.boolB) { blue.texture = Global.content.Load<Texture2D>("Sprites/blueoreiconselect"); } else { blue.texture = Global.content.Load<Texture2D>("Sprites/blueoreicon"); } } };
            panel.AddChild(blue);
            Global.labelB = new ColouredLabel(50, 42, "0", Color.CornflowerBlue, Global.fn);
            panel.AddChild(Global.labelB);
            Global.blueUp = new ImageButton(42, 53, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(BlueOre)); } } };
            Global.blueUp.LocationComponent.Size = new Vector2(5, 5);
            Global.blueUp.width = 5;
            Global.blueUp.height = 5;
            panel.AddChild(Global.blueUp);
            Global.blueDown = new ImageButton(42, 63, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(BlueOre)); } } };
            Global.blueDown.LocationComponent.Size = new Vector2(5, 5);
            Global.blueDown.width = 5;
            Global.blueDown.height = 5;
            panel.AddChild(Global.blueDown);
            Global.labelB2 = new ColouredLabel(50, 58, "(0)", Color.CornflowerBlue, Global.fn);
            panel.AddChild(Global.labelB2);

            Texture2D image2 = Global.content.Load<Texture2D>("Sprites/yelloworeicon");
            yellow = new ImageButton(10, 80, "", null, image2, false) { ClickEvent = (e) => { Global.boolY = !Global.boolY; if (Global.boolY) { yellow.texture = Global.content.Load<Texture2D>("Sprites/yelloworeiconselect"); } else { yellow.texture = Global.content.Load<Texture2D>("Sprites/yelloworeicon"); } } };
            panel.AddChild(yellow);
            Global.labelY = new ColouredLabel(50, 77, "0", Color.Yellow, Global.fn);
            panel.AddChild(Global.labelY);
            Global.yellowUp = new ImageButton(42, 88, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(YellowOre)); } } };
            Global.yellowUp.LocationComponent.Size = new Vector2(5, 5);
            Global.yellowUp.width = 5;
            Global.yellowUp.height = 5;
            panel.AddChild(Global.yellowUp);
            Global.yellowDown = new ImageButton(42, 98, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(YellowOre)); } } };
            Global.yellowDown.LocationComponent.Size = new Vector2(5, 5);
            Global.yellowDown.width = 5;
            Global.yellowDown.height = 5;
            panel.AddChild(Global.yellowDown);
            Global.labelY2 = new ColouredLabel(50, 93, "(0)", Color.Yellow, Global.fn);
            panel.AddChild(Global.labelY2);

            Texture2D image3 = Global.content.Load<Texture2D>("Sprites/redoreicon");
            // Same toggle as green, using Global.boolR and the red textures.
            red = new ImageButton(10, 115, "", null, image3, false) { ClickEvent = (e) => { Global.boolR = !Global.boolR; if (Global.boolR) { red.texture = Global.content.Load<Texture2D>("Sprites/redoreiconselect"); } else { red.texture = Global.content.Load<Texture2D>("Sprites/redoreicon"); } } };
            panel.AddChild(red);
            Global.labelR = new ColouredLabel(50, 112, "0", Color.Red, Global.fn);
            panel.AddChild(Global.labelR);
            Global.redUp = new ImageButton(42, 123, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(RedOre)); } } };
            Global.redUp.LocationComponent.Size = new Vector2(5, 5);
            Global.redUp.width = 5;
            Global.redUp.height = 5;
            panel.AddChild(Global.redUp);
            Global.redDown = new ImageButton(42, 133, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(RedOre)); } } };
            Global.redDown.LocationComponent.Size = new Vector2(5, 5);
            Global.redDown.width = 5;
            Global.redDown.height = 5;
            panel.AddChild(Global.redDown);
            Global.labelR2 = new ColouredLabel(50, 128, "(0)", Color.Red, Global.fn);
            panel.AddChild(Global.labelR2);

            // From cyan onward, the plain textures are named without the "icon" suffix (for
            // example "cyanore"), while the selected ones keep "oreiconselect". The else branch
            // must reload that same plain name.
            Texture2D image4 = Global.content.Load<Texture2D>("Sprites/cyanore");
            // Starts the right column at x=100; its labels sit at x=140 and its arrows at x=132.
            cyan = new ImageButton(100, 10, "", null, image4, false) { ClickEvent = (e) => { Global.boolC = !Global.boolC; if (Global.boolC) { cyan.texture = Global.content.Load<Texture2D>("Sprites/cyanoreiconselect"); } else { cyan.texture = Global.content.Load<Texture2D>("Sprites/cyanore"); } } };
            panel.AddChild(cyan);
            Global.labelC = new ColouredLabel(140, 8, "0", Color.Cyan, Global.fn);
            panel.AddChild(Global.labelC);
            Global.cyanUp = new ImageButton(132, 18, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(CyanOre)); } } };
            Global.cyanUp.LocationComponent.Size = new Vector2(5, 5);
            Global.cyanUp.width = 5;
            Global.cyanUp.height = 5;
            panel.AddChild(Global.cyanUp);
            Global.cyanDown = new ImageButton(132, 28, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(CyanOre)); } } };
            Global.cyanDown.LocationComponent.Size = new Vector2(5, 5);
            Global.cyanDown.width = 5;
            Global.cyanDown.height = 5;
            panel.AddChild(Global.cyanDown);
            Global.labelC2 = new ColouredLabel(140, 23, "(0)", Color.Cyan, Global.fn);
            panel.AddChild(Global.labelC2);

            Texture2D image5 = Global.content.Load<Texture2D>("Sprites/pinkore");
            // Pink uses the flag boolP and the labels labelP/labelP2, so purple uses the "Pu"
            // suffix further down.
            pink = new ImageButton(100, 45, "", null, image5, false) { ClickEvent = (e) => { Global.boolP = !Global.boolP; if (Global.boolP) { pink.texture = Global.content.Load<Texture2D>("Sprites/pinkoreiconselect"); } else { pink.texture = Global.content.Load<Texture2D>("Sprites/pinkore"); } } };
            panel.AddChild(pink);
            Global.labelP = new ColouredLabel(140, 42, "0", Color.Pink, Global.fn);
            panel.AddChild(Global.labelP);
            Global.pinkUp = new ImageButton(132, 53, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(PinkOre)); } } };
            Global.pinkUp.LocationComponent.Size = new Vector2(5, 5);
            Global.pinkUp.width = 5;
            Global.pinkUp.height = 5;
            panel.AddChild(Global.pinkUp);
            Global.pinkDown = new ImageButton(132, 63, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(PinkOre)); } } };
            Global.pinkDown.LocationComponent.Size = new Vector2(5, 5);
            Global.pinkDown.width = 5;
            Global.pinkDown.height = 5;
            panel.AddChild(Global.pinkDown);
            Global.labelP2 = new ColouredLabel(140, 58, "(0)", Color.Pink, Global.fn);
            panel.AddChild(Global.labelP2);

            Texture2D image6 = Global.content.Load<Texture2D>("Sprites/orangeore");
            orange = new ImageButton(100, 80, "", null, image6, false) { ClickEvent = (e) => { Global.boolO = !Global.boolO; if (Global.boolO) { orange.texture = Global.content.Load<Texture2D>("Sprites/orangeoreiconselect"); } else { orange.texture = Global.content.Load<Texture2D>("Sprites/orangeore"); } } };
            panel.AddChild(orange);
            Global.labelO = new ColouredLabel(140, 77, "0", Color.Orange, Global.fn);
            panel.AddChild(Global.labelO);
            Global.orangeUp = new ImageButton(132, 88, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(OrangeOre)); } } };
            Global.orangeUp.LocationComponent.Size = new Vector2(5, 5);
            Global.orangeUp.width = 5;
            Global.orangeUp.height = 5;
            panel.AddChild(Global.orangeUp);
            Global.orangeDown = new ImageButton(132, 98, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(OrangeOre)); } } };
            Global.orangeDown.LocationComponent.Size = new Vector2(5, 5);
            Global.orangeDown.width = 5;
            Global.orangeDown.height = 5;
            panel.AddChild(Global.orangeDown);
            Global.labelO2 = new ColouredLabel(140, 93, "(0)", Color.Orange, Global.fn);
            panel.AddChild(Global.labelO2);

            Texture2D image7 = Global.content.Load<Texture2D>("Sprites/purpleore");
            // Purple uses Global.boolPu, labelPu and labelPu2, kept apart from pink's "P" names.
            // Its labels are drawn in MediumPurple.
            purple = new ImageButton(100, 115, "", null, image7, false) { ClickEvent = (e) => { Global.boolPu = !Global.boolPu; if (Global.boolPu) { purple.texture = Global.content.Load<Texture2D>("Sprites/purpleoreiconselect"); } else { purple.texture = Global.content.Load<Texture2D>("Sprites/purpleore"); } } };
            panel.AddChild(purple);
            Global.labelPu = new ColouredLabel(140, 112, "0", Color.MediumPurple, Global.fn);
            panel.AddChild(Global.labelPu);
            Global.purpleUp = new ImageButton(132, 123, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(PurpleOre)); } } };
            Global.purpleUp.LocationComponent.Size = new Vector2(5, 5);
            Global.purpleUp.width = 5;
            Global.purpleUp.height = 5;
            panel.AddChild(Global.purpleUp);
            Global.purpleDown = new ImageButton(132, 133, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(PurpleOre)); } } };
            Global.purpleDown.LocationComponent.Size = new Vector2(5, 5);
            Global.purpleDown.width = 5;
            Global.purpleDown.height = 5;
            panel.AddChild(Global.purpleDown);
            Global.labelPu2 = new ColouredLabel(140, 128, "(0)", Color.MediumPurple, Global.fn);
            panel.AddChild(Global.labelPu2);

            Texture2D image8 = Global.content.Load<Texture2D>("Sprites/whiteore");
            // White is the fifth row in the right column at y=150, with no matching row on the
            // left. Its arrows at y 158 and 168 and labels at 147 and 163 follow the same offsets
            // as the other rows.
            white = new ImageButton(100, 150, "", null, image8, false) { ClickEvent = (e) => { Global.boolW = !Global.boolW; if (Global.boolW) { white.texture = Global.content.Load<Texture2D>("Sprites/whiteoreiconselect"); } else { white.texture = Global.content.Load<Texture2D>("Sprites/whiteore"); } } };
            panel.AddChild(white);
            Global.labelW = new ColouredLabel(140, 147, "0", Color.White, Global.fn);
            panel.AddChild(Global.labelW);
            Global.whiteUp = new ImageButton(132, 158, "", null, arrowUp, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreFromStore(typeof(WhiteOre)); } } };
            Global.whiteUp.LocationComponent.Size = new Vector2(5, 5);
            Global.whiteUp.width = 5;
            Global.whiteUp.height = 5;
            panel.AddChild(Global.whiteUp);
            // The last arrow sends WhiteOre to OreToStore. Like the others, it only acts on bots
            // whose isSelected is true at that moment.
            Global.whiteDown = new ImageButton(132, 168, "", null, arrowDown, true) { MouseHoverEvent = (e) => { if (Mouse.GetState().LeftButton == ButtonState.Pressed) { OreToStore(typeof(WhiteOre)); } } };
            Global.whiteDown.LocationComponent.Size = new Vector2(5, 5);
            Global.whiteDown.width = 5;
            Global.whiteDown.height = 5;
            panel.AddChild(Global.whiteDown);
            Global.labelW2 = new ColouredLabel(140, 163, "(0)", Color.White, Global.fn);
            panel.AddChild(Global.labelW2);
        }
    }
}

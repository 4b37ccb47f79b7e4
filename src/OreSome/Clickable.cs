using System;
using System.Linq;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;

namespace OreSome
{
    public static class Clickable
    {  
        /// <summary>
        /// Outside control mode, this selects only the clicked bot and clears every other bot's
        /// selection.
        /// </summary>
        public static void clickable_OnClick(Button sender)
        {
            if (!Global.controlMode)
            {
                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if (sender.Equals(Global.BotList[i].clickable))
                    {
                        Global.selectBotCountdown = 5;
                        Global.BotList[i].isSelected = true;


                        if (Global.botCamLock == true)
                        {
                            OreSome.Global.selectedBot = Global.BotList[i];
                            // The offset is halved because screen positions add the camera twice
                            // (see Nebulae.isOnScreen). Example: a bot at (1000, 600) with an
                            // 800×600 viewport gives a camera of (−300, −150), and 1000 + 2 ×
                            // (−300) = 400, the viewport centre.
                            Global.cameraPosition.X = -1 * ((Global.BotList[i].botBody.Position.X - Global.gScreen.ScreenManager.GraphicsDevice.Viewport.Width / 2) / 2);
                            Global.cameraPosition.Y = -1 * ((Global.BotList[i].botBody.Position.Y - Global.gScreen.ScreenManager.GraphicsDevice.Viewport.Height / 2) / 2);
                        }

                    }
                    else
                    {
                        Global.BotList[i].isSelected = false;
                    }

                }
            }
        }

        /// <summary>
        /// The target is the bot whose clickable is the sender. Every selected bot within drop
        /// range of the target acts as a source.
        /// </summary>
        public static void clickable_OnRightHeld(Button sender)
        {
            //For Right Click held - transfer ores from selected bots in range into the target bot
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (sender.Equals(Global.BotList[i].clickable))//If target bot is right-clicked
                {
                    for (int j = 0; j < Global.BotList.Count; j++)//Search all bots
                    {
                        if (Global.BotList[j].isSelected && Global.BotList[j].IsInDropRange(Global.BotList[i].Position.X, Global.BotList[i].Position.Y))//If bot is selected & in range, execute below
                        {
                            // Walking backwards stops RemoveAt(k) from shifting entries not yet
                            // visited. Ores are matched by exact type, so subclasses of an ore
                            // class don't pass.
                            for (int k = (Global.BotList[j].Hopper.Count - 1); k >= 0; k--)//Loop through bot's hopper contents
                            {
                                //This long if statement prevents ores from entering the target bot's hopper (by not adding) if the bot does not want "that" ore
                                //Using if statements to check each ore type and funnel them into the target bot if the target bot accepts that ore type
                                if (Global.BotList[j].Hopper[k].GetType() == typeof(GreenOre) && Global.boolG == true && Global.BotList[i].ORE_GREEN ||
                                    Global.BotList[j].Hopper[k].GetType() == typeof(BlueOre) && Global.boolB == true && Global.BotList[i].ORE_BLUE ||
                                    Global.BotList[j].Hopper[k].GetType() == typeof(YellowOre) && Global.boolY == true && Global.BotList[i].ORE_YELLOW ||
                                    Global.BotList[j].Hopper[k].GetType() == typeof(RedOre) && Global.boolR == true && Global.BotList[i].ORE_RED ||
                                    Global.BotList[j].Hopper[k].GetType() == typeof(CyanOre) && Global.boolC == true && Global.BotList[i].ORE_CYAN ||
                                    Global.BotList[j].Hopper[k].GetType() == typeof(PinkOre) && Global.boolP == true && Global.BotList[i].ORE_PINK ||
                                    Global.BotList[j].Hopper[k].GetType() == typeof(OrangeOre) && Global.boolO == true && Global.BotList[i].ORE_ORANGE ||
                                    Global.BotList[j].Hopper[k].GetType() == typeof(PurpleOre) && Global.boolPu == true && Global.BotList[i].ORE_PURPLE ||
                                    Global.BotList[j].Hopper[k].GetType() == typeof(WhiteOre) && Global.boolW == true && Global.BotList[i].ORE_WHITE)
                                {
                                    if (Global.BotList[i].Hopper.Count < Global.BotList[i].BOT_HOPPERSIZE)
                                    {
                                        //this if statement checks to see whether or not the target bot can fit the ore into it's hopper
                                        //if not, do not execute transfer

                                        Global.BotList[i].Hopper.Add(Global.BotList[j].Hopper[k]);
                                        // The ore is added to the target before it is removed, so
                                        // it ends up in exactly one hopper.
                                        Global.BotList[j].Hopper.RemoveAt(k);
                                        // A BouncerBot that receives ore rebuilds its shield 10 frames later.
                                        if (Global.BotList[i].GetType() == typeof(BouncerBot))
                                        {
                                            ((BouncerBot)Global.BotList[i]).reShieldCount = 10;
                                        }
                                        // At most one ore moves from each source bot per call, so
                                        // emptying a hopper takes repeated calls.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public static void clickable_OnRightClick(Button sender)
        {
            //For Right Click - Tether to target bot
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (sender.Equals(Global.BotList[i].clickable))
                {
                    if (!Global.controlMode)
                    {
                        for (int j = 0; j < Global.BotList.Count; j++)
                        {
                            // Exact type check: only selected BinderBot instances bind, each one
                            // to the clicked bot's body.
                            if (Global.BotList[j].GetType() == typeof(BinderBot) && Global.BotList[j].isSelected)
                            {
                                ((BinderBot)Global.BotList[j]).Bind(Global.world, Global.BotList[i].botBody, -1);
                            }
                        }
                    }
                    else
                    {
                        // In control mode, the click assigns the control point's current channel
                        // instead of binding.
                        Global.BotList[i].Channel = Global.controlPoint.currentChannel;
                    }
                    
                }
            }
        }

    }
}

/*
 * Holds the drawing and interaction side of Frame: shared size and asset-name tables per frame
 * type, per-tick particle updates, and layered drawing of the frame sprite with its stored ore,
 * attached pieces, hardpoints, turrets and health bar. AttemptDrop hands a block to the first
 * connected hopper or freighter with room, or else to a planetoid held by a deployed bot docked on
 * the network. Right-click handlers cycle switchMode or retarget selected bots' beacons, and
 * Damaged starts the damage countdown on connected build and brainer bots. Draw creates its 1x1
 * health-bar texture on its first call, and isOnScreen tests visibility against a padded camera
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using Ruminate.GUI.Content;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;


namespace OreSome
{
    public partial class Frame : Sprite
    {
        /// <summary>
        /// Public, static and writable, so every Frame shares these dimensions and a change applies
        /// to all of them; widths and heights come in pairs named after the frame type they size.
        /// </summary>
        public static int FRAME_2COMMANDWIDTH = 140;
        public static int FRAME_2CONNECTWIDTH = 70;
        public static int FRAME_4CONNECTWIDTH = 160;
        public static int FRAME_2COMMANDHEIGHT = 40;
        public static int FRAME_2CONNECTHEIGHT = 40;
        public static int FRAME_4CONNECTHEIGHT = 160;
        public static int FRAME_LCONNECTWIDTH = 48;
        public static int FRAME_LCONNECTHEIGHT = 48;
        public static int FRAME_YCONNECTWIDTH = 70;
        public static int FRAME_YCONNECTHEIGHT = 92;
        public static int FRAME_TCONNECTWIDTH = 70;
        public static int FRAME_TCONNECTHEIGHT = 70;
        public static int FRAME_FREIGHTERWIDTH = 124;
        public static int FRAME_FREIGHTERHEIGHT = 56;
        public static int FRAME_BATTLEWIDTH = 160;
        public static int FRAME_BATTLEHEIGHT = 129;
        public static int FRAME_POWERWIDTH = 56;
        public static int FRAME_POWERHEIGHT = 40;
        public static int FRAME_JUMPDRIVEWIDTH = 70;
        public static int FRAME_JUMPDRIVEHEIGHT = 80;
        public static int FRAME_SUPERWIDTH = 140;
        public static int FRAME_MININGHEIGHT = 138;
        public static int FRAME_ENGINEHEIGHT = 80;
        public static int FRAME_CLAWHEIGHT = 80;
        public static int FRAME_RAMHEIGHT = 107;
        public static int FRAME_BOMBARDHEIGHT = 97;
        public static int FRAME_TRACTORWIDTH = 188;
        public static int FRAME_TRACTORHEIGHT = 80;
        public static int FRAME_CATAPULTWIDTH = 188;
        public static int FRAME_CATAPULTHEIGHT = 74;
        public static int FRAME_BLACKHOLEWIDTH = 150;
        public static int FRAME_BLACKHOLEHEIGHT = 400;
        public static int FRAME_INVULNWIDTH = 150;
        public static int FRAME_INVULNHEIGHT = 180;
        /// <summary>
        /// Asset names for the frame textures, one per frame type or attached piece; like the
        /// sizes, they are shared static values.
        /// </summary>
        public static string FRAME_BLACKHOLEASSETNAME = "sprites/framegravgun"; 
        public static string FRAME_INVULNASSETNAME = "sprites/frameinvuln"; 
        public static string FRAME_2COMMANDASSETNAME = "sprites/frame2command"; 
        public static string FRAME_2CONNECTASSETNAME = "sprites/frame2connect";
        public static string FRAME_4CONNECTASSETNAME = "sprites/frame4connect";
        public static string FRAME_TCONNECTASSETNAME = "sprites/frameTconnect";
        public static string FRAME_LCONNECTASSETNAME = "sprites/frameLconnect";
        public static string FRAME_YCONNECTASSETNAME = "sprites/frameYconnect";
        public static string FRAME_SOLARASSETNAME = "sprites/framesolarpanel"; 
        public static string FRAME_ANCHORASSETNAME = "sprites/frameanchor"; 
        public static string FRAME_HOPPERASSETNAME = "sprites/framehopper"; 
        public static string FRAME_NUKEASSETNAME = "sprites/framenuke"; 
        public static string FRAME_FREIGHTERASSETNAME = "sprites/framefreighter"; 
        public static string FRAME_BATTLEASSETNAME = "sprites/framebattle"; 
        public static string FRAME_POWERASSETNAME = "sprites/framepower"; 
        public static string FRAME_BLOCKASSETNAME = "sprites/frameblock"; 
        public static string FRAME_JUMPDRIVEASSETNAME = "sprites/framejumpdrive"; 
        public static string FRAME_MININGASSETNAME = "sprites/framemining"; 
        public static string FRAME_ENGINEASSETNAME = "sprites/frameplanetengine";
        public static string FRAME_CLAWASSETNAME = "sprites/frameclaw";
        public static string FRAME_RAMASSETNAME = "sprites/frameram";
        public static string FRAME_BOMBARDASSETNAME = "sprites/framebombard";
        public static string FRAME_TRACTORASSETNAME = "sprites/frametractor";
        public static string FRAME_SPEEDASSETNAME = "sprites/framespeed";
        public static string FRAME_CATAPULTASSETNAME = "sprites/framecatapult";
        public static string FRAME_CATAPULTPIECEASSETNAME = "sprites/catapultpiece";
        public static string FRAME_RECYCLERASSETNAME = "sprites/framerecycler";
        public static int FRAME_RECYCLERWIDTH = 210;
        public static int FRAME_RECYCLERHEIGHT = 80;
        public static string FRAME_BEACONASSETNAME = "sprites/framebeacon";
        public static int FRAME_BEACONWIDTH = 63;
        public static int FRAME_BEACONHEIGHT = 40;
        public static string FRAME_CONZONEASSETNAME = "sprites/frameconzone";
        public static int FRAME_CONZONEWIDTH = 98;
        public static int FRAME_CONZONEHEIGHT = 52;
        public static string FRAME_DETECTORASSETNAME = "sprites/framedetector";
        public static int FRAME_DETECTORWIDTH = 70;
        public static int FRAME_DETECTORHEIGHT = 40;
        public static string FRAME_ANTISPAWNASSETNAME = "sprites/frameantispawn";
        public static int FRAME_ANTISPAWNWIDTH = 92;
        public static int FRAME_ANTISPAWNHEIGHT = 53;
        public static string FRAME_SWITCHASSETNAME = "sprites/frameswitch";
        public static int FRAME_SWITCHWIDTH = 70;
        public static int FRAME_SWITCHHEIGHT = 92;
        public static string FRAME_AIZONEASSETNAME = "sprites/frameaizone";
        public static int FRAME_AIZONEWIDTH = 98;
        public static int FRAME_AIZONEHEIGHT = 52;
        public static string FRAME_LAUNCHERASSETNAME = "sprites/framelauncher";
        public static int FRAME_LAUNCHERWIDTH = 53;
        public static int FRAME_LAUNCHERHEIGHT = 40;
        public static string FRAME_OVERLOADERASSETNAME = "sprites/overloader";
        public static int FRAME_OVERLOADERWIDTH = 160;
        public static int FRAME_OVERLOADERHEIGHT = 40;
        public static string FRAME_CARRIERASSETNAME = "sprites/framecarrier";
        public static int FRAME_CARRIERWIDTH = 140;
        public static int FRAME_CARRIERHEIGHT = 80;
        public static string FRAME_DATABRAINASSETNAME = "sprites/framedatabrain";
        public static int FRAME_DATABRAINWIDTH = 140;
        public static int FRAME_DATABRAINHEIGHT = 80;
        public static string FRAME_WALLASSETNAME = "sprites/wall";
        public static int FRAME_WALLWIDTH = 315;
        public static int FRAME_WALLHEIGHT = 40;


        /// <summary>
        /// Advances each particle effect this frame owns by the elapsed game time in seconds, then
        /// lets each hardpoint advance its own. The five named effects are skipped when null, while
        /// oreEffect is updated without a check and so must already exist.
        /// </summary>
        public void UpdateEffect(GameTime theGameTime)
        {
            float timeDelta = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            if (frameeffect1 != null) frameeffect1.Update(timeDelta);
            if (frameeffect2 != null) frameeffect2.Update(timeDelta);
            if (cyanteleport != null) cyanteleport.Update(timeDelta);
            if (stasisEffect != null) stasisEffect.Update(timeDelta);
            if (powerEffect != null) powerEffect.Update(timeDelta);

            for (int i = 0; i < Hardpoints.Count; i++)
            {
                Hardpoints[i].UpdateEffect(theGameTime);
            }

            for (int i = 0; i < frameeffects.Count; i++)
            {
                frameeffects[i].Update(timeDelta);
            }

            oreEffect.Update(timeDelta);
        }

        /// <summary>
        /// Places one block into a connected container and reports whether it did. Hopper and
        /// freighter frames with spare capacity are tried first, then planetoids held by deployed
        /// bots docked at a connected hardpoint. Hardpoints must hold at least one entry, because
        /// the search starts from Hardpoints[0].
        /// </summary>
        public bool AttemptDrop(Block blo)
        {
            bool dropped = false; 

            // The traversal can return several hardpoints of one frame, which is why frames are
            // deduplicated below.
            List<Hardpoint> connectedHardpoints = Hardpoints[0].GetConnectedHardpointsNonControl();

            List<Frame> connectedFrames = new List<Frame>();             
            for (int i = 0; i < connectedHardpoints.Count; i++)
            {
                // Each frame is inspected once even when several of its hardpoints are connected.
                if (!connectedFrames.Contains(connectedHardpoints[i].parentFrame))
                {
                    connectedFrames.Add(connectedHardpoints[i].parentFrame);
                    if (connectedHardpoints[i].parentFrame.FRAME_TYPE == FrameType.Hopper || connectedHardpoints[i].parentFrame.FRAME_TYPE == FrameType.Freighter)
                    {
                        // Only the first frame with room takes the block; later frames are still
                        // recorded but receive nothing.
                        if (!dropped)
                        {
                            // A hopper holding FRAME_HOPPERSIZE blocks or more is full, so with
                            // size 50 a hopper at 50 is skipped and one at 49 accepts.
                            if (connectedHardpoints[i].parentFrame.Hopper.Count < connectedHardpoints[i].parentFrame.FRAME_HOPPERSIZE)
                            {
                                dropped = true;
                                connectedHardpoints[i].parentFrame.Hopper.Add(blo);
                            }
                        }
                    }
                }
            }

            // This loop runs even after a hopper accepted the block, but the dropped flag stops a
            // second placement.
            for (int i = 0; i < connectedHardpoints.Count; i++)
            {
                for (int j = 0; j < Global.BotList.Count; j++)
                {
                    Bot bot = Global.BotList[j];
                    if (bot.dock == connectedHardpoints[i] && bot.isDeployed)
                    {
                        for (int k = 0; k < Global.PlanetoidList.Count; k++)
                        {
                            // A bot counts as holding a planetoid when the second body of its
                            // deploy joint is that planetoid's circle body.
                            if (bot.deployJoint.BodyB == Global.PlanetoidList[k].circleBody)
                            {
                                if (!dropped)
                                {
                                    if (Global.PlanetoidList[k].Blocks.Count < Global.PlanetoidList[k].MAX_ORE)
                                    {
                                        dropped = true;
                                        // The block gets a random position around the planetoid
                                        // centre, with half the diameter as the radius, before it
                                        // joins the planetoid's block list.
                                        blo.Position = RegionGenerator.GetRandomPosition((int)Global.PlanetoidList[k].circleBody.Position.X, (int)Global.PlanetoidList[k].circleBody.Position.Y, Global.PlanetoidList[k].diameter / 2, .05, 1);
                                        Global.PlanetoidList[k].Blocks.Add(blo);
                                        Hopper.Remove(blo);
                                    }
                                }
                            }
                        }
                    }

                }
            }


            return dropped;
        }

        /// <summary>
        /// The ray-cast callback and the hit lists are static, so one set is shared by every Frame
        /// instance.
        /// </summary>
        internal static RayCastCallback _BeamCallback = new RayCastCallback(BeamHitCallback);
        static List<Body> hitBodies = new List<Body>();
        static List<float> hitFrac = new List<float>();
        static List<float> hitFracPlus = new List<float>();
        static List<Vector2> hitVSource = new List<Vector2>();


        /// <summary>
        /// Cycles switchMode 0, 1, 2 and back to 0 on each right click, e.g. 2 becomes 0 and 1
        /// becomes 2. The click is ignored when any of this frame's hardpoints lies on the control
        /// network of another player's docked bot.
        /// </summary>
        private void clickable_OnRightClick(Button sender)
        {
            bool isDifferent = true; 
            for (int i = 0; i < Hardpoints.Count; i++)
            {
                //check other players
                for (int j = 0; j < Global.BotList.Count; j++)
                {
                    if (Global.BotList[j].dock != null)
                    {
                        // Only control docks of bots owned by someone other than
                        // Global.currentPlayer count; the current player's own networks never
                        // block the switch.
                        if (Global.BotList[j].dock.isControl && Global.BotList[j].owner != Global.currentPlayer)
                        {
                            List<Hardpoint> otherPlayerHardpoints = Global.BotList[j].dock.GetConnectedHardpoints(true);
                            for (int k = 0; k < otherPlayerHardpoints.Count; k++)
                            {
                                if (otherPlayerHardpoints[k] == Hardpoints[i])
                                {
                                    // The scan keeps going after a match; one match is enough to
                                    // leave switchMode unchanged.
                                    isDifferent = false; 
                                }
                            }
                        }
                    }
                }
            }
            if (isDifferent)
            {
                if (switchMode < 2)
                {
                    switchMode++; 
                }
                else
                {
                    switchMode = 0; 
                }
            }
        }
        /// <summary>
        /// Points each currently selected bot's beaconBody at this frame's physics body; unselected
        /// bots keep their previous beacon, and with none selected nothing changes.
        /// </summary>
        private void clickableBeacon_OnRightClick(Button sender)
        {
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (Global.BotList[i].isSelected)
                {
                    Global.BotList[i].beaconBody = frameBody;
                }
            }
        }

        /// <summary>
        /// Marks the bots attached to this frame's network as recently damaged; a frame without
        /// hardpoints does nothing.
        /// </summary>
        public void Damaged()
        {
            if (Hardpoints.Count > 0)
            {
                List<Hardpoint> connectedHardpoints;
                // The traversal is chosen by the kind of the first hardpoint only: control-aware
                // for a control hardpoint, non-control otherwise.
                if (Hardpoints[0].isControl)
                {
                    connectedHardpoints = Hardpoints[0].GetConnectedHardpoints(true);
                }
                else
                {
                    connectedHardpoints = Hardpoints[0].GetConnectedHardpointsNonControl();
                }
                List<Bot> connectedBots = Hardpoints[0].GetConnectedBots(connectedHardpoints);
                for (int i = 0; i < connectedBots.Count; i++)
                {
                    // Exact type comparison: only BuildBot and BrainerBot themselves get the
                    // countdown, not types derived from them.
                    if (connectedBots[i].GetType() == typeof(BuildBot) || connectedBots[i].GetType() == typeof(BrainerBot))
                    {
                        // The countdown is reset to 100 on every call, so repeated damage keeps it
                        // at 100 rather than adding to it.
                        connectedBots[i].damagedCountdown = 100; 
                    }
                }
            }
        }

        private void clickable_OnRightHeld(Button sender)
        {
        }

        /// <summary>
        /// Draws in layers: stored ore for freighter and hopper frames or the range circle for a
        /// built ConZone, then the frame texture tinted by build progress, then claw or catapult
        /// pieces, hardpoints, turrets and last the health bar. Positions come from the physics
        /// body plus the camera offset fields.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // The 1x1 texture is built from the sprite batch's GraphicsDevice on the first draw
            // only; healthTexDone stops it being recreated on later frames.
            if (!healthTexDone)
            {
                healthTexDone = true; 
                SimpleTexture = new Texture2D(spriteBatch.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
                SimpleTexture.SetData<int>(pixel, 0, SimpleTexture.Width * SimpleTexture.Height);
            }

            if (FRAME_TYPE == FrameType.Freighter)
            {
                // One block sprite is drawn per ten stored blocks, using Hopper[0], Hopper[10] and
                // so on; Hopper.Count / 10 is integer division, so 29 blocks draw two sprites and
                // 9 draw none.
                for (int j = 0; j < Math.Floor((double)(Hopper.Count / 10)); j++)
                {
                    // Blocks sit five units apart in rows of six; each threshold below overrides
                    // offsety and shifts offsetx on top of earlier shifts. Example: j = 12 starts
                    // at 60 - 35 - 20 = 5, moves to -25 at j >= 6 and to 31 at j >= 12, with
                    // offsety 4 - 20 = -16.
                    int offsetx = (j * 5) - FRAME_2CONNECTWIDTH / 2 - 20;
                    int offsety = 4 - FRAME_2CONNECTHEIGHT / 2;
                    if (j >= 6)
                    {
                        offsety = 10 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx -= 30;
                    }
                    if (j >= 12)
                    {
                        offsety = 4 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx += 56;
                    }
                    if (j >= 18)
                    {
                        offsety = 10 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx -= 30;
                    }
                    if (j >= 24)
                    {
                        offsety = 30 - FRAME_2CONNECTHEIGHT / 2;
                        // From j = 24 the x offset restarts, so the later rows repeat the earlier
                        // columns lower down, at offsety 10 and 15 instead of -16 and -10.
                        offsetx = ((j - 24) * 5) - FRAME_2CONNECTWIDTH / 2 - 20;
                    }
                    if (j >= 30)
                    {
                        offsety = 35 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx -= 30;
                    }
                    if (j >= 36)
                    {
                        offsety = 30 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx += 56;
                    }
                    if (j >= 42)
                    {
                        offsety = 35 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx -= 30;
                    }


                    // Rotates the (offsetx, offsety) offset by the body's rotation. Atan drops the
                    // sign of offsety, so dist is negated for negative offsety to restore it; at
                    // rotation 0 this yields newX1 = offsetx and newY1 = offsety. No row uses
                    // offsety zero, so the division stays finite.
                    float newdist1 = (float)offsetx;
                    float newdist2 = (float)offsety;
                    double dist = Math.Sqrt(newdist1 * newdist1 + newdist2 * newdist2);
                    if (newdist2 < 0) dist = -dist;
                    double ratio = newdist1 / newdist2;
                    double angle = Math.Atan(ratio);
                    float newX1 = (float)(Math.Sin(frameBody.Rotation + angle) * dist);
                    float newY1 = (float)(Math.Cos(frameBody.Rotation + angle) * dist);
                    Hopper[j*10].mRotation = frameBody.Rotation; 
                    // newY1 is subtracted, so a positive offsety moves the block up the screen.
                    Hopper[j*10].Draw(spriteBatch, frameBody.Position.X + newX1 + cameraPositionX, frameBody.Position.Y - newY1 + cameraPositionY);
                }
            }
            else if (FRAME_TYPE == FrameType.Hopper)
            {
                for (int j = 0; j < Math.Floor((double)(Hopper.Count / 10)); j++)
                {
                    // Hopper frames use rows of nine starting at x = -20; each row threshold
                    // subtracts another 45, e.g. j = 9 gives 45 - 20 - 45 = -20 with offsety -10,
                    // and the third and fourth rows sit at offsety 10 and 15.
                    int offsetx = (j * 5) - FRAME_2CONNECTWIDTH / 2 + 15;
                    int offsety = 5 - FRAME_2CONNECTHEIGHT / 2;
                    if (j >= 9)
                    {
                        offsety = 10 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx -= 45;
                    }
                    if (j >= 18)
                    {
                        offsety = 30 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx -= 45;
                    }
                    if (j >= 27)
                    {
                        offsety = 35 - FRAME_2CONNECTHEIGHT / 2;
                        offsetx -= 45;
                    }


                    float newdist1 = (float)offsetx;
                    float newdist2 = (float)offsety;
                    double dist = Math.Sqrt(newdist1 * newdist1 + newdist2 * newdist2);
                    if (newdist2 < 0) dist = -dist;
                    double ratio = newdist1 / newdist2;
                    double angle = Math.Atan(ratio);
                    float newX1 = (float)(Math.Sin(frameBody.Rotation + angle) * dist);
                    float newY1 = (float)(Math.Cos(frameBody.Rotation + angle) * dist);
                    Hopper[j*10].mRotation = frameBody.Rotation;
                    Hopper[j*10].Draw(spriteBatch, frameBody.Position.X + newX1 + cameraPositionX, frameBody.Position.Y - newY1 + cameraPositionY);
                }
            }            
            else if (built && FRAME_TYPE == FrameType.ConZone)
            {
                if (showCircle)
                {
                    if (Global.showTrans != 0)
                    {
                        // The 1400-square circle is centred on the body, hence the 700 offset,
                        // drawn with a blue tint and alpha 1.
                        spriteBatch.Draw(oreCircle, new Rectangle((int)frameBody.Position.X + cameraPositionX - 700, (int)frameBody.Position.Y + cameraPositionY - 700, 1400, 1400), new Rectangle(0, 0, 100, 100), new Color(100, 100, 255, 1));
                        // Clearing showCircle means the circle appears for a single draw each time
                        // it is set, and only while Global.showTrans is non-zero.
                        showCircle = false;
                    }
                }
            }

            // Build progress scales brightness and alpha from 100 at zero to 255 when complete;
            // half built gives 155 * 0.5 = 77.5, truncated to 77, plus 100 = 177.
            float transperc = (float)((float)FRAME_CURRENTBUILD / (float)FRAME_MAXBUILD);
            int colorK = (int)((float)(255-100) * transperc) + 100;
            Color newCol = new Color(colorK, colorK, colorK, colorK);
            if (stasis)
            {
                // Stasis swaps the grey for a blue tint but keeps the build-progress alpha.
                newCol = new Color(100, 100, 255, colorK);
            }
            // The rotation origin sits 30 texture pixels below centre for mining frames and 18 for
            // catapults, so those sprites pivot off-centre; all other types pivot at the centre.
            if (FRAME_TYPE == FrameType.Mining)
            {
                spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, Size.Width, Size.Height), newCol, frameBody.Rotation, new Vector2((float)(Size.Width / 2), (float)(Size.Height / 2 + 30)), SpriteEffects.None, 0);
            }
            else if (FRAME_TYPE == FrameType.Catapult)
            {
                spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, Size.Width, Size.Height), newCol, frameBody.Rotation, new Vector2((float)(Size.Width / 2), (float)(Size.Height / 2 + 18)), SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, Size.Width, Size.Height), newCol, frameBody.Rotation, new Vector2((float)(Size.Width / 2), (float)(Size.Height / 2)), SpriteEffects.None, 0);
            }

            if (FRAME_TYPE == FrameType.Claw)
            {
                // Each claw piece uses a 280 by 541 source area rotated about (140, 270) and
                // follows its own piece body's rotation.
                spriteBatch.Draw(texpiece1, piece1Rec, new Rectangle(0, 0, 280, 541), newCol, piece1.Rotation, new Vector2(140, 270), SpriteEffects.None, 0);
                spriteBatch.Draw(texpiece2, piece2Rec, new Rectangle(0, 0, 280, 541), newCol, piece2.Rotation, new Vector2(140, 270), SpriteEffects.None, 0);
            }
            else if (FRAME_TYPE == FrameType.Catapult)
            {
                // Catapult pieces use a 26 by 80 source area rotated about its centre, (13, 40),
                // each following its own piece body.
                spriteBatch.Draw(texpiece3, piece3Rec, new Rectangle(0, 0, 26, 80), newCol, piece3.Rotation, new Vector2(13, 40), SpriteEffects.None, 0);
                spriteBatch.Draw(texpiece4, piece4Rec, new Rectangle(0, 0, 26, 80), newCol, piece4.Rotation, new Vector2(13, 40), SpriteEffects.None, 0);
            }

            
            for (int i = 0; i < Hardpoints.Count; i++)
            {
                Hardpoints[i].Draw(spriteBatch);
            }

            for (int i = 0; i < turretList.Count; i++)
            {
                turretList[i].Draw(spriteBatch);
            }

            // The health bar is drawn only once FrameHealth research is done and while the buy
            // panel shows.
            if (ResearchList.resList[(int)Res.FrameHealth].isResearched && Global.showBuyPanel)
            {
                double healthperc = (double)FRAME_CURRENTHEALTH / (double)FRAME_MAXHEALTH;
                double newWidth = ((double)backgroundRectangle.Width * healthperc);
                // backgroundRectangle is placed by its centre, so the bar starts at X minus half
                // the width and sits 8 pixels below the bottom edge, 2 pixels high. Example: a
                // 140-wide frame at half health gets a 70-pixel bar.
                spriteBatch.Draw(SimpleTexture, new Rectangle(backgroundRectangle.X - backgroundRectangle.Width / 2, backgroundRectangle.Y + (backgroundRectangle.Height / 2) + 8, (int)newWidth, 2), healthCol);
            }
        }

        /// <summary>
        /// The first test pads the view by five times the sprite width and height on each side; if
        /// it fails, claw frames get a second test with a fixed 800-unit margin, and other types
        /// return false. The parameters shadow the camera fields that Draw uses.
        /// </summary>
        public bool isOnScreen(int cameraPositionX, int cameraPositionY, int gWidth, int gHeight)
        {
            bool returnFlag = false; 
            if (frameBody.Position.X + cameraPositionX + Size.Width * 5 > -cameraPositionX
                && frameBody.Position.X + cameraPositionX - Size.Width * 5 < -cameraPositionX + gWidth
                  && frameBody.Position.Y + cameraPositionY + Size.Height * 5 > -cameraPositionY
                  && frameBody.Position.Y + cameraPositionY - Size.Height * 5 < -cameraPositionY + gHeight)
            {
                returnFlag = true; 
            }
            else if (FRAME_TYPE == FrameType.Claw)
            {
                if (frameBody.Position.X + cameraPositionX + 800 > -cameraPositionX
                   && frameBody.Position.X + cameraPositionX - 800 < -cameraPositionX + gWidth
                  && frameBody.Position.Y + cameraPositionY + 800 > -cameraPositionY
                  && frameBody.Position.Y + cameraPositionY - 800 < -cameraPositionY + gHeight)
                {
                    returnFlag = true; 
                }
                else
                {
                    returnFlag = false; 
                }
            }
            return returnFlag; 
        }

    }
}

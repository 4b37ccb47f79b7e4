/*
 * Runs one game tick for a placed frame. It copies the physics body's position into screen
 * rectangles and advances the build and repair counters. While stasis is active it holds the
 * bodies static, and once the frame reaches full build it lays out its hardpoints and tunes the
 * physics body a single time. After that, a single else-if chain picks one behaviour by
 * FRAME_TYPE: mining ore near stars, ray-cast sensors, tractor and launch forces, star capture, or
 * the charging cannon. Those behaviours share state through the Global lists (FrameList, StarList,
 * BotList), through the hitBodies list that _BeamCallback ray casts fill, and through countdowns
 * such as genCounter. isPowered is read during the tick and cleared at the very end, so any
 * powered behaviour depends on isPowered being set to true again before the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics;
using Ruminate.GUI.Framework;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using ProjectMercury.Emitters;
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.DebugView;
using FarseerPhysics.Factories;
using ProjectMercury;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using ProjectMercury.Renderers;
using ProjectMercury.Modifiers;

namespace OreSome
{
    public partial class Frame : Sprite
    {
        #region Update

        /// <summary>
        /// Called once per tick. World positions become screen positions by adding the camera
        /// offsets; for example a body at (100, 50) with a camera offset of (-20, 10) is drawn at
        /// (80, 60). The world w is used for hardpoint content loading, hardpoint updates and the
        /// Beacon proximity query, while most other physics queries in this method go through
        /// Global.world.
        /// </summary>
        public virtual void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // When research entry 49 is researched, build progress is forced to its maximum on
            // every call. An unbuilt frame therefore completes its one-time construction at the
            // check further down in this same call, without waiting on any ConZone.
            if (ResearchList.resList[49].isResearched)
            {
                FRAME_CURRENTBUILD = FRAME_MAXBUILD;
            }

            // Position mirrors the physics body, so it must be refreshed before anything below
            // derives screen rectangles or hardpoint offsets from it.
            Position.X = frameBody.Position.X;
            Position.Y = frameBody.Position.Y;
            
            // The offsets are kept on the instance and overwrite the values from the previous
            // call.
            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;

            // The background rectangle's X and Y receive the body position plus camera offset,
            // truncated to int; its width and height are left untouched here.
            backgroundRectangle.X = (int)Position.X + cameraPositionX;
            backgroundRectangle.Y = (int)Position.Y + cameraPositionY;

            // Size copies the rectangle's dimensions; the clickable button near the end of this
            // method takes its width and height from Size.
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;

            // Each optional extra body (piece1 to piece4) gets its screen rectangle moved the same
            // way; a null piece is skipped, so single-body frames leave those rectangles
            // unchanged.
            if (piece1 != null)
            {
                piece1Rec.X = (int)piece1.Position.X + cameraPositionX;
                piece1Rec.Y = (int)piece1.Position.Y + cameraPositionY;
            }

            if (piece2 != null)
            {
                piece2Rec.X = (int)piece2.Position.X + cameraPositionX;
                piece2Rec.Y = (int)piece2.Position.Y + cameraPositionY;
            }

            if (piece3 != null)
            {
                piece3Rec.X = (int)piece3.Position.X + cameraPositionX;
                piece3Rec.Y = (int)piece3.Position.Y + cameraPositionY;
            }

            if (piece4 != null)
            {
                piece4Rec.X = (int)piece4.Position.X + cameraPositionX;
                piece4Rec.Y = (int)piece4.Position.Y + cameraPositionY;
            }

            // Scratch locals are declared once and reused across the build, construction and
            // behaviour sections below.
            int rx;
            float dist;
            float xoff;
            float yoff;
            float actualX;
            float actualY;

            // Build and repair tick. buildCooldown drops by one per call and, while it is nonzero,
            // nothing is built. At zero, an unbuilt frame looks for every ConZone frame whose
            // showCircle flag is set. Repair only happens here, so health is restored only while
            // the frame is still unbuilt.
            if (buildCooldown == 0)
            {
                if (!built)
                {
                    // Every qualifying zone in range adds its own increment, so two overlapping
                    // zones give +2 build in one call (and +100 health), not +1.
                    for (rx = 0; rx < Global.FrameList.Count; rx++)
                    {
                        if (Global.FrameList[rx].FRAME_TYPE == FrameType.ConZone && Global.FrameList[rx].showCircle == true)
                        {
                            xoff = Global.FrameList[rx].frameBody.Position.X - frameBody.Position.X;
                            yoff = Global.FrameList[rx].frameBody.Position.Y - frameBody.Position.Y;
                            // Straight-line distance between body centres; offsets of 300 and 400
                            // give 500, which is inside the 700 radius, and that radius matches
                            // the 700 ring drawn for a powered ConZone.
                            dist = (float)Math.Sqrt((double)(xoff * xoff + yoff * yoff));
                            if (dist < (float)700)
                            {
                                // The cooldown of 100 calls is set only when progress or health
                                // actually changes. A frame that is already at full build and full
                                // health leaves the cooldown at 0 and rescans on the next call.
                                if (FRAME_CURRENTBUILD < FRAME_MAXBUILD)
                                {
                                    buildCooldown = 100;
                                    FRAME_CURRENTBUILD++;
                                }

                                if (FRAME_CURRENTHEALTH < FRAME_MAXHEALTH)
                                {

                                    buildCooldown = 100;
                                    // Health rises by 50 and is clamped to the maximum; for
                                    // example 980 of 1000 becomes 1030 and is then cut back to
                                    // 1000.
                                    FRAME_CURRENTHEALTH += 50;
                                    if (FRAME_CURRENTHEALTH > FRAME_MAXHEALTH)
                                    {
                                        FRAME_CURRENTHEALTH = FRAME_MAXHEALTH;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Counts down between build steps; with the 100 set above, the next step can
                // happen 100 calls later.
                buildCooldown--;
            }

            // Stasis release: once stasisCountdown reaches 0 while stasis is still set, the main
            // body and every non-null piece become dynamic again and stasis clears. With a
            // countdown of 3, three calls freeze (3→2, 2→1, 1→0) and the fourth call releases.
            if (stasis == true && stasisCountdown == 0)
            {
                // Release must reach every piece as well as frameBody, otherwise a piece would
                // stay pinned while the rest of the frame moved.
                frameBody.IsStatic = false;
                if (piece1 != null)
                {
                    piece1.IsStatic = false;
                }
                if (piece2 != null)
                {
                    piece2.IsStatic = false;
                }
                if (piece3 != null)
                {
                    piece3.IsStatic = false;
                }
                if (piece4 != null)
                {
                    piece4.IsStatic = false;
                }
                stasis = false;
            }
            else if (stasis == true)
            {
                // While frozen, the stasis particle effect fires at the body's screen position on
                // each call before the countdown drops.
                Vector2 actualPosition = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                ExtendedParticleEffect.Trigger(stasisEffect, ref actualPosition, 100, frameBody.Rotation, 0);

                stasisCountdown--;
                // IsStatic is reasserted on every frozen call rather than once, so the bodies stay
                // fixed for the whole countdown.
                frameBody.IsStatic = true;
                if (piece1 != null)
                {
                    piece1.IsStatic = true;
                }
                if (piece2 != null)
                {
                    piece2.IsStatic = true;
                }
                if (piece3 != null)
                {
                    piece3.IsStatic = true;
                }
                if (piece4 != null)
                {
                    piece4.IsStatic = true;
                }
            }

            // Temporaries for the one-time hardpoint layout; the data1 to data4 names are reused
            // by several frame types for their extra hardpoints.
            Hardpoint hp1;
            Hardpoint hp2;
            Hardpoint hp3;
            Hardpoint hp4;
            Hardpoint data1;
            Hardpoint data2;
            Hardpoint data3;
            Hardpoint data4;

            Vector2 offsetVector;

            // One-time construction, entered when build progress is full and the frame is not yet
            // built; built is set to true at its end, so it never runs twice. Each branch places
            // hardpoints in an unrotated local layout (body position plus fixed offsets plus half
            // of the type's size constants) and the loop after the branches rotates them to the
            // body's current angle.
            if (FRAME_CURRENTBUILD >= FRAME_MAXBUILD && built == false)
            {
                // These bool comparisons are joined with the non-short-circuit | operator, which
                // evaluates every test but yields the same result as ||. All seven types share the
                // two-hardpoint layout built from the 2Connect size constants.
                if (FRAME_TYPE == FrameType.Detector | FRAME_TYPE == FrameType.Speed | FRAME_TYPE == FrameType.Default | FRAME_TYPE == FrameType.Anchor | FRAME_TYPE == FrameType.Solar | FRAME_TYPE == FrameType.Nuke | FRAME_TYPE == FrameType.Hopper)
                {
                    // A Hopper swaps buttonBack for its own texture, but no clickable is created
                    // for it in this branch.
                    if (FRAME_TYPE == FrameType.Hopper)
                    {
                        buttonBack = Global.content.Load<Texture2D>(FRAME_HOPPERASSETNAME);
                    }

                    // Only the Detector of this group gets a right-clickable button, using the
                    // same texture for all four button states.
                    if (FRAME_TYPE == FrameType.Detector)
                    {
                        clickable = new Button(buttonBack, buttonBack, buttonBack, buttonBack);
                        clickable.OnRightClick += clickable_OnRightClick;
                    }

                    // Example layout: with the body at x=500 and a half-width of 50, hp1 sits at
                    // x=500-60+50=490 and hp2 at 500+10+50=560 before rotation, 70 units apart on
                    // the same row.
                    offsetVector = new Vector2(FRAME_2CONNECTWIDTH / 2, FRAME_2CONNECTHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 60 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                }
                else if (FRAME_TYPE == FrameType.BlackHole)
                {
                    // BlackHole gets four hardpoints in two rows (Y-10 and Y-50) and two columns
                    // (X-140 and X+10), plus two more far up at Y-370. The add order fixes their
                    // indices: hp1 becomes Hardpoints[0], which the BlackHole behaviour uses as
                    // its starting point when it collects connected bots and claws.
                    offsetVector = new Vector2(FRAME_BLACKHOLEWIDTH / 2, FRAME_BLACKHOLEHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 140 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 140 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);

                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 125 + (int)offsetVector.X, (int)frameBody.Position.Y - 370 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data2 = new Hardpoint(false, (int)frameBody.Position.X - 5 + (int)offsetVector.X, (int)frameBody.Position.Y - 370 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);

                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                    Hardpoints.Add(data2);
                }
                else if (FRAME_TYPE == FrameType.Invulnerablity)
                {
                    // Invulnerability uses the same four-point grid shape as BlackHole but with
                    // rows at Y-60 and Y-100; hp1 is Hardpoints[0], the start of its connection
                    // search later.
                    offsetVector = new Vector2(FRAME_INVULNWIDTH / 2, FRAME_INVULNHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 140 + (int)offsetVector.X, (int)frameBody.Position.Y - 60 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 60 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 140 + (int)offsetVector.X, (int)frameBody.Position.Y - 100 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 100 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                }
                else if (FRAME_TYPE == FrameType.Power | FRAME_TYPE == FrameType.Block)
                {
                    // Power and Block share a two-point layout and a right-click button. Only
                    // Power sets isPowering, and no code in this method clears it for a Power
                    // frame afterwards, whereas Solar and Detector reset it on every call.
                    clickable = new Button(buttonBack, buttonBack, buttonBack, buttonBack);
                    clickable.OnRightClick += clickable_OnRightClick;

                    offsetVector = new Vector2(FRAME_POWERWIDTH / 2, FRAME_POWERHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 47 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);

                    if (FRAME_TYPE == FrameType.Power)
                    {
                        isPowering = true;
                    }
                }
                else if (FRAME_TYPE == FrameType.Launcher)
                {
                    // Launcher reuses the Beacon size constants. hp2 must be added second because
                    // LaunchPart reads Hardpoints[1] as its launch point; it is also flagged
                    // isPurple.
                    offsetVector = new Vector2(FRAME_BEACONWIDTH / 2, FRAME_BEACONHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 45 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);

                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2.isPurple = true;
                    Hardpoints.Add(hp2);
                }
                else if (FRAME_TYPE == FrameType.Beacon)
                {
                    // Beacon's button is wired to a separate right-click handler from the other
                    // clickable frames, and it has a single hardpoint.
                    clickable = new Button(buttonBack, buttonBack, buttonBack, buttonBack);
                    clickable.OnRightClick += clickableBeacon_OnRightClick;

                    offsetVector = new Vector2(FRAME_BEACONWIDTH / 2, FRAME_BEACONHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 55 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);
                }
                else if (FRAME_TYPE == FrameType.ConZone | FRAME_TYPE == FrameType.AIZone)
                {
                    // ConZone and AIZone share one hardpoint at X-90. AntiSpawn below uses the
                    // same size constants but sits three units further right, at X-87.
                    offsetVector = new Vector2(FRAME_AIZONEWIDTH / 2, FRAME_AIZONEHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 90 + (int)offsetVector.X, (int)frameBody.Position.Y - 15 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);
                }
                else if (FRAME_TYPE == FrameType.AntiSpawn)
                {
                    offsetVector = new Vector2(FRAME_AIZONEWIDTH / 2, FRAME_AIZONEHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 87 + (int)offsetVector.X, (int)frameBody.Position.Y - 15 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);
                }
                else if (FRAME_TYPE == FrameType.JumpDrive)
                {
                    // JumpDrive has a four-point grid; hp1 becomes Hardpoints[0], which
                    // JumpDrivePart uses to discover connected bots and claws.
                    offsetVector = new Vector2(FRAME_JUMPDRIVEWIDTH / 2, FRAME_JUMPDRIVEHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 60 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 60 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                }
                else if (FRAME_TYPE == FrameType.Carrier)
                {
                    // Carrier has a four-point grid plus a fifth hardpoint constructed with true
                    // and passed typeof(BuildBot) through SetSpecialHardpoint. Being added last,
                    // that hardpoint is Hardpoints[4].
                    offsetVector = new Vector2(FRAME_CARRIERWIDTH / 2, FRAME_CARRIERHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(true, (int)frameBody.Position.X - 45 + (int)offsetVector.X, (int)frameBody.Position.Y - 42 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BuildBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.DataBrain)
                {
                    // DataBrain uses the same coordinates as Carrier; the only difference is the
                    // bot type passed to SetSpecialHardpoint for the fifth hardpoint.
                    offsetVector = new Vector2(FRAME_DATABRAINWIDTH / 2, FRAME_DATABRAINHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(true, (int)frameBody.Position.X - 45 + (int)offsetVector.X, (int)frameBody.Position.Y - 42 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BrainerBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Wall)
                {
                    // Wall's two end hardpoints are 316 units apart (X-306 and X+10), and the
                    // special BoomerBot hardpoint sits between them at X-144, below the row.
                    offsetVector = new Vector2(FRAME_WALLWIDTH / 2, FRAME_WALLHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 306 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 144 + (int)offsetVector.X, (int)frameBody.Position.Y + 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BoomerBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Overloader)
                {
                    // Overloader has two end hardpoints 160 apart and a BufferBot hardpoint at
                    // X-69, Y-25.
                    offsetVector = new Vector2(FRAME_OVERLOADERWIDTH / 2, FRAME_OVERLOADERHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 150 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 69 + (int)offsetVector.X, (int)frameBody.Position.Y - 25 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BufferBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Bombard)
                {
                    // Bombard takes its width from FRAME_SUPERWIDTH and its height from its own
                    // constant, the same mix used by Claw, Ram, Engine and Mining.
                    offsetVector = new Vector2(FRAME_SUPERWIDTH / 2, FRAME_BOMBARDHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 60 + (int)offsetVector.X, (int)frameBody.Position.Y + 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BlasterBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Recycler)
                {
                    // Recycler has a wide four-point grid with columns at X-200 and X+10 and no
                    // special hardpoint.
                    offsetVector = new Vector2(FRAME_RECYCLERWIDTH / 2, FRAME_RECYCLERHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 200 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 200 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);

                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                }
                else if (FRAME_TYPE == FrameType.Tractor)
                {
                    // Tractor has a four-point grid 190 wide plus a BonderBot hardpoint below the
                    // centre at X-83.
                    offsetVector = new Vector2(FRAME_TRACTORWIDTH / 2, FRAME_TRACTORHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 180 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 180 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 83 + (int)offsetVector.X, (int)frameBody.Position.Y + 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BonderBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Catapult)
                {
                    // Catapult borrows the Tractor width. Every Y coordinate gets an extra -18,
                    // moving all three hardpoints up by 18 compared with the Tractor layout.
                    offsetVector = new Vector2(FRAME_TRACTORWIDTH / 2, FRAME_CATAPULTHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 180 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y - 18, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y - 18, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 83 + (int)offsetVector.X, (int)frameBody.Position.Y + 10 + (int)offsetVector.Y - 18, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BlowerBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Claw)
                {
                    // Claw first adds hp1, hp2 and a BinderBot hardpoint (indices 0 to 2). It then
                    // builds four hardpoints on the claw pieces themselves, using piece1 and
                    // piece2 positions instead of frameBody, so both pieces must exist by the time
                    // construction runs.
                    offsetVector = new Vector2(FRAME_SUPERWIDTH / 2, FRAME_CLAWHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 60 + (int)offsetVector.X, (int)frameBody.Position.Y + 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BinderBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(data1);

                    // data1 is reassigned here; the BinderBot hardpoint already stored in
                    // Hardpoints is kept. Assuming pieceHardpoints starts empty, these four are
                    // later appended in the order data2, data3, data4, data1, becoming
                    // Hardpoints[3] to [6]. ClawPart's test pairs Hardpoints[4] (data3, on piece1)
                    // with Hardpoints[6] (data1, on piece2).
                    data2 = new Hardpoint(false, (int)piece1.Position.X - 203 + 268, (int)piece1.Position.Y - 30 + 305, cameraPositionX, cameraPositionY, this);
                    data3 = new Hardpoint(false, (int)piece1.Position.X + 81 + 268, (int)piece1.Position.Y - 280 + 308, cameraPositionX, cameraPositionY, this);
                    data4 = new Hardpoint(false, (int)piece2.Position.X + 81 - 300, (int)piece2.Position.Y - 30 + 300, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)piece2.Position.X - 203 - 300, (int)piece2.Position.Y - 280 + 305, cameraPositionX, cameraPositionY, this);

                    // parentPiece ties each of these hardpoints to the claw piece it was
                    // positioned from, rather than to the main frame body.
                    data2.parentPiece = piece1;
                    data3.parentPiece = piece1;
                    data4.parentPiece = piece2;
                    data1.parentPiece = piece2;

                    // These need their own LoadContent call because the loading loop after the
                    // branches only walks Hardpoints, and these are not in Hardpoints until after
                    // that loop.
                    data2.LoadContent(Global.content, w);
                    data3.LoadContent(Global.content, w);
                    data4.LoadContent(Global.content, w);
                    data1.LoadContent(Global.content, w);

                    // Held in pieceHardpoints for now so the rotation loop below does not
                    // reposition them about frameBody, since their coordinates were taken from the
                    // pieces.
                    pieceHardpoints.Add(data2);
                    pieceHardpoints.Add(data3);
                    pieceHardpoints.Add(data4);
                    pieceHardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Ram)
                {
                    // Ram has the standard super-size grid plus a BouncerBot hardpoint below the
                    // centre at X-60.
                    offsetVector = new Vector2(FRAME_SUPERWIDTH / 2, FRAME_RAMHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 60 + (int)offsetVector.X, (int)frameBody.Position.Y + 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BouncerBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Engine)
                {
                    // Engine is like Ram, except its BoosterBot hardpoint sits above the grid at
                    // Y-70 instead of below it.
                    offsetVector = new Vector2(FRAME_SUPERWIDTH / 2, FRAME_ENGINEHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 60 + (int)offsetVector.X, (int)frameBody.Position.Y - 70 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BoosterBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Mining)
                {
                    // Mining shifts the whole super-size layout by an extra -30 in Y; the
                    // BreakerBot hardpoint ends up at Y-20.
                    offsetVector = new Vector2(FRAME_SUPERWIDTH / 2, FRAME_MININGHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 30 - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 30 - 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 130 + (int)offsetVector.X, (int)frameBody.Position.Y - 30 - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 30 - 50 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 60 + (int)offsetVector.X, (int)frameBody.Position.Y - 30 + 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    data1.SetSpecialHardpoint(typeof(BreakerBot));
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.FourConnect)
                {
                    // FourConnect forms a cross: left and right points share Y-70, while top and
                    // bottom share X-70 at Y-150 and Y+10.
                    offsetVector = new Vector2(FRAME_4CONNECTWIDTH / 2, FRAME_4CONNECTHEIGHT / 2);

                    hp1 = new Hardpoint(false, (int)frameBody.Position.X - 150 + (int)offsetVector.X, (int)frameBody.Position.Y - 70 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 10 + (int)offsetVector.X, (int)frameBody.Position.Y - 70 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 70 + (int)offsetVector.X, (int)frameBody.Position.Y - 150 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X - 70 + (int)offsetVector.X, (int)frameBody.Position.Y + 10 + (int)offsetVector.Y, cameraPositionX, cameraPositionY, this);
                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                }
                else if (FRAME_TYPE == FrameType.TwoCommand)
                {
                    // The command-style layouts from here on subtract the half-size instead of
                    // adding it and then add 20 (50 for hp3). hp3 is constructed with true.
                    offsetVector = new Vector2(FRAME_2COMMANDWIDTH / 2, FRAME_2COMMANDHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X + 130 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 10 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X - 10 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 10 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(true, (int)frameBody.Position.X + 45 - (int)offsetVector.X + 50, (int)frameBody.Position.Y - 10 - (int)offsetVector.Y + 50, cameraPositionX, cameraPositionY, this);

                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                }
                else if (FRAME_TYPE == FrameType.Freighter)
                {
                    // Freighter loads its own texture and listens for a held right button
                    // (OnRightHeld) rather than a click. It reuses the 2Command size constants for
                    // five hardpoints.
                    buttonBack = Global.content.Load<Texture2D>(FRAME_FREIGHTERASSETNAME);
                    clickable = new Button(buttonBack, buttonBack, buttonBack, buttonBack);
                    clickable.OnRightHeld += clickable_OnRightHeld;

                    offsetVector = new Vector2(FRAME_2COMMANDWIDTH / 2, FRAME_2COMMANDHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X + 103 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 38 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X + 15 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 38 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(true, (int)frameBody.Position.X + 45 - (int)offsetVector.X + 50, (int)frameBody.Position.Y - 10 - (int)offsetVector.Y + 50, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 103 - (int)offsetVector.X + 20, (int)frameBody.Position.Y - 19 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X + 15 - (int)offsetVector.X + 20, (int)frameBody.Position.Y - 19 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);

                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                }
                else if (FRAME_TYPE == FrameType.Battle)
                {
                    // Battle has six hardpoints: two rows of two at Y+45 and Y-45, the centre hp3
                    // constructed with true, and data2 further down at Y+75.
                    offsetVector = new Vector2(FRAME_2COMMANDWIDTH / 2, FRAME_2COMMANDHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X + 130 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 45 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X - 10 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 45 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(true, (int)frameBody.Position.X + 45 - (int)offsetVector.X + 50, (int)frameBody.Position.Y - 10 - (int)offsetVector.Y + 50, cameraPositionX, cameraPositionY, this);
                    hp4 = new Hardpoint(false, (int)frameBody.Position.X + 130 - (int)offsetVector.X + 20, (int)frameBody.Position.Y - 45 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    data1 = new Hardpoint(false, (int)frameBody.Position.X - 10 - (int)offsetVector.X + 20, (int)frameBody.Position.Y - 45 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    data2 = new Hardpoint(false, (int)frameBody.Position.X + 60 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 75 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);

                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                    Hardpoints.Add(hp4);
                    Hardpoints.Add(data1);
                    Hardpoints.Add(data2);
                }
                else if (FRAME_TYPE == FrameType.LConnect)
                {
                    // LConnect places one hardpoint on top and one on the side, a 30-unit step
                    // apart in each axis, giving the L corner.
                    offsetVector = new Vector2(FRAME_LCONNECTWIDTH / 2, FRAME_LCONNECTHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X + 20 - (int)offsetVector.X + 20, (int)frameBody.Position.Y - 10 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X - 10 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 20 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);

                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                }
                else if (FRAME_TYPE == FrameType.TConnect)
                {
                    // TConnect places two hardpoints 70 apart on one row and a third centred above
                    // them.
                    offsetVector = new Vector2(FRAME_TCONNECTWIDTH / 2, FRAME_TCONNECTHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X + 60 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 40 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X - 10 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 40 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X + 25 - (int)offsetVector.X + 20, (int)frameBody.Position.Y - 10 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);

                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                }
                else if (FRAME_TYPE == FrameType.YConnect | FRAME_TYPE == FrameType.Splitter)
                {
                    // YConnect and Splitter share a three-point layout; only Splitter gets a
                    // right-click button. A FRAME_TYPE matched by none of these branches gets no
                    // hardpoints but still becomes built.
                    if (FRAME_TYPE == FrameType.Splitter)
                    {
                        clickable = new Button(buttonBack, buttonBack, buttonBack, buttonBack);
                        clickable.OnRightClick += clickable_OnRightClick;
                    }

                    offsetVector = new Vector2(FRAME_YCONNECTWIDTH / 2, FRAME_YCONNECTHEIGHT / 2);
                    hp1 = new Hardpoint(false, (int)frameBody.Position.X + 60 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 35 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp2 = new Hardpoint(false, (int)frameBody.Position.X - 10 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 10 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);
                    hp3 = new Hardpoint(false, (int)frameBody.Position.X - 10 - (int)offsetVector.X + 20, (int)frameBody.Position.Y + 62 - (int)offsetVector.Y + 20, cameraPositionX, cameraPositionY, this);

                    Hardpoints.Add(hp1);
                    Hardpoints.Add(hp2);
                    Hardpoints.Add(hp3);
                }

                // Rotation pass. Each hardpoint's offset from the body centre is read back from
                // its Position and re-projected with the body's angle r, using (cos r, sin r) for
                // the X offset and (sin r, -cos r) for the Y offset. At r=0 an offset of (10, 20)
                // lands at centre + (10, -20), so the Y offset is mirrored; at r=π/2 it lands at
                // centre + (20, 10).
                for (rx = 0; rx < Hardpoints.Count; rx++)
                {
                    // Content is loaded before the position is rewritten; every entry present in
                    // Hardpoints at this moment is loaded here exactly once.
                    Hardpoints[rx].LoadContent(Global.content, w);
                    actualX = (Hardpoints[rx].Position.X - frameBody.Position.X);
                    actualY = (Hardpoints[rx].Position.Y - frameBody.Position.Y);

                    offsetVector = new Vector2(frameBody.Position.X, frameBody.Position.Y);
                    offsetVector = new Vector2((float)Math.Sin((double)frameBody.Rotation) * actualY, -(float)Math.Cos((double)frameBody.Rotation) * actualY) + offsetVector;
                    offsetVector = new Vector2((float)Math.Cos((double)frameBody.Rotation) * actualX, (float)Math.Sin((double)frameBody.Rotation) * actualX) + offsetVector;
                    Hardpoints[rx].Position = offsetVector;
                }

                // Claw piece hardpoints join the main list only now, after rotation, so their
                // piece-based positions are kept and they still receive the per-tick Update below.
                for (rx = 0; rx < pieceHardpoints.Count; rx++)
                {
                    Hardpoints.Add(pieceHardpoints[rx]);
                }

                // Built frames get light linear damping and strong angular damping, and their mass
                // is divided by 20 (for example 200 becomes 10). Because this block runs once, the
                // division is not repeated on later calls.
                frameBody.LinearDamping = .1f;
                frameBody.AngularDamping = 1f;
                frameBody.Mass = frameBody.Mass / 20;

                // Each non-null piece gets the same damping and mass reduction, so a multi-body
                // frame keeps the same proportions between its bodies.
                if (piece1 != null)
                {
                    piece1.LinearDamping = .1f;
                    piece1.AngularDamping = 1f;
                    piece1.Mass = piece1.Mass / 20;
                }
                if (piece2 != null)
                {
                    piece2.LinearDamping = .1f;
                    piece2.AngularDamping = 1f;
                    piece2.Mass = piece2.Mass / 20;
                }

                if (piece3 != null)
                {
                    piece3.LinearDamping = .1f;
                    piece3.AngularDamping = 1f;
                    piece3.Mass = piece3.Mass / 20;
                }
                if (piece4 != null)
                {
                    piece4.LinearDamping = .1f;
                    piece4.AngularDamping = 1f;
                    piece4.Mass = piece4.Mass / 20;
                }

                // The body is given a small nonzero velocity of (0.1, 0.1) at the moment
                // construction finishes.
                frameBody.LinearVelocity = new Vector2(.1f, .1f);

                // Setting built closes the construction block for good and unlocks the per-type
                // behaviour chain below, which requires built == true in every branch.
                built = true;
            }

            // Both counters stop at 0 rather than going negative; genCounter gates ore generation
            // further down, where reaching 0 permits the next drop.
            if (startupCountdown > 0)
            {
                startupCountdown--;
            }

            if (genCounter > 0)
            {
                genCounter--;
            }

            // Every hardpoint, including any Claw piece hardpoints appended above, is updated each
            // call with the same camera offsets and world.
            for (rx = 0; rx < Hardpoints.Count; rx++)
            {
                Hardpoints[rx].Update(theGameTime, cameraPositionX, cameraPositionY, w);
            }

            // Scratch variables shared by all behaviour branches; only one branch runs per call,
            // so reusing them is harmless.
            float xOff;
            float yOff;
            double distance;
            GreenOre g;
            float off1;
            Vector2 newvect;
            float off;
            float off2;
            float rayLength;
            RedOre _r;
            Body firstBody;
            List<Star> targetPower;
            List<Hardpoint> Neighbours;
            List<Bot> ActiveBots;
            int hardCount;
            List<Star> targetStasis;
            float theta;

            double distance1;
            float x1;
            float y1;
            System.Func<Fixture, bool> rayCallbackFunc;
            aRayCastCallback rayCallback;

            int power;
            Explosion exp;

            Star s;

            float offOne;
            Vector2 off1Vect;
            int ix;
            int ix1;
            Vector2 point1;
            Vector2 point2;
            float dist2;
            Body beaconTarget1;
            double distHolder;
            Vector2 p1;
            Vector2 p2;
            AABB aabb1;
            int mode1;
            int mode2;
            float detectorRayDist;
            Vector2 new1Vect;
            bool lastTargetOne;

            #region SolSpawnMinOre
            // The behaviour chain below is a single if/else-if sequence, so at most one branch
            // runs per call. Solar clears isPowering and sets it again for any non-black-hole star
            // whose centre lies within 150 plus the star's radius; a star of diameter 100 must be
            // closer than 200.
            if (built == true && FRAME_TYPE == FrameType.Solar)
            {
                isPowering = false;

                for (rx = 0; rx < Global.StarList.Count; rx++)
                {
                    if (Global.StarList[rx].type != StarType.BlackHole)
                    {
                        xOff = Global.StarList[rx].circleBody.Position.X - frameBody.Position.X;
                        yOff = Global.StarList[rx].circleBody.Position.Y - frameBody.Position.Y;
                        distance = Math.Sqrt((double)(xOff * xOff + yOff * yOff));
                        if (distance < 150 + Global.StarList[rx].diameter / 2)
                        {
                            isPowering = true;

                            off = 20;
                            // The emitters are placed with the rotation+π form, which puts a
                            // positive off behind the frame along its facing axis. Here that means
                            // 20 units behind, and the next emitter, with -20, sits 20 units
                            // ahead.
                            newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                            ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 40f, frameBody.Rotation, 0);

                            off = -20;
                            newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                            ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 40f, frameBody.Rotation, 0);

                            // genCounter is shared across the loop, so even with several stars in
                            // range at most one green ore is produced per 100 calls; the first
                            // star in range resets the counter and later stars see a nonzero
                            // value.
                            if (genCounter == 0)
                            {
                                // The ore burst is positioned with Global.cameraPosition rather
                                // than the cameraPositionX/Y arguments used for the other effects.
                                Vector2 position = frameBody.Position + Global.cameraPosition;
                                ExtendedParticleEffect.Trigger(oreEffect, ref position, 20, 0, 86);

                                genCounter = 100;
                                // The new ore is loaded at (0, 0) and handed to AttemptDrop, and
                                // refreshOre is raised for the rest of the game to act on.
                                g = new GreenOre();
                                g.LoadContent(Global.content, 0f, 0f);
                                AttemptDrop(g);
                                Global.refreshOre = true;
                            }
                        }
                    }
                }
            }
            #endregion SolSpawnMinOre

            #region Anchor
            else if (built == true && FRAME_TYPE == FrameType.Anchor)
            {
                // Anchor rewrites its mass and damping on every call: powered gives damping 1 and
                // mass 30000, unpowered gives 0.99 and 1000. Either way this overrides the
                // one-time division by 20 done at construction.
                if (isPowered == true)
                {
                    off = 20;
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 40f, frameBody.Rotation, 0);

                    off = -20;
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 40f, frameBody.Rotation, 0);

                    frameBody.LinearDamping = 1f;
                    frameBody.Mass = 30000f;
                }
                else
                {
                    frameBody.LinearDamping = 0.99f;
                    frameBody.Mass = 1000;
                }
            }
            #endregion Anchor

            #region SpdSpawnDeepSpaceOre
            else if (built == true && FRAME_TYPE == FrameType.Speed)
            {
                // Speed casts two fans of 11 parallel rays, one from 20 units ahead and one from
                // 20 units behind. Within each fan the rays are spread sideways from -25 to +25 in
                // steps of 5 and run 60 units along the facing axis.
                if (isPowered == true)
                {
                    offOne = 60;
                    off1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y);
                    off = 20;
                    off1Vect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + off1Vect;

                    // hitBodies and hitFrac are replaced with fresh lists before each batch of
                    // casts, and hitBodies is read after the batch, so only bodies reported during
                    // this batch count.
                    hitBodies = new List<Body>();
                    hitFrac = new List<float>();
                    for (ix = 0; ix <= 10; ix++)
                    {
                        off2 = -25 + ix * 5;
                        point1 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off2, (float)System.Math.Sin((double)frameBody.Rotation) * off2) + off1Vect;
                        rayLength = offOne;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * rayLength, -(float)System.Math.Cos((double)frameBody.Rotation) * rayLength) + point1;
                        Global.world.RayCast(_BeamCallback, point1, point2);
                    }

                    // The front beam length is 60 with no hit and 200 with any hit, and becomes
                    // 300 if a hit body is the circle body of a black-hole star (category Cat10
                    // plus a StarList match).
                    dist = 60;
                    if (hitBodies.Count > 0)
                    {
                        dist = 200;
                    }

                    for (ix = 0; ix < hitBodies.Count; ix++)
                    {
                        if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat10)
                        {
                            for (ix1 = 0; ix1 < Global.StarList.Count; ix1++)
                            {
                                if (Global.StarList[ix1].type == StarType.BlackHole && hitBodies[ix] == Global.StarList[ix1].circleBody)
                                {
                                    dist = 300;
                                }
                            }
                        }
                        // Every body hit at the front loses a tenth of its velocity per call, for
                        // example (10, 0) becomes (9, 0); bodies hit at the back gain a tenth
                        // instead, so (10, 0) becomes (11, 0).
                        hitBodies[ix].LinearVelocity = hitBodies[ix].LinearVelocity - hitBodies[ix].LinearVelocity / 10f;
                    }

                    off1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y);
                    off = -20;
                    off1Vect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + off1Vect;

                    hitBodies = new List<Body>();
                    hitFrac = new List<float>();
                    for (ix = 0; ix <= 10; ix++)
                    {
                        off2 = -25 + ix * 5;
                        point1 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off2, (float)System.Math.Sin((double)frameBody.Rotation) * off2) + off1Vect;
                        // A negative ray length sends the rear fan backwards along the facing axis
                        // from the point 20 units behind.
                        rayLength = -offOne;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * rayLength, -(float)System.Math.Cos((double)frameBody.Rotation) * rayLength) + point1;
                        Global.world.RayCast(_BeamCallback, point1, point2);
                    }

                    dist2 = 60;
                    if (hitBodies.Count > 0)
                    {
                        dist2 = 200;
                    }

                    for (ix = 0; ix < hitBodies.Count; ix++)
                    {
                        if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat10)
                        {
                            for (ix1 = 0; ix1 < Global.StarList.Count; ix1++)
                            {
                                if (Global.StarList[ix1].type == StarType.BlackHole && hitBodies[ix] == Global.StarList[ix1].circleBody)
                                {
                                    dist2 = 300;
                                }
                            }
                        }
                        hitBodies[ix].LinearVelocity = hitBodies[ix].LinearVelocity + hitBodies[ix].LinearVelocity / 10f;
                    }

                    // The rear-beam effect (length dist2) is emitted 12 units behind and faces
                    // backwards; the front-beam effect (length dist) is emitted 8 units ahead.
                    off = 12;
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, dist2, frameBody.Rotation - MathHelper.Pi, 32);

                    off = -8;
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, dist, frameBody.Rotation, 31);

                    // Deep-space ore appears only when both fans touch a black hole in the same
                    // call. One orange and one purple ore are dropped, and genCounter is then set
                    // to 500, a longer gate than the 100 used for the other ores.
                    if (dist == 300 && dist2 == 300)
                    {
                        if (genCounter == 0)
                        {
                            genCounter = 500;
                            Vector2 position = frameBody.Position + Global.cameraPosition;
                            ExtendedParticleEffect.Trigger(oreEffect, ref position, 20, 0, 92);

                            OrangeOre oreOrange = new OrangeOre();
                            oreOrange.LoadContent(Global.content, 0f, 0f);
                            AttemptDrop(oreOrange);

                            PurpleOre orePurple = new PurpleOre();
                            orePurple.LoadContent(Global.content, 0f, 0f);
                            AttemptDrop(orePurple);

                            Global.refreshOre = true;
                        }
                    }
                }
                else
                {
                    // Unpowered, the two beams are drawn at a fixed length of 20 and no rays are
                    // cast, so no bodies are slowed or sped up.
                    off = 12;
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 20f, frameBody.Rotation - MathHelper.Pi, 32);

                    off = -8;
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 20f, frameBody.Rotation, 31);
                }
            }
            #endregion SpdSpawnDeepSpaceOre

            #region BeaconPart
            else if (built == true && isPowered == false && FRAME_TYPE == FrameType.Beacon)
            {
                // An unpowered beacon forgets its target; a powered one keeps its last target
                // until a nearer candidate appears.
                beaconTarget = null;
            }
            else if (built == true && isPowered == true && FRAME_TYPE == FrameType.Beacon)
            {
                off = 0;
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                off1 = 40;
                newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;

                ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 70f, frameBody.Rotation + MathHelper.PiOver2, 44);

                // The query box spans 500 by 500 around the body. Inside it, the nearest body of
                // category Cat1 within 250, other than the beacon itself and the player's frame,
                // wins; for candidates at distances 100 and 180, the one at 100 becomes the
                // target.
                p1 = frameBody.Position + new Vector2(-250, -250);
                p2 = frameBody.Position + new Vector2(250, 250);
                aabb1 = new AABB(ref p1, ref p2);

                beaconTarget1 = null;
                distHolder = 250;
                w.QueryAABB(delegate(Fixture fixture)
                {
                    if (fixture.Body.FixtureList[0].CollisionCategories == Category.Cat1 && fixture.Body != null && fixture.Body != frameBody)
                    {
                        if (fixture.Body.UserData == Global.playerFrame && fixture.Body.FixtureList[0].CollisionCategories == Category.Cat1)
                        {
                            // Returning true from the callback continues the AABB query, so every
                            // fixture in the box is examined rather than stopping at the first
                            // match.
                            return true;
                        }
                        else
                        {
                            float v1;
                            float v2;
                            float vv;
                            v1 = frameBody.Position.X - fixture.Body.Position.X;
                            v2 = frameBody.Position.Y - fixture.Body.Position.Y;
                            vv = v1 * v1 + v2 * v2;
                            if ((float)System.Math.Sqrt((double)vv) < distHolder)
                            {
                                beaconTarget1 = fixture.Body;
                                distHolder = (float)System.Math.Sqrt((double)vv);
                            }
                        }
                    }
                    return true;
                }, ref aabb1);

                // If nothing qualifies this call, beaconTarget keeps its previous body, so the
                // beam can stay on a target that has moved out of the 250 radius.
                if (beaconTarget1 != null)
                {
                    beaconTarget = beaconTarget1;
                }

                if (beaconTarget != null)
                {
                    // theta ends as the angle from the beacon toward the target. Atan of dy/dx
                    // alone is correct when the target lies to the right, and π is added when the
                    // target lies to the left, whether above or below.
                    theta = (float)System.Math.Atan((double)((frameBody.Position.Y - beaconTarget.Position.Y) / (frameBody.Position.X - beaconTarget.Position.X)));
                    if (beaconTarget.Position.Y < frameBody.Position.Y && beaconTarget.Position.X < frameBody.Position.X)
                    {
                        theta += (float)Math.PI;
                    }
                    if (beaconTarget.Position.Y > frameBody.Position.Y && beaconTarget.Position.X < frameBody.Position.X)
                    {
                        theta += (float)Math.PI;
                    }

                    off = 60;
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    // sin(θ+π/2) equals cos θ and -cos(θ+π/2) equals sin θ, so this places the
                    // emitter 60 units from the centre toward the target, before the 40-unit
                    // sideways shift along the frame's own axis.
                    newvect = new Vector2((float)System.Math.Sin(theta + Math.PI / 2) * off, -(float)System.Math.Cos(theta + Math.PI / 2) * off) + newvect;
                    off1 = 40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;

                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 30f, theta + (float)Math.PI, 9);
                }
            }
            #endregion BeaconPart

            #region DetectorPart
            else if (built == true && FRAME_TYPE == FrameType.Detector)
            {
                // Detector mode values start at 47, or at 33 when switchMode is 1 and 45 when
                // switchMode is 2, and are replaced with 46 for a side that detects something.
                // mode2 belongs to the front fan and mode1 to the rear fan.
                mode1 = 47;
                mode2 = 47;
                if (switchMode == 1)
                {
                    mode1 = 33;
                    mode2 = 33;
                }
                else if (switchMode == 2)
                {
                    mode1 = 45;
                    mode2 = 45;
                }

                // Both Detector fans reuse the Speed geometry: 11 rays spaced 5 units apart, here
                // 200 long, starting 20 units ahead and 20 units behind.
                detectorRayDist = 200;
                off1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y);
                off = 20;
                off1Vect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + off1Vect;

                hitBodies = new List<Body>();
                hitFrac = new List<float>();
                for (ix = 0; ix <= 10; ix++)
                {
                    off2 = -25 + ix * 5;
                    point1 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off2, (float)System.Math.Sin((double)frameBody.Rotation) * off2) + off1Vect;
                    rayLength = detectorRayDist;
                    point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * rayLength, -(float)System.Math.Cos((double)frameBody.Rotation) * rayLength) + point1;
                    Global.world.RayCast(_BeamCallback, point1, point2);
                }

                // isPowering is cleared before the front test and only ever set to true
                // afterwards, so it ends true if either side detects a match.
                isPowering = false;
                if (hitBodies.Count > 0)
                {
                    // switchMode 0 accepts any hit. switchMode 1 accepts only Cat1 bodies that
                    // belong to bots owned by Global.currentPlayer. switchMode 2 accepts any Cat5
                    // body, or Cat1 bots owned by someone else. In mode 1, a front fan that hits
                    // only an enemy bot leaves mode2 at 33.
                    if (switchMode == 0)
                    {
                        mode2 = 46;
                        isPowering = true;
                    }
                    else if (switchMode == 1)
                    {
                        for (ix = 0; ix < hitBodies.Count; ix++)
                        {
                            if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat1)
                            {
                                for (ix1 = 0; ix1 < Global.BotList.Count; ix1++)
                                {
                                    if (hitBodies[ix] == Global.BotList[ix1].botBody && Global.BotList[ix1].owner == Global.currentPlayer)
                                    {
                                        mode2 = 46;
                                        isPowering = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (switchMode == 2)
                    {
                        for (ix = 0; ix < hitBodies.Count; ix++)
                        {
                            if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat5)
                            {
                                mode2 = 46;
                                isPowering = true;
                            }
                            if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat1)
                            {
                                for (ix1 = 0; ix1 < Global.BotList.Count; ix1++)
                                {
                                    if (hitBodies[ix] == Global.BotList[ix1].botBody && Global.BotList[ix1].owner != Global.currentPlayer)
                                    {
                                        mode2 = 46;
                                        isPowering = true;
                                    }
                                }
                            }
                        }
                    }
                }

                off1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y);
                off = -20;
                off1Vect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + off1Vect;

                hitBodies = new List<Body>();
                hitFrac = new List<float>();
                for (ix = 0; ix <= 10; ix++)
                {
                    off2 = -25 + ix * 5;
                    point1 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off2, (float)System.Math.Sin((double)frameBody.Rotation) * off2) + off1Vect;
                    rayLength = -detectorRayDist;
                    point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * rayLength, -(float)System.Math.Cos((double)frameBody.Rotation) * rayLength) + point1;
                    Global.world.RayCast(_BeamCallback, point1, point2);
                }

                // The rear fan applies the same three switchMode rules, writing to mode1 instead
                // of mode2.
                if (hitBodies.Count > 0)
                {
                    if (switchMode == 0)
                    {
                        mode1 = 46;
                        isPowering = true;
                    }
                    else if (switchMode == 1)
                    {
                        for (ix = 0; ix < hitBodies.Count; ix++)
                        {
                            if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat1)
                            {
                                for (ix1 = 0; ix1 < Global.BotList.Count; ix1++)
                                {
                                    if (hitBodies[ix] == Global.BotList[ix1].botBody && Global.BotList[ix1].owner == Global.currentPlayer)
                                    {
                                        mode1 = 46;
                                        isPowering = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (switchMode == 2)
                    {
                        for (ix = 0; ix < hitBodies.Count; ix++)
                        {
                            if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat5)
                            {
                                mode1 = 46;
                                isPowering = true;
                            }
                            if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat1)
                            {
                                for (ix1 = 0; ix1 < Global.BotList.Count; ix1++)
                                {
                                    if (hitBodies[ix] == Global.BotList[ix1].botBody && Global.BotList[ix1].owner != Global.currentPlayer)
                                    {
                                        mode1 = 46;
                                        isPowering = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // The two indicator effects use the chosen mode values; the rear one is emitted 12
                // units behind facing backwards and the front one 8 units ahead.
                off = 12;
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 60f, frameBody.Rotation - MathHelper.Pi, mode1);

                off = -8;
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 60f, frameBody.Rotation, mode2);
            }
            #endregion DetectorPart

            #region RecyclerPart
            else if (built == true && FRAME_TYPE == FrameType.Recycler && isPowered == true)
            {
                // In the rotation+π form, off=-120 places the query centre 120 units ahead of the
                // frame. The 200-by-200 box around that point can reach corners farther than 220
                // from the frame centre, which is why the callback repeats the 220 distance test.
                off = -120;
                newvect = new Vector2(frameBody.Position.X, frameBody.Position.Y) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);

                p1 = newvect + new Vector2(-100, -100);
                p2 = newvect + new Vector2(100, 100);

                aabb1 = new AABB(ref p1, ref p2);

                distance1 = 220;
                x1 = 0;
                y1 = 0;

                lastTargetOne = false;

                // The callback stops the query (returns false) at the first Cat1 body other than
                // the frame itself within 220 of the frame centre, storing it in target. This
                // query uses Global.world rather than w.
                Global.world.QueryAABB(delegate(Fixture fixture)
                {
                    if (fixture.Body.FixtureList[0].CollisionCategories == Category.Cat1 && fixture.Body != null && fixture.Body != frameBody)
                    {
                        x1 = fixture.Body.Position.X - frameBody.Position.X;
                        y1 = fixture.Body.Position.Y - frameBody.Position.Y;
                        distance1 = Math.Sqrt((double)(x1 * x1 + y1 * y1));
                        if (distance1 < 220)
                        {
                            lastTargetOne = true;
                            target = fixture.Body;
                            return false;
                        }
                    }
                    return true;
                }, ref aabb1);

                // distance1 below 220 after the query means a target was stored, because the query
                // only stops early after a body passes that test; otherwise distance1 holds 220 or
                // the last out-of-range distance computed.
                if (distance1 < 220)
                {
                    // Recycle value: a target frame contributes its current health, while a bot
                    // contributes five times its health, so a bot with 8 health gives 40. A target
                    // found in neither list gives 0.
                    int health = 0;

                    for (rx = 0; rx < Global.FrameList.Count; rx++)
                    {
                        if (target == Global.FrameList[rx].frameBody)
                        {
                            health = Global.FrameList[rx].FRAME_CURRENTHEALTH;
                        }
                    }

                    for (rx = 0; rx < Global.BotList.Count; rx++)
                    {
                        if (target == Global.BotList[rx].botBody)
                        {
                            health = Global.BotList[rx].BOT_CURRENTHEALTH * 5;
                        }
                    }

                    // The first beam runs from the frame centre to the target: the effect sits at
                    // the midpoint, its length is the distance, and its angle is -atan(dx/dy) plus
                    // π/2.
                    x1 = target.Position.X - frameBody.Position.X;
                    y1 = target.Position.Y - frameBody.Position.Y;
                    theta = -(float)Math.Atan((double)(x1 / y1));

                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    newvect = new Vector2(newvect.X + x1 / 2, newvect.Y + y1 / 2);

                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, (float)distance1, theta + MathHelper.PiOver2, 0);

                    // Four more beams start from fixed points on the frame and end at the target.
                    // Those points sit 40 units left and right at 5 ahead, and 48 units left and
                    // right at 23 ahead, measured along the frame's side and facing axes.
                    yOff = 5;
                    new1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y) + new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * yOff, -(float)System.Math.Cos((double)frameBody.Rotation) * yOff);
                    xOff = -40;
                    new1Vect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * xOff, (float)System.Math.Sin((double)frameBody.Rotation) * xOff) + new1Vect;

                    x1 = (float)target.Position.X - (float)new1Vect.X;
                    y1 = (float)target.Position.Y - (float)new1Vect.Y;
                    distance1 = Math.Sqrt((double)(x1 * x1 + y1 * y1));
                    theta = -(float)Math.Atan((double)(x1 / y1));

                    // Distances and angles are computed in world space first; only the emitter
                    // position is then shifted to the screen with Global.cameraPosition.
                    new1Vect = new1Vect + Global.cameraPosition;
                    newvect = new Vector2(new1Vect.X + x1 / 2, new1Vect.Y + y1 / 2);
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, (float)distance1, theta + MathHelper.PiOver2, 0);

                    yOff = 5;
                    new1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y) + new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * yOff, -(float)System.Math.Cos((double)frameBody.Rotation) * yOff);
                    xOff = 40;
                    new1Vect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * xOff, (float)System.Math.Sin((double)frameBody.Rotation) * xOff) + new1Vect;

                    x1 = (float)target.Position.X - (float)new1Vect.X;
                    y1 = (float)target.Position.Y - (float)new1Vect.Y;
                    distance1 = Math.Sqrt((double)(x1 * x1 + y1 * y1));
                    theta = -(float)Math.Atan((double)(x1 / y1));

                    new1Vect = new1Vect + Global.cameraPosition;
                    newvect = new Vector2(new1Vect.X + x1 / 2, new1Vect.Y + y1 / 2);
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, (float)distance1, theta + MathHelper.PiOver2, 0);

                    yOff = 23;
                    new1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y) + new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * yOff, -(float)System.Math.Cos((double)frameBody.Rotation) * yOff);
                    xOff = -48;
                    new1Vect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * xOff, (float)System.Math.Sin((double)frameBody.Rotation) * xOff) + new1Vect;

                    x1 = (float)target.Position.X - (float)new1Vect.X;
                    y1 = (float)target.Position.Y - (float)new1Vect.Y;
                    distance1 = Math.Sqrt((double)(x1 * x1 + y1 * y1));
                    theta = -(float)Math.Atan((double)(x1 / y1));

                    new1Vect = new1Vect + Global.cameraPosition;
                    newvect = new Vector2(new1Vect.X + x1 / 2, new1Vect.Y + y1 / 2);
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, (float)distance1, theta + MathHelper.PiOver2, 0);

                    yOff = 23;
                    new1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y) + new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * yOff, -(float)System.Math.Cos((double)frameBody.Rotation) * yOff);
                    xOff = 48;
                    new1Vect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * xOff, (float)System.Math.Sin((double)frameBody.Rotation) * xOff) + new1Vect;

                    x1 = (float)target.Position.X - (float)new1Vect.X;
                    y1 = (float)target.Position.Y - (float)new1Vect.Y;
                    distance1 = Math.Sqrt((double)(x1 * x1 + y1 * y1));
                    theta = -(float)Math.Atan((double)(x1 / y1));

                    new1Vect = new1Vect + Global.cameraPosition;
                    newvect = new Vector2(new1Vect.X + x1 / 2, new1Vect.Y + y1 / 2);
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, (float)distance1, theta + MathHelper.PiOver2, 0);

                    if (lastTargetOne == true)
                    {
                        // recycleCountdown rises by one per call while a target is held and the
                        // drop fires when it equals health/2. A frame at 60 health takes 30 calls
                        // of teleport effect, then yields 30 green ores, and the target is dealt
                        // 10000 damage attributed to BotOwner.World.
                        if (recycleCountdown == health / 2)
                        {
                            for (rx = 0; rx < health / 2; rx++)
                            {
                                g = new GreenOre();
                                g.LoadContent(Global.content, 0f, 0f);
                                AttemptDrop(g);
                                Global.refreshOre = true;
                            }
                            Damage.DamageBody(target, 10000, BotOwner.World);
                        }
                        else
                        {
                            Vector2 position = new Vector2(target.Position.X + cameraPositionX, target.Position.Y + cameraPositionY);
                            // The teleport effect's strength grows with the countdown; at 50 the
                            // value passed is 2.
                            ExtendedParticleEffect.Trigger(cyanteleport, ref position, ((float)recycleCountdown) / 25f, theta + MathHelper.PiOver2, 50);
                            recycleCountdown++;
                        }
                    }
                    else
                    {
                        recycleCountdown = 0;
                    }
                }
                else
                {
                    // Progress resets to 0 on any call that finds no target; a drop does not reset
                    // it by itself.
                    recycleCountdown = 0;
                }
            }
            #endregion RecyclerPart

            #region WallPart
            else if (built == true && FRAME_TYPE == FrameType.Wall && isPowered == true)
            {
                // Wall draws two emitters 20 units ahead of the centre, offset -73 and +78 along
                // the side axis, with lengths 120 and 118.
                off = -20;
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                off1 = -73;
                newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;

                ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 120f, frameBody.Rotation + MathHelper.PiOver2, 48);

                off = -20;
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);
                off1 = 78;
                newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;

                ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 118f, frameBody.Rotation + MathHelper.PiOver2, 48);

                // A single ray crosses the wall's face: it starts 30 units ahead and 155 units to
                // one side, then runs 310 units along the side axis, covering -155 to +155.
                hitBodies = new List<Body>();
                hitFrac = new List<float>();
                off = -30;
                new1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y) + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * off, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * off);

                off1 = -155;
                new1Vect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + new1Vect;
                off1 = 310;
                newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + new1Vect;
                Global.world.RayCast(_BeamCallback, new1Vect, newvect);

                if (hitBodies != null)
                {
                    for (ix = 0; ix < hitBodies.Count; ix++)
                    {
                        // Each body the ray hits, other than the wall itself, has its velocity
                        // reversed and scaled by 1.1 per call, so (5, 0) becomes (-5.5, 0).
                        if (hitBodies[ix] != frameBody)
                        {
                            hitBodies[ix].LinearVelocity = -1.1f * hitBodies[ix].LinearVelocity;
                            
                        }
                    }
                }
            }
            #endregion WallPart

            #region ClawPart
            else if (built == true && FRAME_TYPE == FrameType.Claw)
            {
                // The claw counts as closed when its two piece hardpoints, Hardpoints[4] and
                // Hardpoints[6], hold a joint to each other in either direction; this relies on
                // the index order set up when the claw was built.
                if ((Hardpoints[4].hardpointJoint != null && Hardpoints[4].joined == Hardpoints[6]) || (Hardpoints[6].hardpointJoint != null && Hardpoints[6].joined == Hardpoints[4]))
                {
                    // rayCallbackFunc is cleared so that the ?? further down always creates a new
                    // delegate from this call's rayCallback.
                    rayCallbackFunc = null;
                    rayCallback = new aRayCastCallback();
                    // rayCallback.h serves here only as a scratch offset along each piece's facing
                    // axis. Eleven emitters are placed on piece1 (frameeffects[0] to [10]) and
                    // eleven on piece2 ([11] to [21]), so frameeffects must hold at least 22
                    // entries.
                    rayCallback.h = -35;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = -100;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[0], ref newvect, 110f, piece1.Rotation + MathHelper.PiOver2, 33);

                    rayCallback.h = 35;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = -100;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[1], ref newvect, 110f, piece1.Rotation + MathHelper.PiOver2, 33);

                    rayCallback.h = -240;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = 105;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[2], ref newvect, 110f, piece1.Rotation + MathHelper.Pi, 33);

                    rayCallback.h = -222;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = 45;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[3], ref newvect, 110f, piece1.Rotation + MathHelper.Pi * 5 / 6, 33);

                    rayCallback.h = -188;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = -10;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[4], ref newvect, 110f, piece1.Rotation + MathHelper.Pi * 5 / 6, 33);

                    rayCallback.h = -142;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = -55;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[5], ref newvect, 110f, piece1.Rotation + MathHelper.Pi * 2 / 3, 33);

                    rayCallback.h = -88;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = -86;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[6], ref newvect, 110f, piece1.Rotation + MathHelper.Pi * 2 / 3, 33);

                    rayCallback.h = 222;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = 45;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[7], ref newvect, 110f, piece1.Rotation + MathHelper.Pi / 6, 33);

                    rayCallback.h = 188;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = -10;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[8], ref newvect, 110f, piece1.Rotation + MathHelper.Pi / 6, 33);

                    rayCallback.h = 142;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = -55;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[9], ref newvect, 110f, piece1.Rotation + MathHelper.Pi / 3, 33);

                    rayCallback.h = 88;
                    newvect = new Vector2(piece1.Position.X + cameraPositionX, piece1.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece1.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece1.Rotation + Math.PI) * rayCallback.h);
                    off1 = -86;
                    newvect = new Vector2((float)System.Math.Cos((double)piece1.Rotation) * off1, (float)System.Math.Sin((double)piece1.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[10], ref newvect, 110f, piece1.Rotation + MathHelper.Pi / 3, 33);



                    // The piece2 emitters mirror the piece1 layout, with the sideways offsets and
                    // angle terms negated.
                    rayCallback.h = 35;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = 100;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[11], ref newvect, 110f, piece2.Rotation - MathHelper.PiOver2, 33);

                    rayCallback.h = -35;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = 100;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[12], ref newvect, 110f, piece2.Rotation - MathHelper.PiOver2, 33);

                    rayCallback.h = -240;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = -105;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[13], ref newvect, 110f, piece2.Rotation - MathHelper.Pi, 33);

                    rayCallback.h = -222;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = -45;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[14], ref newvect, 110f, piece2.Rotation - MathHelper.Pi * 5 / 6, 33);

                    rayCallback.h = -188;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = 10;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[15], ref newvect, 110f, piece2.Rotation - MathHelper.Pi * 5 / 6, 33);

                    rayCallback.h = -142;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = 55;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[16], ref newvect, 110f, piece2.Rotation - MathHelper.Pi * 2 / 3, 33);

                    rayCallback.h = -88;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = 86;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[17], ref newvect, 110f, piece2.Rotation - MathHelper.Pi * 2 / 3, 33);

                    rayCallback.h = 222;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = -45;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[18], ref newvect, 110f, piece2.Rotation - MathHelper.Pi / 6, 33);

                    rayCallback.h = 188;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = 10;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[19], ref newvect, 110f, piece2.Rotation - MathHelper.Pi / 6, 33);

                    rayCallback.h = 142;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = 55;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[20], ref newvect, 110f, piece2.Rotation - MathHelper.Pi / 3, 33);

                    rayCallback.h = 88;
                    newvect = new Vector2(piece2.Position.X + cameraPositionX, piece2.Position.Y + cameraPositionY) + new Vector2((float)System.Math.Sin(piece2.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(piece2.Rotation + Math.PI) * rayCallback.h);
                    off1 = 86;
                    newvect = new Vector2((float)System.Math.Cos((double)piece2.Rotation) * off1, (float)System.Math.Sin((double)piece2.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffects[21], ref newvect, 110f, piece2.Rotation - MathHelper.Pi / 3, 33);

                    // rayCallback.init is set 290 units ahead of the frame (a negative h in the
                    // rotation+π form points forward), and the query box spans 600 by 600 around
                    // it.
                    rayCallback.init = frameBody.Position;
                    rayCallback.h = -290;
                    rayCallback.init = rayCallback.init + new Vector2((float)System.Math.Sin(frameBody.Rotation + Math.PI) * rayCallback.h, -(float)System.Math.Cos(frameBody.Rotation + Math.PI) * rayCallback.h);
                    p1 = rayCallback.init + new Vector2(-300, -300);
                    p2 = rayCallback.init + new Vector2(300, 300);
                    // The area query with rayCallback.rclb runs only while the claw holds nothing;
                    // once boundBodies has entries, the bound bodies are processed instead.
                    if (boundBodies.Count == 0)
                    {
                        aabb1 = new AABB(ref p1, ref p2);
                        Global.world.QueryAABB(rayCallbackFunc ?? (rayCallbackFunc = rayCallback.rclb), ref aabb1);
                    }
                    else
                    {
                        // Walking backwards lets RemoveAt drop entries whose BodyB no longer has a
                        // fixture list without skipping the next entry.
                        for (ix = boundBodies.Count - 1; ix >= 0 ; ix--)
                        {
                            if (boundBodies[ix].BodyB.FixtureList == null)
                            {
                                boundBodies.RemoveAt(ix);
                            }
                            else if(boundBodies[ix].BodyB.FixtureList[0].CollisionCategories == Category.Cat10)
                            {
                                for (ix1 = 0; ix1 < Global.StarList.Count; ix1++)
                                {
                                    if (Global.StarList[ix1].circleBody == boundBodies[ix].BodyB)
                                    {
                                        // A bound red pulsar yields pink ore and a blue pulsar
                                        // yields cyan ore. Both share genCounter, so at most one
                                        // ore of either colour is produced per 100 calls, however
                                        // many pulsars are held.
                                        if (Global.StarList[ix1].type == StarType.Pulsar)
                                        {
                                            if (Global.StarList[ix1].colour == StarColour.Red)
                                            {
                                                if (genCounter == 0)
                                                {
                                                    genCounter = 100;
                                                    Vector2 position = frameBody.Position + Global.cameraPosition;
                                                    ExtendedParticleEffect.Trigger(oreEffect, ref position, 20, 0, 91);

                                                    PinkOre ore = new PinkOre();
                                                    ore.LoadContent(Global.content, 0f, 0f);
                                                    AttemptDrop(ore);
                                                    Global.refreshOre = true;
                                                }
                                            }
                                            else if (Global.StarList[ix1].colour == StarColour.Blue)
                                            {
                                                if (genCounter == 0)
                                                {
                                                    Vector2 position = frameBody.Position + Global.cameraPosition;
                                                    ExtendedParticleEffect.Trigger(oreEffect, ref position, 20, 0, 90);

                                                    genCounter = 100;
                                                    CyanOre ore = new CyanOre();
                                                    ore.LoadContent(Global.content, 0f, 0f);
                                                    AttemptDrop(ore);
                                                    Global.refreshOre = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When the claw opens, every bound joint is removed from the world and any
                    // exception from RemoveJoint is swallowed. The index advances inside the loop
                    // body instead of in the header, and the list is then emptied.
                    for (ix = 0; ix < boundBodies.Count; ix += 0)
                    {
                        try
                        {
                            Global.world.RemoveJoint(boundBodies[ix]);
                        }
                        catch
                        {

                        }
                        ix++;
                    }
                    boundBodies.Clear();
                }
            }
            #endregion ClawPart

            #region NukePart
            else if (built == true && FRAME_TYPE == FrameType.Nuke && isPowered == true)
            {
                // A powered Nuke drops one red ore each time genCounter reaches 0, then waits 100
                // calls.
                if (genCounter == 0)
                {
                    Vector2 position = frameBody.Position + Global.cameraPosition;
                    ExtendedParticleEffect.Trigger(oreEffect, ref position, 20, 0, 89);

                    genCounter = 100;
                    _r = new RedOre();
                    _r.LoadContent(Global.content, 0f, 0f);
                    AttemptDrop(_r);
                    Global.refreshOre = true;
                }

                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 5f, frameBody.Rotation, 0);
            }
            #endregion NukePart

            #region LaunchPart
            else if (built == true && FRAME_TYPE == FrameType.Launcher && isPowered == true)
            {
                // sin(r+π/2) equals cos r and -cos(r+π/2) equals sin r, so the impulse of
                // 1,000,000 points along the frame's side axis (cos r, sin r).
                power = 1000000;
                newvect = new Vector2((float)(Math.Sin(frameBody.Rotation + Math.PI / 2) * power), -(float)(Math.Cos(frameBody.Rotation + Math.PI / 2) * power));
                // On each powered call where Hardpoints[1] holds a joint, the connected body is
                // released and launched. If the joint leads to another hardpoint, that hardpoint's
                // parent frame body is launched after both sides unjoint; otherwise the joint's
                // BodyB is launched.
                if (Hardpoints[1].hardpointJoint != null)
                {
                    if (Hardpoints[1].joined != null)
                    {
                        firstBody = Hardpoints[1].joined.parentFrame.frameBody;
                        Hardpoints[1].joined.Unjoint(true);
                        Hardpoints[1].Unjoint(true);

                        firstBody.ApplyLinearImpulse(newvect);
                    }
                    else
                    {
                        firstBody = Hardpoints[1].hardpointJoint.BodyB;

                        Hardpoints[1].Unjoint(true);

                        firstBody.ApplyLinearImpulse(newvect);
                    }
                }
            }
            #endregion LaunchPart

            #region AntiSpawnPart
            else if (built == true && FRAME_TYPE == FrameType.AntiSpawn && isPowered == true)
            {
                // AntiSpawn, AIZone and ConZone only draw a 700-unit ring effect here, each with
                // its own mode value.
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 700f, frameBody.Rotation, 41);
            }
            #endregion AntiSpawnPart

            #region AIZonePart
            else if (built == true && FRAME_TYPE == FrameType.AIZone && isPowered == true)
            {
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 700f, frameBody.Rotation, 43);
            }
            #endregion AIZonePart

            #region ConqZonePart
            else if (built == true && FRAME_TYPE == FrameType.ConZone && isPowered == true)
            {
                // showCircle makes this ConZone a build and repair source for unbuilt frames
                // within 700, through the scan at the top of this method; nothing in this method
                // sets it back to false.
                showCircle = true;
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 700f, frameBody.Rotation, 42);
            }
            #endregion ConqZonePart

            #region JumpDrivePart
            else if (built == true && FRAME_TYPE == FrameType.JumpDrive)
            {
                // JumpDrive does not check isPowered. It collects unused stars of type Star
                // reachable from Hardpoints[0]'s connected network: stars bound by connected
                // BinderBots, and stars joined to connected Claw frames, matched by their Cat10
                // circle bodies. Contains prevents duplicates.
                targetPower = new List<Star>();
                Neighbours = Hardpoints[0].GetConnectedHardpoints(false);
                ActiveBots = Hardpoints[0].GetConnectedBots(Neighbours);

                for (ix = 0; ix < ActiveBots.Count; ix++)
                {
                    if (ActiveBots[ix].GetType() == typeof(BinderBot))
                    {
                        for (ix1 = 0; ix1 < ((BinderBot)ActiveBots[ix]).boundStars.Count; ix1++)
                        {
                            if (((BinderBot)ActiveBots[ix]).boundStars[ix1].type == StarType.Star)
                            {
                                if (!targetPower.Contains(((BinderBot)ActiveBots[ix]).boundStars[ix1]) && !((BinderBot)ActiveBots[ix]).boundStars[ix1].usedForPower)
                                {
                                    targetPower.Add(((BinderBot)ActiveBots[ix]).boundStars[ix1]);
                                }
                            }
                        }
                    }
                }

                for (hardCount = 0; hardCount < Neighbours.Count; hardCount++)
                {
                    if (Neighbours[hardCount].parentFrame.FRAME_TYPE == FrameType.Claw)
                    {
                        for (ix = 0; ix < Neighbours[hardCount].parentFrame.boundBodies.Count; ix++)
                        {
                            if(Neighbours[hardCount].parentFrame.boundBodies[ix].BodyB.FixtureList[0].CollisionCategories == Category.Cat10)
                            {
                                for (ix1 = 0; ix1 < Global.StarList.Count; ix1++)
                                {
                                    if (Global.StarList[ix1].circleBody == Neighbours[hardCount].parentFrame.boundBodies[ix].BodyB && Global.StarList[ix1].type == StarType.Star && !Global.StarList[ix1].usedForPower)
                                    {
                                        if (!targetPower.Contains(Global.StarList[ix1]) && !Global.StarList[ix1].usedForPower)
                                        {
                                            targetPower.Add(Global.StarList[ix1]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Only the first candidate is consumed per call; setting usedForPower keeps this
                // frame and every other frame from counting that star again on later calls.
                if (targetPower.Count > 0)
                {
                    targetPower[0].usedForPower = true;
                    
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 5f, frameBody.Rotation, 17);
                }
                else
                {
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 5f, frameBody.Rotation, 16);
                }
            }
            #endregion JumpDrivePart

            #region InvulnerableFramePart
            else if (built == true && FRAME_TYPE == FrameType.Invulnerablity)
            {
                // Invulnerability collects pulsars the same way, sorting red ones into targetPower
                // and blue ones into targetStasis, and skips any star already usedForPower.
                targetPower = new List<Star>();
                targetStasis = new List<Star>();
                Neighbours = Hardpoints[0].GetConnectedHardpoints(false);
                ActiveBots = Hardpoints[0].GetConnectedBots(Neighbours);

                for (ix = 0; ix < ActiveBots.Count; ix++)
                {
                    if (ActiveBots[ix].GetType() == typeof(BinderBot))
                    {
                        for (ix1 = 0; ix1 < ((BinderBot)ActiveBots[ix]).boundStars.Count; ix1++)
                        {
                            if (((BinderBot)ActiveBots[ix]).boundStars[ix1].type == StarType.Pulsar)
                            {
                                if (((BinderBot)ActiveBots[ix]).boundStars[ix1].colour == StarColour.Red && !targetPower.Contains(((BinderBot)ActiveBots[ix]).boundStars[ix1]) && !((BinderBot)ActiveBots[ix]).boundStars[ix1].usedForPower)
                                {
                                    targetPower.Add(((BinderBot)ActiveBots[ix]).boundStars[ix1]);
                                }
                                else if (((BinderBot)ActiveBots[ix]).boundStars[ix1].colour == StarColour.Blue && !targetStasis.Contains(((BinderBot)ActiveBots[ix]).boundStars[ix1]) && !((BinderBot)ActiveBots[ix]).boundStars[ix1].usedForPower)
                                {
                                    targetStasis.Add(((BinderBot)ActiveBots[ix]).boundStars[ix1]);
                                }
                            }
                        }
                    }
                }

                for (hardCount = 0; hardCount < Neighbours.Count; hardCount++)
                {
                    if (Neighbours[hardCount].parentFrame.FRAME_TYPE == FrameType.Claw)
                    {
                        for (ix = 0; ix < Neighbours[hardCount].parentFrame.boundBodies.Count; ix++)
                        {
                            if (Neighbours[hardCount].parentFrame.boundBodies[ix].BodyB.FixtureList[0].CollisionCategories == Category.Cat10)
                            {
                                for (ix1 = 0; ix1 < Global.StarList.Count; ix1++)
                                {
                                    if (Global.StarList[ix1].circleBody == Neighbours[hardCount].parentFrame.boundBodies[ix].BodyB && Global.StarList[ix1].type == StarType.Pulsar)
                                    {
                                        if (Global.StarList[ix1].colour == StarColour.Red && !targetPower.Contains(Global.StarList[ix1]) && !Global.StarList[ix1].usedForPower)
                                        {
                                            targetPower.Add(Global.StarList[ix1]);
                                        }
                                        else if (Global.StarList[ix1].colour == StarColour.Blue && !targetStasis.Contains(Global.StarList[ix1]) && !Global.StarList[ix1].usedForPower)
                                        {
                                            targetStasis.Add(Global.StarList[ix1]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Each list is handled separately: at most one red and one blue pulsar is consumed
                // per call, and each side shows its own effect, 40 units to the left for power and
                // 40 to the right for stasis.
                if (targetPower.Count > 0)
                {
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = 0;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = -40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 5f, frameBody.Rotation, 60);

                    targetPower[0].usedForPower = true;
                }
                else
                {
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = 0;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = -40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 5f, frameBody.Rotation, 59);
                }

                if (targetStasis.Count > 0)
                {
                    targetStasis[0].usedForPower = true;

                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = 0;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = 40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 5f, frameBody.Rotation, 62);
                }
                else
                {
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = 0;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = 40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 5f, frameBody.Rotation, 61);
                }
            }
            #endregion InvulnerableFramePart

            #region BHPart
            else if (built == true && FRAME_TYPE == FrameType.BlackHole)
            {
                // BlackHole always draws its base effect 20 units ahead, then gathers unused
                // black-hole stars from connected BinderBots and Claw frames, like the other
                // star-powered frames.
                newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                off = 20;
                newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                ExtendedParticleEffect.Trigger(frameeffects[13], ref newvect, 260f, frameBody.Rotation + MathHelper.PiOver2, 63);

                targetPower = new List<Star>();
                Neighbours = Hardpoints[0].GetConnectedHardpoints(false);
                ActiveBots = Hardpoints[0].GetConnectedBots(Neighbours);

                for (ix = 0; ix < ActiveBots.Count; ix++)
                {
                    if (ActiveBots[ix].GetType() == typeof(BinderBot))
                    {
                        for (ix1 = 0; ix1 < ((BinderBot)ActiveBots[ix]).boundStars.Count; ix1++)
                        {
                            if (((BinderBot)ActiveBots[ix]).boundStars[ix1].type == StarType.BlackHole)
                            {
                                if (!targetPower.Contains(((BinderBot)ActiveBots[ix]).boundStars[ix1]) && !((BinderBot)ActiveBots[ix]).boundStars[ix1].usedForPower)
                                {
                                    targetPower.Add(((BinderBot)ActiveBots[ix]).boundStars[ix1]);
                                }
                            }
                        }
                    }
                }

                for (hardCount = 0; hardCount < Neighbours.Count; hardCount++)
                {
                    if (Neighbours[hardCount].parentFrame.FRAME_TYPE == FrameType.Claw)
                    {
                        for (ix = 0; ix < Neighbours[hardCount].parentFrame.boundBodies.Count; ix++)
                        {
                            if (Neighbours[hardCount].parentFrame.boundBodies[ix].BodyB.FixtureList[0].CollisionCategories == Category.Cat10)
                            {
                                for (ix1 = 0; ix1 < Global.StarList.Count; ix1++)
                                {
                                    if (Global.StarList[ix1].circleBody == Neighbours[hardCount].parentFrame.boundBodies[ix].BodyB && Global.StarList[ix1].type == StarType.BlackHole && !Global.StarList[ix1].usedForPower)
                                    {
                                        if (!targetPower.Contains(Global.StarList[ix1]) && !Global.StarList[ix1].usedForPower)
                                        {
                                            targetPower.Add(Global.StarList[ix1]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Up to two black holes are consumed per call. Two or more, exactly one, and none
                // each choose a different pair of mode values for the two emitters placed 160
                // behind and 40 to either side.
                if (targetPower.Count > 1)
                {
                    targetPower[0].usedForPower = true;
                    targetPower[1].usedForPower = true;

                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = -160;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = -40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 5f, frameBody.Rotation, 56);

                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = -160;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = 40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 5f, frameBody.Rotation, 58);
                }
                else if (targetPower.Count == 1)
                {
                    targetPower[0].usedForPower = true;

                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = -160;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = -40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 5f, frameBody.Rotation, 56);

                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = -160;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = 40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 5f, frameBody.Rotation, 57);
                }
                else if (targetPower.Count == 0)
                {
                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = -160;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = -40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect1, ref newvect, 5f, frameBody.Rotation, 55);

                    newvect = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = -160;
                    newvect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + newvect;
                    off1 = 40;
                    newvect = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + newvect;
                    ExtendedParticleEffect.Trigger(frameeffect2, ref newvect, 5f, frameBody.Rotation, 57);
                }

                // While powered, cannonCooldown climbs by one per call. At every multiple of 60 up
                // to 360, one more pair of charge indicators lights: forward offsets -106, -60,
                // -14, 32, 78 and 126, at +46 on one side and -46 on the other.
                if (isPowered == true)
                {
                    if (cannonCooldown >= 60)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -338 + 232;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[1], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 63);
                    }

                    if (cannonCooldown >= 120)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -300 + 240;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[2], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 63);
                    }

                    if (cannonCooldown >= 180)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -265 + 251;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[3], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 63);
                    }

                    if (cannonCooldown >= 240)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -230 + 262;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[4], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 63);
                    }

                    if (cannonCooldown >= 300)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -195 + 273;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[5], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 63);
                    }

                    if (cannonCooldown >= 360)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -158 + 284;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[6], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 63);
                    }

                    if (cannonCooldown >= 60)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -338 + 232;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[7], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 64);
                    }

                    if (cannonCooldown >= 120)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -300 + 240;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[8], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 64);
                    }

                    if (cannonCooldown >= 180)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -265 + 251;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[9], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 64);
                    }

                    if (cannonCooldown >= 240)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -230 + 262;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[10], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 64);
                    }

                    if (cannonCooldown >= 300)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -195 + 273;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[11], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 64);
                    }

                    if (cannonCooldown >= 360)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -158 + 284;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -46;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[12], ref point2, 20f, frameBody.Rotation + MathHelper.PiOver2, 64);
                    }

                    // At exactly 360 the cannon fires, and because the increment sits in the else
                    // branch the value stays at 360, so it fires again on every powered call after
                    // that. The large effect is placed 1390 units ahead.
                    if (cannonCooldown == 360)
                    {
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = 2290 - 900;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[0], ref point2, 2500f, frameBody.Rotation + MathHelper.PiOver2, 63);

                        // The shot is 11 parallel rays, 2400 long, starting 220 units ahead and
                        // spread from -25 to +25 sideways. Unlike the other fans, hitFrac is not
                        // renewed here.
                        off1Vect = new Vector2(frameBody.Position.X, frameBody.Position.Y);
                        off = 220;
                        off1Vect = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + off1Vect;

                        hitBodies = new List<Body>();
                        for (ix = 0; ix <= 10; ix++)
                        {
                            off2 = -25 + ix * 5;
                            point1 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off2, (float)System.Math.Sin((double)frameBody.Rotation) * off2) + off1Vect;
                            rayLength = 2400;
                            point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * rayLength, -(float)System.Math.Cos((double)frameBody.Rotation) * rayLength) + point1;
                            Global.world.RayCast(_BeamCallback, point1, point2);
                        }

                        for (ix = 0; ix < hitBodies.Count; ix++)
                        {
                            if (hitBodies[ix] != frameBody)
                            {
                                // Only bodies with at least one fixture are examined; bodies with
                                // none are skipped entirely.
                                if (hitBodies[ix].FixtureList != null && hitBodies[ix].FixtureList.Count > 0)
                                {
                                    if (hitBodies[ix].FixtureList[0].CollisionCategories == Category.Cat10)
                                    {
                                        for (ix1 = 0; ix1 < Global.StarList.Count; ix1++)
                                        {
                                            // A hit star that is not already a black hole is
                                            // replaced by a new yellow black-hole star of the same
                                            // position and diameter, with its right-click handler
                                            // attached, and an explosion is queued. The old star's
                                            // collisions are disabled and its body is removed from
                                            // the world and from StarList.
                                            if (hitBodies[ix] == Global.StarList[ix1].circleBody && Global.StarList[ix1].type != StarType.BlackHole)
                                            {
                                                s = new Star((int)Global.StarList[ix1].circleBody.Position.X, (int)Global.StarList[ix1].circleBody.Position.Y, Global.StarList[ix1].diameter, StarType.BlackHole, StarColour.Yellow);
                                                s.LoadContent(Global.content);
                                                s.clickable.OnRightClick += Action.starclickable_OnRightClick;
                                                Global.StarList.Add(s);

                                                exp = new Explosion(Global.StarList[ix1].circleBody.Position, Global.StarList[ix1].diameter);
                                                Global.ExpList.Add(exp);

                                                Global.StarList[ix1].circleBody.CollisionCategories = Category.None;
                                                Global.StarList[ix1].circleBody.CollidesWith = Category.None;
                                                Global.world.RemoveBody(Global.StarList[ix1].circleBody);
                                                Global.StarList.RemoveAt(ix1);
                                            }
                                        }
                                    }
                                    // Every body with fixtures in the beam, stars included, then
                                    // receives 10000 damage attributed to BotOwner.World.
                                    Damage.DamageBody(hitBodies[ix], 10000, BotOwner.World);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (cannonCooldown < 0)
                        {
                            cannonCooldown++;
                        }
                        else
                        {
                            cannonCooldown++;
                        }
                    }
                }
                else
                {
                    // Losing power drops any positive charge straight to -100; from there the
                    // value counts back up by one per call to 0, and 0 stays unchanged. The
                    // discharge emitters pass that negative value as their strength.
                    if (cannonCooldown > 0)
                    {
                        cannonCooldown = -100;
                    }
                    else if (cannonCooldown < 0)
                    {
                        cannonCooldown++;


                        // Ten discharge emitters form two columns 40 units to either side, at
                        // forward offsets 160, 100, 40, -20 and -80, angled π/4 on one side and
                        // 3π/4 on the other.
                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = 160;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[16], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.PiOver4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = 100;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[17], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.PiOver4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = 40;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[18], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.PiOver4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -20;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[19], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.PiOver4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -80;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = 40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[20], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.PiOver4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = 160;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[16], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.Pi * 3 / 4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = 100;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[17], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.Pi * 3 / 4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = 40;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[18], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.Pi * 3 / 4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -20;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[19], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.Pi * 3 / 4, 0);

                        point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                        off = -80;
                        point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                        off1 = -40;
                        point2 = new Vector2((float)System.Math.Cos((double)frameBody.Rotation) * off1, (float)System.Math.Sin((double)frameBody.Rotation) * off1) + point2;
                        ExtendedParticleEffect.Trigger(frameeffects[20], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.Pi * 3 / 4, 0);
                    }
                }

                // cannonOff moves one unit per call and turns around at ±(130 -
                // cannonCooldown/2.8). The band is ±130 at 0, ±30 at 280 and about ±1.43 at 360,
                // and it widens past 130 while the value is negative, reaching about ±165.7 at
                // -100.
                if (cannonOff >= 130f - ((float)cannonCooldown) / 1.4f / 2f)
                {
                    cannonUp = true;
                }
                else if (cannonOff <= -130f + ((float)cannonCooldown) / 1.4f / 2f)
                {
                    cannonUp = false;
                }

                if (cannonUp == true)
                {
                    cannonOff -= 1f;
                }
                else if (cannonUp == false)
                {
                    cannonOff += 1f;
                }

                // The oscillating effect and the fixed effect 170 units ahead are drawn only when
                // the charge is not negative, using the charge as their strength.
                if (cannonCooldown >= 0)
                {
                    point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = 15 + cannonOff;
                    point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                    ExtendedParticleEffect.Trigger(frameeffects[14], ref point2, cannonCooldown + 10, frameBody.Rotation + MathHelper.PiOver2, 65);

                    point2 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    off = 170;
                    point2 = new Vector2((float)System.Math.Sin((double)frameBody.Rotation) * off, -(float)System.Math.Cos((double)frameBody.Rotation) * off) + point2;
                    ExtendedParticleEffect.Trigger(frameeffects[15], ref point2, cannonCooldown, frameBody.Rotation + MathHelper.PiOver2, 66);
                }
            }
            #endregion BHPart

            // Every effect advances by the elapsed seconds of this tick; all of them are
            // null-checked except oreEffect.
            float diff = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            if (frameeffect1 != null) frameeffect1.Update(diff);
            if (frameeffect2 != null) frameeffect2.Update(diff);
            for (rx = 0; rx < frameeffects.Count; rx++) frameeffects[rx].Update(diff);
            if (powerEffect != null) powerEffect.Update(diff);
            if (cyanteleport != null) cyanteleport.Update(diff);
            if (stasisEffect != null) stasisEffect.Update(diff);
            oreEffect.Update(diff);

            // The button is repositioned every call so its top-left corner sits half the
            // rectangle's size up and left of the body centre, in screen space, with Size giving
            // its width and height.
            if (clickable != null)
            {
                clickable.cameraPositionX = cameraPositionX;
                clickable.cameraPositionY = cameraPositionY;
                clickable.Name = "FrameButton";
                clickable.Width = Size.Width;
                clickable.Height = Size.Height;
                clickable.Left = (int)frameBody.Position.X - backgroundRectangle.Width / 2 + cameraPositionX;
                clickable.Top = (int)frameBody.Position.Y - backgroundRectangle.Height / 2 + cameraPositionY;

                clickable.Update();
            }
            // Turrets get the camera offsets but not the physics world.
            for (rx = 0; rx < turretList.Count; rx++)
            {
                turretList[rx].Update(theGameTime, cameraPositionX, cameraPositionY);
            }

            // isPowered is cleared after every behaviour has read it, so a frame acts as powered
            // on the next call only if isPowered is set to true again before then.
            isPowered = false;
        }

        #endregion Update
    }
}

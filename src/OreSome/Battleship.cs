/*
 * Spawns a ship or base into the shared game world at a requested point. When given a clearance,
 * Load first looks for a spot whose surrounding square holds no blocking fixture, moving the point
 * at random after each blocked check. It then either hands the layout to SaveLoad.LoadBattleship,
 * nesting further Load calls for the escorts of the silo and nuke bases, or, for a freighter,
 * builds five frames itself, crews them with bots and fills their hoppers with random ore. Finally
 * it runs this instance's frames through repeated update and draw passes inside one sprite batch,
 * then sets a small velocity on every frame added to Global.FrameList since the call began.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;

using ProjectMercury;
using ProjectMercury.Emitters;

using Ruminate;
using Ruminate.GUI.Content;

namespace OreSome
{
    /// <summary>
    /// Each instance is used for one Load call. Its frameList receives frames only in the freighter
    /// branch, so for every other type the per-frame loops below run zero times.
    /// </summary>
    class Battleship
    {
        /// <summary>
        /// Frames built by this instance. For a freighter, index 0 is the hull and indices 1 to 4
        /// are the hoppers, and the rotation, hardpoint and ore steps below rely on that order.
        /// </summary>
        private List<Frame> frameList = new List<Frame>();

        /// <summary>
        /// x and y may be overwritten by the clearance search, so every later offset is taken from
        /// the final spot. A clearance of 0 or less skips the search and places the ship exactly
        /// where requested.
        /// </summary>
        public void Load(BotOwner own, int x, int y, BattleshipType type, int clearance = 0)
        {
            ///Clear a space

            int startFramePoint = Global.FrameList.Count;

            if (clearance > 0)
            {
                bool clear = false;

                // At most 40 checks are made, and once clear is set the remaining iterations do
                // nothing. If the 40th check is blocked, the point chosen after it is kept without
                // being checked again.
                for (int i = 0; i < 40; i++)
                {
                    if (clear == false)
                    {
                        ClearanceQuery box = new ClearanceQuery();

                        // The checked square extends clearance units each way from the current
                        // point. With x = 1000, y = 2000 and clearance 600, it runs from (400,
                        // 1400) to (1600, 2600).
                        Vector2 min = new Vector2(x, y) + new Vector2(-clearance, -clearance);
                        Vector2 max = new Vector2(x, y) + new Vector2(clearance, clearance);
                        AABB aabb = new AABB(ref min, ref max);
                        box.blocked = false;

                        // The query visits all fixtures whose bounding boxes overlap the square,
                        // so a fixture can count as blocking even when its actual shape lies
                        // outside the square.
                        Global.world.QueryAABB(new Func<Fixture, bool>(box.FlagBlocker), ref aabb);

                        if (box.blocked == true)
                        {
                            // The third argument grows by 100 per attempt, giving 600, 700, 800
                            // and so on for a clearance of 600. The new point replaces x and y, so
                            // the next attempt starts from it rather than from the original
                            // request.
                            Vector2 nPos = RegionGenerator.GetRandomPosition(x, y, clearance + (100 * i), 1, 1);
                            x = (int)nPos.X;
                            y = (int)nPos.Y;
                        }
                        else
                        {
                            clear = true;
                        }
                    }
                }
            }

            // BaseSilo is the only layout loaded at the unshifted point. Every other SaveLoad
            // branch shifts x by -300, and Flamer also shifts y by -300.
            if(type == BattleshipType.BaseSilo)
            {
                // The base is loaded before its escorts, so each escort's clearance check runs
                // against a world that already contains the base.
                SaveLoad.LoadBattleship("Bases/BaseSilo", own, new Vector2(x,y),false);

                Battleship bs = new Battleship();
                // Escorts are requested at offsets from the base point and then run their own
                // clearance search. A silo at (1000, 2000) asks for its first Beam at (700, 1400)
                // with clearance 600.
                bs.Load(own, x - 300, y - 600, BattleshipType.Beam, 600);

                bs = new Battleship();
                bs.Load(own, x + 1300, y - 500, BattleshipType.Beam, 600);

                bs = new Battleship();
                bs.Load(own, x + 500, y - 750, BattleshipType.Flamer, 600);

                bs = new Battleship();
                bs.Load(own, x - 150, y - 250, BattleshipType.Freighter, 400);

                bs = new Battleship();
                bs.Load(own, x + 500, y + 600, BattleshipType.Freighter, 400);
            }
            else if (type == BattleshipType.BaseNuke)
            {
                // The nuke base itself is loaded 300 units to the left, but its escort offsets are
                // still measured from the unshifted x.
                SaveLoad.LoadBattleship("Bases/BaseNuke", own, new Vector2(x - 300, y), false);

                Battleship bs = new Battleship();
                bs.Load(own, x - 400, y - 300, BattleshipType.Beast, 600);

                bs = new Battleship();
                bs.Load(own, x + 600, y - 250, BattleshipType.BindRam, 600);

                bs = new Battleship();
                bs.Load(own, x - 600, y, BattleshipType.Freighter, 400);

                bs = new Battleship();
                bs.Load(own, x + 500, y + 350, BattleshipType.Freighter, 400);
            }
            else if (type == BattleshipType.BaseSolar)
            {
                SaveLoad.LoadBattleship("Bases/BaseSolar", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.BaseResearch)
            {
                SaveLoad.LoadBattleship("Bases/BaseResearch", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.BaseRing)
            {
                SaveLoad.LoadBattleship("Bases/BaseRing", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.BaseFence)
            {
                SaveLoad.LoadBattleship("Bases/BaseFence", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.BaseAsteroid)
            {
                SaveLoad.LoadBattleship("Bases/BaseAsteroid", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.BaseMine)
            {
                SaveLoad.LoadBattleship("Bases/BaseMine", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.BaseSuperSolar)
            {
                SaveLoad.LoadBattleship("Bases/BaseSuperSolar", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.Miner)
            {
                SaveLoad.LoadBattleship("Miner", own, new Vector2(x-300, y), false);
            }
            else if (type == BattleshipType.Flamer)
            {
                SaveLoad.LoadBattleship("Flamer", own, new Vector2(x - 300, y - 300), false);
            }
            else if (type == BattleshipType.Freighter)
            {
                // The hull sits 17 units right of the point. The hoppers form a 2 by 2 grid, with
                // columns at x + 30 and x - 55 and rows at y + 60 and y + 135.
                frameList.Add(new Frame(x + 17, y, FrameType.Freighter));

                frameList.Add(new Frame(x + 30, y + 60, FrameType.Hopper));
                frameList.Add(new Frame(x - 55, y + 60, FrameType.Hopper));
                frameList.Add(new Frame(x + 30, y + 135, FrameType.Hopper));
                frameList.Add(new Frame(x - 55, y + 135, FrameType.Hopper));
            }
            else if (type == BattleshipType.Beam)
            {
                SaveLoad.LoadBattleship("Beam", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.BindRam)
            {
                SaveLoad.LoadBattleship("BindRam", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.Beast)
            {
                SaveLoad.LoadBattleship("Beast", own, new Vector2(x - 300, y), false);
            }
            else if (type == BattleshipType.BeamTank)
            {
                SaveLoad.LoadBattleship("BeamTank", own, new Vector2(x - 300, y), false);
            }

            for (int i = 0; i < frameList.Count; i++)
            {
                // setOwner runs before LoadContent on each frame. Both this call and LoadContent
                // rely on Global.content and Global.world already being assigned.
                frameList[i].setOwner(own);
                frameList[i].LoadContent(Global.content, Global.world, 0);
            }

            if (type == BattleshipType.Freighter)
            {
                // The quarter turn is applied directly to frameBody after LoadContent, and only to
                // the four hoppers. The hull at index 0 keeps its rotation.
                frameList[1].frameBody.Rotation = MathHelper.PiOver2;
                frameList[2].frameBody.Rotation = MathHelper.PiOver2;
                frameList[3].frameBody.Rotation = MathHelper.PiOver2;
                frameList[4].frameBody.Rotation = MathHelper.PiOver2;
            }

            for (int i = 0; i < frameList.Count; i++)
            {
                // Each frame is registered globally and marked fully built by copying
                // FRAME_MAXBUILD into FRAME_CURRENTBUILD. It then gets one Update with a fresh
                // GameTime at the camera position truncated to whole units, and a velocity of
                // (0.1, 0.1).
                Global.FrameList.Add(frameList[i]);
                frameList[i].FRAME_CURRENTBUILD = frameList[i].FRAME_MAXBUILD;
                frameList[i].Update(new GameTime(), (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y, Global.world);
                frameList[i].frameBody.LinearVelocity = new Vector2(0.1f, 0.1f);
            }

            if (type == BattleshipType.Freighter)
            {
                // Sets preMode on the first hardpoint of each hopper. This assumes every hopper
                // has at least one hardpoint after LoadContent; otherwise indexing Hardpoints[0]
                // throws.
                frameList[3].Hardpoints[0].preMode = true;
                frameList[4].Hardpoints[0].preMode = true;
                frameList[2].Hardpoints[0].preMode = true;
                frameList[1].Hardpoints[0].preMode = true;

                // The crew spawns around the freighter point. The build bot goes to (x + 20, y)
                // with the Search task, the booster bots to y + 150 and the blaster bots to y -
                // 50, each pair at x + 15 and x - 70. All share the freighter's owner and are
                // appended to Global.BotList.
                BuildBot bot = new BuildBot(x + 20, y);
                bot.owner = own;
                bot.LoadContent(Global.content, Global.world, 0, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                bot.task = BotTask.Search;
                Global.BotList.Add(bot);

                BoosterBot boost1 = new BoosterBot(x + 15, y + 150);
                boost1.owner = own;
                boost1.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                Global.BotList.Add(boost1);

                BoosterBot boost2 = new BoosterBot(x - 70, y + 150);
                boost2.owner = own;
                boost2.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                Global.BotList.Add(boost2);

                BlasterBot blast1 = new BlasterBot(x + 15, y - 50);
                blast1.owner = own;
                blast1.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                Global.BotList.Add(blast1);

                BlasterBot blast2 = new BlasterBot(x - 70, y - 50);
                blast2.owner = own;
                blast2.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                Global.BotList.Add(blast2);

                // A new Random with the default time-based seed, separate from Global.rand, so
                // hopper contents differ from run to run.
                Random oreRandom = new Random();

                // Only these three owners get ore; for any other owner all five frames keep empty
                // hoppers. The i loop fills indices 0 to 4, which covers the hull as well as the
                // four hoppers.
                if (own == BotOwner.OreQward)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Next has an exclusive upper bound, so each frame gets 100 to 299 blocks.
                        int howmuch = oreRandom.Next(100, 300);
                        
                        for (int j = 0; j < howmuch; j++)
                        {
                            // Values 0 to 15 split evenly over four ore kinds, 25 percent each.
                            // Because the bands cover every value, the placeholder Block is always
                            // replaced before it is added.
                            int ore = oreRandom.Next(0, 16);
                            Block go = new Block();

                            if (ore < 4)
                            {
                                go = new GreenOre();
                                ((GreenOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 8)
                            {
                                go = new BlueOre();
                                ((BlueOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 12)
                            {
                                go = new YellowOre();
                                ((YellowOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 16)
                            {
                                go = new RedOre();
                                ((RedOre)go).LoadContent(Global.content, 0f, 0f);
                            }

                            frameList[i].Hopper.Add(go);
                        }
                    }
                }
                else if (own == BotOwner.OreStruck)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Each frame gets 200 to 379 blocks.
                        int howmuch = oreRandom.Next(200, 380);

                        for (int j = 0; j < howmuch; j++)
                        {
                            // Values 0 to 19: the first four kinds take four values each (20
                            // percent), and pink and cyan take two each (10 percent).
                            int ore = oreRandom.Next(0, 20);
                            Block go = new Block();

                            if (ore < 4)
                            {
                                go = new GreenOre();
                                ((GreenOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 8)
                            {
                                go = new BlueOre();
                                ((BlueOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 12)
                            {
                                go = new YellowOre();
                                ((YellowOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 16)
                            {
                                go = new RedOre();
                                ((RedOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 18)
                            {
                                go = new PinkOre();
                                ((PinkOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 20)
                            {
                                go = new CyanOre();
                                ((CyanOre)go).LoadContent(Global.content, 0f, 0f);
                            }

                            frameList[i].Hopper.Add(go);
                        }
                    }
                }
                else if (own == BotOwner.OreFull)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Each frame gets 300 to 379 blocks.
                        int howmuch = oreRandom.Next(300, 380);

                        for (int j = 0; j < howmuch; j++)
                        {
                            // Values 0 to 23 fall into eight bands of three, so each of the eight
                            // ore kinds has a 12.5 percent chance.
                            int ore = oreRandom.Next(0, 24);
                            Block go = new Block();

                            if (ore < 3)
                            {
                                go = new GreenOre();
                                ((GreenOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 6)
                            {
                                go = new BlueOre();
                                ((BlueOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 9)
                            {
                                go = new YellowOre();
                                ((YellowOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 12)
                            {
                                go = new RedOre();
                                ((RedOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 15)
                            {
                                go = new PinkOre();
                                ((PinkOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 18)
                            {
                                go = new CyanOre();
                                ((CyanOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 21)
                            {
                                go = new PurpleOre();
                                ((PurpleOre)go).LoadContent(Global.content, 0f, 0f);
                            }
                            else if (ore < 24)
                            {
                                go = new OrangeOre();
                                ((OrangeOre)go).LoadContent(Global.content, 0f, 0f);
                            }

                            frameList[i].Hopper.Add(go);
                        }
                    }
                }

                // All five crew bots are switched to Fleeing only after the hoppers are filled,
                // replacing whatever state they had after LoadContent. The build bot keeps its
                // Search task.
                blast1.state = BotState.Fleeing;
                blast2.state = BotState.Fleeing;
                boost1.state = BotState.Fleeing;
                boost2.state = BotState.Fleeing;
                bot.state = BotState.Fleeing;
            }

            // Half the viewport size in world units. A zoom of 2 on an 800 by 600 viewport gives
            // (200, 150).
            Vector2 viewportCenter = new Vector2(Global.gScreen.ScreenManager.GraphicsDevice.Viewport.Width / 2f / Global.zoom, Global.gScreen.ScreenManager.GraphicsDevice.Viewport.Height / 2f / Global.zoom);

            SpriteBatch streamBatch = Global.gScreen.ScreenManager.SpriteBatch;
            // The two translations combine into a single translation by cameraPosition, which is
            // then scaled by zoom. With the camera at (100, 50) and zoom 2, world point (0, 0)
            // lands at (200, 100).
            Matrix transformation = Matrix.CreateTranslation(new Vector3(Global.cameraPosition - viewportCenter, 0)) *
                                     Matrix.CreateTranslation(new Vector3(viewportCenter, 0));
            transformation *= Matrix.CreateScale(new Vector3(Global.zoom, Global.zoom, 1));
            // Begin runs for every type. Draw calls issued before End are queued under this
            // transform and rendered when End flushes the deferred batch.
            streamBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null,  transformation);
            // Makes twenty update and draw passes per frame, each followed by resetting the
            // velocity to (0.1, 0.1). For non-freighter types frameList is empty, so these passes
            // draw nothing.
            for (int z = 0; z < 20; z++)
            {
                for (int i = 0; i < frameList.Count; i++)
                {
                    frameList[i].Update(new GameTime(), (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y, Global.world);
                    frameList[i].Draw(streamBatch);
                    frameList[i].frameBody.LinearVelocity = new Vector2(0.1f, 0.1f);
                }
            }
            // Also covers frames this instance never held, such as those from SaveLoad or nested
            // escort loads. Every frame added during the call ends with the same (0.1, 0.1)
            // velocity.
            for (int i = startFramePoint; i < Global.FrameList.Count; i++)
            {
                Global.FrameList[i].frameBody.LinearVelocity = new Vector2(0.1f, 0.1f);
            }
            streamBatch.End();
        }

        /// <summary>
        /// Callback holder for one AABB query. blocked starts false and can only turn true.
        /// </summary>
        private sealed class ClearanceQuery
        {
            public bool blocked;

            public bool FlagBlocker(Fixture fixture)
            {
                // Compares the whole category mask, so a fixture blocks only when its categories
                // are exactly Cat3 or exactly Cat10; one combining either with another category
                // does not. Returning true lets Farseer continue the query over the remaining
                // fixtures.
                if (fixture.CollisionCategories == Category.Cat3 || fixture.CollisionCategories == Category.Cat10)
                {
                    blocked = true;
                }

                return true;
            }
        }
    }
}

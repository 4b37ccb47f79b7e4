/*
 * Spawns planetoids, mobs, bots and battleships near the current player's bots. Each spawn is
 * gated by a roll on Global.rand, so most calls add nothing. MeteorComet and AsteroidField pick a
 * bot owned by Global.currentPlayer, place planetoids around it and add them to
 * Global.PlanetoidList. SpawnMobs picks a bot, looks up the map region at its position and runs a
 * series of independent rolls for that region: enemy mob groups under a density cap, single mobs,
 * Maws, bots owned by OreQward, OreStruck or OreFull, and battleships. All state is shared through
 * Global: the random generator, content manager, physics world, frame list and entity lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
using FarseerPhysics.Dynamics.Contacts;

namespace OreSome
{
    public static class Spawner
    {
        //METEOR/COMET SPAWNING CODE
        public static void MeteorComet()
        {
            // Next's upper bound is exclusive, so the roll spans 0 to 69,999 and only 0 spawns:
            // one chance in 70,000 per call.
            int spawnCheck = Global.rand.Next(0, 70000);
            if (spawnCheck == 0)
            {
                // Next(0, 2) returns 0 or 1, so a comet and a meteor are equally likely.
                int planetoidType = Global.rand.Next(0, 2);
                PlanetoidType theType;
                if (planetoidType == 1)
                {
                    theType = PlanetoidType.Comet;
                }
                else
                {
                    theType = PlanetoidType.Meteor;
                }
                
                // Walks down from a random index, wrapping round, to the nearest bot the current
                // player owns; nothing spawns when the player owns no bot.
                int botCheck = Global.rand.Next(0, Global.BotList.Count);
                // This check has to come before the while loop, because without a player-owned bot
                // that loop would never end. It also covers an empty BotList, where Next(0, 0)
                // returns 0 and indexing would throw.
                if (!Global.BotList.Any(bot => bot.owner == Global.currentPlayer))
                {
                    return;
                }
                while (Global.BotList[botCheck].owner != Global.currentPlayer)
                {
                    // Adding Count before subtracting one keeps the index from going negative:
                    // with 5 bots, index 0 steps to 4, then to 3.
                    botCheck = (botCheck + Global.BotList.Count - 1) % Global.BotList.Count;
                }
                
                int movingFromType = Global.rand.Next(0, 2);

                int testX = (int)Global.BotList[botCheck].botBody.Position.X;
                int testY = (int)Global.BotList[botCheck].botBody.Position.Y;
                //Add or SUbtract X
                int asteroidXAdder = Global.rand.Next(1000, 1010);
                // The adders fall in 1000..1009 and the subbers in -1010..-1001. easyCheckX and
                // easyCheckY each choose one, so the planetoid lands roughly 1000 units away on
                // both axes, at one of the four diagonal corners around the bot.
                int asteroidXSubber = Global.rand.Next(-1010, -1000);

                int asteroidYAdder = Global.rand.Next(1000, 1010);
                int asteroidYSubber = Global.rand.Next(-1010, -1000);

                int easyCheckX = Global.rand.Next(0, 2);
                int easyCheckY = Global.rand.Next(0, 2);

                // Example: a bot at (0, 0), an X adder of 1005, easyCheckX 1, easyCheckY 0 and a Y
                // subber of -1004 give a spawn point of (1005, -1004).
                if (easyCheckX >= 1)
                {
                    testX += asteroidXAdder;
                }
                else
                {
                    testX += asteroidXSubber;
                }

                if (easyCheckY >= 1)
                {
                    testY += asteroidYAdder;
                }
                else
                {
                    testY += asteroidYSubber;
                }

                // The planetoid is loaded into Global.world and listed before its circleBody
                // position is read below to aim it.
                Planetoid planetoidA = new Planetoid(testX, testY, 170, theType, RegionGenerator.RegionType.Central);
                planetoidA.LoadContent(Global.content, Global.world);
                Global.PlanetoidList.Add(planetoidA);

                float difX = (planetoidA.circleBody.Position.X - Global.BotList[botCheck].botBody.Position.X);
                float difY = (planetoidA.circleBody.Position.Y - Global.BotList[botCheck].botBody.Position.Y);
                float theta = (float)Math.Atan((double)(difY / difX));

                // The velocity is the negated offset from the bot divided by 3.5, pointing back at
                // the bot. An offset of (1005, -1004) gives about (-287.1, 286.9); with no other
                // forces acting, it would cover the starting offset in 3.5 seconds. Setting
                // LinearVelocity directly, rather than applying an impulse, makes the result
                // independent of the planetoid's mass.
                Vector2 impulse = new Vector2((-difX / 3.5f), (-difY / 3.5f));

                planetoidA.circleBody.LinearVelocity = impulse;
            }
        }

        public static void AsteroidField()
        {
            // One chance in 500,000 per call, far rarer than the 1 in 70,000 of a meteor or comet.
            int spawnCheck = Global.rand.Next(0, 500000);
            if (spawnCheck == 0)
            {
                // Same downward search as in MeteorComet, with the same early return when the
                // player owns no bot.
                int addedRand = Global.rand.Next(0, Global.BotList.Count);
                if (!Global.BotList.Any(bot => bot.owner == Global.currentPlayer))
                {
                    return;
                }
                while (Global.BotList[addedRand].owner != Global.currentPlayer)
                {
                    addedRand = (addedRand + Global.BotList.Count - 1) % Global.BotList.Count;
                }

                // The field's centre is a random position drawn around the chosen bot, so the
                // field appears near that player's bot and not at a fixed place.
                Vector2 newSpot = RegionGenerator.GetRandomPosition((int)Global.BotList[addedRand].botBody.Position.X,(int)Global.BotList[addedRand].botBody.Position.Y,1000, 1, 1.2);

                List<Planetoid> asteroidList = new List<Planetoid>();
                // AddAsteroidField receives a fresh list, and its return value replaces it. Every
                // planetoid in the result is then loaded into Global.world and added to
                // Global.PlanetoidList, so an empty result spawns nothing.
                asteroidList = RegionGenerator.AddAsteroidField(asteroidList, (int)newSpot.X, (int)newSpot.Y, 800, RegionGenerator.RegionType.Central, Global.BotList[addedRand]);
                for (int i = 0; i < asteroidList.Count; i++)
                {
                    asteroidList[i].LoadContent(Global.content, Global.world);
                    Global.PlanetoidList.Add(asteroidList[i]);
                }
            }
        }

        //MOB SPAWNING CODE
        public static void SpawnMobs()
        {
            // With no bots there is nothing to anchor on, so the whole method is skipped; every
            // roll below is placed relative to a bot's position.
            if(Global.BotList.Count > 0)
            {
                int addedRand = Global.rand.Next(0, Global.BotList.Count);
                // mobType (0 to 3) is drawn once and reused by the enemy-group and single-mob
                // sections. The Badlands, Uncharted and Endgame bot sections each overwrite it
                // with a fresh draw from 0 to 2.
                int mobType = Global.rand.Next(0, 4);

                // The index is re-rolled only while the pick is not the current player's and
                // BotList[0] is. If bot 0 belongs to the player, the loop ends once a player bot
                // is drawn, and bot 0 guarantees one exists. Otherwise the first pick stands,
                // whoever owns it.
                while(Global.BotList[addedRand].owner != Global.currentPlayer && Global.BotList[0].owner == Global.currentPlayer)
                {
                    addedRand = Global.rand.Next(0, Global.BotList.Count);
                }
                
                //Return a new position from the position of any bot in the room
                int testX = (int)Global.BotList[addedRand].botBody.Position.X;
                int testY = (int)Global.BotList[addedRand].botBody.Position.Y;

                int num = 0;
                // The region under the chosen bot decides the odds, group sizes, caps and which
                // spawn sections run below.
                RegionGenerator.RegionType t = MapMenu.GetRegion(Global.BotList[addedRand].botBody.Position);
                // num sets the enemy-group odds to 1 in num, because the roll below must equal
                // exactly 1. That is 1/401 in Central, 1/301 in Badlands, 1/201 in Uncharted,
                // 1/101 in Endgame and 1/51 in PortalWorld. For any other region num stays 0,
                // Next(0, 0) returns 0 and the group can never spawn.
                if (t == RegionGenerator.RegionType.Central)
                {
                    num = 401;
                }
                else if (t == RegionGenerator.RegionType.Badlands)
                {
                    num = 301;
                }
                else if (t == RegionGenerator.RegionType.Uncharted)
                {
                    num = 201;
                }
                else if (t == RegionGenerator.RegionType.Endgame)
                {
                    num = 101;
                }
                else if (t == RegionGenerator.RegionType.PortalWorld)
                {
                    num = 51;
                }
                int spawnCheck = Global.rand.Next(0, num);

                // Group size and density cap per region, with Next's upper bound exclusive:
                // Central spawns 1 mob with cap 3; Badlands 1-4 with cap 20; Uncharted 2-5 with
                // cap 40; Endgame 3-6 with cap 80; PortalWorld 4-6 with cap 100.
                int NumToSpawn = 1;
                int mobThreshold = 0;
                if (t == RegionGenerator.RegionType.Central)
                {
                    mobThreshold = 3;
                }
                else if (t == RegionGenerator.RegionType.Badlands)
                {
                    NumToSpawn = Global.rand.Next(1, 5);
                    mobThreshold = 20;
                }
                else if (t == RegionGenerator.RegionType.Uncharted)
                {
                    NumToSpawn = Global.rand.Next(2, 6);
                    mobThreshold = 40;
                }
                else if (t == RegionGenerator.RegionType.Endgame)
                {
                    NumToSpawn = Global.rand.Next(3, 7);
                    mobThreshold = 80;
                }
                else if (t == RegionGenerator.RegionType.PortalWorld)
                {
                    NumToSpawn = Global.rand.Next(4, 7);
                    mobThreshold = 100;
                }

                //HI Spawn Enemy mobs
                if (spawnCheck == 1)
                {
                    // The group's anchor moves away from the bot. The new testX/testY also carry
                    // into every later section of this call, which starts from wherever the anchor
                    // was last left.
                    Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                    testX = (int)newSpot.X;
                    testY = (int)newSpot.Y;
                    Vector2 lowerBounds = new Vector2(testX, testY) + new Vector2(-1500, -1500);
                    Vector2 upperBounds = new Vector2(testX, testY) + new Vector2(1500, 1500);
                    // The density check counts fixtures whose CollisionCategories equals exactly
                    // Cat5 in a 3000-by-3000 box centred on the anchor. A fixture with Cat5 plus
                    // other categories is not counted, and a body with several Cat5 fixtures
                    // counts once for each.
                    FarseerPhysics.Collision.AABB mobBox = new FarseerPhysics.Collision.AABB(ref lowerBounds,ref upperBounds);
                    int mobCounter = 0;
                    Global.world.QueryAABB(fixture =>
                    {
                        if (fixture.CollisionCategories == Category.Cat5)
                        {
                            mobCounter++;
                        }
                        // Returning true tells Farseer to keep reporting fixtures, so the whole
                        // box is counted rather than stopping at the first match.
                        return true;
                    }, ref mobBox);
                    // Spawning goes ahead only while the count is below the region's cap: in
                    // Badlands, 19 counted fixtures allow a group, but 20 do not.
                    if (mobCounter < mobThreshold)
                    {
                        // Any AntiSpawn frame with showCircle set whose body lies under 700 units
                        // from the anchor blocks the whole group; frames with showCircle off are
                        // ignored. Example: a frame at (400, 500) and an anchor at (0, 0) are
                        // sqrt(160000 + 250000) ≈ 640.3 apart, so the spawn is blocked.
                        bool antiSpawnFound = false;
                        for (int i = 0; i < Global.FrameList.Count; i++)
                        {
                            if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                            {
                                double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                double dis = Math.Sqrt(xd * xd + yd * yd);
                                if (dis < 700)
                                {
                                    antiSpawnFound = true;
                                }
                            }
                        }
                        if (!antiSpawnFound)
                        {
                            // One mobType covers the whole group: 0 drifters, 1 bouncers, 2
                            // latchers, 3 spikers. Each mob is activated, loaded into
                            // Global.world, given the collision handler for its kind and added to
                            // Global.MobList.
                            if (mobType == 0)
                            {
                                for (int i = 0; i < NumToSpawn; i++)
                                {
                                    // Each mob is placed relative to the previous mob, not the
                                    // anchor. The group therefore spreads as a chain of short
                                    // steps, and testX/testY end at the last mob's position.
                                    newSpot = RegionGenerator.GetRandomPosition(testX, testY, 20, 1, 2);
                                    testX = (int)newSpot.X;
                                    testY = (int)newSpot.Y;
                                    DrifterMob drifterA = new DrifterMob(testX, testY);
                                    drifterA.Active = true;
                                    drifterA.LoadContent(Global.content, Global.world);
                                    drifterA.mobBody.OnCollision += new OnCollisionEventHandler(Collision.drifter_OnCollision);
                                    Global.MobList.Add(drifterA);
                                }
                            }
                            else if (mobType == 1)
                            {
                                for (int i = 0; i < NumToSpawn; i++)
                                {
                                    newSpot = RegionGenerator.GetRandomPosition(testX, testY, 20, 1, 2);
                                    testX = (int)newSpot.X;
                                    testY = (int)newSpot.Y;
                                    BouncerMob bouncerA = new BouncerMob(testX, testY);
                                    bouncerA.Active = true;
                                    bouncerA.LoadContent(Global.content, Global.world);
                                    // Each kind gets its own Collision handler, so a new mob kind
                                    // added here needs a matching handler wired the same way.
                                    bouncerA.mobBody.OnCollision += new OnCollisionEventHandler(Collision.bouncer_OnCollision);
                                    Global.MobList.Add(bouncerA);
                                }
                            }
                            else if (mobType == 2)
                            {
                                for (int i = 0; i < NumToSpawn; i++)
                                {
                                    newSpot = RegionGenerator.GetRandomPosition(testX, testY, 20, 1, 2);
                                    testX = (int)newSpot.X;
                                    testY = (int)newSpot.Y;
                                    LatcherMob latcherA = new LatcherMob(testX, testY);
                                    latcherA.Active = true;
                                    latcherA.LoadContent(Global.content, Global.world);
                                    latcherA.mobBody.OnCollision += new OnCollisionEventHandler(Collision.latcher_OnCollision);
                                    Global.MobList.Add(latcherA);
                                }
                            }
                            else if (mobType == 3)
                            {
                                for (int i = 0; i < NumToSpawn; i++)
                                {
                                    newSpot = RegionGenerator.GetRandomPosition(testX, testY, 20, 1, 2);
                                    testX = (int)newSpot.X;
                                    testY = (int)newSpot.Y;
                                    SpikerMob spikerA = new SpikerMob(testX, testY);
                                    spikerA.Active = true;
                                    spikerA.LoadContent(Global.content, Global.world);
                                    spikerA.mobBody.OnCollision += new OnCollisionEventHandler(Collision.spiker_OnCollision);
                                    Global.MobList.Add(spikerA);
                                }
                            }
                        }
                    }
                }//END OF ENEMY MOB SPAWNING FROM HERE DOWN//

                
                // This section runs in every region except Central and Badlands, including any
                // region that matched none of the cases above. num is reset to 401 and multiplied
                // by 10, so a single mob spawns with 1 chance in 4010, and only while
                // Global.MobList holds fewer than 1000 entries.
                if (t != RegionGenerator.RegionType.Central && t != RegionGenerator.RegionType.Badlands)
                {
                    //Spawn the new mob based on the room type
                    num = 401;
                    num = num * 10;
                    spawnCheck = Global.rand.Next(0, num);
                    if (spawnCheck == 1 && Global.MobList.Count < 1000)
                    {
                        // This section applies no density count, only the anti-spawn test, and it
                        // makes one mob. Its position is drawn from testX/testY as the enemy
                        // section left them.
                        Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                        testX = (int)newSpot.X;
                        testY = (int)newSpot.Y;
                        bool antiSpawnFound = false;
                        for (int i = 0; i < Global.FrameList.Count; i++)
                        {
                            if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                            {
                                double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                double dis = Math.Sqrt(xd * xd + yd * yd);
                                if (dis < 700)
                                {
                                    antiSpawnFound = true;
                                }
                            }
                        }
                        if (!antiSpawnFound)
                        {
                            // The shared mobType chooses Bob, Ray, Sam or Stu; these are
                            // activated, loaded and listed but get no collision handler here.
                            if (mobType == 0)
                            {
                                BobMob bobA = new BobMob(testX, testY);
                                bobA.Active = true;
                                bobA.LoadContent(Global.content, Global.world);
                                Global.MobList.Add(bobA);
                            }
                            else if (mobType == 1)
                            {
                                RayMob rayA = new RayMob(testX, testY);
                                rayA.Active = true;
                                rayA.LoadContent(Global.content, Global.world);
                                Global.MobList.Add(rayA);
                            }
                            else if (mobType == 2)
                            {
                                SamMob samA = new SamMob(testX, testY);
                                samA.Active = true;
                                samA.LoadContent(Global.content, Global.world);
                                Global.MobList.Add(samA);
                            }
                            else if (mobType == 3)
                            {
                                StuMob stuA = new StuMob(testX, testY);
                                stuA.Active = true;
                                stuA.LoadContent(Global.content, Global.world);
                                Global.MobList.Add(stuA);
                            }
                        }
                    }
                }

                // PortalWorld also passes the section above, so num is still 4010 here and becomes
                // 40100: one Maw per 40100 calls, under the same 1000-mob limit.
                if (t == RegionGenerator.RegionType.PortalWorld)
                {
                    num = num * 10;
                    spawnCheck = Global.rand.Next(0, num);
                    if (spawnCheck == 1 && Global.MobList.Count < 1000)
                    {
                        // The Maw is placed at testX/testY as they stand, with no fresh offset and
                        // no anti-spawn test.
                        MawMob mawA = new MawMob(testX, testY);
                        mawA.Active = true;
                        mawA.LoadContent(Global.content, Global.world);
                        Global.MobList.Add(mawA);
                    }
                }

                // Badlands, Uncharted and Endgame each roll 1 in 401 for a bot spawn while
                // Global.BotList has fewer than 5000 entries. Only the owner changes by region:
                // OreQward here, OreStruck in Uncharted and OreFull in Endgame.
                if (t == RegionGenerator.RegionType.Badlands)
                {
                    // The fresh mobType picks a booster, boomer or breaker. Each branch first
                    // moves the anchor and runs the same 700-unit anti-spawn test before creating
                    // anything.
                    mobType = Global.rand.Next(0, 3);
                    //Spawn the new mob based on the room type
                    num = 401;
                    spawnCheck = Global.rand.Next(0, num);
                    if (spawnCheck == 1 && Global.BotList.Count < 5000)
                    {
                        if (mobType == 0)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BoosterBot booster = new BoosterBot(testX, testY);
                                // The owner is assigned before LoadContent; Probe's LoadContent,
                                // for one, picks its sprite from owner. Bots load with the camera
                                // position cast to whole units.
                                booster.owner = BotOwner.OreQward;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                                //Add to the hopper
                                YellowOre yelA1 = new YellowOre();
                                // The Hopper receives the same YellowOre object eight times, so
                                // all eight entries refer to one instance.
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                            }
                        }
                        else if (mobType == 1)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BoomerBot booster = new BoomerBot(testX, testY);
                                booster.owner = BotOwner.OreQward;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                            }
                        }
                        else if (mobType == 2)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BreakerBot booster = new BreakerBot(testX, testY);
                                booster.owner = BotOwner.OreQward;
                                // Only breakers get a starting state, Fleeing, and it is set
                                // before loading.
                                booster.state = BotState.Fleeing;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                            }
                        }
                    }
                }

                // Uncharted bots are built exactly as in Badlands, but owned by OreStruck.
                if (t == RegionGenerator.RegionType.Uncharted)
                {
                    mobType = Global.rand.Next(0, 3);
                    //Spawn the new mob based on the room type
                    num = 401;
                    spawnCheck = Global.rand.Next(0, num);
                    if (spawnCheck == 1 && Global.BotList.Count < 5000)
                    {
                        if (mobType == 0)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BoosterBot booster = new BoosterBot(testX, testY);
                                booster.owner = BotOwner.OreStruck;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                                //Add to the hopper
                                YellowOre yelA1 = new YellowOre();
                                // As in Badlands, a single YellowOre object fills all eight hopper
                                // entries.
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                            }
                        }
                        else if (mobType == 1)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BoomerBot booster = new BoomerBot(testX, testY);
                                booster.owner = BotOwner.OreStruck;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                            }
                        }
                        else if (mobType == 2)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BreakerBot booster = new BreakerBot(testX, testY);
                                booster.owner = BotOwner.OreStruck;
                                booster.state = BotState.Fleeing;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                            }
                        }
                    }
                }

                // Endgame bots follow the same pattern once more, owned by OreFull.
                if (t == RegionGenerator.RegionType.Endgame)
                {
                    mobType = Global.rand.Next(0, 3);
                    //Spawn the new mob based on the room type
                    num = 401;
                    spawnCheck = Global.rand.Next(0, num);
                    if (spawnCheck == 1 && Global.BotList.Count < 5000)
                    {
                        if (mobType == 0)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BoosterBot booster = new BoosterBot(testX, testY);
                                booster.owner = BotOwner.OreFull;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                                //Add to the hopper
                                YellowOre yelA1 = new YellowOre();
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                                booster.Hopper.Add(yelA1);
                            }
                        }
                        else if (mobType == 1)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BoomerBot booster = new BoomerBot(testX, testY);
                                booster.owner = BotOwner.OreFull;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                            }
                        }
                        else if (mobType == 2)
                        {
                            Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                            testX = (int)newSpot.X;
                            testY = (int)newSpot.Y;
                            bool antiSpawnFound = false;
                            for (int i = 0; i < Global.FrameList.Count; i++)
                            {
                                if (Global.FrameList[i].FRAME_TYPE == FrameType.AntiSpawn && Global.FrameList[i].showCircle)
                                {
                                    double xd = (double)(Global.FrameList[i].frameBody.Position.X - testX);
                                    double yd = (double)(Global.FrameList[i].frameBody.Position.Y - testY);
                                    double dis = Math.Sqrt(xd * xd + yd * yd);
                                    if (dis < 700)
                                    {
                                        antiSpawnFound = true;
                                    }
                                }
                            }
                            if (!antiSpawnFound)
                            {
                                BreakerBot booster = new BreakerBot(testX, testY);
                                booster.owner = BotOwner.OreFull;
                                booster.state = BotState.Fleeing;
                                booster.LoadContent(Global.content, Global.world, (int)Global.cameraPosition.X, (int)Global.cameraPosition.Y);
                                Global.BotList.Add(booster);
                            }
                        }
                    }
                }

                // Each call in Uncharted, Endgame or PortalWorld moves the anchor and creates a
                // Battleship and a local Random before the roll, whether or not anything spawns.
                // The roll is 1 in 2401 and also needs fewer than 5000 bots.
                if (t == RegionGenerator.RegionType.Uncharted)
                {
                    BotOwner theOwner = BotOwner.OreStruck;
                    Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                    testX = (int)newSpot.X;
                    testY = (int)newSpot.Y;
                    Battleship b = new Battleship();
                    Random r = new Random();
                    //Spawn the new mob based on the room type
                    num = 2401;
                    spawnCheck = Global.rand.Next(0, num);
                    if (spawnCheck == 1 && Global.BotList.Count < 5000)
                    {
                        // num1 picks one of six battleship types from the local Random. random2
                        // makes the owner OreQward 1 time in 5; otherwise the owner stays
                        // OreStruck.
                        int num1 = r.Next(0, 6);
                        int random2 = r.Next(0, 5);
                        if (random2 == 1)
                        {
                            theOwner = BotOwner.OreQward;
                        }
                        if (num1 == 0)
                        {
                            // Every type is loaded the same way at the anchor, with 500 as the
                            // final argument; only the BattleshipType differs between branches.
                            b.Load(theOwner, testX, testY, BattleshipType.Flamer, 500);
                        }
                        else if (num1 == 1)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Miner, 500);
                        }
                        else if (num1 == 2)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Beam, 500);
                        }
                        else if (num1 == 3)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Beast, 500);
                        }
                        else if (num1 == 4)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.BindRam, 500);
                        }
                        else if (num1 == 5)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Freighter, 500);
                        }
                    }
                }

                if (t == RegionGenerator.RegionType.Endgame)
                {
                    // In Endgame the default owner is OreFull.
                    BotOwner theOwner = BotOwner.OreFull;
                    Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                    testX = (int)newSpot.X;
                    testY = (int)newSpot.Y;
                    Battleship b = new Battleship();
                    Random r = new Random();
                    //Spawn the new mob based on the room type
                    num = 2401;
                    spawnCheck = Global.rand.Next(0, num);
                    if (spawnCheck == 1 && Global.BotList.Count < 5000)
                    {
                        int num1 = r.Next(0, 6);
                        int random2 = r.Next(0, 5);
                        // random2 of 1 gives OreQward and 2 gives OreStruck, so OreFull keeps 3
                        // chances in 5.
                        if (random2 == 1)
                        {
                            theOwner = BotOwner.OreQward;
                        }
                        else if (random2 == 2)
                        {
                            theOwner = BotOwner.OreStruck;
                        }
                        if (num1 == 0)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Flamer, 500);
                        }
                        else if (num1 == 1)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Miner, 500);
                        }
                        else if (num1 == 2)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Beam, 500);
                        }
                        else if (num1 == 3)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Beast, 500);
                        }
                        else if (num1 == 4)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.BindRam, 500);
                        }
                        else if (num1 == 5)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Freighter, 500);
                        }
                    }
                }

                // PortalWorld battleships always belong to OreFull, with the same six-way type
                // choice and the same 1-in-2401 roll.
                if (t == RegionGenerator.RegionType.PortalWorld)
                {
                    BotOwner theOwner = BotOwner.OreFull;
                    Vector2 newSpot = RegionGenerator.GetRandomPosition(testX, testY, 1000, 1, 2);
                    testX = (int)newSpot.X;
                    testY = (int)newSpot.Y;
                    Battleship b = new Battleship();
                    Random r = new Random();
                    //Spawn the new mob based on the room type
                    num = 2401;
                    spawnCheck = Global.rand.Next(0, num);
                    if (spawnCheck == 1 && Global.BotList.Count < 5000)
                    {
                        int num1 = r.Next(0, 6);
                        if (num1 == 0)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Flamer, 500);
                        }
                        else if (num1 == 1)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Miner, 500);
                        }
                        else if (num1 == 2)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Beam, 500);
                        }
                        else if (num1 == 3)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Beast, 500);
                        }
                        else if (num1 == 4)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.BindRam, 500);
                        }
                        else if (num1 == 5)
                        {
                            b.Load(theOwner, testX, testY, BattleshipType.Freighter, 500);
                        }
                    }
                }
            }
        }
    }
}

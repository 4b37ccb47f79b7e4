/*
 * Fills one 10000-unit square region of the map, centred on given coordinates, with stars,
 * planets, asteroid fields, nebulae and enemy ships, in proportions set by the region type.
 * GenerateRegion scatters candidates over a 100-unit grid and thins the stars with RemoveClose. It
 * then surrounds each surviving star with planets and their asteroid rings, thins all planetoids
 * with RemoveTouching, loads content and appends everything to the shared Global lists. Every
 * helper builds its own Random from the static seed and then increments it, so a region's layout
 * depends on every earlier call in the run, not only on its coordinates. Portal-world regions also
 * inspect neighbouring cells of MapMenu.terrain and may wall one horizontal and one vertical edge
 * with a line of black holes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace OreSome
{
    public class RegionGenerator
    {
        /// <summary>
        /// Every method below does new Random(seed++), so adding, removing or reordering any call
        /// shifts the output of every later one. The start value is the low 32 bits of the clock's
        /// tick count, which differs per launch and can be negative.
        /// </summary>
        static int seed = (int)DateTime.Now.Ticks;
        public static int badlandsCount = -1;
        public static int unchartedCount = -1;
        public static int rimCount = -1;
        public static int portalCount = -1;
        /// <summary>
        /// Passing GenerateRegion a value that no branch handles, such as None, leaves the region
        /// empty, though the seed still advances.
        /// </summary>
        public enum RegionType { Central, Badlands, Uncharted, Endgame, PortalWorld, None };

        /// <summary>
        /// Weighted pick: returns index i with probability chances[i] over their sum, by walking
        /// the roll down the buckets and subtracting each weight it passes. For (3, 1), a roll of 0
        /// to 2 returns 0 and a roll of 3 returns 1. The last index is returned without a test, so
        /// it takes whatever remains, and an empty array returns -1. It seeds from the clock rather
        /// than from seed, so two calls that read the same clock value get the same roll.
        /// </summary>
        private static int BiasedRandom(params int[] chances)
        {
            Random r = new Random((int)DateTime.Now.Ticks);

            int total = chances.Sum();
            int roll = r.Next(total);
            int i = 0;
            for (i = 0; i < chances.Length - 1; i++)
            {
                if (roll < chances[i])
                    return i;
                else
                    roll -= chances[i];
            }
            return chances.Length - 1;
        }

        /// <summary>
        /// Places pu at a random point 1500 to 4499 units from (x, y) by calling its Setup, then
        /// returns it. When pu is null, a new Puzzle is returned without Setup being called here,
        /// so it gets no position from this method. Each call advances seed by two: once here and
        /// once in GetRandomPosition.
        /// </summary>
        public static Puzzle GetPuzzle(int x, int y, RegionGenerator.RegionType type, Puzzle pu)
        {
            Random random = new Random(seed++);
            int randomX = random.Next(1500, 5000);
            int randomNegX = random.Next(-5000, -1500);
            int randomY = random.Next(1500, 5000);
            int randomNegY = random.Next(-5000, -1500);
            int rnd1 = random.Next(0, 2);
            int rnd2 = random.Next(0, 2);
            Puzzle chosen = new Puzzle();
            if (pu != null)
                chosen = pu;
            
            // x and y are overwritten with the chosen point, so the caller's values serve only as
            // the centre.
            Vector2 pos = RegionGenerator.GetRandomPosition(x, y, 1500, 1, 3);
            x = (int)pos.X;
            y = (int)pos.Y;
            
            if (pu != null)
            {
                pu.Setup(x, y);
            }
            return chosen;
        }

        /// <summary>
        /// Builds a region in place. Nothing is returned; everything generated is appended to
        /// Global.StarList, Global.NebulaeList, Global.PlanetoidList or Global.MobList, with
        /// content loaded on the way. The region spans centX - 5000 to centX + 5000, and likewise
        /// in y. Global.BotList must already hold an entry, because RemoveClose and RemoveTouching
        /// read its first element whenever they compare two objects.
        /// </summary>
        public static void GenerateRegion(int centX, int centY, RegionType type)
        {
            // The reset keeps the many seed++ calls during generation well below int.MaxValue,
            // about 2.147 billion. It is checked only here, once per region.
            if (seed > 2000000000)
                seed = 0;

            // Story.Setup receives the seed before it is advanced, so the central region's story
            // and its layout start from the same number.
            if (type == RegionType.Central)
                Story.Setup(seed);

            // This generator drives the grid scan, planet counts and sizes, nebulae and asteroid
            // rotations. Helpers such as AddAsteroidField and GetRandomPosition seed their own
            // generators and only move seed on.
            Random random = new Random(seed++);
            // Side of the square region. Grid positions are offsets from its corner at (centX -
            // regionSize / 2, centY - regionSize / 2).
            int regionSize = 10000;
            List<Planetoid> plList = new List<Planetoid>();
            List<Star> starList = new List<Star>();

            int starX;
            int starY;
            if (type == RegionType.Central)
            {
                double metalChance = 0.0037;
                int max = 700;
                int min = 400;
                int rng = 100;
                for (int x = 0; x < regionSize; x += 100)
                {
                    for (int y = 0; y < regionSize; y += 100)
                    {
                        int rand = random.Next(1, 1000);
                        // Each branch scans 100 by 100 cells and places at most one object per
                        // cell. The draw is an integer from 1 to 999, so for 0.0037 the threshold
                        // of 996.3 passes only 997, 998 and 999: about 3 cells in 999, or roughly
                        // 30 objects per region. The Badlands, Uncharted and Endgame values
                        // (0.0033 to 0.0035) pass the same three numbers.
                        double chance = 1000 - 1000 * metalChance;
                        if (rand >= chance)
                        {
                            // Jitter of -20 to 19 units per axis, since Next's upper bound is
                            // exclusive. It moves objects off the exact grid lines.
                            int xOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int yOffset = random.Next(-regionSize / 500, regionSize / 500);
                            // Size is drawn from min to max - 1, lowered by 0 to rng - 1, then
                            // clamped to the range, which piles sizes near min. For example, 450
                            // minus 80 gives 370, which is raised to 400.
                            int size = random.Next(min, max);
                            size -= random.Next(0, rng);
                            if (size < min)
                                size = min;
                            else if (size > max)
                                size = max;
                            // roll takes 101 values. 0 gives a black hole (about 1%), 1 to 9 an
                            // 800-unit asteroid field (about 9%), and the other 91 a plain star
                            // with one of three colours, each equally likely.
                            int roll = random.Next(0, 101);
                            if (roll == 0)
                            {
                                StarType t = StarType.BlackHole;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                starList.Add(s);
                            }
                            else if (roll < 10)
                            {
                                // AddAsteroidField appends to plList and returns the same list. It
                                // uses its own generator, so it consumes nothing from random here.
                                // Every branch of every region type passes RegionType.Central for
                                // the field's asteroids.
                                plList = AddAsteroidField(plList, centX - regionSize / 2 + x + xOffset,
                                                            centY - regionSize / 2 + y + yOffset, 800, RegionType.Central, null);
                            }
                            else
                            {
                                int rand2 = random.Next(0, 3);
                                StarType t = StarType.Star;
                                if (rand2 == 0)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                    starList.Add(s);
                                }
                                else if (rand2 == 1)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Red);
                                    starList.Add(s);
                                }
                                else if (rand2 == 2)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Blue);
                                    starList.Add(s);
                                }
                            }
                        }
                    }
                }
            }
            else if (type == RegionType.Badlands)
            {
                // Badlands sizes start from 350 to 599 and lose up to 199, so more of them end
                // clamped at 350.
                double metalChance = 0.0033;
                int max = 600;
                int min = 350;
                int rng = 200;
                for (int x = 0; x < regionSize; x += 100)
                {
                    for (int y = 0; y < regionSize; y += 100)
                    {
                        int rand = random.Next(1, 1000);
                        double chance = 1000 - 1000 * metalChance;
                        if (rand >= chance)
                        {
                            int xOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int yOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int size = random.Next(min, max);
                            size -= random.Next(0, rng);
                            if (size < min)
                                size = min;
                            else if (size > max)
                                size = max;
                            // roll takes 51 values. 0 gives a blue pulsar and 1 a red pulsar, both
                            // at half size; 2 gives a black hole, 3 to 11 an asteroid field and 12
                            // to 50 a plain star.
                            int roll = random.Next(0, 51);
                            if (roll == 0)
                            {
                                StarType t = StarType.Pulsar;
                                // The cast truncates, so a size of 351 yields a 175-unit pulsar.
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, (int)((size) * 0.5), t, StarColour.Blue);
                                starList.Add(s);
                            }
                            else if (roll == 1)
                            {
                                StarType t = StarType.Pulsar;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, (int)((size) * 0.5), t, StarColour.Red);
                                starList.Add(s);
                            }
                            else if (roll < 3)
                            {
                                StarType t = StarType.BlackHole;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                starList.Add(s);
                            }
                            else if (roll < 12)
                            {
                                plList = AddAsteroidField(plList, centX - regionSize / 2 + x + xOffset,
                                                            centY - regionSize / 2 + y + yOffset, 800, RegionType.Central, null);
                            }
                            else
                            {
                                int rand2 = random.Next(0, 3);
                                StarType t = StarType.Star;
                                if (rand2 == 0)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                    starList.Add(s);
                                }
                                else if (rand2 == 1)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Red);
                                    starList.Add(s);
                                }
                                else if (rand2 == 2)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Blue);
                                    starList.Add(s);
                                }
                            }
                        }
                    }
                }
            }
            else if (type == RegionType.Uncharted)
            {
                double metalChance = 0.0034;
                int max = 800;
                int min = 500;
                int rng = 200;
                for (int x = 0; x < regionSize; x += 100)
                {
                    for (int y = 0; y < regionSize; y += 100)
                    {
                        int rand = random.Next(1, 1000);
                        double chance = 1000 - 1000 * metalChance;
                        if (rand >= chance)
                        {
                            int xOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int yOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int size = random.Next(min, max);
                            size -= random.Next(0, rng);
                            if (size < min)
                                size = min;
                            else if (size > max)
                                size = max;
                            // Uncharted favours the rarer kinds: 0 to 6 blue pulsar, 7 to 13 red
                            // pulsar, 14 to 19 black hole, 20 to 31 asteroid field. Only 32 to 50,
                            // 19 of the 51 values, give plain stars.
                            int roll = random.Next(0, 51);
                            if (roll < 7)
                            {
                                StarType t = StarType.Pulsar;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, (int)((size) * 0.5), t, StarColour.Blue);
                                starList.Add(s);
                            }
                            else if (roll < 14)
                            {
                                StarType t = StarType.Pulsar;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, (int)((size) * 0.5), t, StarColour.Red);
                                starList.Add(s);
                            }
                            else if (roll < 20)
                            {
                                StarType t = StarType.BlackHole;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                starList.Add(s);
                            }
                            else if (roll < 32)
                            {
                                plList = AddAsteroidField(plList, centX - regionSize / 2 + x + xOffset,
                                                              centY - regionSize / 2 + y + yOffset, 800, RegionType.Central, null);
                            }
                            else
                            {
                                int rand2 = random.Next(0, 3);
                                StarType t = StarType.Star;
                                if (rand2 == 0)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                    starList.Add(s);
                                }
                                else if (rand2 == 1)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Red);
                                    starList.Add(s);
                                }
                                else if (rand2 == 2)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Blue);
                                    starList.Add(s);
                                }
                            }
                        }
                    }
                }
            }
            else if (type == RegionType.Endgame)
            {
                double metalChance = 0.0035;
                int max = 800;
                int min = 500;
                int rng = 200;
                for (int x = 0; x < regionSize; x += 100)
                {
                    for (int y = 0; y < regionSize; y += 100)
                    {
                        int rand = random.Next(1, 1000);
                        double chance = 1000 - 1000 * metalChance;
                        if (rand >= chance)
                        {
                            int xOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int yOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int size = random.Next(min, max);
                            size -= random.Next(0, rng);
                            if (size < min)
                                size = min;
                            else if (size > max)
                                size = max;
                            // Endgame: 0 to 11 blue pulsar, 12 to 23 red pulsar, 24 to 34 black
                            // hole, 35 to 41 asteroid field, 42 to 50 a star.
                            int roll = random.Next(0, 51);
                            if (roll < 12)
                            {
                                StarType t = StarType.Pulsar;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, (int)((size) * 0.5), t, StarColour.Blue);
                                starList.Add(s);
                            }
                            else if (roll < 24)
                            {
                                StarType t = StarType.Pulsar;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, (int)((size) * 0.5), t, StarColour.Red);
                                starList.Add(s);
                            }
                            else if (roll < 35)
                            {
                                StarType t = StarType.BlackHole;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                starList.Add(s);
                            }
                            else if (roll < 42)
                            {
                                plList = AddAsteroidField(plList, centX - regionSize / 2 + x + xOffset,
                                                              centY - regionSize / 2 + y + yOffset, 800, RegionType.Central, null);
                            }
                            else
                            {
                                // Four outcomes here. The added green star is a third of the size,
                                // so a 600-unit draw becomes 200.
                                int rand2 = random.Next(0, 4);
                                StarType t = StarType.Star;
                                if (rand2 == 0)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                    starList.Add(s);
                                }
                                else if (rand2 == 1)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Red);
                                    starList.Add(s);
                                }
                                else if (rand2 == 2)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Blue);
                                    starList.Add(s);
                                }
                                else if (rand2 == 3)
                                {
                                    Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size / 3, t, StarColour.Green);
                                    starList.Add(s);
                                }
                            }
                        }
                    }
                }
            }
            else if (type == RegionType.PortalWorld)
            {
                // PortalWorld lowers the threshold to 995, so five of the 999 values pass. Sizes
                // start in a narrow 500 to 599 band before the clamp.
                double metalChance = 0.005;
                int max = 600;
                int min = 500;
                int rng = 50;
                for (int x = 0; x < regionSize; x += 100)
                {
                    for (int y = 0; y < regionSize; y += 100)
                    {
                        int rand = random.Next(1, 1000);
                        double chance = 1000 - 1000 * metalChance;
                        if (rand >= chance)
                        {
                            int xOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int yOffset = random.Next(-regionSize / 500, regionSize / 500);
                            int size = random.Next(min, max);
                            size -= random.Next(0, rng);
                            if (size < min)
                                size = min;
                            else if (size > max)
                                size = max;
                            // 0 to 4 blue and 5 to 9 red pulsars, 10 to 34 black holes (25 of 51,
                            // nearly half), 35 and 36 asteroid fields, and 37 to 50 green stars at
                            // half size.
                            int roll = random.Next(0, 51);
                            if (roll < 5)
                            {
                                StarType t = StarType.Pulsar;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, (int)((size) * 0.5), t, StarColour.Blue);
                                starList.Add(s);
                            }
                            else if (roll < 10)
                            {
                                StarType t = StarType.Pulsar;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, (int)((size) * 0.5), t, StarColour.Red);
                                starList.Add(s);
                            }
                            else if (roll < 35)
                            {
                                StarType t = StarType.BlackHole;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size, t, StarColour.Yellow);
                                starList.Add(s);
                            }
                            else if (roll < 37)
                            {
                                plList = AddAsteroidField(plList, centX - regionSize / 2 + x + xOffset,
                                                              centY - regionSize / 2 + y + yOffset, 800, RegionType.Central, null);
                            }
                            else
                            {
                                int rand2 = random.Next(0, 4);
                                StarType t = StarType.Star;
                                Star s = new Star(centX - regionSize / 2 + x + xOffset, centY - regionSize / 2 + y + yOffset, size / 2, t, StarColour.Green);
                                starList.Add(s);
                            }
                        }
                    }
                }
            }

            // Stars are thinned before planets are placed, so planets only orbit surviving stars.
            // The planets and their asteroids face RemoveTouching later instead.
            starList = RemoveClose(starList);
            for (int i = 0; i < starList.Count; i++)
            {
                // A 400-unit star gives Next(0, 8), so 0 to 7 planets; each further 80 units of
                // diameter raises the bound by one. Portal worlds halve the count, rounding down.
                int planetCount = random.Next(0, starList[i].diameter / 80 + 3);
                if (type == RegionType.PortalWorld)
                    planetCount /= 2;
                for (int j = 0; j < planetCount; j++)
                {
                    int max = 500;
                    int min = 100;
                    int rng = 400;
                    // Planet size is 100 to 499 minus 0 to 399, clamped at 100, so small planets
                    // dominate. Portal worlds then halve it, to as little as 50.
                    int size = random.Next(min, max);
                    size -= random.Next(0, rng);
                    if (size < min)
                        size = min;
                    else if (size > max)
                        size = max;
                    if (type == RegionType.PortalWorld)
                        size /= 2;
                    // Planets sit 1 to 2.5 star diameters from the star's centre.
                    Vector2 pos = GetRandomPosition((int)starList[i].Position.X, (int)starList[i].Position.Y, starList[i].diameter, 1, 2.5);
                    Planetoid pl = new Planetoid((int)pos.X, (int)pos.Y, size, PlanetoidType.Planet, type);
                    plList.Add(pl);
                    // Each planet gets an asteroid ring 0.6 to 1 times 1.8 times its size from its
                    // centre; a 200-unit planet passes 360.
                    plList = AddAsteroids(plList, (int)pos.X, (int)pos.Y, (int)(size * 1.8f), type);
                }

                // Stars are loaded as soon as they are placed. Planetoids are loaded only after
                // RemoveTouching, so removed ones never are.
                starList[i].LoadContent(Global.content);
                // Right-clicks on any star here go to Action.starclickable_OnRightClick;
                // BlackHoleLine wires its stars the same way.
                starList[i].clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                Global.StarList.Add(starList[i]);

            }

            // Upper bounds are exclusive: Central gets 0 to 2 nebulae, Badlands 1 to 5, Uncharted
            // 3 to 9, Endgame 4 to 14, and PortalWorld always 10.
            int nebulaCount = 0;
            if (type == RegionType.Central)
                nebulaCount = random.Next(0, 3);
            else if (type == RegionType.Badlands)
                nebulaCount = random.Next(1, 6);
            else if (type == RegionType.Uncharted)
                nebulaCount = random.Next(3, 10);
            else if (type == RegionType.Endgame)
                nebulaCount = random.Next(4, 15);
            else if (type == RegionType.PortalWorld)
                nebulaCount = 10;

            for (int i = 0; i < nebulaCount; i++)
            {
                //choose nebula type
                int rand = random.Next(0, 6);
                // Nebula centres fall 1500 to 3999 units from the region centre (0.3 to 0.8 of
                // half the side), never right at the middle.
                Vector2 pos = RegionGenerator.GetRandomPosition(centX, centY, regionSize / 2, 0.3, 0.8);
                // The default is 800 to 1799, and this draw advances random even when overwritten
                // below. Random.Next with equal bounds returns that bound, so Endgame nebulae are
                // always 1800 and PortalWorld ones 2000.
                int size = random.Next(800, 1800);
                if (type == RegionType.Uncharted)
                    size = random.Next(1200, 1800);
                else if (type == RegionType.Endgame)
                    size = random.Next(1800, 1800);
                else if (type == RegionType.PortalWorld)
                    size = random.Next(2000, 2000);
                // The 0 to 5 draw above picks one of six colours with equal chance.
                NebulaeType tt = NebulaeType.Red;
                if (rand == 0)
                    tt = NebulaeType.Red;
                else if (rand == 1)
                    tt = NebulaeType.Blue;
                else if (rand == 2)
                    tt = NebulaeType.Green;
                else if (rand == 3)
                    tt = NebulaeType.Yellow;
                else if (rand == 4)
                    tt = NebulaeType.Purple;
                else if (rand == 5)
                    tt = NebulaeType.Cyan;

                Nebulae neb = new Nebulae((int)pos.X, (int)pos.Y, size, tt);
                neb.LoadContent();
                Global.NebulaeList.Add(neb);
                
            }
            
            // Thinning covers planets, ring asteroids and field asteroids together, so objects
            // from different stars and fields are tested against each other too.
            plList = RemoveTouching(plList);
            for (int i = 0; i < plList.Count; i++)
            {
                // Each survivor is loaded into the physics world before it joins
                // Global.PlanetoidList.
                plList[i].LoadContent(Global.content, Global.world);
                Global.PlanetoidList.Add(plList[i]);

                if (Global.PlanetoidList[i].type == PlanetoidType.Asteroid)
                {
                    // Asteroids get a random starting rotation, from 0 up to a full turn in
                    // radians.
                    float rotation = (float)(2 * Math.PI * random.NextDouble());
                    Global.PlanetoidList[i].circleBody.Rotation = rotation;
                }
            }

            // botCount is 0 to 2 for every type, but only Badlands, Uncharted and Endgame place
            // anything, so Central and PortalWorld regions get no bots here.
            random = new Random(seed++);
            int botCount = random.Next(0, 3);
            if (type == RegionType.Badlands)
            {
                for (int i = 0; i < botCount; i++)
                {
                    // Each coordinate comes from a newly seeded generator and can fall anywhere
                    // from the region's corner to regionSize - 1 beyond it. bType is the second
                    // draw from the generator that produced Y.
                    random = new Random(seed++);
                    int X = centX - regionSize / 2 + random.Next(0, regionSize);
                    random = new Random(seed++);
                    int Y = centY - regionSize / 2 + random.Next(0, regionSize);
                    Battleship b = new Battleship();
                    int bType = random.Next(0, 6);
                    if (bType == 0)
                        b.Load(BotOwner.OreQward, X, Y, BattleshipType.Flamer, 500);
                    else if (bType == 1)
                        b.Load(BotOwner.OreQward, X, Y, BattleshipType.Miner, 500);
                    else if (bType == 2)
                        b.Load(BotOwner.OreQward, X, Y, BattleshipType.Beam, 500);
                    else if (bType == 3)
                        b.Load(BotOwner.OreQward, X, Y, BattleshipType.Beast, 500);
                    else if (bType == 4)
                        b.Load(BotOwner.OreQward, X, Y, BattleshipType.BindRam, 500);
                    else if (bType == 5)
                        b.Load(BotOwner.OreQward, X, Y, BattleshipType.Freighter, 500);
                }
            }
            else if (type == RegionType.Uncharted)
            {
                for (int i = 0; i < botCount; i++)
                {
                    random = new Random(seed++);
                    int X = centX - regionSize/2 + random.Next(0, regionSize);
                    random = new Random(seed++);
                    int Y = centY - regionSize / 2 + random.Next(0, regionSize);
                    // Four mob kinds, equally likely. Each is loaded into the physics world and
                    // appended to Global.MobList.
                    int bType = random.Next(0, 4);
                    if (bType == 0)
                    {
                        SamMob mo = new SamMob(X, Y);
                        mo.LoadContent(Global.content, Global.world);
                        Global.MobList.Add(mo);
                    }
                    else if (bType == 1)
                    {
                        RayMob mo = new RayMob(X, Y);
                        mo.LoadContent(Global.content, Global.world);
                        Global.MobList.Add(mo);
                    }
                    else if (bType == 2)
                    {
                        BobMob mo = new BobMob(X, Y);
                        mo.LoadContent(Global.content, Global.world);
                        Global.MobList.Add(mo);
                    }
                    else if (bType == 3)
                    {
                        StuMob mo = new StuMob(X, Y);
                        mo.LoadContent(Global.content, Global.world);
                        Global.MobList.Add(mo);
                    }
                }
            }
            else if (type == RegionType.Endgame)
            {
                for (int i = 0; i < botCount; i++)
                {
                    random = new Random(seed++);
                    int X = centX - regionSize / 2 + random.Next(0, regionSize);
                    random = new Random(seed++);
                    int Y = centY - regionSize / 2 + random.Next(0, regionSize);
                    
                    
                        // Endgame places only this mob kind.
                        MawMob mo = new MawMob(X, Y);
                        mo.LoadContent(Global.content, Global.world);
                        Global.MobList.Add(mo);
                    
                }
            }

            if (type == RegionType.PortalWorld)
            { //convert surrounding portal worlds
                // Maps the region centre to a cell of the 27 by 27 MapMenu.terrain grid, whose
                // middle index is 13; the row comes from centY and the column from centX. C#
                // division truncates toward zero, so the decrements below correct negative
                // centres. For example, centY = -10000 gives -5000 / 10000 = 0, row 13, corrected
                // to 12, while centY = 10000 gives 15000 / 10000 = 1, row 14.
                int x = ((13 + ((centY + 5000) / 10000)));
                int y = ((13 + ((centX + 5000) / 10000)));

                if (centY < 0)
                    x--;
                if (centX < 0)
                    y--;

                //check if top if uncharted
                if (y < 27 && y >= 0)
                {
                    // If the neighbour row toward smaller y is off the grid or holds 0, a wall
                    // goes on the centY - regionSize / 2 edge (mode 0). Failing that, the row
                    // toward larger y is tested for the opposite edge (mode 2). The else means at
                    // most one of these two walls is built.
                    if (x - 1 < 0 || MapMenu.terrain[x - 1][y] == 0)
                    {
                        BlackHoleLine(0, centX, centY, regionSize);
                    }
                    else if (x + 1 >= 27 || MapMenu.terrain[x + 1][y] == 0)
                    {
                        BlackHoleLine(2, centX, centY, regionSize);
                    }
                }
                // The same test for columns: the neighbour toward larger x gives a wall on the
                // centX + regionSize / 2 edge (mode 1), otherwise the one toward smaller x gives
                // mode 3. Again, at most one of the two is built.
                if (x < 27 && x >= 0)
                {
                    if (y + 1 >= 27 || MapMenu.terrain[x][y + 1] == 0)
                    {
                        BlackHoleLine(1, centX, centY, regionSize);
                    }
                    else if (y - 1 <= 0 || MapMenu.terrain[x][y - 1] == 0)
                    {
                        BlackHoleLine(3, centX, centY, regionSize);
                    }
                }


            }
        }

        /// <summary>
        /// Lays a chain of red black holes along one edge of the region; the first is 500 units and
        /// each later one 200 to 599. Mode 0 runs along the smaller-y edge from the smaller-x
        /// corner, 1 along the larger-x edge toward larger y, 2 back along the larger-y edge and 3
        /// back along the smaller-x edge, so the modes circle the square one way. Each star is
        /// loaded, wired for right-click and appended to Global.StarList directly, without passing
        /// through RemoveClose.
        /// </summary>
        public static void BlackHoleLine(int mode, int centX, int centY, int regionSize)
        {
            Random random = new Random(seed++);
            int pos = 0;
            int tileSize = 0;
            bool first = false;
            while (pos < regionSize)
            {
                if (!first)
                {
                    first = true;
                    tileSize = 500;
                }

                else
                {
                    // Centres advance by half the previous size plus half the next. The loop test
                    // runs before this advance, so the last tile can land past the far corner:
                    // from pos 9900 after a 500 tile, a new 400 tile moves pos to 10350.
                    pos += tileSize / 2;
                    tileSize = random.Next(200, 600);
                    pos += tileSize / 2;
                }
                if (mode == 0)
                {
                    Star s = new Star(centX - regionSize / 2 + pos, centY - regionSize / 2, tileSize, StarType.BlackHole, StarColour.Red);
                    s.LoadContent(Global.content);
                    s.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                    Global.StarList.Add(s);
                }
                else if (mode == 1)
                {
                    Star s = new Star(centX + regionSize / 2, centY - regionSize / 2 + pos, tileSize, StarType.BlackHole, StarColour.Red);
                    s.LoadContent(Global.content);
                    s.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                    Global.StarList.Add(s);
                }
                else if (mode == 2)
                {
                    Star s = new Star(centX + regionSize / 2 - pos, centY + regionSize / 2, tileSize, StarType.BlackHole, StarColour.Red);
                    s.LoadContent(Global.content);
                    s.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                    Global.StarList.Add(s);
                }
                else if (mode == 3)
                {
                    Star s = new Star(centX - regionSize / 2, centY + regionSize / 2 - pos, tileSize, StarType.BlackHole, StarColour.Red);
                    s.LoadContent(Global.content);
                    s.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                    Global.StarList.Add(s);
                }


            }
        }

        /// <summary>
        /// Appends 30 to 49 asteroids, 20 to 199 units before the clamp at 20, at 0.1 to 1 times
        /// dia from (x, y), and returns the same list. Each asteroid reseeds and calls
        /// GetRandomPosition, so a field advances seed by twice its asteroid count plus one.
        /// </summary>
        public static List<Planetoid> AddAsteroidField(List<Planetoid> pl, int x, int y, int dia, RegionType type, Bot target)
        {
            Random random = new Random(seed++);
            int count = random.Next(30, 50);
            float tX = 0, tY = 0;
            for (int i = 0; i < count; i++)
            {
                random = new Random(seed++);

                int max = 200;
                int min = 20;
                int rng = 150;
                int size = random.Next(min, max);
                size -= random.Next(0, rng);
                if (size < min)
                    size = min;
                else if (size > max)
                    size = max;
                Vector2 pos = GetRandomPosition(x, y, dia, 0.1, 1);
                Planetoid p = new Planetoid((int)pos.X, (int)pos.Y, size, PlanetoidType.Asteroid, type);
                // tX and tY are set once, from the first asteroid's offset from the target's body.
                // Every asteroid then gets the same impulse, half that offset reversed, so the
                // whole field moves in step toward where the target was relative to the first
                // asteroid.
                if (target != null)
                {
                    if (i == 0)
                    {
                        tX = p.Position.X - target.botBody.Position.X;
                        tY = p.Position.Y - target.botBody.Position.Y;
                    }
                    float rotation = (float)Math.Atan(tY / tX);
                    Vector2 impulse = new Vector2(-tX / 2, -tY / 2);
                    p.asteroidImpulse = impulse * 1;
                }
                pl.Add(p);
            }
            return pl;
        }

        /// <summary>
        /// Adds 0 to dia / 30 + 1 asteroids, 20 to 99 units before the clamp at 20, in a ring 0.6
        /// to 1 times dia from (x, y); for dia 360 the draw is Next(0, 14), so up to 13. Sizes come
        /// from one generator, so seed advances once, plus once per asteroid through
        /// GetRandomPosition.
        /// </summary>
        private static List<Planetoid> AddAsteroids(List<Planetoid> pl, int x, int y, int dia, RegionType type)
        {
            Random random = new Random(seed++);
            int count = random.Next(0, dia / 30 + 2);
            for (int i = 0; i < count; i++)
            {
                int max = 100;
                int min = 20;
                int rng = 90;
                int size = random.Next(min, max);
                size -= random.Next(0, rng);
                if (size < min)
                    size = min;
                else if (size > max)
                    size = max;
                Vector2 pos = GetRandomPosition(x, y, dia, 0.6, 1);
                Planetoid p = new Planetoid((int)pos.X, (int)pos.Y, size, PlanetoidType.Asteroid, type);
                pl.Add(p);
            }
            return pl;
        }

        /// <summary>
        /// Thins out stars that lie within 1.5 diameters of one another or of the BuildBot.
        /// Global.BotList must hold at least one entry, since index 0 is read.
        /// </summary>
        private static List<Star> RemoveClose(List<Star> sl)
        {
            // Only star j is removed, even when the test fires on star i's diameter, and the bot
            // distance is measured from j. The flag ends the scan for this i after one removal, so
            // a shifted index i is not read again. A lone star is never compared, so it survives
            // even beside the bot, and an empty list never reads Global.BotList.
            for (int i = sl.Count - 1; i >= 0; i--)
            {
                bool remove = false;
                for (int j = 0; j < sl.Count; j++)
                {
                    if (!remove && i != j)
                    {
                        float X = sl[i].Position.X - sl[j].Position.X;
                        float Y = sl[i].Position.Y - sl[j].Position.Y;
                        double dis = Math.Sqrt(X * X + Y * Y);
                        float X2 = Global.BotList[0].Position.X - sl[j].Position.X;
                        float Y2 = Global.BotList[0].Position.Y - sl[j].Position.Y;
                        double dis2 = Math.Sqrt(X2 * X2 + Y2 * Y2);
                        // For two 400-unit stars the threshold is 600, so centres 550 apart remove
                        // j.
                        if (dis < sl[i].diameter * 1.5f || dis < sl[j].diameter * 1.5f || dis2 < sl[j].diameter * 1.5f)
                        {
                            remove = true;
                            sl.RemoveAt(j);
                        }
                    }
                }
            }
            return sl;
        }

        /// <summary>
        /// Removes the planetoid at index i when another lies within half of its diameter or 1.5
        /// of the other's diameters, or the BuildBot lies within 1.5 of its diameters. Counting i
        /// down means a removal never shifts the indices still to visit, and the remove flag stops
        /// a second removal for the same i. Global.BotList must hold at least one entry.
        /// </summary>
        private static List<Planetoid> RemoveTouching(List<Planetoid> pl)
        {
            for (int i = pl.Count - 1; i >= 0; i--)
            {
                bool remove = false;
                for (int j = 0; j < pl.Count; j++)
                {
                    if (!remove && j != i)
                    {
                        float X = pl[i].Position.X - pl[j].Position.X;
                        float Y = pl[i].Position.Y - pl[j].Position.Y;
                        double dis = Math.Sqrt(X * X + Y * Y);
                        float X2 = Global.BotList[0].Position.X - pl[i].Position.X;
                        float Y2 = Global.BotList[0].Position.Y - pl[i].Position.Y;
                        double dis2 = Math.Sqrt(X2 * X2 + Y2 * Y2);
                        // Take two planetoids with diameters 20 and 200. With the small one as i,
                        // any separation under 300 removes it. With the large one as i, it goes
                        // only if the small one lies within 100, half its own diameter.
                        if (dis < pl[i].diameter / 2 || dis < pl[j].diameter * 1.5f || dis2 < pl[i].diameter * 1.5f)
                        {
                            remove = true;
                            pl.RemoveAt(i);
                        }
                    }
                }
            }
            return pl;
        }

        /// <summary>
        /// Picks an integer distance from dia * min up to but not including dia * max, both
        /// truncated to int, and a uniform angle. (x, y) is offset by the distance times the sine
        /// in x and the cosine in y, each truncated, so an angle of 0 points along +y. dia 1500
        /// with 1 and 3 gives 1500 to 4499 units. Equal bounds return that distance exactly; a max
        /// below min makes Random.Next throw ArgumentOutOfRangeException. Each call advances seed
        /// by one.
        /// </summary>
        public static Vector2 GetRandomPosition(int x, int y, int dia, double min, double max)
        {
            Random random = new Random(seed++);
            int X = x;
            int Y = y;
            int n = random.Next((int)(dia * min), (int)(dia * max));
            float p = (float)(2 * Math.PI * random.NextDouble());
            int tX = (int)(n * Math.Sin(p));
            int tY = (int)(n * Math.Cos(p));
            Vector2 pos = new Vector2(X + tX, Y + tY);
            return pos;
           
        }


    }
}

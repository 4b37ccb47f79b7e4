/*
 * Models one body in the game world, such as a planet, asteroid, meteor, comet or piece of debris,
 * as a Farseer physics body with a sprite, particle effects and a list of ore blocks. The
 * parameterized constructor loads the particle effects and scatters ore blocks over concentric
 * rings through GenerateOre. LoadContent then picks textures and creates the physics body for
 * every type except Debris, which gets its body from setTexture by tracing the texture's outline.
 * Each frame, Update prunes destroyed blocks and drags the tunnel particles along with camera and
 * body motion, and Draw renders the sprite and carries the blocks along with the body's movement
 * and spin. Draw records prevPos and prevRotation, and the next Update and Draw measure motion
 * against them. Collisions turn relative momentum into damage for both bodies, and Damage removes
 * random blocks until none remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using ProjectMercury;
using ProjectMercury.Emitters;

namespace OreSome 
{
    /// <summary>
    /// Position, inherited from Sprite, only seeds where the body is created; once circleBody
    /// exists, every drawing, spark and screen test reads the body's position instead.
    /// </summary>
    public class Planetoid : Sprite
    {
        /// <summary>
        /// Serves as the circle radius source (diameter / 2), the drawn width, the outer ore ring
        /// and the spark size. Changing it after LoadContent alters drawing but not the body or the
        /// ore already placed.
        /// </summary>
        public int diameter = 0;
        /// <summary>
        /// Ore blocks in world coordinates. Draw moves them with the body each frame, Update drops
        /// entries flagged isDestroyed, and Damage removes random entries.
        /// </summary>
        public List<Block> Blocks = new List<Block>();
        /// <summary>
        /// Cleared by Damage for non-Debris planetoids; nothing in this class sets it back to true.
        /// </summary>
        public bool isUntouched = true;
        /// <summary>
        /// Path of the current sprite, written by setTexture and by LoadContent's texture choice.
        /// </summary>
        public string assetName = "";
        /// <summary>
        /// Per-instance copy of the tunnel effect; Update shifts its particles by camera and body
        /// motion so they stay attached to the planetoid on screen.
        /// </summary>
        public ParticleEffect tunnel;
        /// <summary>
        /// Drives LoadContent's texture choices; GenerateOre and Damage build their own Random
        /// seeded from the clock instead.
        /// </summary>
        Random rand = new Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// Alpha of the infected overlay that Draw lays over planets; 0 hides the overlay.
        /// </summary>
        public float infectedOpacity = 0f;
        /// <summary>
        /// These three are subtracted from infectedOpacity for the overlay's red, green and blue
        /// channels. Example: opacity 0.8 with a red mod of 0.3 gives red 0.5.
        /// </summary>
        public float infectedRedMod = 0f;
        public float infectedGreenMod = 0f;
        public float infectedBlueMod = 0f;
        /// <summary>
        /// Set in LoadContent to 1.2 times the ore count at that moment, truncated: 50 blocks give
        /// 60.
        /// </summary>
        public int MAX_ORE = 0;
        /// <summary>
        /// LoadContent sets this for three of the eight asteroid textures, and it then builds a
        /// capsule body instead of a circle.
        /// </summary>
        public bool isCapsule = false;
        private bool aImp = false;
        public Vector2 asteroidImpulse;
        
        /// <summary>
        /// While true, each Update lowers infectedOpacity by 0.001 as long as it is still positive.
        /// </summary>
        public bool deInfect = false;

        /// <summary>
        /// Body rotation at the end of the last Draw; Draw rotates the blocks by the difference
        /// from the current rotation.
        /// </summary>
        private float prevRotation = 0;

        /// <summary>
        /// Set by Damage when damage arrives and no blocks are left to remove.
        /// </summary>
        public bool isDestroyed = false;

        /// <summary>
        /// Fixed at construction; decides the particle effect, whether ore is generated, which
        /// textures LoadContent uses and which method creates the body.
        /// </summary>
        public PlanetoidType type;
        public ParticleEffect planEffect;
        /// <summary>
        /// Created in LoadContent for every type but Debris, and in setTexture for Debris. Update,
        /// Draw, ApplyThrust and isOnScreen all read it, so one of those two calls has to come
        /// first.
        /// </summary>
        public Body circleBody;
        public Texture2D circleSprite;
        /// <summary>
        /// Loaded in LoadContent for planets only, and Draw uses it for planets only.
        /// </summary>
        public Texture2D infectedSprite;
        /// <summary>
        /// Stored for callers; GenerateOre receives the region as its rt argument rather than
        /// reading this field.
        /// </summary>
        public RegionGenerator.RegionType regionType;

        /// <summary>
        /// Leaves tunnel, planEffect and type at their defaults and generates no ore. Update and
        /// UpdateEffect call tunnel, so it has to be assigned before they run.
        /// </summary>
        public Planetoid() { }
        /// <summary>
        /// type is assigned first and diameter is set before GenerateOre, because GenerateOre reads
        /// the type and diameter fields for ring size and ore tables rather than only its pt and
        /// dia arguments.
        /// </summary>
        public Planetoid(int x, int y, int dia, PlanetoidType pt, RegionGenerator.RegionType rt)
        {
            regionType = rt;
            type = pt;

            tunnel = new ParticleEffect();
            // DeepCopy gives this planetoid its own particle state. The content manager returns
            // one shared instance per asset name, so without the copy the particle shifting in
            // Update would move every planetoid's tunnel.
            tunnel = Global.content.Load<ParticleEffect>("Particles/tunnel").DeepCopy();
            tunnel.LoadContent(Global.content);
            tunnel.Initialise();

            // Debris, and any type not named here, leaves planEffect null, which turns off both
            // collision sparks and collision damage in circleBody_OnCollision.
            if (pt == PlanetoidType.Comet)
            {
                planEffect = new ParticleEffect();
                planEffect = Global.content.Load<ParticleEffect>("Particles/comet").DeepCopy();
                planEffect.LoadContent(Global.content);
                planEffect.Initialise();
            }
            else if (pt == PlanetoidType.Meteor)
            {
                planEffect = new ParticleEffect();
                planEffect = Global.content.Load<ParticleEffect>("Particles/meteor").DeepCopy();
                planEffect.LoadContent(Global.content);
                planEffect.Initialise();
            }
            else if (pt == PlanetoidType.Planet || pt == PlanetoidType.Asteroid)
            {
                planEffect = new ParticleEffect();
                planEffect = Global.content.Load<ParticleEffect>("Particles/spark").DeepCopy();
                planEffect.LoadContent(Global.content);
                planEffect.Initialise();
            }
            // Only the starting point; LoadContent or setTexture later creates the body here.
            Position.X = x;
            Position.Y = y;
            diameter = dia;
            GenerateOre(x, y, dia, pt, rt);
        }
        /// <summary>
        /// Chance per ring point that an ore is placed. It starts at 0.3, which Central planets
        /// use; the other planet regions overwrite it with 0.2 or 0.1, and it keeps that value
        /// afterwards. Meteors and comets multiply it by 5, so at 0.3 their threshold is 100 - 150
        /// = -50 and every point passes.
        /// </summary>
        double ore_likelihood = .3;
        
        /// <summary>
        /// Walks concentric rings from the outer radius inward, places candidate points on every
        /// fifth ring, and rolls for each point whether an ore block goes there and which kind.
        /// dist counts candidate points over all rings, so inner points carry a larger dist and
        /// make the rarer kinds, guarded by high e2 * dist thresholds, more likely.
        /// </summary>
        public void GenerateOre(int x, int y, int dia, PlanetoidType pt, RegionGenerator.RegionType rt)
        {
            int r = diameter / 2;
            // With dt = 1 / r a full turn takes about 2πr steps, so neighbouring steps on the
            // outer ring are about one unit apart and closer on inner rings. Example: diameter 200
            // gives r = 100, dt = 0.01 and about 629 steps per ring. A diameter below 2 gives r =
            // 0 and the ring loop does not run.
            double dt = 1f / r;
            if (pt != PlanetoidType.Debris)
            {

                // sparser counts theta steps between placed points and sparser2 counts rings; each
                // resets only on reaching its target, so sparser carries over from one ring into
                // the next.
                int sparser = 0;
                int sparser2 = 0;

                Random rand = new Random((int)DateTime.Now.Ticks);

                int dist = 0;
                for (int radius = r; radius > 0; radius--)
                {
                    sparser2++;
                    // Fires on the 5th, 10th, 15th ring and so on, that is, at radius r - 4, r -
                    // 9, r - 14 down toward 1.
                    if (sparser2 == 5)
                    {
                        sparser2 = 0;
                        // theta runs from 0 up to just under 2π in steps of dt.
                        for (double theta = 0; theta < 2 * Math.PI; theta += dt)
                        {
                            sparser++;
                            // Places a point every round(k^0.8) steps, where k = r - radius is the
                            // ring's depth, so deeper rings get sparser points. Example: k = 4
                            // gives 4^0.8 ≈ 3.03, every 3rd step; k = 9 gives about 5.80, every
                            // 6th step.
                            if (sparser == Math.Round(Math.Pow((r - radius) * (r - radius), .4)))
                            {
                                sparser = 0;
                                // dist counts every placed point, whether or not the roll below
                                // then adds an ore.
                                dist++;
                                // The + radius and - radius cancel, leaving the point x +
                                // radius·cos θ, y + radius·sin θ, rounded to whole units. Example:
                                // x = 500, radius = 96 and θ = 0 give n = 596.
                                int n = x + (int)Math.Round(radius + radius * Math.Cos(theta)) - radius;
                                int p = y + (int)Math.Round(radius + radius * Math.Sin(theta)) - radius;
                                // Planets choose ore by region; meteors and comets use fixed
                                // two-way tables below, and any other type places no blocks.
                                if(type == PlanetoidType.Planet){
                                if (rt == RegionGenerator.RegionType.Central)
                                {
                                // e runs 0 to 99 and must exceed 100 - 30 = 70, so 29 of 100 rolls
                                // place an ore. e2 runs 1 to 99, and e2 * dist picks Red above
                                // 100000, Yellow above 80000, Blue above 20000, else Green.
                                // Example: dist 500 with e2 50 gives 25000, Blue; Red needs dist
                                // of at least 1011 even at e2 = 99.
                                int e = rand.Next(0, 100); 
                                if (e > 100 - ore_likelihood * 100)
                                {
                                    int e2 = rand.Next(1, 100);
                                    if (e2 * dist > 100000)
                                    {
                                        RedOre r99 = new RedOre();
                                        r99.LoadContent(Global.content, n, p);
                                        Blocks.Add(r99);
                                    }
                                    else if (e2 * dist > 80000)
                                    {
                                        YellowOre r99 = new YellowOre();
                                        r99.LoadContent(Global.content, n, p);
                                        Blocks.Add(r99);
                                    }
                                    else if (e2 * dist > 20000)
                                    {
                                        BlueOre r99 = new BlueOre();
                                        r99.LoadContent(Global.content, n, p);
                                        Blocks.Add(r99);
                                    }
                                    else 
                                    {
                                        GreenOre r99 = new GreenOre();
                                        r99.LoadContent(Global.content, n, p);
                                        Blocks.Add(r99);
                                    }
                                }
                                }
                                else if (rt == RegionGenerator.RegionType.Badlands)
                                {
                                // 28 of 30 rolls use the Red, Yellow, Blue, Green table with
                                // thresholds 120000, 60000 and 10000, and the other two use a
                                // Pink, Cyan, Red, Yellow table. With ore_likelihood 0.2, e must
                                // exceed 80, so 19 of 100 rolls place an ore.
                                int e0 = rand.Next(0, 30);
                                if (e0 < 28)
                                {
                                    ore_likelihood = .2;
                                    int e = rand.Next(0, 100);
                                    if (e > 100 - ore_likelihood * 100)
                                    {
                                        int e2 = rand.Next(1, 100);
                                        if (e2 * dist > 120000)
                                        {
                                            RedOre r99 = new RedOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 * dist > 60000)
                                        {
                                            YellowOre r99 = new YellowOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 * dist > 10000)
                                        {
                                            BlueOre r99 = new BlueOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else
                                        {
                                            GreenOre r99 = new GreenOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                    }
                                }else
                                {
                                        // Pink above 120000, Cyan above 60000, Red above 8000,
                                        // else Yellow. Example: dist 300 with e2 40 gives 12000,
                                        // Red.
                                        ore_likelihood = .2;
                                    int e = rand.Next(0, 100);
                                    if (e > 100 - ore_likelihood * 100)
                                    {
                                        int e2 = rand.Next(1, 100);
                                        if (e2 * dist > 120000)
                                        {
                                            PinkOre r99 = new PinkOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 * dist > 60000)
                                        {
                                            CyanOre r99 = new CyanOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 * dist > 8000)
                                        {
                                            RedOre r99 = new RedOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else
                                        {
                                            YellowOre r99 = new YellowOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                    }
                                }
                                }
                                else if (rt == RegionGenerator.RegionType.Uncharted)
                                {
                                // e0 below 10 (10 of 30) uses the Red, Yellow, Blue, Green table,
                                // 10 to 24 (15 of 30) the Pink, Cyan, Red, Yellow table, and 25 to
                                // 29 (5 of 30) a table whose top two bands split evenly between
                                // two kinds.
                                int e0 = rand.Next(0, 30);
                                if (e0 < 10)
                                {
                                    ore_likelihood = .2;
                                    int e = rand.Next(0, 100);
                                    if (e > 100 - ore_likelihood * 100)
                                    {
                                        int e2 = rand.Next(1, 100);
                                        if (e2 * dist > 120000)
                                        {
                                            RedOre r99 = new RedOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 * dist > 60000)
                                        {
                                            YellowOre r99 = new YellowOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 * dist > 10000)
                                        {
                                            BlueOre r99 = new BlueOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else
                                        {
                                            GreenOre r99 = new GreenOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                    }
                                }
                                else if (e0 < 25)
                                {
                                    ore_likelihood = .2;
                                    int e = rand.Next(0, 100);
                                    if (e > 100 - ore_likelihood * 100)
                                    {
                                        int e2 = rand.Next(1, 100);
                                        if (e2 * dist > 120000)
                                        {
                                            PinkOre r99 = new PinkOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 * dist > 60000)
                                        {
                                            CyanOre r99 = new CyanOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 * dist > 8000)
                                        {
                                            RedOre r99 = new RedOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else
                                        {
                                            YellowOre r99 = new YellowOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                    }
                                }else{
                                    ore_likelihood = .2;
                                    int e = rand.Next(0, 100);
                                    if (e > 100 - ore_likelihood * 100)
                                    {
                                        int e2 = rand.Next(1, 100);
                                        if (e2 * dist > 120000)
                                        {
                                            // r80 is 0 or 1, an even split between Pink and Purple
                                            // for the top band; the next band splits Cyan and
                                            // Orange the same way.
                                            int r80 = rand.Next(0, 2);
                                            if (r80 == 0)
                                            {
                                                PinkOre r99 = new PinkOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                            else
                                            {
                                                PurpleOre r99 = new PurpleOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                        }
                                        else if (e2 * dist > 60000)
                                        {
                                            int r80 = rand.Next(0, 2);
                                            if (r80 == 0)
                                            {
                                                CyanOre r99 = new CyanOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                            else
                                            {
                                                OrangeOre r99 = new OrangeOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                        }
                                        else if (e2 * dist > 7000)
                                        {
                                            BlueOre r99 = new BlueOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else
                                        {
                                            GreenOre r99 = new GreenOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                    }
                                }
                                }
                                else if (rt == RegionGenerator.RegionType.Endgame)
                                {
                                    // e0 is 0, 1 or 2, choosing one of three tables with equal
                                    // chance; each branch sets ore_likelihood to 0.2 before
                                    // rolling.
                                    int e0 = rand.Next(0, 3);
                                    if (e0 == 0)
                                    {
                                        ore_likelihood = .2;
                                        int e = rand.Next(0, 100);
                                        if (e > 100 - ore_likelihood * 100)
                                        {
                                            int e2 = rand.Next(1, 100);
                                            if (e2 * dist > 120000)
                                            {
                                                PinkOre r99 = new PinkOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                            else if (e2 * dist > 60000)
                                            {
                                                YellowOre r99 = new YellowOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                            else if (e2 * dist > 10000)
                                            {
                                                CyanOre r99 = new CyanOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                            else
                                            {
                                                GreenOre r99 = new GreenOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                        }
                                    }
                                    else if (e0 == 1)
                                    {
                                        ore_likelihood = .2;
                                        int e = rand.Next(0, 100);
                                        if (e > 100 - ore_likelihood * 100)
                                        {
                                            int e2 = rand.Next(1, 100);
                                            // In this table the lowest band yields Cyan and the
                                            // one above it Pink, while the other tables fill their
                                            // bottom bands with Green or Yellow.
                                            if (e2 * dist > 120000)
                                            {
                                                RedOre r99 = new RedOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                            else if (e2 * dist > 60000)
                                            {
                                                int r80 = rand.Next(0, 2);
                                                if (r80 == 0)
                                                {
                                                    OrangeOre r99 = new OrangeOre();
                                                    r99.LoadContent(Global.content, n, p);
                                                    Blocks.Add(r99);
                                                }
                                                else
                                                {
                                                    PurpleOre r99 = new PurpleOre();
                                                    r99.LoadContent(Global.content, n, p);
                                                    Blocks.Add(r99);
                                                }
                                            }
                                            else if (e2 * dist > 8000)
                                            {
                                                PinkOre r99 = new PinkOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                            else
                                            {
                                                CyanOre r99 = new CyanOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                        }
                                    }
                                    else if (e0 == 2)
                                    {
                                        ore_likelihood = .2;
                                        int e = rand.Next(0, 100);
                                        if (e > 100 - ore_likelihood * 100)
                                        {
                                            int e2 = rand.Next(1, 100);
                                            if (e2 * dist > 120000)
                                            {
                                                int r80 = rand.Next(0, 2);
                                                if (r80 == 0)
                                                {
                                                    PinkOre r99 = new PinkOre();
                                                    r99.LoadContent(Global.content, n, p);
                                                    Blocks.Add(r99);
                                                }
                                                else
                                                {
                                                    PurpleOre r99 = new PurpleOre();
                                                    r99.LoadContent(Global.content, n, p);
                                                    Blocks.Add(r99);
                                                }
                                            }
                                            else if (e2 * dist > 60000)
                                            {
                                                int r80 = rand.Next(0, 2);
                                                if (r80 == 0)
                                                {
                                                    CyanOre r99 = new CyanOre();
                                                    r99.LoadContent(Global.content, n, p);
                                                    Blocks.Add(r99);
                                                }
                                                else
                                                {
                                                    OrangeOre r99 = new OrangeOre();
                                                    r99.LoadContent(Global.content, n, p);
                                                    Blocks.Add(r99);
                                                }
                                            }
                                            else if (e2 * dist > 7000)
                                            {
                                                BlueOre r99 = new BlueOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                            else
                                            {
                                                GreenOre r99 = new GreenOre();
                                                r99.LoadContent(Global.content, n, p);
                                                Blocks.Add(r99);
                                            }
                                        }
                                    }
                                }
                                else if (rt == RegionGenerator.RegionType.PortalWorld)
                                {
                                    // With ore_likelihood 0.1, e must exceed 90, so 9 of 100 rolls
                                    // place an ore. The kind ignores dist: e2 runs 0 to 19, values
                                    // below 12 give White, and each of 12 to 19 gives one other
                                    // kind, 1 in 20 each.
                                    ore_likelihood = .1;
                                    int e = rand.Next(0, 100);
                                    if (e > 100 - ore_likelihood * 100)
                                    {
                                        int e2 = rand.Next(0, 20);
                                        if (e2 < 12)
                                        {
                                            WhiteOre r99 = new WhiteOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 == 12)
                                        {
                                            GreenOre r99 = new GreenOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 == 13)
                                        {
                                            BlueOre r99 = new BlueOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 == 14)
                                        {
                                            YellowOre r99 = new YellowOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 == 15)
                                        {
                                            RedOre r99 = new RedOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 == 16)
                                        {
                                            CyanOre r99 = new CyanOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 == 17)
                                        {
                                            PinkOre r99 = new PinkOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 == 18)
                                        {
                                            OrangeOre r99 = new OrangeOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else if (e2 == 19)
                                        {
                                            PurpleOre r99 = new PurpleOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        
                                    }
                                }
                                }else if (type == PlanetoidType.Meteor)
                                {
                                    // At the initial 0.3 likelihood every point gets an ore; it is
                                    // Red when e2 * dist exceeds 20000, else Yellow.
                                    int e = rand.Next(0, 100);
                                    if (e > 100 - ore_likelihood * 5 * 100)
                                    {
                                        int e2 = rand.Next(1, 100);
                                        if (e2 * dist > 20000)
                                        {
                                            RedOre r99 = new RedOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else
                                        {
                                            YellowOre r99 = new YellowOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                    }
                                }
                                else if (type == PlanetoidType.Comet)
                                {
                                    // Same rule as meteors, but Blue above 10000, else Green.
                                    int e = rand.Next(0, 100);
                                    if (e > 100 - ore_likelihood * 5 * 100)
                                    {
                                        int e2 = rand.Next(1, 100);
                                        if (e2 * dist > 10000)
                                        {
                                            BlueOre r99 = new BlueOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                        else
                                        {
                                            GreenOre r99 = new GreenOre();
                                            r99.LoadContent(Global.content, n, p);
                                            Blocks.Add(r99);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// Replaces the sprite and, for Debris, builds the physics body from the texture's shape.
        /// For planets, asteroids, meteors and comets LoadContent assigns circleSprite and
        /// assetName itself, so a texture set before LoadContent is replaced by it.
        /// </summary>
        public void setTexture(string texture, Texture2D custom=null)
        {
            // A path containing /Custom/ is read from disk when no texture was passed in. If the
            // file is missing, loading falls through to the content pipeline.
            if (custom == null && texture.Contains("/Custom/"))
            {
                if(System.IO.File.Exists(texture))
                {
                    using (var stream = new System.IO.FileStream(texture, System.IO.FileMode.Open))
                    {
                        custom = Texture2D.FromStream(Global.graphics.GraphicsDevice, stream);
                    }
				}
            }
            // assetName keeps the given path even when custom supplies the pixels.
            assetName = texture;
            if (custom != null)
            {
                // A texture passed in, or read from disk above, takes precedence over the content
                // pipeline.
                circleSprite = custom;
            }
            else
            {
            circleSprite = Global.content.Load<Texture2D>(texture);
            }
            if (type == PlanetoidType.Debris)
            {
                // Copies every pixel so PolygonTools.CreatePolygon can trace the shape from the
                // pixel data.
                uint[] data = new uint[circleSprite.Width * circleSprite.Height];
                circleSprite.GetData(data);

                Vertices textureVertices = PolygonTools.CreatePolygon(data, circleSprite.Width, true);


                // Both axes are scaled by diameter divided by the outline's width, so the aspect
                // ratio is kept and the body comes out diameter wide. Example: an outline 250 wide
                // with diameter 100 is scaled by 0.4 both ways.
                Vector2 oldScale = textureVertices.GetCollisionBox().UpperBound - textureVertices.GetCollisionBox().LowerBound;
                Vector2 newScale = new Vector2(diameter / oldScale.X, diameter / oldScale.X);
                textureVertices.Scale(ref newScale);

                // Shifts the outline back by half of its bounding box's width and height.
                Vector2 pos = textureVertices.GetCollisionBox().UpperBound - textureVertices.GetCollisionBox().LowerBound;
                textureVertices.Translate(new Vector2(-(pos.X / 2f), -(pos.Y / 2f)));

                // Farseer polygon fixtures have to be convex, so the outline is split into convex
                // pieces, which become one compound body with density 1 at Position.
                List<Vertices> list = BayazitDecomposer.ConvexPartition(textureVertices);

                Vector2 vertices = textureVertices.GetCentroid();

                circleBody = BodyFactory.CreateCompoundPolygon(Global.world, list, 1f,
                                    new Vector2(this.Position.X, this.Position.Y));

                // The category and mask match LoadContent's bodies: Cat3, colliding with Cat1,
                // Cat3 and Cat5 to Cat11, so planetoids hit each other but not Cat2 or Cat4
                // bodies.
                circleBody.OnCollision += new OnCollisionEventHandler(circleBody_OnCollision);

                circleBody.CollisionCategories = Category.Cat3;
                circleBody.CollidesWith = Category.Cat1 | Category.Cat3 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
                circleBody.BodyType = BodyType.Dynamic;
                circleBody.Restitution = .1f;
                circleBody.Friction = .5f;
            }
        }

        /// <summary>
        /// Runs when Farseer reports a contact for this body. When a planEffect exists it fires
        /// sparks toward the other body and deals both bodies the same damage derived from their
        /// relative momentum; it returns true in every case, so the contact is kept.
        /// </summary>
        private bool circleBody_OnCollision(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            if (planEffect != null)
            {
                // theSize, a third of the diameter, sets how far the spark point is pushed from
                // the body's centre.
                int theSize = diameter / 3;
                float xSquare = fixtureA.Body.Position.X - fixtureB.Body.Position.X;
                float ySquare = fixtureA.Body.Position.Y - fixtureB.Body.Position.Y;
                double d = Math.Sqrt(xSquare * xSquare + ySquare * ySquare);
                // Atan2 of the negated difference gives the direction from fixtureA's body toward
                // fixtureB's, then it is turned back by π/4 (Math.PI / 2 / 2).
                double rot = Math.Atan2(-ySquare, -xSquare) - Math.PI / 2 / 2;
                // pos3 starts at the body's screen position and is pushed theSize along (-sin rot,
                // cos rot) and again along (cos rot, sin rot). Because of the π/4 turn these two
                // pushes add up to about 1.41·theSize in the A-to-B direction; diameter 90 gives
                // theSize 30 and a push of about 42.
                Vector2 pos3 = new Vector2((int)(circleBody.Position.X) + Global.cameraPosition.X, (int)(circleBody.Position.Y) + Global.cameraPosition.Y);
                pos3 += new Vector2(-(float)(Math.Sin(rot) * theSize), (float)(Math.Cos(rot) * theSize));
                pos3 = new Vector2((float)Math.Cos(rot) * theSize, (float)Math.Sin(rot) * theSize) + pos3;
                // The cap limits only the effect size below, after the offset above has used the
                // full value: diameter 300 pushes the point by about 141 but triggers with size
                // 100.
                if (theSize > 50)
                {
                    theSize = 50;
                }
                // The effect size is theSize * 2, so at most 100, oriented by the body's current
                // rotation.
                ExtendedParticleEffect.Trigger(planEffect, ref pos3, theSize * 2f, this.circleBody.Rotation, 28);
                // Projects each velocity onto the rot direction. Example: rot = 0 gives speedA =
                // velocity.Y.
                double speedA = fixtureA.Body.LinearVelocity.X * Math.Cos(rot - Math.PI / 2) + fixtureA.Body.LinearVelocity.Y * Math.Cos(rot);
                double speedB = fixtureB.Body.LinearVelocity.X * Math.Cos(rot - Math.PI / 2) + fixtureB.Body.LinearVelocity.Y * Math.Cos(rot);
                // a is the absolute difference of sqrt(mass)·speed for the two bodies, divided by
                // 500 and truncated. Example: masses 100 and 400 moving at 30 and -10 give 10·30 -
                // 20·(-10) = 500, so a = 1; any difference under 500 gives 0.
                int a = (int)(Math.Sqrt(fixtureA.Body.Mass) * speedA - Math.Sqrt(fixtureB.Body.Mass) * speedB);
                if(a<0)a*=-1;
                a = (int)(a/500);
                System.Console.Write("");

                // Both bodies receive the same amount through Damage.DamageBody, attributed to
                // BotOwner.World.
                OreSome.Damage.DamageBody(fixtureA.Body, a, BotOwner.World);
                OreSome.Damage.DamageBody(fixtureB.Body, a, BotOwner.World);
            }
            return true;
        }

        /// <summary>
        /// Needs the constructor to have run, because it reads type, diameter and the ore already
        /// in Blocks. Planets get a random infected overlay and a random surface texture, meteors
        /// and comets fixed textures, and asteroids one of eight, three of which make a capsule
        /// body.
        /// </summary>
        public virtual void LoadContent(ContentManager c, World w)
        {
            if (type == PlanetoidType.Planet)
            {
                // rand.Next(0, 6) returns 0 to 5, one value per overlay texture.
                int r = rand.Next(0, 6);
                if (r == 0)
                {
                    infectedSprite = c.Load<Texture2D>("Planets/infected");
                }
                else if (r == 1)
                {
                    infectedSprite = c.Load<Texture2D>("Planets/infected2");
                }
                else if (r == 2)
                {
                    infectedSprite = c.Load<Texture2D>("Planets/infected3");
                }
                else if (r == 3)
                {
                    infectedSprite = c.Load<Texture2D>("Planets/infected4");
                }
                else if (r == 4)
                {
                    infectedSprite = c.Load<Texture2D>("Planets/infected5");
                }
                else if (r == 5)
                {
                    infectedSprite = c.Load<Texture2D>("Planets/infected6");
                }
                // rand.Next(0, 39) returns 0 to 38; each value loads one surface texture and
                // records its path in assetName.
                r = rand.Next(0, 39);
                if (r == 0)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet31");
                    assetName = "Planets/planet31";
                }
                else if (r == 1)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet32");
                    assetName = "Planets/planet32";
                }
                else if (r == 2)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet33");
                    assetName = "Planets/planet33";
                }
                else if (r == 3)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet34");
                    assetName = "Planets/planet34";
                }
                else if (r == 4)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet35");
                    assetName = "Planets/planet35";
                }
                else if (r == 5)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet36");
                    assetName = "Planets/planet36";
                }
                else if (r == 6)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet37");
                    assetName = "Planets/planet37";
                }
                else if (r == 7)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet38");
                    assetName = "Planets/planet38";
                }
                else if (r == 8)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet39");
                    assetName = "Planets/planet39";
                }
                else if (r == 9)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet40");
                    assetName = "Planets/planet40";
                }
                else if (r == 10)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet41");
                    assetName = "Planets/planet41";
                }
                else if (r == 11)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet28");
                    assetName = "Planets/planet28";
                }
                else if (r == 12)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet29");
                    assetName = "Planets/planet29";
                }
                if (r == 13)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet1");
                    assetName = "Planets/planet1";
                }
                else if (r == 14)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet2");
                    assetName = "Planets/planet2";
                }
                else if (r == 14)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet3");
                    assetName = "Planets/planet3";
                }
                else if (r == 15)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet4");
                    assetName = "Planets/planet4";
                }
                else if (r == 16)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet5");
                    assetName = "Planets/planet5";
                }
                else if (r == 17)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet6");
                    assetName = "Planets/planet6";
                }
                else if (r == 18)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet7");
                    assetName = "Planets/planet7";
                }
                else if (r == 19)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet8");
                    assetName = "Planets/planet8";
                }
                else if (r == 20)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet9");
                    assetName = "Planets/planet9";
                }
                else if (r == 21)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet10");
                    assetName = "Planets/planet10";
                }
                if (r == 22)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet11");
                    assetName = "Planets/planet11";
                }
                else if (r == 23)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet12");
                    assetName = "Planets/planet12";
                }
                else if (r == 24)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet13");
                    assetName = "Planets/planet13";
                }
                else if (r == 25)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet14");
                    assetName = "Planets/planet14";
                }
                else if (r == 26)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet15");
                    assetName = "Planets/planet15";
                }
                else if (r == 27)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet16");
                    assetName = "Planets/planet16";
                }
                else if (r == 28)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet17");
                    assetName = "Planets/planet17";
                }
                else if (r == 29)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet18");
                    assetName = "Planets/planet18";
                }
                else if (r == 30)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet19");
                    assetName = "Planets/planet19";
                }
                else if (r == 31)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet20");
                    assetName = "Planets/planet20";
                }
                if (r == 32)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet21");
                    assetName = "Planets/planet21";
                }
                else if (r == 33)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet22");
                    assetName = "Planets/planet22";
                }
                else if (r == 34)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet23");
                    assetName = "Planets/planet23";
                }
                else if (r == 35)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet24");
                    assetName = "Planets/planet24";
                }
                else if (r == 36)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet25");
                    assetName = "Planets/planet25";
                }
                else if (r == 37)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet26");
                    assetName = "Planets/planet26";
                }
                else if (r == 38)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet27");
                    assetName = "Planets/planet27";
                }
                else if (r == 39)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet30");
                    assetName = "Planets/planet30";
                }
                else if (r == 40)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet42");
                    assetName = "Planets/planet42";
                }
                else if (r == 41)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet43");
                    assetName = "Planets/planet43";
                }
                else if (r == 42)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet44");
                    assetName = "Planets/planet44";
                }
                else if (r == 43)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet45");
                    assetName = "Planets/planet45";
                }
                else if (r == 44)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet46");
                    assetName = "Planets/planet46";
                }
                else if (r == 45)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet47");
                    assetName = "Planets/planet47";
                }
                else if (r == 46)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet48");
                    assetName = "Planets/planet48";
                }
                else if (r == 47)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet49");
                    assetName = "Planets/planet49";
                }
                else if (r == 48)
                {
                    circleSprite = c.Load<Texture2D>("Planets/planet50");
                    assetName = "Planets/planet50";
                }
            }else if (type == PlanetoidType.Meteor)
            {
            // Meteors and comets use fixed planet textures instead of a random pick.
            circleSprite = c.Load<Texture2D>("Planets/planet13");
            assetName = "Planets/planet13";
            }else if (type == PlanetoidType.Comet)
            {
            circleSprite = c.Load<Texture2D>("Planets/planet12");
            assetName = "Planets/planet12";
            }else if(type == PlanetoidType.Asteroid)
            {
                // r values 0, 3 and 5 select textures that also set isCapsule.
                int r = rand.Next(0, 8);
                if (r == 0)
                {
                    circleSprite = c.Load<Texture2D>("Asteroids/asteroid1");
                    assetName = "Asteroids/asteroid1";
                    isCapsule = true;
                }
                else if (r == 1)
                {
                    circleSprite = c.Load<Texture2D>("Asteroids/asteroid2");
                    assetName = "Asteroids/asteroid2";
                }
                else if (r == 2)
                {
                    circleSprite = c.Load<Texture2D>("Asteroids/asteroid3");
                    assetName = "Asteroids/asteroid3";
                }
                else if (r == 3)
                {
                    circleSprite = c.Load<Texture2D>("Asteroids/asteroid4");
                    assetName = "Asteroids/asteroid4";
                    isCapsule = true;
                }
                else if (r == 4)
                {
                    circleSprite = c.Load<Texture2D>("Asteroids/asteroid5");
                    assetName = "Asteroids/asteroid5";
                }
                else if (r == 5)
                {
                    circleSprite = c.Load<Texture2D>("Asteroids/asteroid6");
                    assetName = "Asteroids/asteroid6";
                    isCapsule = true;
                }
                else if (r == 6)
                {
                    circleSprite = c.Load<Texture2D>("Asteroids/asteroid7");
                    assetName = "Asteroids/asteroid7";
                }
                else if (r == 7)
                {
                    circleSprite = c.Load<Texture2D>("Asteroids/asteroid8");
                    assetName = "Asteroids/asteroid8";
                }
            }
            
            // prevPos starts at the spawn point where the body is created, so the first Draw and
            // Update see no body movement and shift neither blocks nor particles.
            Vector2 pos = new Vector2(this.Position.X, this.Position.Y);

            prevPos = pos;

            // Debris is skipped here because setTexture builds its body from the texture outline.
            if (type != PlanetoidType.Debris)
            {
                if (isCapsule)
                {
                    // Both shapes use density 1. The circle radius uses integer division, so
                    // diameter 101 gives radius 50.
                    circleBody = BodyFactory.CreateCapsule(w, diameter,diameter / 4, 5, diameter / 4, 5, 1f, pos);
                }
                else
                {
                    circleBody = BodyFactory.CreateCircle(w, (diameter / 2), 1f, pos);
                }
                // Same category, mask, restitution 0.1 and friction 0.5 as the debris body in
                // setTexture.
                circleBody.CollisionCategories = Category.Cat3;
                circleBody.CollidesWith = Category.Cat1 | Category.Cat3 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
                circleBody.BodyType = BodyType.Dynamic;
                circleBody.OnCollision += new OnCollisionEventHandler(circleBody_OnCollision);
                circleBody.Restitution = .1f;
                circleBody.Friction = .5f;
            }


            // Meteors and comets lose speed slowly under linear damping 0.05, while other types
            // keep the body's default damping.
            if (type == PlanetoidType.Meteor || type == PlanetoidType.Comet)
            {
                circleBody.LinearDamping = .05f;
            }

            

            if (circleBody != null)
            {
                double rand2 = rand.NextDouble();
            }

            // Blocks comes from GenerateOre in the constructor; a debris planetoid, which
            // GenerateOre leaves empty, gets 0.
            MAX_ORE = (int)(Blocks.Count * 1.2f);
        }

        /// <summary>
        /// Advances the two particle effects by the frame's elapsed seconds without touching
        /// physics, blocks or particle positions; Update performs the same two advances as part of
        /// its own work.
        /// </summary>
        public void UpdateEffect(GameTime theGameTime)
        {
            float theElapsedTime = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            if (planEffect != null)
            {
                planEffect.Update(theElapsedTime);
            }
            tunnel.Update(theElapsedTime);
        }

        /// <summary>
        /// Camera position at the previous Update, used to carry tunnel particles along with camera
        /// motion.
        /// </summary>
        private Vector2 camLast;
        /// <summary>
        /// Body position at the end of the last Draw, or at LoadContent before the first Draw.
        /// </summary>
        private Vector2 prevPos;


        /// <summary>
        /// The particle shift below uses the body's movement since prevPos, which Draw refreshes,
        /// so each Update expects a Draw to have run after the previous one.
        /// </summary>
        public virtual void Update(GameTime theGameTime)
        {
            if (!aImp)
            {
                aImp = true;
            }
            // Fires the spark effect while the body moves faster than 1 on both axes at once,
            // sized 1.4 times the diameter, so diameter 100 gives 140. A body moving fast along
            // only one axis fires nothing, and meteors and comets are left out.
            if ((circleBody.LinearVelocity.X > 1 || circleBody.LinearVelocity.X < -1) &&
                (circleBody.LinearVelocity.Y > 1 || circleBody.LinearVelocity.Y < -1) &&
                type != PlanetoidType.Meteor && type != PlanetoidType.Comet)
            {
                Vector2 pos = new Vector2((float)circleBody.Position.X + Global.cameraPosition.X, (float)circleBody.Position.Y + Global.cameraPosition.Y);
                ExtendedParticleEffect.Trigger(
                            planEffect,
                            ref pos,
                            (int)(diameter*1.4), 0, 0);
            } 


            // Fades by 0.001 per call rather than per second, so going from 1 to 0 takes about
            // 1000 Updates whatever the frame rate.
            if (deInfect)
            {
                if (infectedOpacity > 0)
                {
                    infectedOpacity -= .001f;
                }
            }

            // Walks backwards so that RemoveAt never shifts an unvisited block into an index
            // already checked.
            for (int i = Blocks.Count - 1; i >= 0; i--)
            {
                if (Blocks[i].isDestroyed)
                {
                    Blocks.RemoveAt(i);
                }
            }

            float theElapsedTime = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            if (planEffect != null)
            {
                planEffect.Update(theElapsedTime);
            }
            

            Vector2 dif;
            Vector2 dif2;
            // Moves each tunnel particle by the camera's change since the last Update plus the
            // body's change since the last Draw, since subtracting the negated deltas adds them.
            // Example: a camera change of (-5, 0) and a body change of (2, 1) shift each particle
            // by (-3, 1).
            foreach (Emitter e in tunnel)
            {
                for (int i = 0; i < e.Particles.Length; i++)
                {
                    dif = -(Global.cameraPosition - camLast);
                    dif2 = -(circleBody.Position - prevPos);
                    e.Particles[i].Position = e.Particles[i].Position - dif - dif2;
                }
            }

            // camLast advances here but prevPos only in Draw, so two Updates without a Draw
            // between them count the body's motion twice.
            camLast = Global.cameraPosition;

            tunnel.Update(theElapsedTime);
        }

        /// <summary>
        /// Draws the body sprite and, for planets, the infected overlay, then moves each block by
        /// the body's translation and rotation since the last Draw before drawing it, and finally
        /// records prevPos and prevRotation. Blocks follow the body only while Draw keeps running
        /// every frame.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch b, float cameraPositionX, float cameraPositionY)
        {
            Vector2 spritePos = circleBody.Position;
            float rotation = circleBody.Rotation;
            Vector2 spriteOrigin = new Vector2(circleSprite.Width / 2f, circleSprite.Height / 2f);

            // Width is fixed at diameter and height follows the texture's aspect ratio: a 200 ×
            // 100 texture with diameter 80 draws at 80 × 40. The grey tint of 180 darkens the
            // sprite, and the origin at the texture centre makes it spin about the body's
            // position.
            float scale = (float)circleSprite.Height / (float)circleSprite.Width;
            int newHeight = (int)(diameter * scale);

            b.Draw(circleSprite, new Rectangle((int)(spritePos.X + cameraPositionX), (int)(spritePos.Y + cameraPositionY), diameter, newHeight),
                new Rectangle(0, 0, circleSprite.Width, circleSprite.Height),
                new Color(180, 180, 180, 255), rotation, new Vector2(circleSprite.Width / 2, circleSprite.Height / 2), SpriteEffects.None, 0);
            if (type == PlanetoidType.Planet)
            {
                // Uses the same rectangle, rotation and origin as the body sprite, so the overlay
                // turns with it.
                b.Draw(infectedSprite, new Rectangle((int)(spritePos.X + cameraPositionX), (int)(spritePos.Y + cameraPositionY), diameter, newHeight),
                new Rectangle(0, 0, infectedSprite.Width, infectedSprite.Height),
                new Color(infectedOpacity - infectedRedMod, infectedOpacity - infectedGreenMod, infectedOpacity - infectedBlueMod, infectedOpacity), rotation, new Vector2(infectedSprite.Width / 2, infectedSprite.Height / 2), SpriteEffects.None, 0);
            }

            // Body displacement since the last Draw, added to every block so the ore rides along.
            float difX = spritePos.X - prevPos.X;
            float difY = spritePos.Y - prevPos.Y;
            if (circleBody.Rotation != prevRotation)
            {
                // From here on, rotation holds the change in angle since the last Draw rather than
                // the absolute angle.
                rotation = (circleBody.Rotation - prevRotation);
            }


            for (int i = 0; i < Blocks.Count; i++)
            {
                Blocks[i].Position.X += difX;
                Blocks[i].Position.Y += difY;
                if (circleBody.Rotation != prevRotation)
                {
                    // Rotates the block about the body centre by that change. Atan(dx / dy)
                    // measures the angle from the +Y axis but covers only half a turn, so the
                    // distance is made negative for blocks above the centre to recover the other
                    // half. With x = d·sin φ and y = d·cos φ, using φ - Δ applies the standard
                    // rotation by Δ, in the body's own direction.
                    double oldDist = Math.Sqrt(Math.Pow(Blocks[i].Position.X - spritePos.X, 2) + Math.Pow(Blocks[i].Position.Y - spritePos.Y, 2));
                    if (Blocks[i].Position.Y < spritePos.Y) oldDist *= -1;
                    double rotD = rotation;
                    double oldR = (Blocks[i].Position.X - circleBody.Position.X) / (Blocks[i].Position.Y - circleBody.Position.Y);
                    double oldRot = Math.Atan(oldR);
                    double newX = oldDist * Math.Sin(oldRot - rotD) + spritePos.X;
                    double newY = oldDist * Math.Cos(oldRot - rotD) + spritePos.Y;
                    Blocks[i].Position.X = (float)newX;
                    Blocks[i].Position.Y = (float)newY;
                }
                // Blocks keep world positions; the camera offset is added only at draw time.
                Blocks[i].Draw(b, Blocks[i].Position.X + cameraPositionX, Blocks[i].Position.Y + cameraPositionY);
            }

            // These become the baseline for the next Draw and for the next Update's tunnel shift.
            prevPos = spritePos;
            prevRotation = circleBody.Rotation;
        }

        /// <summary>
        /// Applies the impulse at the body's centre of mass, changing its velocity by v divided by
        /// the mass without adding spin.
        /// </summary>
        public virtual void ApplyThrust(Vector2 v)
        {
            circleBody.ApplyLinearImpulse(v);
            
        }

        /// <summary>
        /// Tests the body position, widened by one diameter on each side and offset by the camera
        /// values, against the given screen width and height; all four edge tests must pass for
        /// true.
        /// </summary>
        public virtual bool isOnScreen(int cameraPositionX, int cameraPositionY, int gWidth, int gHeight)
        {
            if (circleBody.Position.X + cameraPositionX + diameter > -cameraPositionX && circleBody.Position.X + cameraPositionX - diameter < -cameraPositionX + gWidth &&
                circleBody.Position.Y + cameraPositionY + diameter > -cameraPositionY && circleBody.Position.Y + cameraPositionY - diameter < -cameraPositionY + gHeight)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Removes dam randomly chosen blocks; once the list is empty, any damage left over marks
        /// the planetoid destroyed. Example: 3 blocks and dam 5 remove all three and then set
        /// isDestroyed. Debris takes no damage here, and dam of 0 or less removes nothing but still
        /// clears isUntouched.
        /// </summary>
        public virtual void Damage(int dam)
        {
            if (type != PlanetoidType.Debris)
            {
                isUntouched = false;
                Random rand = new Random((int)DateTime.Now.Ticks);
                for (int i = 0; i < dam; i++)
                {
                    if (Blocks.Count > 0)
                    {
                        int r = rand.Next(0, Blocks.Count);
                        // Removed blocks leave the list directly, without their own isDestroyed
                        // flag being set.
                        Blocks.RemoveAt(r);
                    }
                    else
                    {
                        isDestroyed = true;
                    }
                }
            }
        }
    }
}

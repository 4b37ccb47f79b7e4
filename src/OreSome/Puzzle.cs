/*
 * Holds a puzzle's position and its lists of planetoids, bots, mobs and canisters; Setup is an
 * empty virtual hook here. The static Clear method searches the physics world for a spot whose
 * surrounding box holds no fixture in collision category Cat3 or Cat10.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using OreSome;

namespace OreSome
{ 
    public class Puzzle
    {
        public Vector2 Position;
        public List<Planetoid> PlanetoidList = new List<Planetoid>();
        public List<Bot> BotList = new List<Bot>();
        public List<Mob> MobList = new List<Mob>();
        public List<Canister> CanList = new List<Canister>();

        public Puzzle()
        {
        }

        public Puzzle(int x, int y)
        {
            Position.X = x;
            Position.Y = y;
        }

        /// <summary>
        /// Returns the input point unchanged when clearance is zero or negative; otherwise it tests
        /// a square of side 2*clearance centred on the current point.
        /// </summary>
        public static Vector2 Clear(int x, int y, int clearance)
        {
            if (clearance > 0)
            {
                var hasClear = false;
                for (var i = 0; i < 40; i++)
                {
                    if (!hasClear)
                    {
                        var lowerBound = new Vector2(x, y) + new Vector2(-clearance, -clearance);
                        var upperBound = new Vector2(x, y) + new Vector2(clearance, clearance);
                        var area = new AABB(ref lowerBound, ref upperBound);
                        var blocked = false;
                        // Returning true keeps the query going over every overlapping fixture;
                        // only the blocked flag records a hit.
                        Func<Fixture, bool> checker = delegate(Fixture fixture)
                        {
                            if (fixture.CollisionCategories == Category.Cat3 ||
                                fixture.CollisionCategories == Category.Cat10)
                            {
                                blocked = true;
                            }
                            return true;
                        };
                        Global.world.QueryAABB(checker, ref area);
                        if (blocked)
                        {
                            // Each new point is drawn around the last one, not the original, and
                            // the radius grows: clearance 50 on try 3 gives 350.
                            var spot = RegionGenerator.GetRandomPosition(x, y, (clearance + (100*i)), 1d, 1d);
                            x = (int) spot.X;
                            y = (int) spot.Y;
                        }
                        else
                        {
                            hasClear = true;
                        }
                    }
                }
            }
            // after 40 tries, give up and place
            return new Vector2(x, y);
        }

        public virtual void Setup(int x, int y)
        {
        }
    }
}

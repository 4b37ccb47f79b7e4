// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System.Collections.Generic;
using FarseerPhysics.Collision;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    /// <summary>
    /// A polygon outline as a list of points.
    /// </summary>
    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        internal Vertices(IEnumerable<Vector2> points) : base(points)
        {
        }

        /// <summary>
        /// The box around all the points.
        /// </summary>
        public AABB GetCollisionBox()
        {
            Vector2 lower = new Vector2(float.MaxValue), upper = new Vector2(float.MinValue);
            foreach (Vector2 v in this)
            {
                lower = Vector2.Min(lower, v);
                upper = Vector2.Max(upper, v);
            }
            if (Count == 0)
            {
                lower = upper = Vector2.Zero;
            }
            return new AABB(ref lower, ref upper);
        }

        /// <summary>
        /// The centre of the polygon's area (the mean of the points when it has no area).
        /// </summary>
        public Vector2 GetCentroid()
        {
            float area = 0;
            Vector2 c = Vector2.Zero, mean = Vector2.Zero;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                float cross = MathUtils.Cross(a, b);
                area += 0.5f * cross;
                c += cross * (a + b) / 6.0f;
                mean += a;
            }
            if (area == 0)
            {
                return Count > 0 ? mean / Count : Vector2.Zero;
            }
            return c / area;
        }

        public void Scale(ref Vector2 value)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i] = this[i] * value;
            }
        }

        public void Translate(Vector2 value)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i] = this[i] + value;
            }
        }
    }
}

// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    /// <summary>
    /// An axis-aligned box given by its lower and upper corners.
    /// </summary>
    public struct AABB
    {
        public Vector2 LowerBound;
        public Vector2 UpperBound;

        public AABB(ref Vector2 min, ref Vector2 max)
        {
            LowerBound = min;
            UpperBound = max;
        }

        internal bool Overlaps(ref AABB other)
        {
            return LowerBound.X <= other.UpperBound.X && other.LowerBound.X <= UpperBound.X &&
                   LowerBound.Y <= other.UpperBound.Y && other.LowerBound.Y <= UpperBound.Y;
        }
    }

    /// <summary>
    /// Identifies a contact point; only the type is needed by Collision.cs.
    /// </summary>
    public struct ContactID
    {
    }
}

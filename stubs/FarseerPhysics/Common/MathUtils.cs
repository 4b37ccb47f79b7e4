// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    public static class MathUtils
    {
        /// <summary>
        /// The matrix times the vector.
        /// </summary>
        public static Vector2 Multiply(ref Mat22 A, ref Vector2 v)
        {
            return new Vector2(A.Col1.X * v.X + A.Col2.X * v.Y, A.Col1.Y * v.X + A.Col2.Y * v.Y);
        }

        // The transpose of the matrix times the vector (the inverse of a rotation).
        internal static Vector2 MultiplyT(ref Mat22 A, Vector2 v)
        {
            return new Vector2(Vector2.Dot(v, A.Col1), Vector2.Dot(v, A.Col2));
        }

        // A local point of a transform in world coordinates.
        internal static Vector2 Multiply(ref Transform xf, Vector2 v)
        {
            return xf.Position + Multiply(ref xf.R, ref v);
        }

        // A world point in the local coordinates of a transform.
        internal static Vector2 MultiplyT(ref Transform xf, Vector2 v)
        {
            return MultiplyT(ref xf.R, v - xf.Position);
        }

        internal static float Cross(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        // The velocity of a point at offset a on a body turning at s radians per second.
        internal static Vector2 Cross(float s, Vector2 a)
        {
            return new Vector2(-s * a.Y, s * a.X);
        }
    }
}

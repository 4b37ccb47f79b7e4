using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common.ConvexHull;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    internal enum ContactFeatureType : byte
    {
        /// <summary>
        /// These values are stored as bytes in ContactFeature.TypeA and TypeB, so any new value
        /// must fit in a byte.
        /// </summary>
        Vertex = 0,
        Face = 1
    }

    /// <summary>
    /// Used for computing contact manifolds.
    /// </summary>
    public struct ContactFeature
    {
        public byte IndexA; // Feature index on shapeA

        public byte IndexB; // Feature index on shapeB

        public byte TypeA; // The feature type on shapeA

        public byte TypeB; // The feature type on shapeB
    }
}

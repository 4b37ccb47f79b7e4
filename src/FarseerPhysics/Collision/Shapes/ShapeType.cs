/*
 * Enumerates the collision shape kinds: Unknown is -1, and TypeCount (4) follows the four real
 * kinds.
 */
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision.Shapes
{
    public enum ShapeType
    {
        Unknown = -1,
        Circle,
        Edge,
        Polygon,
        Loop,
        TypeCount
    }
}

/*
 * Builds a chain of numberOfLinks dynamic rectangular bodies spaced along the straight line from
 * start to end, can pin either end to the world, and joins neighbouring links with revolute
 * joints; it returns the two-point path, not the bodies.
 */
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;

namespace FarseerPhysics.Factories
{
    public static class LinkFactory
    {
        public static Path CreateChain(World world, Vector2 start, Vector2 end, float linkWidth, float linkHeight, bool fixStart, bool fixEnd, int numberOfLinks, float linkDensity)
        {
            //Create all the links
            Path path = new Path();
            path.Add(start);
            path.Add(end);

            PolygonShape link = new PolygonShape(PolygonTools.CreateRectangle(linkWidth, linkHeight), linkDensity);

            var links = PathManager.EvenlyDistributeShapesAlongPath(world, path, link, BodyType.Dynamic, numberOfLinks);

            // Pins the first link at its local point half a link height down, (0, -0.5) for height
            // 1; the last link uses +0.5.
            if (fixStart)
                JointFactory.CreateFixedRevoluteJoint(world, links[0], new Vector2(0, -(linkHeight / 2f)), links[0].Position);

            if (fixEnd)
                JointFactory.CreateFixedRevoluteJoint(world, links[links.Count - 1], new Vector2(0, linkHeight / 2f), links[links.Count - 1].Position);

            PathManager.AttachBodiesWithRevoluteJoint(world, links, new Vector2(0, -linkHeight), new Vector2(0, linkHeight), false, false);
            return path;
        }
    }
}

// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Factories
{
    /// <summary>
    /// Makes static bodies with one fixture per shape, in the world, at a position.
    /// </summary>
    public static class BodyFactory
    {
        private static Body CreateBody(World world, Vector2 position, IEnumerable<Shape> shapes)
        {
            Body body = new Body(world);
            body.Position = position;
            foreach (Shape shape in shapes)
            {
                body.CreateFixture(shape);
            }
            return body;
        }

        public static Body CreateRectangle(World world, float width, float height, float density, Vector2 position)
        {
            return CreateBody(world, position, new Shape[] { new PolygonShape(PolygonTools.CreateRectangle(width / 2, height / 2), density) });
        }

        public static Body CreateCircle(World world, float radius, float density, Vector2 position)
        {
            return CreateBody(world, position, new Shape[] { new CircleShape(radius, density) });
        }

        /// <summary>
        /// An upright capsule height tall overall, with round ends of the given radii.
        /// </summary>
        public static Body CreateCapsule(World world, float height, float topRadius, int topEdges, float bottomRadius, int bottomEdges, float density, Vector2 position)
        {
            Vertices capsule = PolygonTools.CreateCapsule(height, topRadius, topEdges, bottomRadius, bottomEdges);
            return CreateBody(world, position, new Shape[] { new PolygonShape(capsule, density) });
        }

        /// <summary>
        /// One fixture per convex piece; pieces with fewer than three corners are left out.
        /// </summary>
        public static Body CreateCompoundPolygon(World world, List<Vertices> list, float density, Vector2 position)
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Vertices piece in list)
            {
                PolygonShape shape = new PolygonShape(piece, density);
                if (shape.Vertices.Count >= 3)
                {
                    shapes.Add(shape);
                }
            }
            return CreateBody(world, position, shapes);
        }

        public static Body CreateCompoundPolygon(World world, List<Vertices> list, float density)
        {
            return CreateCompoundPolygon(world, list, density, Vector2.Zero);
        }
    }

    public static class JointFactory
    {
        /// <summary>
        /// A rigid distance joint (local anchors) at the anchors' present distance, added to the
        /// world.
        /// </summary>
        public static DistanceJoint CreateDistanceJoint(World world, Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB)
        {
            DistanceJoint joint = new DistanceJoint(bodyA, bodyB, anchorA, anchorB);
            world.AddJoint(joint);
            return joint;
        }

        /// <summary>
        /// Pins bodyAnchor (local to the body) to a fixed world point, added to the world.
        /// </summary>
        public static RevoluteJoint CreateFixedRevoluteJoint(World world, Body body, Vector2 bodyAnchor, Vector2 worldAnchor)
        {
            Body ground = new Body();
            ground.Position = worldAnchor;
            RevoluteJoint joint = new RevoluteJoint(body, ground, bodyAnchor, Vector2.Zero);
            joint.JointType = JointType.FixedRevolute;
            world.AddJoint(joint);
            return joint;
        }
    }
}

// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    /// <summary>
    /// A path through control points joined by straight lines; a closed path returns to its first
    /// point.
    /// </summary>
    public class Path
    {
        private readonly List<Vector2> _points = new List<Vector2>();

        public bool Closed { get; set; }

        public void Add(Vector2 point)
        {
            _points.Add(point);
        }

        // The point at fraction t (0 to 1) of the path's length, and the direction there.
        internal Vector2 GetPosition(float t, out Vector2 direction)
        {
            direction = Vector2.UnitY;
            if (_points.Count == 0)
            {
                return Vector2.Zero;
            }
            List<Vector2> p = new List<Vector2>(_points);
            if (Closed)
            {
                p.Add(_points[0]);
            }
            float length = 0;
            for (int i = 1; i < p.Count; i++)
            {
                length += Vector2.Distance(p[i - 1], p[i]);
            }
            float target = t * length;
            for (int i = 1; i < p.Count; i++)
            {
                float segment = Vector2.Distance(p[i - 1], p[i]);
                if (segment > 0)
                {
                    direction = (p[i] - p[i - 1]) / segment;
                }
                if (target <= segment || i == p.Count - 1)
                {
                    return segment > 0 ? p[i - 1] + direction * Math.Min(target, segment) : p[i];
                }
                target -= segment;
            }
            return p[0];
        }
    }

    public static class PathManager
    {
        /// <summary>
        /// Places copies bodies evenly along the path, from its start to its end (around it, if
        /// closed), each holding all the shapes. A body's local +Y axis points along the path.
        /// </summary>
        public static List<Body> EvenlyDistributeShapesAlongPath(World world, Path path, IEnumerable<Shape> shapes, BodyType type, int copies, object userData)
        {
            List<Body> bodies = new List<Body>();
            for (int i = 0; i < copies; i++)
            {
                float t = path.Closed ? (float)i / copies : (copies > 1 ? (float)i / (copies - 1) : 0);
                Vector2 direction;
                Vector2 position = path.GetPosition(t, out direction);
                Body body = new Body(world);
                body.BodyType = type;
                body.Position = position;
                body.Rotation = (float)Math.Atan2(-direction.X, direction.Y);
                body.UserData = userData;
                foreach (Shape shape in shapes)
                {
                    body.CreateFixture(shape);
                }
                bodies.Add(body);
            }
            return bodies;
        }

        public static List<Body> EvenlyDistributeShapesAlongPath(World world, Path path, Shape shape, BodyType type, int copies)
        {
            return EvenlyDistributeShapesAlongPath(world, path, new[] { shape }, type, copies, null);
        }

        /// <summary>
        /// Joins each body to the next with a revolute joint at localAnchorA on the first and
        /// localAnchorB on the second, and the last to the first if asked.
        /// </summary>
        public static List<RevoluteJoint> AttachBodiesWithRevoluteJoint(World world, List<Body> bodies, Vector2 localAnchorA, Vector2 localAnchorB, bool connectFirstAndLast, bool collideConnected)
        {
            List<RevoluteJoint> joints = new List<RevoluteJoint>();
            for (int i = 1; i < bodies.Count; i++)
            {
                joints.Add(new RevoluteJoint(bodies[i - 1], bodies[i], localAnchorA, localAnchorB));
            }
            if (connectFirstAndLast && bodies.Count > 2)
            {
                joints.Add(new RevoluteJoint(bodies[bodies.Count - 1], bodies[0], localAnchorA, localAnchorB));
            }
            foreach (RevoluteJoint joint in joints)
            {
                joint.CollideConnected = collideConnected;
                world.AddJoint(joint);
            }
            return joints;
        }
    }
}

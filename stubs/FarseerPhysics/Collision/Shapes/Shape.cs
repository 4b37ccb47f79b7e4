// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision.Shapes
{
    /// <summary>
    /// A fixture's geometry in the body's local frame, with its density.
    /// </summary>
    public abstract class Shape
    {
        internal ShapeType ShapeType;
        internal float Density;

        // Mass, centre of mass and moment of inertia about the local origin.
        internal abstract void ComputeMass(out float mass, out Vector2 center, out float inertia);

        internal abstract void ComputeAABB(ref Transform xf, out AABB aabb);

        internal abstract bool RayCast(out RayCastOutput output, ref RayCastInput input, ref Transform xf);

        // The largest distance of the shape from the local origin.
        internal abstract float Extent { get; }
    }

    /// <summary>
    /// A convex polygon, counter-clockwise in the sense of a positive signed area.
    /// </summary>
    public class PolygonShape : Shape
    {
        internal Vertices Vertices;
        internal Vector2[] Normals;

        public PolygonShape(Vertices vertices, float density)
        {
            ShapeType = ShapeType.Polygon;
            Density = density;
            Vertices = PolygonTools.Simplify(vertices);
            if (PolygonTools.SignedArea(Vertices) < 0)
            {
                Vertices.Reverse();
            }
            Normals = new Vector2[Vertices.Count];
            for (int i = 0; i < Vertices.Count; i++)
            {
                Vector2 edge = Vertices[(i + 1) % Vertices.Count] - Vertices[i];
                Vector2 n = new Vector2(edge.Y, -edge.X);
                // A zero-length edge, from repeated vertices that survive simplifying, is left
                // with a zero normal here; Farseer asserts that every edge has non-zero length
                // instead.
                if (n != Vector2.Zero)
                {
                    n.Normalize();
                }
                Normals[i] = n;
            }
        }

        internal override void ComputeMass(out float mass, out Vector2 center, out float inertia)
        {
            float area = 0;
            center = Vector2.Zero;
            float I = 0;
            for (int i = 0; i < Vertices.Count; i++)
            {
                Vector2 a = Vertices[i];
                Vector2 b = Vertices[(i + 1) % Vertices.Count];
                float cross = MathUtils.Cross(a, b);
                area += 0.5f * cross;
                center += cross * (a + b) / 6.0f;
                I += cross * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b)) / 12.0f;
            }
            mass = Density * area;
            // A polygon of zero area gets zero mass with its centre at the local origin here;
            // Farseer asserts a positive area instead.
            center = area > 0 ? center / area : Vector2.Zero;
            inertia = Density * I;
        }

        internal override void ComputeAABB(ref Transform xf, out AABB aabb)
        {
            Vector2 lower = new Vector2(float.MaxValue), upper = new Vector2(float.MinValue);
            for (int i = 0; i < Vertices.Count; i++)
            {
                Vector2 v = MathUtils.Multiply(ref xf, Vertices[i]);
                lower = Vector2.Min(lower, v);
                upper = Vector2.Max(upper, v);
            }
            aabb = new AABB(ref lower, ref upper);
        }

        internal override bool RayCast(out RayCastOutput output, ref RayCastInput input, ref Transform xf)
        {
            output = new RayCastOutput();
            // Clips the segment against every edge; a hit is the entry through an edge, so a
            // segment that starts inside the polygon does not hit it.
            Vector2 p1 = MathUtils.MultiplyT(ref xf, input.Point1);
            Vector2 d = MathUtils.MultiplyT(ref xf, input.Point2) - p1;
            float lower = 0, upper = input.MaxFraction;
            int index = -1;
            for (int i = 0; i < Vertices.Count; i++)
            {
                float numerator = Vector2.Dot(Normals[i], Vertices[i] - p1);
                float denominator = Vector2.Dot(Normals[i], d);
                if (denominator == 0)
                {
                    if (numerator < 0)
                    {
                        return false;
                    }
                }
                else if (denominator < 0 && numerator < lower * denominator)
                {
                    lower = numerator / denominator;
                    index = i;
                }
                else if (denominator > 0 && numerator < upper * denominator)
                {
                    upper = numerator / denominator;
                }
                if (upper < lower)
                {
                    return false;
                }
            }
            if (index < 0)
            {
                return false;
            }
            output.Fraction = lower;
            output.Normal = MathUtils.Multiply(ref xf.R, ref Normals[index]);
            return true;
        }

        internal override float Extent
        {
            get
            {
                float r = 0;
                foreach (Vector2 v in Vertices)
                {
                    r = Math.Max(r, v.Length());
                }
                return r;
            }
        }
    }

    /// <summary>
    /// A circle of Radius around Position (local).
    /// </summary>
    internal class CircleShape : Shape
    {
        /// <summary>
        /// Farseer's CircleShape is a public class with public Radius and Position; here the class
        /// and both members are internal.
        /// </summary>
        internal float Radius;
        internal Vector2 Position;

        public CircleShape(float radius, float density)
        {
            ShapeType = ShapeType.Circle;
            Radius = radius;
            Density = density;
        }

        internal override void ComputeMass(out float mass, out Vector2 center, out float inertia)
        {
            mass = Density * MathHelper.Pi * Radius * Radius;
            center = Position;
            inertia = mass * (0.5f * Radius * Radius + Vector2.Dot(Position, Position));
        }

        internal override void ComputeAABB(ref Transform xf, out AABB aabb)
        {
            Vector2 c = MathUtils.Multiply(ref xf, Position);
            Vector2 lower = c - new Vector2(Radius), upper = c + new Vector2(Radius);
            aabb = new AABB(ref lower, ref upper);
        }

        internal override bool RayCast(out RayCastOutput output, ref RayCastInput input, ref Transform xf)
        {
            output = new RayCastOutput();
            Vector2 s = input.Point1 - MathUtils.Multiply(ref xf, Position);
            float b = Vector2.Dot(s, s) - Radius * Radius;
            Vector2 d = input.Point2 - input.Point1;
            float c = Vector2.Dot(s, d);
            float rr = Vector2.Dot(d, d);
            float sigma = c * c - rr * b;
            if (sigma < 0 || rr < float.Epsilon)
            {
                return false;
            }
            // The nearer root; it is negative when the segment starts inside the circle.
            float a = -(c + (float)Math.Sqrt(sigma));
            if (a < 0 || a > input.MaxFraction * rr)
            {
                return false;
            }
            output.Fraction = a / rr;
            output.Normal = Vector2.Normalize(s + output.Fraction * d);
            return true;
        }

        internal override float Extent
        {
            get { return Position.Length() + Radius; }
        }
    }
}

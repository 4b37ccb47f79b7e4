// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    /// <summary>
    /// Overlap tests between two shapes in world space (separating axes for polygons). Each test
    /// gives the normal pointing from the first shape to the second, a point in the overlap and
    /// the depth of the overlap.
    /// </summary>
    internal static class Narrowphase
    {
        /// <summary>
        /// Only polygon and circle pairs are tested here, and any other pair, such as Farseer's
        /// edge or loop shapes, reports no overlap; Farseer collides those shapes too. Each test
        /// also gives a single contact point with one depth, whereas Farseer builds a manifold of
        /// up to two points and counts the thin skin radius around polygons.
        /// </summary>
        internal static bool Overlap(Shape a, ref Transform xfA, Shape b, ref Transform xfB, out Vector2 normal, out Vector2 point, out float depth)
        {
            if (a is PolygonShape pa && b is PolygonShape pb)
            {
                return PolygonPolygon(World(pa, ref xfA), WorldNormals(pa, ref xfA), World(pb, ref xfB), WorldNormals(pb, ref xfB), out normal, out point, out depth);
            }
            if (a is CircleShape ca && b is CircleShape cb)
            {
                return CircleCircle(MathUtils.Multiply(ref xfA, ca.Position), ca.Radius, MathUtils.Multiply(ref xfB, cb.Position), cb.Radius, out normal, out point, out depth);
            }
            if (a is PolygonShape pa2 && b is CircleShape cb2)
            {
                return PolygonCircle(World(pa2, ref xfA), WorldNormals(pa2, ref xfA), MathUtils.Multiply(ref xfB, cb2.Position), cb2.Radius, out normal, out point, out depth);
            }
            if (a is CircleShape ca2 && b is PolygonShape pb2)
            {
                bool hit = PolygonCircle(World(pb2, ref xfB), WorldNormals(pb2, ref xfB), MathUtils.Multiply(ref xfA, ca2.Position), ca2.Radius, out normal, out point, out depth);
                normal = -normal;
                return hit;
            }
            normal = point = Vector2.Zero;
            depth = 0;
            return false;
        }

        private static Vector2[] World(PolygonShape p, ref Transform xf)
        {
            Vector2[] v = new Vector2[p.Vertices.Count];
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = MathUtils.Multiply(ref xf, p.Vertices[i]);
            }
            return v;
        }

        private static Vector2[] WorldNormals(PolygonShape p, ref Transform xf)
        {
            Vector2[] n = new Vector2[p.Normals.Length];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = MathUtils.Multiply(ref xf.R, ref p.Normals[i]);
            }
            return n;
        }

        // The least penetration of polygon b through the faces of polygon a, with the face and
        // the deepest vertex of b.
        private static float LeastPenetration(Vector2[] va, Vector2[] na, Vector2[] vb, out int face, out int vertex)
        {
            float best = float.MaxValue;
            face = vertex = 0;
            for (int i = 0; i < va.Length; i++)
            {
                float min = float.MaxValue;
                int minIndex = 0;
                for (int j = 0; j < vb.Length; j++)
                {
                    float s = Vector2.Dot(na[i], vb[j] - va[i]);
                    if (s < min)
                    {
                        min = s;
                        minIndex = j;
                    }
                }
                if (-min < best)
                {
                    best = -min;
                    face = i;
                    vertex = minIndex;
                }
            }
            return best;
        }

        private static bool PolygonPolygon(Vector2[] va, Vector2[] na, Vector2[] vb, Vector2[] nb, out Vector2 normal, out Vector2 point, out float depth)
        {
            normal = point = Vector2.Zero;
            depth = 0;
            if (va.Length < 3 || vb.Length < 3)
            {
                return false;
            }
            int faceA, vertexB, faceB, vertexA;
            float penA = LeastPenetration(va, na, vb, out faceA, out vertexB);
            if (penA < 0)
            {
                return false;
            }
            float penB = LeastPenetration(vb, nb, va, out faceB, out vertexA);
            if (penB < 0)
            {
                return false;
            }
            if (penA <= penB)
            {
                normal = na[faceA];
                depth = penA;
                point = vb[vertexB] + normal * (depth / 2);
            }
            else
            {
                normal = -nb[faceB];
                depth = penB;
                point = va[vertexA] - normal * (depth / 2);
            }
            return true;
        }

        private static bool PolygonCircle(Vector2[] v, Vector2[] n, Vector2 c, float r, out Vector2 normal, out Vector2 point, out float depth)
        {
            normal = point = Vector2.Zero;
            depth = 0;
            if (v.Length < 3)
            {
                return false;
            }
            float separation = float.MinValue;
            int face = 0;
            for (int i = 0; i < v.Length; i++)
            {
                float s = Vector2.Dot(n[i], c - v[i]);
                if (s > separation)
                {
                    separation = s;
                    face = i;
                }
            }
            if (separation > r)
            {
                return false;
            }
            if (separation <= 0)
            {
                // The centre is inside the polygon: push out through the nearest face.
                normal = n[face];
                depth = r - separation;
                point = c - normal * separation;
                return true;
            }
            // The centre is outside: the nearest point of the outline decides.
            float best = float.MaxValue;
            Vector2 nearest = Vector2.Zero;
            for (int i = 0; i < v.Length; i++)
            {
                Vector2 a = v[i], b = v[(i + 1) % v.Length];
                Vector2 e = b - a;
                float t = e.LengthSquared() > 0 ? MathHelper.Clamp(Vector2.Dot(c - a, e) / e.LengthSquared(), 0, 1) : 0;
                Vector2 q = a + t * e;
                float d = Vector2.DistanceSquared(c, q);
                if (d < best)
                {
                    best = d;
                    nearest = q;
                }
            }
            float dist = (float)Math.Sqrt(best);
            if (dist > r)
            {
                return false;
            }
            normal = dist > 0 ? (c - nearest) / dist : n[face];
            depth = r - dist;
            point = nearest;
            return true;
        }

        private static bool CircleCircle(Vector2 ca, float ra, Vector2 cb, float rb, out Vector2 normal, out Vector2 point, out float depth)
        {
            Vector2 d = cb - ca;
            float dist = d.Length();
            normal = dist > 0 ? d / dist : Vector2.UnitX;
            depth = ra + rb - dist;
            point = ca + normal * (ra - depth / 2);
            return depth >= 0;
        }
    }
}

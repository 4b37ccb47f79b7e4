// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    public static class PolygonTools
    {
        /// <summary>
        /// A rectangle of half-width hx and half-height hy around the origin.
        /// </summary>
        public static Vertices CreateRectangle(float hx, float hy)
        {
            Vertices v = new Vertices();
            v.Add(new Vector2(-hx, -hy));
            v.Add(new Vector2(hx, -hy));
            v.Add(new Vector2(hx, hy));
            v.Add(new Vector2(-hx, hy));
            return v;
        }

        /// <summary>
        /// A circle around the origin as a polygon of numberOfEdges points, the first at angle 0.
        /// </summary>
        public static Vertices CreateCircle(float radius, int numberOfEdges)
        {
            Vertices v = new Vertices();
            for (int i = 0; i < numberOfEdges; i++)
            {
                double angle = MathHelper.TwoPi * i / numberOfEdges;
                v.Add(new Vector2(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle)));
            }
            return v;
        }

        /// <summary>
        /// An upright capsule, height tall overall along Y, with round ends of endRadius made of
        /// edges segments each.
        /// </summary>
        public static Vertices CreateCapsule(float height, float endRadius, int edges)
        {
            return CreateCapsule(height, endRadius, edges, endRadius, edges);
        }

        internal static Vertices CreateCapsule(float height, float topRadius, int topEdges, float bottomRadius, int bottomEdges)
        {
            Vertices v = new Vertices();
            float bottomCentre = Math.Max(height / 2 - bottomRadius, 0);
            float topCentre = -Math.Max(height / 2 - topRadius, 0);
            for (int i = 0; i <= bottomEdges; i++)
            {
                double angle = Math.PI * i / bottomEdges;
                AddPoint(v, new Vector2(bottomRadius * (float)Math.Cos(angle), bottomCentre + bottomRadius * (float)Math.Sin(angle)));
            }
            for (int i = 0; i <= topEdges; i++)
            {
                double angle = Math.PI + Math.PI * i / topEdges;
                AddPoint(v, new Vector2(topRadius * (float)Math.Cos(angle), topCentre + topRadius * (float)Math.Sin(angle)));
            }
            if (v.Count > 1 && Vector2.DistanceSquared(v[0], v[v.Count - 1]) < 1e-6f)
            {
                v.RemoveAt(v.Count - 1);
            }
            return v;
        }

        private static void AddPoint(Vertices v, Vector2 p)
        {
            if (v.Count == 0 || Vector2.DistanceSquared(v[v.Count - 1], p) > 1e-6f)
            {
                v.Add(p);
            }
        }

        /// <summary>
        /// Traces the outline of the opaque pixels (alpha of at least 128) of an image given as
        /// packed colours, row by row, width pixels to a row. The outline follows the pixel edges
        /// around the first opaque pixel's region, with a point at every pixel corner on the way,
        /// in pixel coordinates. Holes are not traced.
        /// </summary>
        public static Vertices CreatePolygon(uint[] data, int width, bool holeDetection)
        {
            Vertices outline = new Vertices();
            if (width <= 0)
            {
                return outline;
            }
            int height = data.Length / width;
            Func<int, int, bool> solid = (x, y) => x >= 0 && y >= 0 && x < width && y < height && (data[y * width + x] >> 24) >= 128;

            int start = -1;
            for (int i = 0; i < width * height && start < 0; i++)
            {
                if ((data[i] >> 24) >= 128)
                {
                    start = i;
                }
            }
            if (start < 0)
            {
                return outline;
            }

            // Walks the pixel edges with the opaque region on the right-hand side (y down).
            Point p0 = new Point(start % width, start / width), d0 = new Point(1, 0);
            Point p = p0, d = d0;
            int guard = 4 * (width + 1) * (height + 1);
            do
            {
                outline.Add(new Vector2(p.X, p.Y));
                p = new Point(p.X + d.X, p.Y + d.Y);
                // Pixel centres either side of the next edge from p along d.
                float mx = p.X + d.X * 0.5f, my = p.Y + d.Y * 0.5f;
                bool right = solid((int)Math.Floor(mx - d.Y * 0.5f), (int)Math.Floor(my + d.X * 0.5f));
                bool left = solid((int)Math.Floor(mx + d.Y * 0.5f), (int)Math.Floor(my - d.X * 0.5f));
                if (!right)
                {
                    d = new Point(-d.Y, d.X);
                }
                else if (left)
                {
                    d = new Point(d.Y, -d.X);
                }
            }
            while ((p != p0 || d != d0) && --guard > 0);
            return outline;
        }

        // Twice-signed area halved: positive for the winding that the shapes use.
        internal static float SignedArea(IList<Vector2> v)
        {
            float area = 0;
            for (int i = 0; i < v.Count; i++)
            {
                area += MathUtils.Cross(v[i], v[(i + 1) % v.Count]);
            }
            return area / 2;
        }

        // A copy without repeated neighbouring points and without points in line with their
        // neighbours (straight on or doubling back).
        internal static Vertices Simplify(IList<Vector2> input)
        {
            Vertices v = new Vertices(input);
            bool changed = true;
            while (changed && v.Count > 2)
            {
                changed = false;
                for (int i = v.Count - 1; i >= 0 && v.Count > 2; i--)
                {
                    int n = v.Count;
                    Vector2 prev = v[(i + n - 1) % n], cur = v[i % n], next = v[(i + 1) % n];
                    float scale = Math.Max((cur - prev).LengthSquared(), (next - cur).LengthSquared());
                    float cross = MathUtils.Cross(cur - prev, next - cur);
                    if (Vector2.DistanceSquared(prev, cur) < 1e-8f || cross * cross <= 1e-10f * scale * scale)
                    {
                        v.RemoveAt(i % n);
                        changed = true;
                    }
                }
            }
            return v;
        }
    }
}

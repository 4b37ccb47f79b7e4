// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common.Decomposition
{
    /// <summary>
    /// Splits a simple polygon into triangles by ear clipping.
    /// </summary>
    public static class EarclipDecomposer
    {
        public static List<Vertices> ConvexPartition(Vertices vertices)
        {
            List<Vertices> triangles = new List<Vertices>();
            Vertices v = PolygonTools.Simplify(vertices);
            if (v.Count < 3)
            {
                return triangles;
            }
            if (PolygonTools.SignedArea(v) < 0)
            {
                v.Reverse();
            }
            while (v.Count > 3)
            {
                int ear = FindEar(v);
                if (ear < 0)
                {
                    break;
                }
                int n = v.Count;
                triangles.Add(new Vertices(new[] { v[(ear + n - 1) % n], v[ear], v[(ear + 1) % n] }));
                v.RemoveAt(ear);
                v = PolygonTools.Simplify(v);
            }
            if (v.Count == 3 && PolygonTools.SignedArea(v) > 0)
            {
                triangles.Add(v);
            }
            if (triangles.Count == 0)
            {
                // Nothing could be clipped (a tangled outline): the convex hull stands in.
                Vertices hull = ConvexHull(vertices);
                if (hull.Count >= 3)
                {
                    triangles.Add(hull);
                }
            }
            return triangles;
        }

        // A convex corner whose triangle holds no other point of the outline.
        private static int FindEar(Vertices v)
        {
            int n = v.Count;
            for (int i = 0; i < n; i++)
            {
                Vector2 a = v[(i + n - 1) % n], b = v[i], c = v[(i + 1) % n];
                if (MathUtils.Cross(b - a, c - b) <= 0)
                {
                    continue;
                }
                bool empty = true;
                for (int j = 0; j < n && empty; j++)
                {
                    Vector2 p = v[j];
                    if (p == a || p == b || p == c)
                    {
                        continue;
                    }
                    if (MathUtils.Cross(b - a, p - a) >= 0 && MathUtils.Cross(c - b, p - b) >= 0 && MathUtils.Cross(a - c, p - c) >= 0)
                    {
                        empty = false;
                    }
                }
                if (empty)
                {
                    return i;
                }
            }
            return -1;
        }

        internal static Vertices ConvexHull(IList<Vector2> points)
        {
            // Monotone chain.
            List<Vector2> p = new List<Vector2>(points);
            p.Sort((x, y) => x.X != y.X ? x.X.CompareTo(y.X) : x.Y.CompareTo(y.Y));
            Vertices hull = new Vertices();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (Vector2 q in p)
                {
                    while (hull.Count >= start + 2 && MathUtils.Cross(hull[hull.Count - 1] - hull[hull.Count - 2], q - hull[hull.Count - 1]) <= 0)
                    {
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(q);
                }
                hull.RemoveAt(hull.Count - 1);
                p.Reverse();
            }
            return hull;
        }
    }

    /// <summary>
    /// Splits a simple polygon into convex pieces: ear-clipped triangles, merged across shared
    /// edges wherever the union stays convex.
    /// </summary>
    public static class BayazitDecomposer
    {
        /// <summary>
        /// Pieces here can have any number of points, unlike Farseer's Bayazit decomposer, which
        /// splits any convex piece with more than Settings.MaxPolygonVertices points into smaller
        /// ones.
        /// </summary>
        public static List<Vertices> ConvexPartition(Vertices vertices)
        {
            List<Vertices> pieces = EarclipDecomposer.ConvexPartition(vertices);
            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int i = 0; i < pieces.Count && !merged; i++)
                {
                    for (int j = i + 1; j < pieces.Count && !merged; j++)
                    {
                        Vertices union = Merge(pieces[i], pieces[j]);
                        if (union != null)
                        {
                            pieces[i] = union;
                            pieces.RemoveAt(j);
                            merged = true;
                        }
                    }
                }
            }
            return pieces;
        }

        // The union of two pieces that share an edge, if it is convex; otherwise null.
        private static Vertices Merge(Vertices a, Vertices b)
        {
            for (int k = 0; k < a.Count; k++)
            {
                Vector2 p = a[k], q = a[(k + 1) % a.Count];
                for (int m = 0; m < b.Count; m++)
                {
                    if (b[m] != q || b[(m + 1) % b.Count] != p)
                    {
                        continue;
                    }
                    Vertices union = new Vertices();
                    for (int s = 1; s <= a.Count; s++)
                    {
                        union.Add(a[(k + s) % a.Count]);
                    }
                    for (int s = 2; s < b.Count; s++)
                    {
                        union.Add(b[(m + s) % b.Count]);
                    }
                    union = PolygonTools.Simplify(union);
                    for (int s = 0; s < union.Count; s++)
                    {
                        Vector2 u = union[s], w = union[(s + 1) % union.Count], x = union[(s + 2) % union.Count];
                        if (MathUtils.Cross(w - u, x - w) < 0)
                        {
                            return null;
                        }
                    }
                    return union.Count >= 3 ? union : null;
                }
            }
            return null;
        }
    }
}

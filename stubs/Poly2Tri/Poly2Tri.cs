// Stand-in for the Poly2Tri triangulation library: only the types that src/Poly2Tri uses.
using System.Collections.Generic;

namespace Poly2Tri.Triangulation
{
    /// <summary>
    /// A point to be triangulated.
    /// </summary>
    public class TriangulationPoint
    {
        public double X, Y;

        public TriangulationPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}

namespace Poly2Tri.Triangulation.Polygon
{
    /// <summary>
    /// A point of a polygon's outline.
    /// </summary>
    public class PolygonPoint : TriangulationPoint
    {
        public PolygonPoint(double x, double y) : base(x, y)
        {
        }
    }

    /// <summary>
    /// A polygon given by its outline points, in order.
    /// </summary>
    public class Polygon
    {
        private readonly List<PolygonPoint> _points;

        public Polygon(IList<PolygonPoint> points)
        {
            _points = new List<PolygonPoint>(points);
        }
    }
}

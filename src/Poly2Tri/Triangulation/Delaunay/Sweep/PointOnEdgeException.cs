/*
 * Exception carrying a message, derived from NotImplementedException so handlers for that type
 * also catch it.
 */
using System;

namespace Poly2Tri.Triangulation.Delaunay.Sweep
{
    public class PointOnEdgeException : NotImplementedException
    {
        public PointOnEdgeException(string message) : base(message)
        {
        }
    }
}

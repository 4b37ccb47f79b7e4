/*
 * Builds random star-shaped polygons around the origin, with vertexCount points at evenly spaced
 * angles. The radius random-walks from scale / 4 and is clamped to the range scale / 10 to scale /
 * 2. All calls share one static Random.
 */
using System;
using Poly2Tri.Triangulation.Polygon;

namespace Poly2Tri.Triangulation.Util
{
    public class PolygonGenerator
    {
        static readonly Random RNG = new Random();
        static double PI_2 = 2 * Math.PI;

        public static Polygon.Polygon RandomCircleSweep(double scale, int vertexCount)
        {
            PolygonPoint point;
            PolygonPoint[] points;
            double radius = scale / 4;

            points = new PolygonPoint[vertexCount];
            for (int i = 0; i < vertexCount; i++)
            {
                do
                {
                    // Index 0 counts as a multiple of 250, so the first step is a large one. With
                    // scale 100 and 500 vertices, steps are at most ±25 on every 250th vertex, ±10
                    // on every 50th and ±2.5 otherwise, within a radius of 10 to 50.
                    if (i % 250 == 0)
                        radius += scale / 2 * (0.5 - RNG.NextDouble());
                    else if (i % 50 == 0)
                        radius += scale / 5 * (0.5 - RNG.NextDouble());
                    else
                        radius += 25.0 * scale / vertexCount * (0.5 - RNG.NextDouble());
                    // After these two clamps the loop condition is false for any finite radius, so
                    // the body runs once per vertex.
                    radius = radius > scale / 2 ? scale / 2 : radius;
                    radius = radius < scale / 10 ? scale / 10 : radius;
                } while (radius < scale / 10 || radius > scale / 2);
                // Angle i / vertexCount of a full turn, so the points go counter-clockwise in
                // standard math axes and never repeat the first one.
                point = new PolygonPoint(radius * Math.Cos(PI_2 * i / vertexCount), radius * Math.Sin(PI_2 * i / vertexCount));
                points[i] = point;
            }

            return new Polygon.Polygon(points);
        }
        
        public static Polygon.Polygon RandomCircleSweep2(double scale, int vertexCount)
        {
            PolygonPoint point;
            PolygonPoint[] points;
            double radius = scale / 4;

            points = new PolygonPoint[vertexCount];
            for (int i = 0; i < vertexCount; i++)
            {
                do
                {

                    // Every vertex takes the same step size, up to ±scale / 10, giving a rougher
                    // outline than RandomCircleSweep when vertexCount is large.
                    radius += scale / 5 * (0.5 - RNG.NextDouble());
                    radius = radius > scale / 2 ? scale / 2 : radius;
                    radius = radius < scale / 10 ? scale / 10 : radius;
                } while (radius < scale / 10 || radius > scale / 2);
                point = new PolygonPoint(radius * Math.Cos(PI_2 * i / vertexCount), radius * Math.Sin(PI_2 * i / vertexCount));
                points[i] = point;
            }

            return new Polygon.Polygon(points);
        }
    }

}

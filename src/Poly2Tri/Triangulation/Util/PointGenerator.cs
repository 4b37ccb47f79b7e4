using System;
using System.Collections.Generic;

namespace Poly2Tri.Triangulation.Util
{
    /**
     * Some simple methods for generating points.
     */
    public class PointGenerator
    {
        /// <summary>
        /// One shared generator, because Random instances created in quick succession can share a
        /// clock-based seed and repeat the same sequence.
        /// </summary>
        private static readonly Random RNG = new Random();

        /**
         * Generates a number of random points inside a square with a given side length     .
         * 
         * @param n The number of points
         * @param scale The side of the square
         */
        public static List<TriangulationPoint> UniformDistribution(int n, double scale)
        {
            List<TriangulationPoint> pts = new List<TriangulationPoint>();
            // Zero or negative n yields an empty list.
            for (int i = 0; i < n; i++)
            {
                // Each coordinate is scale * (0.5 - u) with u in [0, 1), so it lies in (-scale/2,
                // scale/2]. With scale 10 that is -5 < x <= 5.
                pts.Add(new TriangulationPoint(scale * (0.5 - RNG.NextDouble()), 
                                               scale * (0.5 - RNG.NextDouble())));
            }
            return pts;
        }

        /**
         * Generates a regular grid of (n + 1) x (n + 1) points covering a square with a given side length.
         * 
         * @param n The number of grid cells per side
         * @param scale The side of the square
         */
        public static List<TriangulationPoint> UniformGrid(int n, double scale)
        {
            double x = 0;
            // Grid spacing. With n = 4 and scale 8, size is 2 and x runs 4, 2, 0, -2, -4, giving 5
            // x 5 = 25 points.
            double size = scale / (n);
            double halfScale = 0.5 * scale;

            List<TriangulationPoint> pts = new List<TriangulationPoint>();
            
            for (int i = 0; i < n + 1; i++)
            {
                x = halfScale - i * size;
                for (int j = 0; j < n + 1; j++)
                {
                    pts.Add(new TriangulationPoint(x, halfScale - j * size));
                }
            }
            return pts;
        }
    }
}

using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    /// <summary>
    /// A 2-by-2 matrix. Stored in column-major order.
    /// </summary>
    public struct Mat22
    {
        /// <summary>The first column of the matrix</summary>
        public Vector2 Col1;
        /// <summary>The second column of the matrix</summary>
        public Vector2 Col2;

        /// <summary>
        /// Initializes a new instance of the <see cref="Mat22"/> struct.
        /// </summary>
        /// <param name="c1">First column.</param>
        /// <param name="c2">Second column.</param>
        public Mat22(Vector2 c1, Vector2 c2)
        {
            // Columns are stored exactly as passed; no normalisation or validation is done.
            Col1 = c1;
            Col2 = c2;
        }

        /// <summary>
        /// Construct this matrix using 4 scalars.
        /// </summary>
        /// <param name="a11">The a11.</param>
        /// <param name="a12">The a12.</param>
        /// <param name="a21">The a21.</param>
        /// <param name="a22">The a22.</param>
        public Mat22(float a11, float a12, float a21, float a22)
        {
            // Arguments come in row order (a11 a12 / a21 a22) but are stored by column, so
            // Mat22(1, 2, 3, 4) gives Col1 = (1, 3) and Col2 = (2, 4).
            Col1 = new Vector2(a11, a21);
            Col2 = new Vector2(a12, a22);
        }

		/// <summary>Initializes a new instance of the <see cref="Mat22"/> struct.
		/// </summary>
		/// <param name="angle">The angle.</param>
        public Mat22(float angle)
        {
            // Builds a counter-clockwise rotation: angle 0 gives the identity, angle pi/2 gives
            // Col1 = (0, 1) and Col2 = (-1, 0).
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Col1 = new Vector2(c, s);
            Col2 = new Vector2(-s, c);
        }

        /// <summary>
        /// Gets the angle.
        /// </summary>
        public float Angle
        {
            get
            {
                // Reads the angle from the first column only, so the result is meaningful only
                // when this is a rotation matrix.
                return (float)Math.Atan2(Col1.Y, Col1.X);
            }
        }

        /// <summary>
        /// Inverse this matrix.
        /// </summary>
        public Mat22 Inverse
        {
            get
            {
                float a = Col1.X, b = Col2.X, c = Col1.Y, d = Col2.Y;
                Mat22 B;
                // When the determinant is zero it is left at zero, so a singular matrix yields the
                // all-zero matrix rather than throwing.
                float det = a * d - b * c;
                if (det != 0.0f)
                {
                    det = 1.0f / det;
                }

                B.Col1.X = det * d; B.Col1.Y = -det * c;
                B.Col2.X = -det * b; B.Col2.Y = det * a;

                return B;
            }
        }

        /// <summary>
        /// Initialize this matrix using columns.
        /// </summary>
        /// <param name="c1">First column.</param>
        /// <param name="c2">Second column.</param>
        public void Set(Vector2 c1, Vector2 c2)
        {
            Col1 = c1;
            Col2 = c2;
        }

        /// <summary>
        /// Initialize this matrix using an angle. This matrix becomes
        /// an orthonormal rotation matrix.
        /// </summary>
        public void Set(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Col1.X = c; Col2.X = -s;
            Col1.Y = s; Col2.Y = c;
        }

        /// <summary>
        /// Set this to the identity matrix.
        /// </summary>
        public void SetIdentity()
        {
            Col1.X = 1.0f; Col2.X = 0.0f;
            Col1.Y = 0.0f; Col2.Y = 1.0f;
        }

        /// <summary>
        /// Set this matrix to all zeros.
        /// </summary>
        public void SetZero()
        {
            Col1.X = 0.0f; Col2.X = 0.0f;
            Col1.Y = 0.0f; Col2.Y = 0.0f;
        }

        /// <summary>
        /// Solves the specified b vector.
        /// </summary>
        /// <param name="b">The b vector.</param>
        /// <returns></returns>
        public Vector2 Solve(Vector2 b)
        {
            float a11 = Col1.X, a12 = Col2.X, a21 = Col1.Y, a22 = Col2.Y;
            // Solves A * x = b by Cramer's rule without forming the inverse; a singular matrix
            // yields the zero vector.
            float det = a11 * a22 - a12 * a21;
            if (det != 0.0f)
            {
                det = 1.0f / det;
            }
            return new Vector2(det * (a22 * b.X - a12 * b.Y), det * (a11 * b.Y - a21 * b.X));
        }

        public static void Add(ref Mat22 A, ref Mat22 B, out Mat22 R)
        {
            R.Col1 = A.Col1 + B.Col1;
            R.Col2 = A.Col2 + B.Col2;
        }
    }

    /// <summary>
    /// A transform contains translation and rotation. It is used to represent
    /// the position and orientation of rigid frames.
    /// </summary>
    public struct Transform
    {
        /// <summary>
        /// The translation caused by the transform
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// The rotation matrix
        /// </summary>
        public Mat22 R;		// the rotation matrix


        /// <summary>Initializes a new instance of the <see cref="Transform"/> struct.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="r">The r.</param>
        public Transform(ref Vector2 position, ref Mat22 r)
        {
            Position = position;
            R = r;
        }

        public float Angle
        {
            get
            {
                return (float)Math.Atan2(R.Col1.Y, R.Col1.X);
            }
        }

        public void SetIdentity()
        {
            Position = Vector2.Zero;
            R.SetIdentity();
        }

        /// <summary>Set this based on the position and angle.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="angle">The angle.</param>
        public void Set(Vector2 position, float angle)
        {
            Position = position;
            R.Set(angle);
        }
    }

    /// <summary>
    /// Describes a body's motion over one time step: centre and angle at the step fraction Alpha0
    /// (C0, A0) and at the end of the step (C, A).
    /// </summary>
    public struct Sweep
    {
        public float A;
        public float A0;

        /// <summary>
        ///  fraction of the current time step in the range [0,1]
        ///  c0 and a0 are the positions at alpha0.
        /// </summary>
        public float Alpha0;
        public Vector2 C;
        public Vector2 C0;
        public Vector2 LocalCenter;

        public void GetTransform(out Transform xf, float beta)
        {
            xf = new Transform();
            // Interpolates linearly between the Alpha0 state (beta 0) and the end state (beta 1).
            xf.Position.X = (1.0f - beta) * C0.X + beta * C.X;
            xf.Position.Y = (1.0f - beta) * C0.Y + beta * C.Y;
            float angle = (1.0f - beta) * A0 + beta * A;
            xf.R.Set(angle);
            // C tracks the centre of mass, so the rotated local centre is subtracted to get the
            // body origin that the transform describes.
            xf.Position -= MathUtils.Multiply(ref xf.R, ref LocalCenter);
        }

        public void Advance(float alpha)
        {
            // Alpha0 must stay below 1, otherwise the divisor below is zero.
            Debug.Assert(Alpha0 < 1.0f);
            // Maps alpha into the remaining part of the step; with Alpha0 = 0.5 and alpha = 0.75,
            // beta = 0.5, so C0 moves halfway towards C.
            float beta = (alpha - Alpha0) / (1.0f - Alpha0);
            C0 = (1.0f - beta) * C0 + beta * C;
            A0 = (1.0f - beta) * A0 + beta * A;
            Alpha0 = alpha;
        }

        /// <summary>
        /// Normalizes this instance
        /// </summary>
        public void Normalize()
        {
            // Removes whole turns so A0 lands in [0, 2pi); for A0 = 7, d = 2pi and A0 becomes
            // about 0.717.
            float d = MathHelper.TwoPi * (float)Math.Floor(A0 / MathHelper.TwoPi);
            A0 -= d;
            // A is shifted by the same amount so the A - A0 rotation across the step is unchanged.
            A -= d;
        }
    }
}

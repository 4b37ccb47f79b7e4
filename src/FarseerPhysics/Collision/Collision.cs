using System;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.PhysicsLogic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    /// <summary>
    /// A clipped contact point. V is its position and ID identifies the pair of features that
    /// produced it.
    /// </summary>
    public struct ClipVertex
    {
        public ContactID ID;
        public Vector2 V;
    }

    /// <summary>
    /// This structure is used to keep track of the best separating axis.
    /// </summary>
    public struct EPAxis
    {
        public int Index;
        public float Separation;

        public EPAxisType Type;
    }

    /// <summary>
    /// Reference frame type
    /// </summary>
    public enum EPAxisType
    {
        Unknown,
        EdgeA,
        EdgeB
    }

    /// <summary>
    /// This holds polygon B expressed in frame A.
    /// </summary>
    public struct FatEdge
    {
        public bool HasVertex0; // True if V0 is valid

        public bool HasVertex3; // True if V3 is valid
        public Vector2 Normal; // Edge normal
        /// <summary>
        /// V0 and V3 are the neighbouring vertices before V1 and after V2. Read them only when
        /// HasVertex0 or HasVertex3 is true.
        /// </summary>
        public Vector2 V0;
        public Vector2 V1; // Counter-clockwise ordered vertices
        public Vector2 V2;
        public Vector2 V3;
    }

    /// <summary>
    /// Used for computing contact manifolds.
    /// </summary>
    public struct Manifold
    {
        public Vector2 LocalNormal;
        public Vector2 LocalPoint;
        /// <summary>
        /// Points holds two entries, so PointCount ranges from 0 to 2 and only the first PointCount
        /// entries are meaningful.
        /// </summary>
        public int PointCount;
        public FixedArray2<ManifoldPoint> Points;

        public ManifoldType Type;
    }

    /// <summary>
    /// A manifold point is a contact point belonging to a contact
    /// manifold. It holds details related to the geometry and dynamics
    /// of the contact points.
    /// The local point usage depends on the manifold type:
    /// -ManifoldType.Circles: the local center of circleB
    /// -ManifoldType.FaceA: the local center of cirlceB or the clip point of polygonB
    /// -ManifoldType.FaceB: the clip point of polygonA
    /// This structure is stored across time steps, so we keep it small.
    /// </summary>
    public struct ManifoldPoint
    {
        public ContactID Id;

        public Vector2 LocalPoint;
        /// <summary>
        /// These impulses carry over to the next step, which is why the struct is kept across time
        /// steps.
        /// </summary>
        public float NormalImpulse;

        public float TangentImpulse;
    }

    /// <summary>
    /// The type of manifold
    /// </summary>
    public enum ManifoldType
    {
        Circles,
        FaceA,
        FaceB
    }

    public enum PointState
    {
        Null,
        Add,
        Persist,
        Remove
    }

    public struct RayCastInput
    {
        /// <summary>
        /// Fractions are measured along Point1 to Point2, where 0 is Point1 and 1 is Point2. Hits
        /// beyond MaxFraction are not reported.
        /// </summary>
        public float MaxFraction;
        public Vector2 Point1, Point2;
    }

    public struct RayCastOutput
    {
        /// <summary>
        /// The hit point is Point1 + Fraction·(Point2 − Point1). With Point1 (0,0), Point2 (10,0)
        /// and Fraction 0.3, the hit is at (3,0).
        /// </summary>
        public float Fraction;
        public Vector2 Normal;
    }

    /// <summary>
    /// Separation function from GJK.
    /// </summary>
    public enum SeparationFunctionType
    {
        Points,
        FaceA,
        FaceB
    }

    /// <summary>
    /// This is used to warm start the GJK distance algorithm.
    /// </summary>
    public struct SimplexCache
    {
        /// <summary>
        /// IndexA and IndexB hold three entries each, so Count is at most 3, and byte indices limit
        /// vertex indices to 255.
        /// </summary>
        public ushort Count;
        public FixedArray3<byte> IndexA;

        public FixedArray3<byte> IndexB;

        public float Metric;
    }

    /// <summary>
    /// The solver's internal representation of a simplex vertex.
    /// </summary>
    internal struct SimplexVertex
    {
        public float A; // weight of SimplexVertex

        public int IndexA; // wA index

        public int IndexB; // wB index

        public Vector2 W; // support point in proxy space

        public Vector2 WA; // support point in shapeA

        public Vector2 WB; // support point in shapeB
    }

    public struct TOIOutput
    {
        public TOIOutputState State;
        public float T;
    }

    public enum TOIOutputState
    {
        Unknown,
        Failed,
        Overlapped,
        Touching,
        /// <summary>
        /// Spelled as declared, so references must use Seperated.
        /// </summary>
        Seperated
    }

    /// <summary>
    /// Output parameters for ComputeDistance.
    /// </summary>
    public struct DistanceOutput
    {
        public float Distance;

        // Number of GJK iterations used
        public int Iterations;

        public Vector2 PointA; // closest point on shapeA

        // closest point on shapeB
        public Vector2 PointB;
    }
}

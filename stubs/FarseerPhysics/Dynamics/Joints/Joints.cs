// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public enum JointType
    {
        Revolute,
        FixedRevolute,
        Prismatic,
        Distance,
        Weld,
        Slider,
        FixedMouse
    }

    /// <summary>
    /// Holds two bodies together. Each step the world first takes the relative velocity out of
    /// what the joint holds fixed, then moves the bodies back into place; the move is a
    /// correction of position only.
    /// </summary>
    public abstract class Joint
    {
        internal JointEdge EdgeA = new JointEdge();
        internal JointEdge EdgeB = new JointEdge();
        internal bool InWorld;
        internal Vector2 LocalAnchorA;
        internal Vector2 LocalAnchorB;

        public Body BodyA { get; set; }
        public Body BodyB { get; set; }
        public bool CollideConnected { get; set; }
        public bool Enabled { get; set; }
        public JointType JointType { get; protected internal set; }

        protected Joint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
        {
            BodyA = bodyA;
            BodyB = bodyB;
            LocalAnchorA = localAnchorA;
            LocalAnchorB = localAnchorB;
            Enabled = true;
        }

        // Once per step, before the iterations.
        internal virtual void InitVelocity(float dt)
        {
        }

        internal abstract void SolveVelocity();

        internal abstract void SolvePosition();

        // Anchor offsets from the centres of mass, and the anchors' world points.
        protected void Anchors(out Vector2 rA, out Vector2 rB, out Vector2 pA, out Vector2 pB)
        {
            pA = MathUtils.Multiply(ref BodyA.Xf, LocalAnchorA);
            pB = MathUtils.Multiply(ref BodyB.Xf, LocalAnchorB);
            rA = pA - BodyA.Sweep.C;
            rB = pB - BodyB.Sweep.C;
        }

        private float EffectiveInverseMass(Vector2 rA, Vector2 rB, Vector2 n)
        {
            float cA = MathUtils.Cross(rA, n), cB = MathUtils.Cross(rB, n);
            return BodyA.InvMass + BodyB.InvMass + BodyA.InvInertia * cA * cA + BodyB.InvInertia * cB * cB;
        }

        // Changes the anchors' relative velocity along n by dv, with equal and opposite impulses.
        protected void VelocityAlong(Vector2 rA, Vector2 rB, Vector2 n, float dv)
        {
            float k = EffectiveInverseMass(rA, rB, n);
            if (k > 0)
            {
                Vector2 impulse = n * (dv / k);
                BodyA.ApplyImpulseAt(-impulse, rA);
                BodyB.ApplyImpulseAt(impulse, rB);
            }
        }

        protected float RelativeVelocity(Vector2 rA, Vector2 rB, Vector2 n)
        {
            return Vector2.Dot(BodyB.VelocityAt(rB) - BodyA.VelocityAt(rA), n);
        }

        // Moves the anchors apart along n by dx (together, if negative).
        protected void MoveAlong(Vector2 rA, Vector2 rB, Vector2 n, float dx)
        {
            float k = EffectiveInverseMass(rA, rB, n);
            if (k > 0)
            {
                Vector2 impulse = n * (dx / k);
                BodyA.ApplyPositionImpulseAt(-impulse, rA);
                BodyB.ApplyPositionImpulseAt(impulse, rB);
            }
        }

        // Anchors move as one point.
        protected void SolvePointVelocity()
        {
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 v = BodyB.VelocityAt(rB) - BodyA.VelocityAt(rA);
            float speed = v.Length();
            if (speed > 0)
            {
                VelocityAlong(rA, rB, v / speed, -speed);
            }
        }

        protected void SolvePointPosition()
        {
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 d = pB - pA;
            float length = d.Length();
            if (length > 0)
            {
                MoveAlong(rA, rB, d / length, -length);
            }
        }

        // The angle of B relative to A, less the reference angle.
        protected float RelativeAngle(float referenceAngle)
        {
            return BodyB.Sweep.A - BodyA.Sweep.A - referenceAngle;
        }

        // Changes the relative angular velocity (B less A) by dw.
        protected void AngularVelocityBy(float dw)
        {
            float k = BodyA.InvInertia + BodyB.InvInertia;
            if (k > 0)
            {
                BodyA.ApplyAngularImpulseInternal(-dw / k);
                BodyB.ApplyAngularImpulseInternal(dw / k);
            }
        }

        protected float RelativeAngularVelocity()
        {
            return (BodyB.Moves ? BodyB.AngularVelocity : 0) - (BodyA.Moves ? BodyA.AngularVelocity : 0);
        }

        // Turns the bodies apart by da.
        protected void TurnBy(float da)
        {
            float k = BodyA.InvInertia + BodyB.InvInertia;
            if (k > 0)
            {
                BodyA.ApplyAngularPositionImpulse(-da / k);
                BodyB.ApplyAngularPositionImpulse(da / k);
            }
        }
    }

    /// <summary>
    /// Pins two bodies together at a point, leaving them free to turn, optionally within limits of
    /// the relative angle (B's rotation less A's, less ReferenceAngle).
    /// </summary>
    public class RevoluteJoint : Joint
    {
        public float ReferenceAngle { get; set; }
        public bool LimitEnabled { get; set; }
        public float LowerLimit { get; set; }
        public float UpperLimit { get; set; }

        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
            : base(bodyA, bodyB, localAnchorA, localAnchorB)
        {
            JointType = JointType.Revolute;
            ReferenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        internal override void SolveVelocity()
        {
            if (LimitEnabled)
            {
                float angle = RelativeAngle(ReferenceAngle);
                float w = RelativeAngularVelocity();
                if ((angle <= LowerLimit && w < 0) || (angle >= UpperLimit && w > 0))
                {
                    AngularVelocityBy(-w);
                }
            }
            SolvePointVelocity();
        }

        internal override void SolvePosition()
        {
            if (LimitEnabled)
            {
                float angle = RelativeAngle(ReferenceAngle);
                if (angle < LowerLimit)
                {
                    TurnBy(LowerLimit - angle);
                }
                else if (angle > UpperLimit)
                {
                    TurnBy(UpperLimit - angle);
                }
            }
            SolvePointPosition();
        }
    }

    /// <summary>
    /// Holds two bodies together at a point, at the relative angle they had when it was made.
    /// </summary>
    public class WeldJoint : Joint
    {
        internal float ReferenceAngle;

        public WeldJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
            : base(bodyA, bodyB, localAnchorA, localAnchorB)
        {
            JointType = JointType.Weld;
            ReferenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        internal override void SolveVelocity()
        {
            AngularVelocityBy(-RelativeAngularVelocity());
            SolvePointVelocity();
        }

        internal override void SolvePosition()
        {
            TurnBy(-RelativeAngle(ReferenceAngle));
            SolvePointPosition();
        }
    }

    /// <summary>
    /// Lets B's anchor slide along an axis fixed in A (given in A's local frame) through A's
    /// anchor, without turning relative to A.
    /// </summary>
    public class PrismaticJoint : Joint
    {
        private readonly Vector2 _localAxis;
        private readonly float _referenceAngle;

        public PrismaticJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB, Vector2 axis)
            : base(bodyA, bodyB, localAnchorA, localAnchorB)
        {
            JointType = JointType.Prismatic;
            _localAxis = axis != Vector2.Zero ? Vector2.Normalize(axis) : Vector2.UnitX;
            _referenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        private Vector2 Perpendicular()
        {
            Vector2 axis = BodyA.Xf.R.Col1 * _localAxis.X + BodyA.Xf.R.Col2 * _localAxis.Y;
            return new Vector2(-axis.Y, axis.X);
        }

        internal override void SolveVelocity()
        {
            AngularVelocityBy(-RelativeAngularVelocity());
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 perp = Perpendicular();
            VelocityAlong(rA, rB, perp, -RelativeVelocity(rA, rB, perp));
        }

        internal override void SolvePosition()
        {
            TurnBy(-RelativeAngle(_referenceAngle));
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 perp = Perpendicular();
            MoveAlong(rA, rB, perp, -Vector2.Dot(pB - pA, perp));
        }
    }

    /// <summary>
    /// Keeps the distance between the anchors between a least and a greatest length.
    /// </summary>
    public class SliderJoint : Joint
    {
        private readonly float _minLength;
        private readonly float _maxLength;

        public SliderJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB, float minLength, float maxLength)
            : base(bodyA, bodyB, localAnchorA, localAnchorB)
        {
            JointType = JointType.Slider;
            _minLength = minLength;
            _maxLength = maxLength;
        }

        internal override void SolveVelocity()
        {
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 d = pB - pA;
            float length = d.Length();
            if (length == 0)
            {
                return;
            }
            Vector2 n = d / length;
            float v = RelativeVelocity(rA, rB, n);
            if ((length <= _minLength && v < 0) || (length >= _maxLength && v > 0))
            {
                VelocityAlong(rA, rB, n, -v);
            }
        }

        internal override void SolvePosition()
        {
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 d = pB - pA;
            float length = d.Length();
            if (length == 0)
            {
                return;
            }
            if (length < _minLength)
            {
                MoveAlong(rA, rB, d / length, _minLength - length);
            }
            else if (length > _maxLength)
            {
                MoveAlong(rA, rB, d / length, _maxLength - length);
            }
        }
    }

    /// <summary>
    /// Keeps the anchors Length apart: rigidly, or as a spring of that rest length when Frequency
    /// (in hertz) is above zero.
    /// </summary>
    public class DistanceJoint : Joint
    {
        public float Length { get; set; }
        public float Frequency { get; set; }

        internal DistanceJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
            : base(bodyA, bodyB, localAnchorA, localAnchorB)
        {
            JointType = JointType.Distance;
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Length = Vector2.Distance(pA, pB);
        }

        internal override void InitVelocity(float dt)
        {
            if (Frequency <= 0)
            {
                return;
            }
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 d = pB - pA;
            float length = d.Length();
            if (length > 0)
            {
                // A spring's pull over one step: omega^2 * stretch * dt of velocity.
                float omega = MathHelper.TwoPi * Frequency;
                VelocityAlong(rA, rB, d / length, -omega * omega * (length - Length) * dt);
            }
        }

        internal override void SolveVelocity()
        {
            if (Frequency > 0)
            {
                return;
            }
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 d = pB - pA;
            float length = d.Length();
            if (length > 0)
            {
                VelocityAlong(rA, rB, d / length, -RelativeVelocity(rA, rB, d / length));
            }
        }

        internal override void SolvePosition()
        {
            if (Frequency > 0)
            {
                return;
            }
            Vector2 rA, rB, pA, pB;
            Anchors(out rA, out rB, out pA, out pB);
            Vector2 d = pB - pA;
            float length = d.Length();
            if (length > 0)
            {
                MoveAlong(rA, rB, d / length, Length - length);
            }
        }
    }
}

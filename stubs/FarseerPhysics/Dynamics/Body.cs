// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// A rigid body. Position is the body origin, which its fixtures are placed around; it turns
    /// about its centre of mass (Sweep.C).
    /// </summary>
    public class Body
    {
        internal World World;
        internal Transform Xf;
        internal Sweep Sweep;
        internal JointEdge JointList;
        internal bool Removed;
        internal float Extent;

        private float _mass = 1, _inertia;
        private Vector2 _linearVelocity;
        private float _angularVelocity;
        private BodyType _bodyType = BodyType.Static;
        private readonly HashSet<Body> _ignored = new HashSet<Body>();

        public OnCollisionEventHandler OnCollision;

        public List<Fixture> FixtureList { get; private set; }

        public ContactEdge ContactList { get; internal set; }

        public object UserData { get; set; }

        public bool Enabled { get; set; }

        public bool IsBullet { get; set; }

        public float LinearDamping { get; set; }

        public float AngularDamping { get; set; }

        /// <summary>
        /// A body on its own, in no world.
        /// </summary>
        public Body()
        {
            FixtureList = new List<Fixture>();
            Enabled = true;
            Xf.SetIdentity();
        }

        internal Body(World world) : this()
        {
            World = world;
            world.BodyList.Add(this);
        }

        public Vector2 Position
        {
            get { return Xf.Position; }
            set
            {
                Xf.Position = value;
                Sweep.C0 = Sweep.C = MathUtils.Multiply(ref Xf, Sweep.LocalCenter);
            }
        }

        public float Rotation
        {
            get { return Sweep.A; }
            set
            {
                Sweep.A0 = Sweep.A = value;
                Xf.R.Set(value);
                Sweep.C0 = Sweep.C = MathUtils.Multiply(ref Xf, Sweep.LocalCenter);
            }
        }

        public Vector2 LinearVelocity
        {
            get { return _linearVelocity; }
            set { _linearVelocity = value; }
        }

        public float AngularVelocity
        {
            get { return _angularVelocity; }
            set { _angularVelocity = value; }
        }

        public BodyType BodyType
        {
            get { return _bodyType; }
            set
            {
                _bodyType = value;
                if (value == BodyType.Static)
                {
                    _linearVelocity = Vector2.Zero;
                    _angularVelocity = 0;
                }
            }
        }

        public bool IsStatic
        {
            get { return _bodyType == BodyType.Static; }
            set { BodyType = value ? BodyType.Static : BodyType.Dynamic; }
        }

        /// <summary>
        /// The mass, from the fixtures' densities until it is set; setting it scales the moment of
        /// inertia by the same factor.
        /// </summary>
        public float Mass
        {
            get { return _mass; }
            set
            {
                // A mass of zero or less is ignored here, and any other value also scales the
                // inertia by the same factor (mass 2 set to 4 doubles the inertia); Farseer's
                // setter puts 1 in place of a non-positive mass and leaves the inertia alone.
                if (value > 0)
                {
                    _inertia *= value / _mass;
                    _mass = value;
                }
            }
        }

        public Category CollisionCategories
        {
            get { return FixtureList.Count > 0 ? FixtureList[0].CollisionCategories : Category.Cat1; }
            set
            {
                foreach (Fixture f in FixtureList)
                {
                    f.CollisionCategories = value;
                }
            }
        }

        public Category CollidesWith
        {
            get { return FixtureList.Count > 0 ? FixtureList[0].CollidesWith : (Category)(-1); }
            set
            {
                foreach (Fixture f in FixtureList)
                {
                    f.CollidesWith = value;
                }
            }
        }

        public float Friction
        {
            get { return FixtureList.Count > 0 ? FixtureList[0].Friction : 0; }
            set
            {
                foreach (Fixture f in FixtureList)
                {
                    f.Friction = value;
                }
            }
        }

        public float Restitution
        {
            get { return FixtureList.Count > 0 ? FixtureList[0].Restitution : 0; }
            set
            {
                foreach (Fixture f in FixtureList)
                {
                    f.Restitution = value;
                }
            }
        }

        /// <summary>
        /// The two bodies no longer touch each other.
        /// </summary>
        public void IgnoreCollisionWith(Body other)
        {
            _ignored.Add(other);
        }

        public void ApplyLinearImpulse(Vector2 impulse)
        {
            ApplyLinearImpulse(ref impulse);
        }

        public void ApplyLinearImpulse(ref Vector2 impulse)
        {
            if (_bodyType == BodyType.Dynamic)
            {
                _linearVelocity += impulse / _mass;
            }
        }

        public void ApplyAngularImpulse(float impulse)
        {
            if (_bodyType == BodyType.Dynamic && _inertia > 0)
            {
                _angularVelocity += impulse / _inertia;
            }
        }

        internal Fixture CreateFixture(Shape shape)
        {
            Fixture fixture = new Fixture(this, shape);
            FixtureList.Add(fixture);
            ResetMassData();
            return fixture;
        }

        // Mass, centre of mass and inertia from the fixtures; the body origin stays in place.
        private void ResetMassData()
        {
            float mass = 0, inertia = 0;
            Vector2 center = Vector2.Zero;
            Extent = 0;
            foreach (Fixture f in FixtureList)
            {
                float m, I;
                Vector2 c;
                f.Shape.ComputeMass(out m, out c, out I);
                mass += m;
                center += m * c;
                inertia += I;
                Extent = Math.Max(Extent, f.Shape.Extent);
            }
            // Unlike Farseer, which gives static and kinematic bodies a mass of zero, this stub
            // takes mass and inertia from the fixtures for every body type, so Mass on a static
            // body reads its fixtures' mass; InvMass and InvInertia still hold such a body still.
            // Nor does this stub adjust the linear velocity for a moved centre of mass, as Farseer
            // does.
            if (mass > 0)
            {
                center /= mass;
                _mass = mass;
                _inertia = Math.Max(inertia - mass * center.LengthSquared(), 0);
            }
            else
            {
                center = Vector2.Zero;
                _mass = 1;
                _inertia = 0;
            }
            Sweep.LocalCenter = center;
            Sweep.C0 = Sweep.C = MathUtils.Multiply(ref Xf, center);
        }

        // What the solver sees: disabled, removed and static bodies do not move.
        internal float InvMass
        {
            get { return _bodyType == BodyType.Dynamic && Enabled && !Removed ? 1 / _mass : 0; }
        }

        internal float InvInertia
        {
            get { return _bodyType == BodyType.Dynamic && Enabled && !Removed && _inertia > 0 ? 1 / _inertia : 0; }
        }

        internal bool Moves
        {
            get { return _bodyType == BodyType.Dynamic && Enabled && !Removed; }
        }

        internal void SynchronizeTransform()
        {
            Sweep.C0 = Sweep.C;
            Sweep.A0 = Sweep.A;
            Sweep.GetTransform(out Xf, 1.0f);
        }

        // Adds an impulse at a world point offset r from the centre of mass.
        internal void ApplyImpulseAt(Vector2 impulse, Vector2 r)
        {
            _linearVelocity += impulse * InvMass;
            _angularVelocity += InvInertia * MathUtils.Cross(r, impulse);
        }

        // Moves the body as an impulse would, for position corrections.
        internal void ApplyPositionImpulseAt(Vector2 impulse, Vector2 r)
        {
            Sweep.C += impulse * InvMass;
            Sweep.A += InvInertia * MathUtils.Cross(r, impulse);
            SynchronizeTransform();
        }

        // Bodies that do not move count as still, whatever velocity they hold.
        internal Vector2 VelocityAt(Vector2 r)
        {
            return Moves ? _linearVelocity + MathUtils.Cross(_angularVelocity, r) : Vector2.Zero;
        }

        internal void IntegrateVelocity(float dt, Vector2 gravity)
        {
            _linearVelocity += gravity * dt;
            _linearVelocity *= 1.0f / (1.0f + dt * LinearDamping);
            _angularVelocity *= 1.0f / (1.0f + dt * AngularDamping);
        }

        internal void IntegratePosition(float dt)
        {
            Sweep.C += _linearVelocity * dt;
            Sweep.A += _angularVelocity * dt;
            SynchronizeTransform();
        }

        // Angular counterparts of the two above.
        internal void ApplyAngularImpulseInternal(float impulse)
        {
            _angularVelocity += InvInertia * impulse;
        }

        internal void ApplyAngularPositionImpulse(float impulse)
        {
            Sweep.A += InvInertia * impulse;
            SynchronizeTransform();
        }

        // Whether contacts between the two bodies are wanted at all.
        internal bool ShouldCollide(Body other)
        {
            if (_bodyType != BodyType.Dynamic && other._bodyType != BodyType.Dynamic)
            {
                return false;
            }
            if (_ignored.Contains(other) || other._ignored.Contains(this))
            {
                return false;
            }
            for (JointEdge edge = JointList; edge != null; edge = edge.Next)
            {
                if (edge.Other == other && !edge.Joint.CollideConnected && edge.Joint.Enabled)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

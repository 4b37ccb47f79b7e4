// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// The bodies and joints, stepped together. Removals wait for the start of the next step, so
    /// the lists can be changed while they are walked or from inside callbacks; removed bodies no
    /// longer collide or show up in queries meanwhile.
    /// </summary>
    public class World
    {
        private const int Iterations = 8;
        private const float Slop = 0.5f;

        /// <summary>
        /// Gravity is fixed when the world is built in this stub; Farseer exposes World.Gravity as
        /// a public field that can be changed between steps.
        /// </summary>
        private readonly Vector2 _gravity;
        private readonly List<Body> _bodyRemoveList = new List<Body>();
        private readonly List<Joint> _jointRemoveList = new List<Joint>();
        private readonly Dictionary<long, Contact> _contacts = new Dictionary<long, Contact>();

        public List<Body> BodyList { get; private set; }
        public List<Joint> JointList { get; private set; }

        public World(Vector2 gravity)
        {
            _gravity = gravity;
            BodyList = new List<Body>();
            JointList = new List<Joint>();
        }

        public void AddJoint(Joint joint)
        {
            if (joint.InWorld)
            {
                return;
            }
            joint.InWorld = true;
            JointList.Add(joint);
            Link(joint.BodyA, joint.EdgeA, joint, joint.BodyB);
            Link(joint.BodyB, joint.EdgeB, joint, joint.BodyA);
        }

        private static void Link(Body body, JointEdge edge, Joint joint, Body other)
        {
            edge.Joint = joint;
            edge.Other = other;
            edge.Prev = null;
            edge.Next = body.JointList;
            if (body.JointList != null)
            {
                body.JointList.Prev = edge;
            }
            body.JointList = edge;
        }

        private static void Unlink(Body body, JointEdge edge)
        {
            if (edge.Prev != null)
            {
                edge.Prev.Next = edge.Next;
            }
            if (edge.Next != null)
            {
                edge.Next.Prev = edge.Prev;
            }
            if (body.JointList == edge)
            {
                body.JointList = edge.Next;
            }
            edge.Prev = edge.Next = null;
        }

        public void RemoveJoint(Joint joint)
        {
            if (!_jointRemoveList.Contains(joint))
            {
                _jointRemoveList.Add(joint);
            }
        }

        /// <summary>
        /// Takes the body out of the world, with its joints and contacts.
        /// </summary>
        public void RemoveBody(Body body)
        {
            if (body.World == this && !body.Removed)
            {
                body.Removed = true;
                _bodyRemoveList.Add(body);
            }
        }

        private void ProcessChanges()
        {
            foreach (Body body in _bodyRemoveList)
            {
                for (JointEdge edge = body.JointList; edge != null; edge = edge.Next)
                {
                    RemoveJoint(edge.Joint);
                }
            }
            foreach (Joint joint in _jointRemoveList)
            {
                if (joint.InWorld)
                {
                    joint.InWorld = false;
                    JointList.Remove(joint);
                    Unlink(joint.BodyA, joint.EdgeA);
                    Unlink(joint.BodyB, joint.EdgeB);
                }
            }
            _jointRemoveList.Clear();
            if (_bodyRemoveList.Count > 0)
            {
                HashSet<Body> removed = new HashSet<Body>(_bodyRemoveList);
                List<long> keys = new List<long>();
                foreach (KeyValuePair<long, Contact> pair in _contacts)
                {
                    if (removed.Contains(pair.Value.FixtureA.Body) || removed.Contains(pair.Value.FixtureB.Body))
                    {
                        pair.Value.Destroy();
                        keys.Add(pair.Key);
                    }
                }
                foreach (long key in keys)
                {
                    _contacts.Remove(key);
                }
                BodyList.RemoveAll(removed.Contains);
                foreach (Body body in _bodyRemoveList)
                {
                    body.World = null;
                }
                _bodyRemoveList.Clear();
            }
        }

        /// <summary>
        /// Advances the world by dt seconds: velocities (gravity, damping), joints, positions,
        /// then contacts.
        /// </summary>
        public void Step(float dt)
        {
            // This stub never puts bodies to sleep: every moving body is integrated on each step.
            // It also has no continuous collision for fast bodies. Farseer skips resting bodies
            // when sleeping is allowed and runs a time-of-impact pass for continuous physics.
            ProcessChanges();
            if (dt <= 0)
            {
                return;
            }

            List<Body> moving = new List<Body>();
            foreach (Body body in BodyList)
            {
                if (body.Moves)
                {
                    moving.Add(body);
                    body.IntegrateVelocity(dt, _gravity);
                }
            }

            List<Joint> joints = JointList.FindAll(j => j.Enabled && (j.BodyA.Moves || j.BodyB.Moves));
            foreach (Joint joint in joints)
            {
                joint.InitVelocity(dt);
            }
            for (int i = 0; i < Iterations; i++)
            {
                foreach (Joint joint in joints)
                {
                    joint.SolveVelocity();
                }
            }

            foreach (Body body in moving)
            {
                body.IntegratePosition(dt);
            }

            for (int i = 0; i < Iterations; i++)
            {
                foreach (Joint joint in joints)
                {
                    joint.SolvePosition();
                }
            }

            Collide();
        }

        // Finds touching fixtures, reports the new contacts and pushes touching bodies apart.
        private void Collide()
        {
            List<Body> bodies = BodyList.FindAll(b => b.Enabled && !b.Removed && b.FixtureList.Count > 0);
            // Broad-phase pairs come from sorting bodies by the left edge of a square of half-size
            // Extent and sweeping along x. Farseer uses a dynamic AABB tree, so the order in which
            // new contacts are found and reported can differ.
            bodies.Sort((a, b) => (a.Position.X - a.Extent).CompareTo(b.Position.X - b.Extent));

            foreach (Contact contact in _contacts.Values)
            {
                contact.Touching = false;
            }
            List<Contact> started = new List<Contact>();
            for (int i = 0; i < bodies.Count; i++)
            {
                Body a = bodies[i];
                float right = a.Position.X + a.Extent;
                for (int j = i + 1; j < bodies.Count && bodies[j].Position.X - bodies[j].Extent <= right; j++)
                {
                    Body b = bodies[j];
                    if (Math.Abs(a.Position.Y - b.Position.Y) > a.Extent + b.Extent || !a.ShouldCollide(b))
                    {
                        continue;
                    }
                    foreach (Fixture fa in a.FixtureList)
                    {
                        foreach (Fixture fb in b.FixtureList)
                        {
                            Touch(fa, fb, started);
                        }
                    }
                }
            }

            List<long> ended = new List<long>();
            foreach (KeyValuePair<long, Contact> pair in _contacts)
            {
                if (!pair.Value.Touching)
                {
                    pair.Value.Destroy();
                    ended.Add(pair.Key);
                }
            }
            foreach (long key in ended)
            {
                _contacts.Remove(key);
            }

            // A new contact is at the front of both bodies' contact lists while it is reported.
            foreach (Contact contact in started)
            {
                Body a = contact.FixtureA.Body, b = contact.FixtureB.Body;
                bool enabled = true;
                if (a.OnCollision != null)
                {
                    enabled &= a.OnCollision(contact.FixtureA, contact.FixtureB, contact);
                }
                if (b.OnCollision != null)
                {
                    enabled &= b.OnCollision(contact.FixtureB, contact.FixtureA, contact);
                }
                contact.Enabled = contact.Enabled && enabled;
            }

            foreach (Contact contact in _contacts.Values)
            {
                if (contact.Enabled)
                {
                    Resolve(contact);
                }
            }
        }

        private void Touch(Fixture fa, Fixture fb, List<Contact> started)
        {
            if ((fa.CollisionCategories & fb.CollidesWith) == 0 || (fb.CollisionCategories & fa.CollidesWith) == 0)
            {
                return;
            }
            long key = fa.Id < fb.Id ? ((long)fa.Id << 32) | (uint)fb.Id : ((long)fb.Id << 32) | (uint)fa.Id;
            Contact contact;
            _contacts.TryGetValue(key, out contact);
            if (contact != null)
            {
                fa = contact.FixtureA;
                fb = contact.FixtureB;
            }
            AABB boxA, boxB;
            fa.Shape.ComputeAABB(ref fa.Body.Xf, out boxA);
            fb.Shape.ComputeAABB(ref fb.Body.Xf, out boxB);
            Vector2 normal, point;
            float depth;
            if (!boxA.Overlaps(ref boxB) || !Narrowphase.Overlap(fa.Shape, ref fa.Body.Xf, fb.Shape, ref fb.Body.Xf, out normal, out point, out depth))
            {
                return;
            }
            if (contact == null)
            {
                contact = new Contact(fa, fb);
                _contacts.Add(key, contact);
                started.Add(contact);
            }
            contact.Touching = true;
            contact.Normal = normal;
            contact.Point = point;
            contact.Depth = depth;
        }

        // Stops the bodies closing along the normal (with bounce) and moves them out of overlap.
        private static void Resolve(Contact contact)
        {
            Body a = contact.FixtureA.Body, b = contact.FixtureB.Body;
            if (a.Removed || b.Removed || !a.Enabled || !b.Enabled)
            {
                return;
            }
            float invMassA = a.InvMass, invMassB = b.InvMass;
            if (invMassA + invMassB == 0)
            {
                return;
            }
            Vector2 n = contact.Normal;
            Vector2 rA = contact.Point - a.Sweep.C, rB = contact.Point - b.Sweep.C;
            float vn = Vector2.Dot(b.VelocityAt(rB) - a.VelocityAt(rA), n);
            if (vn < 0)
            {
                float cA = Common.MathUtils.Cross(rA, n), cB = Common.MathUtils.Cross(rB, n);
                float k = invMassA + invMassB + a.InvInertia * cA * cA + b.InvInertia * cB * cB;
                float restitution = Math.Max(contact.FixtureA.Restitution, contact.FixtureB.Restitution);
                Vector2 impulse = n * (-(1 + restitution) * vn / k);
                a.ApplyImpulseAt(-impulse, rA);
                b.ApplyImpulseAt(impulse, rB);
            }
            float correction = 0.8f * Math.Max(contact.Depth - Slop, 0) / (invMassA + invMassB);
            if (correction > 0)
            {
                a.Sweep.C -= n * (correction * invMassA);
                b.Sweep.C += n * (correction * invMassB);
                a.SynchronizeTransform();
                b.SynchronizeTransform();
            }
        }

        /// <summary>
        /// Calls back for every fixture whose box overlaps aabb, until the callback returns false.
        /// </summary>
        public void QueryAABB(Func<Fixture, bool> callback, ref AABB aabb)
        {
            // Bodies are tested one by one in BodyList order against their Extent square. Farseer
            // answers this through its dynamic tree broadphase, so callback order can differ.
            for (int i = 0; i < BodyList.Count; i++)
            {
                Body body = BodyList[i];
                if (!body.Enabled || body.Removed)
                {
                    continue;
                }
                Vector2 extent = new Vector2(body.Extent);
                Vector2 lower = body.Position - extent, upper = body.Position + extent;
                AABB bounds = new AABB(ref lower, ref upper);
                if (!bounds.Overlaps(ref aabb))
                {
                    continue;
                }
                for (int f = 0; f < body.FixtureList.Count; f++)
                {
                    Fixture fixture = body.FixtureList[f];
                    AABB box;
                    fixture.Shape.ComputeAABB(ref body.Xf, out box);
                    if (box.Overlaps(ref aabb) && !callback(fixture))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Calls back for every fixture that the segment from point1 to point2 enters, with the
        /// entry point, the surface normal there and the fraction of the segment. What the
        /// callback returns is heeded: -1 ignores the fixture, 0 stops, a fraction cuts the
        /// segment short and 1 goes on with the whole segment.
        /// </summary>
        public void RayCast(RayCastCallback callback, Vector2 point1, Vector2 point2)
        {
            RayCastInput input = new RayCastInput();
            input.Point1 = point1;
            input.Point2 = point2;
            input.MaxFraction = 1;
            // Like QueryAABB, this walks BodyList linearly instead of Farseer's tree. A positive
            // return still shortens later tests through MaxFraction, and -1 only skips that
            // fixture.
            for (int i = 0; i < BodyList.Count; i++)
            {
                Body body = BodyList[i];
                if (!body.Enabled || body.Removed || !SegmentNearCircle(point1, point2, input.MaxFraction, body.Position, body.Extent))
                {
                    continue;
                }
                for (int f = 0; f < body.FixtureList.Count; f++)
                {
                    Fixture fixture = body.FixtureList[f];
                    RayCastOutput output;
                    if (!fixture.Shape.RayCast(out output, ref input, ref body.Xf))
                    {
                        continue;
                    }
                    Vector2 point = point1 + output.Fraction * (point2 - point1);
                    float value = callback(fixture, point, output.Normal, output.Fraction);
                    if (value == 0)
                    {
                        return;
                    }
                    if (value > 0)
                    {
                        input.MaxFraction = value;
                    }
                }
            }
        }

        private static bool SegmentNearCircle(Vector2 p1, Vector2 p2, float maxFraction, Vector2 centre, float radius)
        {
            Vector2 d = (p2 - p1) * maxFraction;
            float t = d.LengthSquared() > 0 ? MathHelper.Clamp(Vector2.Dot(centre - p1, d) / d.LengthSquared(), 0, 1) : 0;
            return Vector2.DistanceSquared(p1 + t * d, centre) <= radius * radius;
        }
    }
}

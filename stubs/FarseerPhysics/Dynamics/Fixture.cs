// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Collision bits: a fixture's CollisionCategories says what it is, CollidesWith what it
    /// touches. Two fixtures touch when each one's categories are in the other's CollidesWith.
    /// </summary>
    [Flags]
    public enum Category
    {
        None = 0,
        Cat1 = 1,
        Cat2 = 2,
        Cat3 = 4,
        Cat4 = 8,
        Cat5 = 16,
        Cat6 = 32,
        Cat7 = 64,
        Cat8 = 128,
        Cat9 = 256,
        Cat10 = 512,
        Cat11 = 1024,
        Cat12 = 2048
    }

    /// <summary>
    /// Static bodies never move; dynamic bodies move under velocities, impulses and contacts.
    /// </summary>
    public enum BodyType
    {
        Static,
        Dynamic
    }

    /// <summary>
    /// Called when two fixtures start touching, with the body's own fixture first. Returning false
    /// lets the two pass through each other for as long as they keep touching.
    /// </summary>
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    /// <summary>
    /// Called for a fixture hit by a ray. Return -1 to ignore it, 0 to stop, a fraction to cut
    /// the ray short there, or 1 to go on with the whole ray.
    /// </summary>
    public delegate float RayCastCallback(Fixture fixture, Vector2 point, Vector2 normal, float fraction);

    /// <summary>
    /// A shape attached to a body, with its collision filter and surface settings.
    /// </summary>
    public class Fixture
    {
        private static int _nextId;

        internal readonly int Id;
        internal readonly Shape Shape;
        internal Category CollidesWith = (Category)(-1);
        internal float Friction = 0.2f;
        internal float Restitution;

        public Body Body { get; private set; }

        public Category CollisionCategories { get; set; }

        internal Fixture(Body body, Shape shape)
        {
            Id = ++_nextId;
            Body = body;
            Shape = shape;
            CollisionCategories = Category.Cat1;
        }
    }
}

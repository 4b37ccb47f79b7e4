// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// Two fixtures that touch. It lasts while they keep touching; a disabled contact lets them
    /// pass through each other.
    /// </summary>
    public class Contact
    {
        public Fixture FixtureA { get; private set; }
        public Fixture FixtureB { get; private set; }

        public bool Enabled { get; set; }

        // From the latest overlap test, in world space: normal from A to B, a point in the
        // overlap, and how deep the overlap is.
        internal Vector2 Normal;
        internal Vector2 Point;
        internal float Depth;
        internal bool Touching;

        internal ContactEdge NodeA = new ContactEdge();
        internal ContactEdge NodeB = new ContactEdge();

        internal Contact(Fixture fixtureA, Fixture fixtureB)
        {
            FixtureA = fixtureA;
            FixtureB = fixtureB;
            Enabled = true;
            NodeA.Contact = this;
            NodeA.Other = fixtureB.Body;
            NodeB.Contact = this;
            NodeB.Other = fixtureA.Body;
            Link(fixtureA.Body, NodeA);
            Link(fixtureB.Body, NodeB);
        }

        // Puts the edge at the front of the body's contact list.
        private static void Link(Body body, ContactEdge edge)
        {
            edge.Prev = null;
            edge.Next = body.ContactList;
            if (body.ContactList != null)
            {
                body.ContactList.Prev = edge;
            }
            body.ContactList = edge;
        }

        internal void Destroy()
        {
            Unlink(FixtureA.Body, NodeA);
            Unlink(FixtureB.Body, NodeB);
        }

        private static void Unlink(Body body, ContactEdge edge)
        {
            if (edge.Prev != null)
            {
                edge.Prev.Next = edge.Next;
            }
            if (edge.Next != null)
            {
                edge.Next.Prev = edge.Prev;
            }
            if (body.ContactList == edge)
            {
                body.ContactList = edge.Next;
            }
        }
    }

    /// <summary>
    /// One entry in a body's list of contacts; Other is the body at the far end of Contact.
    /// </summary>
    public sealed class ContactEdge
    {
        public Contact Contact;
        internal Body Other;
        internal ContactEdge Prev;
        internal ContactEdge Next;
    }
}

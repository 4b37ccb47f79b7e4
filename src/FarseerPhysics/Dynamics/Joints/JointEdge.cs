namespace FarseerPhysics.Dynamics.Joints
{
    /// <summary>
    /// One entry in a body's doubly linked list of joints. Other is the body at the far end of
    /// Joint.
    /// </summary>
    public sealed class JointEdge
    {
        /// <summary>
        /// provides quick access to other end of this joint
        /// </summary>
        public Body Other;

        /// <summary>
        /// the joint
        /// </summary>
        public Joint Joint;

        public JointEdge Next; // the next joint edge in the body's joint list

        public JointEdge Prev; // the previous joint edge in the body's joint list
    }
}

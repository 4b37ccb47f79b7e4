using System;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;

namespace OreSome
{
    /// <summary>
    /// The claw's search: init is the centre of the search box, h the offset along the claw frame
    /// that init was taken at. rclb is the World.QueryAABB callback.
    /// </summary>
    public class aRayCastCallback
    {
        public float h;
        public Vector2 init;

        /// <summary>
        /// Binds each planetoid (Cat3) or star (Cat10) in the box to the claw frame whose search
        /// centre is init, with a distance joint kept in that frame's boundBodies. Returns true so
        /// the query goes on over every fixture.
        /// </summary>
        public bool rclb(Fixture fixture)
        {
            if (fixture.CollisionCategories != Category.Cat3 && fixture.CollisionCategories != Category.Cat10)
            {
                return true;
            }

            for (int i = 0; i < Global.FrameList.Count; i++)
            {
                Frame f = Global.FrameList[i];
                if (f.FRAME_TYPE != FrameType.Claw || f.frameBody == null)
                {
                    continue;
                }
                // Same offset the claw adds to its body position to get init.
                Vector2 centre = f.frameBody.Position + new Vector2((float)Math.Sin(f.frameBody.Rotation + Math.PI) * h, -(float)Math.Cos(f.frameBody.Rotation + Math.PI) * h);
                if (Vector2.DistanceSquared(centre, init) > 1f)
                {
                    continue;
                }
                for (int j = 0; j < f.boundBodies.Count; j++)
                {
                    if (f.boundBodies[j].BodyB == fixture.Body)
                    {
                        return true;
                    }
                }
                Joint joint = JointFactory.CreateDistanceJoint(Global.world, f.frameBody, fixture.Body, Vector2.Zero, Vector2.Zero);
                f.boundBodies.Add(joint);
                return true;
            }
            return true;
        }
    }
}

/*
 * Defines a spike projectile that sets its asset, size 10 and speed 300 before calling Setup. It
 * defers loading and the rest of each update to the base Projectile, adding only a forward impulse
 * every frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using ProjectMercury;

namespace OreSome
{
    class SpikeProj : Projectile
    {
        static public int SPIKEPROJ_SIZE = 10;
        static public int SPIKEPROJ_SPEED = 300;
        public bool Active = false;
        static public string SPIKEPROJ_ASSETNAME = "Sprites/spike";

        public SpikeProj(int x, int y, int cameraPositionX, int cameraPositionY)
        {
            
            PROJ_ASSETNAME = SPIKEPROJ_ASSETNAME;
            PROJ_SIZE = SPIKEPROJ_SIZE;
            PROJ_SPEED = SPIKEPROJ_SPEED;
            
            Setup(x, y, cameraPositionX, cameraPositionY);
        }

        public override void LoadContent(ContentManager theContentManager, FarseerPhysics.Dynamics.World w){

            base.LoadContent(theContentManager, w);
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // This is the same thrust formula as the rocket but at speed 300, so at rotation 0 the
            // impulse is (300, 0). It is applied before base.Update runs each frame.
            projBody.ApplyLinearImpulse(new Vector2((float)(Math.Sin(projBody.Rotation + (Math.PI / 2)) * PROJ_SPEED), -1 * (float)(Math.Cos(projBody.Rotation + (Math.PI / 2)) * PROJ_SPEED)));

            int distance = -5;
            Vector2 isoCenter = new Vector2(-1 * (Int32)(Math.Sin(projBody.Rotation - (Math.PI / 2)) * distance) + (Int32)projBody.Position.X + 2 * cameraPositionX, (Int32)(Math.Cos(projBody.Rotation - (Math.PI / 2)) * distance) + (Int32)projBody.Position.Y + 2 * cameraPositionY);

            base.Update(theGameTime, cameraPositionX, cameraPositionY, w);
        }
    }
}

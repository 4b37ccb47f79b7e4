/*
 * Drives a probe bot that, on every Update, pushes itself along its heading, sprays engine
 * particles behind it and damages itself at intervals. The constructor loads the probe values into
 * the Bot fields before Setup runs, and LoadContent picks a sprite for the owner before the base
 * load.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using ProjectMercury;
using ProjectMercury.Emitters;
using FarseerPhysics.Dynamics.Joints;
using ProjectMercury.Renderers;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;

namespace OreSome
{
    class Probe : Bot
    {
        //PROBE CODE
        public static int PROBEBOT_SIZE = 20;
        public static string PROBEBOT_ASSETNAME = "Sprites/probe";
        public static float PROBEBOT_AFTERBURNMULTIPLIER = 5.0f;
        public static int PROBEBOT_HOPPERSIZE = 100;
        public int PROBEBOT_MAXHEALTH = 20;
        public int PROBEBOT_CURRENTHEALTH = 20;
        private int damCooldown = 0;

        //Particle System for Thruster
        public ParticleEffect afterburn;

        public Probe(int x, int y)
        {
            // The Bot fields are filled before Setup(x, y) runs, so Setup sees the probe values.
            BOT_MAXSPEED = 200;
            BOT_MAXHEALTH = PROBEBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = PROBEBOT_CURRENTHEALTH;
            BOT_ASSETNAME = PROBEBOT_ASSETNAME;
            BOT_SIZE = Probe.PROBEBOT_SIZE;
            BOT_SPEED = 1200;
            Setup(x, y);
        }

        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            // singleTex always takes the plain probe sprite; only BOT_ASSETNAME follows the owner.
            singleTex = Global.content.Load<Texture2D>("Sprites/probe");
            if (owner == BotOwner.OreQward)
            {
                BOT_ASSETNAME = "Sprites/probeqward";
            }
            else
            {
                BOT_ASSETNAME = "Sprites/probe";
            }
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// The impulse reduces to (cos r, sin r) * BOT_SPEED for body rotation r, because sin(r +
        /// π/2) = cos r and -cos(r + π/2) = sin r; at r = 0 it is (1200, 0).
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            //Move and Rotates Bot
            Vector2 theImpulse = new Vector2((float)Math.Sin((float)botBody.Rotation + MathHelper.PiOver2) * BOT_SPEED, -(float)Math.Cos((float)botBody.Rotation + MathHelper.PiOver2) * BOT_SPEED);
            //Engine sound while selected
            if(isSelected)
            {
                SoundEffects.Engine();
            }
            currentImpulse = theImpulse;
            // Thrust is added only while speed is below BOT_MAXSPEED (200); this code never slows
            // the probe.
            if (Math.Sqrt((botBody.LinearVelocity.X * botBody.LinearVelocity.X)+(botBody.LinearVelocity.Y*botBody.LinearVelocity.Y)) < BOT_MAXSPEED)
			{
                botBody.ApplyLinearImpulse(theImpulse);
			}
            mRotation = (float)System.Math.Atan2(theImpulse.Y, theImpulse.X);

            //Generate a particle effect position at the base of the bot
            Vector2 enginePos = new Vector2((float)((-(int)(Math.Sin((float)botBody.Rotation - MathHelper.PiOver2) * -7)) + (int)botBody.Position.X + cameraPositionX), (float)((int)(Math.Cos((float)botBody.Rotation - MathHelper.PiOver2) * -7) + (int)botBody.Position.Y + cameraPositionY));
            // The engine point sits 7 whole units behind the heading, plus the camera offset:
            // rotation 0, body at (100, 50) and camera at (0, 0) give (93, 50).
            int rad = (int)(BOT_SIZE / 2);
            ExtendedParticleEffect.Trigger(engine, ref enginePos, rad, botBody.Rotation + (float)((3*Math.PI)/2), 1);

            // damCooldown starts at 0, so the first Update calls DamageBody and sets the counter
            // to 30. The next 30 Updates count it down, so damage 1 from BotOwner.World lands once
            // every 31 Updates.
            if (damCooldown == 0)
            {
                damCooldown = 30;
                Damage.DamageBody(botBody, 1, BotOwner.World);
            }
            else
            {
                damCooldown -= 1;
            }

            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        public void UnDeploy(World world)
        {
            // The guard keeps the joint from being removed twice.
            if (isDeployed)
            {
                world.RemoveJoint(deployJoint);
                isDeployed = false;
            }
        }
    }
}

/*
 * Defines a fast booster bot that pushes either itself or the frame it is docked to, and draws
 * afterburner particles for the push. The constructor fills the base Bot's stat fields and then
 * calls Setup. LoadContent picks an owner-specific sprite name and gives the bot its own afterburn
 * effect before the base load runs. Update advances that effect each frame. ApplyAfterburn is the
 * thrust entry point: on an engine frame it drives the frame's body along the frame's facing,
 * otherwise it drives the bot's own body along the given vector. UnDeploy releases the deploy
 * joint.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Collision.Shapes;
using ProjectMercury.Emitters;
using ProjectMercury;
using ProjectMercury.Controllers;
using System;

namespace OreSome
{
    /// <summary>
    /// A Bot whose main action is an impulse-based thrust, scaled by the afterburn multiplier
    /// below.
    /// </summary>
    class BoosterBot : Bot
    {
        public static int BOOSTERBOT_SIZE = 20;
        public static String BOOSTERBOT_ASSETNAME = "Sprites/boosterbot";
        /// <summary>
        /// Scales every impulse in ApplyAfterburn: by 5 in free flight, and by 5×5 for the frame
        /// push and 5×10 for the recorded impulse on an engine frame.
        /// </summary>
        public static float BOOSTERBOT_AFTERBURNMULTIPLIER = 5;
        public static int BOOSTERBOT_HOPPERSIZE = 100;
        
        /// <summary>
        /// Per-instance starting values that the constructor copies into the base BOT_MAXHEALTH and
        /// BOT_CURRENTHEALTH.
        /// </summary>
        public int BOOSTERBOT_MAXHEALTH = 50;
        public int BOOSTERBOT_CURRENTHEALTH = 50;
        public ParticleEffect afterburn;
        /// <summary>
        /// All stat fields are assigned before Setup(x, y) runs, so Setup sees the booster values
        /// (speed 900, range 120, size 20) and not the base defaults.
        /// </summary>
        public BoosterBot(int x, int y)
        {
            this.ORE_YELLOW = true;
            this.BOT_MAXSPEED = 180;
            this.BOT_MAXHEALTH = this.BOOSTERBOT_MAXHEALTH;
            this.BOT_CURRENTHEALTH = this.BOOSTERBOT_CURRENTHEALTH;
            this.BOT_ASSETNAME = BOOSTERBOT_ASSETNAME;
            this.BOT_SIZE = BOOSTERBOT_SIZE;
            this.BOT_SPEED = 900;
            this.BOT_RANGE = 120;
            this.Setup(x, y);
        }

        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            singleTex = Global.content.Load<Texture2D>("Sprites/boosterbotsingle");
            // The owner decides which tinted sheet name is used; any owner not listed falls back
            // to the plain booster sprite.
            if(this.owner == BotOwner.OreQward)
            {
                this.BOT_ASSETNAME = "Sprites/boosterbotqward";
            }
            else if (this.owner == BotOwner.OreStruck)
            {
                this.BOT_ASSETNAME = "Sprites/boosterbotstruck";
            }
            else if (this.owner == BotOwner.OreFull)
            {
                this.BOT_ASSETNAME = "Sprites/boosterbotfull";
            }
            else
            {
                this.BOT_ASSETNAME = "Sprites/boosterbot";
            }

            afterburn = new ParticleEffect();
            // The content manager hands back its cached effect, so DeepCopy gives this bot its own
            // emitter state instead of sharing particles with every other booster.
            afterburn = theContentManager.Load<ParticleEffect>("Particles/afterburn2").DeepCopy();
            afterburn.LoadContent(theContentManager);
            afterburn.Initialise();
            
            // The base load runs last, after BOT_ASSETNAME has been set for this owner.
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            float dt = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            // Particles triggered in ApplyAfterburn only move and fade when the effect is stepped
            // here with the frame's elapsed seconds.
            afterburn.Update(dt);
            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Call with the desired push vector. When the bot sits on an engine frame, that vector is
        /// ignored and the frame's own facing sets the direction.
        /// </summary>
        public void ApplyAfterburn(Vector2 v)
        {
            // The engine-frame path needs all three conditions: a dock, an Engine-type parent
            // frame, and a non-null specialBotType on that dock.
            if (this.dock != null && this.dock.parentFrame.FRAME_TYPE == FrameType.Engine && this.dock.specialBotType != null)
            {
                // Thrust along the frame's facing at BOT_SPEED. At rotation 0 this gives (0,
                // -900), which points up the screen.
                Vector2 v2 = new Vector2((float)(Math.Sin((double)dock.parentFrame.frameBody.Rotation) * BOT_SPEED), -(float)(Math.Cos((double)dock.parentFrame.frameBody.Rotation) * BOT_SPEED));
                // The recorded impulse is ten times the multiplied thrust, but the frame only
                // receives five times it. At rotation 0 that records (0, -45000) and applies (0,
                // -22500).
                this.currentImpulse = v2 * BOOSTERBOT_AFTERBURNMULTIPLIER * 10;
                dock.parentFrame.frameBody.ApplyLinearImpulse(v2 * BOOSTERBOT_AFTERBURNMULTIPLIER * 5);
                Vector2 particlePos = new Vector2(dock.parentFrame.frameBody.Position.X + this.cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);
                
                // Six exhaust bursts are laid along the frame's (cos, sin) axis, across the thrust
                // direction. They sit at offsets 53, 33, 13, -7, -27 and -47 from the frame
                // centre, each shifted by the camera.
                int temp = 53;
                particlePos = particlePos + new Vector2((float)Math.Cos((double)dock.parentFrame.frameBody.Rotation) * temp, (float)Math.Sin((double)dock.parentFrame.frameBody.Rotation) * temp);
                ExtendedParticleEffect.Trigger(this.dock.parentFrame.frameeffect1, ref particlePos, this.BOT_SIZE * 2, (float)dock.parentFrame.frameBody.Rotation + (float)(Math.PI / 2.0), 3);
                temp = -20;
                particlePos = particlePos + new Vector2((float)Math.Cos((double)dock.parentFrame.frameBody.Rotation) * temp, (float)Math.Sin((double)dock.parentFrame.frameBody.Rotation) * temp);
                ExtendedParticleEffect.Trigger(this.dock.parentFrame.frameeffect1, ref particlePos, this.BOT_SIZE * 2, (float)dock.parentFrame.frameBody.Rotation + (float)(Math.PI / 2.0), 3);
                particlePos = particlePos + new Vector2((float)Math.Cos((double)dock.parentFrame.frameBody.Rotation) * temp, (float)Math.Sin((double)dock.parentFrame.frameBody.Rotation) * temp);
                ExtendedParticleEffect.Trigger(this.dock.parentFrame.frameeffect1, ref particlePos, this.BOT_SIZE * 2, (float)dock.parentFrame.frameBody.Rotation + (float)(Math.PI / 2.0), 3);
                particlePos = particlePos + new Vector2((float)Math.Cos((double)dock.parentFrame.frameBody.Rotation) * temp, (float)Math.Sin((double)dock.parentFrame.frameBody.Rotation) * temp);
                ExtendedParticleEffect.Trigger(this.dock.parentFrame.frameeffect1, ref particlePos, this.BOT_SIZE * 2, (float)dock.parentFrame.frameBody.Rotation + (float)(Math.PI / 2.0), 3);
                particlePos = particlePos + new Vector2((float)Math.Cos((double)dock.parentFrame.frameBody.Rotation) * temp, (float)Math.Sin((double)dock.parentFrame.frameBody.Rotation) * temp);
                ExtendedParticleEffect.Trigger(this.dock.parentFrame.frameeffect1, ref particlePos, this.BOT_SIZE * 2, (float)dock.parentFrame.frameBody.Rotation + (float)(Math.PI / 2.0), 3);
                particlePos = particlePos + new Vector2((float)Math.Cos((double)dock.parentFrame.frameBody.Rotation) * temp, (float)Math.Sin((double)dock.parentFrame.frameBody.Rotation) * temp);
                ExtendedParticleEffect.Trigger(this.dock.parentFrame.frameeffect1, ref particlePos, this.BOT_SIZE * 2, (float)dock.parentFrame.frameBody.Rotation + (float)(Math.PI / 2.0), 3);
                
            }
            else
            {
                // A free bot, or a deployed one, takes the full multiplied push on its own body.
                if (dock == null || isDeployed == true)
                {
                    currentImpulse = v * BOOSTERBOT_AFTERBURNMULTIPLIER;
                    this.botBody.ApplyLinearImpulse(v * BOOSTERBOT_AFTERBURNMULTIPLIER);
                }
                else
                {
                    // A docked bot not on an engine frame records a 500× impulse but applies only
                    // the raw vector to its own body.
                    currentImpulse = v * BOOSTERBOT_AFTERBURNMULTIPLIER * 100;
                    this.botBody.ApplyLinearImpulse(v);
                }
                // Turns the sprite to face the push direction. For example, v = (0, 1) gives π/2.
                mRotation = (float)(Math.Atan2((double)v.Y, (double)v.X));
                
                Vector2 particleStart = new Vector2(botBody.Position.X + cameraPositionX, botBody.Position.Y + cameraPositionY);
                // A single exhaust burst at the bot's centre, pointing opposite its body rotation.
                // Its size is BOT_SIZE / 2 in integer arithmetic, so 10.
                ExtendedParticleEffect.Trigger(this.afterburn, ref particleStart, (this.BOT_SIZE) / 2, (float)botBody.Rotation + (float)Math.PI, 3);
            }
        }

        public void UnDeploy(World world)
        {
            // The guard stops deployJoint from being removed from the world twice when UnDeploy is
            // called on a bot that is not deployed.
            if(this.isDeployed == true)
            {
                world.RemoveJoint(deployJoint);
                this.isDeployed = false;
            }
        }
    }
}

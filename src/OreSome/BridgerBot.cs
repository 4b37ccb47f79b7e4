/*
 * Lets a bot carry white ore and keeps a looping glow effect running on it. LoadContent picks an
 * owner-specific sprite and gives the bot its own copy of the jumpcore particle effect. Update
 * advances that effect and triggers it at the bot's screen position every frame, then calls the
 * base update. UnDeploy drops the deploy joint once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Joints;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace OreSome
{
    class BridgerBot : Bot
    {
        public int BRIDGERBOT_MAXHEALTH = 50;
        public int BRIDGERBOT_CURRENTHEALTH = 50;
        public static int BRIDGERBOT_SIZE = 20;
       
        public static string BRIDGERBOT_ASSETNAME = "Sprites/bridgerbot";
        public static float BRIDGERBOT_AFTERBURNMULTIPLIER = 5f;
        public static int BRIDGERBOT_HOPPERSIZE = 100;

        public ProjectMercury.ParticleEffect shine;
        
        /// <summary>
        /// The inherited stats are assigned before Setup(x, y) so they are in place when it runs.
        /// </summary>
        public BridgerBot(int x, int y)
        {
            ORE_WHITE = true;
            BOT_MAXSPEED = 80;
            BOT_MAXHEALTH = BRIDGERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BRIDGERBOT_CURRENTHEALTH;
            BOT_ASSETNAME = BRIDGERBOT_ASSETNAME;
            BOT_SIZE = BRIDGERBOT_SIZE;
            BOT_SPEED = 200;
            Setup(x, y);
            

        }

        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            singleTex = Global.content.Load<Texture2D>("Sprites/bridgerbotsingle");


            // The sprite name is chosen by owner before the base LoadContent call; any other owner
            // falls back to the plain bridgerbot sprite.
            if (owner == BotOwner.OreQward)
            {
                BOT_ASSETNAME = "Sprites/bridgerbotqward";
            }
            else if (owner == BotOwner.OreStruck)
            {
                BOT_ASSETNAME = "Sprites/bridgerbotstruck";
            }
            else if (owner == BotOwner.OreFull)
            {
                BOT_ASSETNAME = "Sprites/bridgerbotfull";
            }
            else
            {
                BOT_ASSETNAME = "Sprites/bridgerbot";
            }
            shine = new ParticleEffect();
            // DeepCopy lets each bot animate its own effect instead of the single instance
            // ContentManager caches for that asset.
            shine = theContentManager.Load<ParticleEffect>("Particles/jumpcore").DeepCopy();
            shine.LoadContent(theContentManager);
            shine.Initialise();

            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        public override void Update (GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            float dt = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            shine.Update(dt);

            // Screen position is the physics position plus the camera offset. Triggering on every
            // frame keeps the glow continuous as the bot moves.
            Vector2 jumpPosition = new Vector2(botBody.Position.X + cameraPositionX, botBody.Position.Y + cameraPositionY);

            ExtendedParticleEffect.Trigger(shine, ref jumpPosition, 5f, botBody.Rotation, 18);


            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Removes deployJoint only while isDeployed is true and then clears the flag, so repeated
        /// calls do nothing.
        /// </summary>
        public void UnDeploy(World world)
        {
            if (isDeployed == true)
            {
                world.RemoveJoint(deployJoint);
                isDeployed = false;
            }
        }

        
        
        
        
    }
}

/*
 * Defines a slow support bot that heals nearby bots and shows an aura. Its constructor sets the
 * base stats and calls Setup. LoadContent chooses an owner-specific sprite and gives the bot its
 * own ring effect. Each Update scans the global bot list, fires a buff effect on every other bot
 * within 300 units and adds one health point to it. The bot then emits and advances its ring
 * before the base update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using ProjectMercury.Emitters;
using ProjectMercury;
using ProjectMercury.Controllers;
using System;

namespace OreSome
{
    class BufferBot : Bot
    {
        public static int BUFFERBOT_SIZE = 20;
        public static String BUFFERBOT_ASSETNAME = "Sprites/bufferbot";
        public static int BUFFERBOT_HOPPERSIZE = 100;

        public int BUFFERBOT_MAXHEALTH = 50;
        public int BUFFERBOT_CURRENTHEALTH = 50;
        public ParticleEffect ring;

        /// <summary>
        /// Stats are set before Setup so it reads the buffer values (speed 100, max speed 50).
        /// BOT_RANGE is not assigned here.
        /// </summary>
        public BufferBot(int x, int y)
        {
            this.ORE_CYAN = true;
            this.BOT_MAXSPEED = 50;
            this.BOT_MAXHEALTH = this.BUFFERBOT_MAXHEALTH;
            this.BOT_CURRENTHEALTH = this.BUFFERBOT_CURRENTHEALTH;
            this.BOT_ASSETNAME = BUFFERBOT_ASSETNAME;
            this.BOT_SIZE = BUFFERBOT_SIZE;
            this.BOT_SPEED = 100;
            this.Setup(x, y);
        }

        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            singleTex = Global.content.Load<Texture2D>("Sprites/bufferbotsingle");

            if (this.owner == BotOwner.OreQward)
            {
                this.BOT_ASSETNAME = "Sprites/bufferbotqward";
            }
            else if (this.owner == BotOwner.OreStruck)
            {
                this.BOT_ASSETNAME = "Sprites/bufferbotstruck";
            }
            else if (this.owner == BotOwner.OreFull)
            {
                this.BOT_ASSETNAME = "Sprites/bufferbotfull";
            }
            else
            {
                this.BOT_ASSETNAME = "Sprites/bufferbot";
            }

            ring = new ParticleEffect();
            // DeepCopy separates this bot's ring particles from the cached effect that other
            // buffer bots also load.
            ring = theContentManager.Load<ParticleEffect>("Particles/ring").DeepCopy();
            ring.LoadContent(theContentManager);
            ring.Initialise();
            
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            //regen systems healthy
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                // The distance is measured between physics body positions, so the 300 limit is in
                // world units and ignores the camera.
                float dx = botBody.Position.X - Global.BotList[i].botBody.Position.X;
                float dy = botBody.Position.Y - Global.BotList[i].botBody.Position.Y;
                double dist = Math.Sqrt((double)((dx * dx) + (dy*dy)));
                // This bot is always at distance 0 from itself, so the identity check is what
                // keeps it from buffing itself.
                if ((dist < 300.0) && (Global.BotList[i] != this))
                    {
                        // The sine and cosine offsets are cast to int, as are the positions,
                        // before the camera offset is added. The burst lands on whole units at the
                        // target bot's centre.
                        Vector2 particleStart1 = new Vector2((float)(-(int)Math.Sin((double)Global.BotList[i].botBody.Rotation - (Math.PI / 2)) + (int)Global.BotList[i].botBody.Position.X + cameraPositionX),
                            (float)((int)Math.Cos((double)Global.BotList[i].botBody.Rotation - (Math.PI / 2)) + (int)Global.BotList[i].botBody.Position.Y + cameraPositionY));
                        ExtendedParticleEffect.Trigger(Global.BotList[i].buff, ref particleStart1, (Global.BotList[i].BOT_SIZE), (float)Global.BotList[i].botBody.Rotation + (float)(Math.PI * 3.0 / 2.0), 0);
                        // Healing is one point per Update per buffer in range. A bot at 40 of 50
                        // is full after 10 updates, and two buffers in range halve that.
                        if (Global.BotList[i].BOT_CURRENTHEALTH != Global.BotList[i].BOT_MAXHEALTH)
                            Global.BotList[i].BOT_CURRENTHEALTH = Global.BotList[i].BOT_CURRENTHEALTH + 1;
                    }
            }

            float dt = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            Vector2 particleStart = new Vector2(botBody.Position.X + cameraPositionX, botBody.Position.Y + cameraPositionY);
            // The aura is re-triggered every update at the bot's own position with a fixed size of
            // 700, and then stepped by dt so old particles fade.
            ExtendedParticleEffect.Trigger(ring, ref particleStart, (700) / 1, (float)botBody.Rotation, 0);
            ring.Update(dt);

            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }
    }
}

/*
 * Runs a pink-ore bot that takes control of other bots. Field shows an effect and sweeps a strip
 * in front of the bot with eleven parallel rays, gathering every body they cross. A listed bot
 * found in that strip becomes the candidate. If it keeps being hit across about 200 further Field
 * calls, its controller is set to this bot's owner and any bot held before is released. Ray
 * results go into static lists shared by every BrainerBot; hitBodies is replaced at the start of
 * each Field call. Update only advances the effect, so a takeover progresses only as often as
 * Field is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;


#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
#endregion

namespace OreSome
{
    class BrainerBot : Bot
    {
        public static int BRAINERBOT_SIZE = 50;
        public int BRAINERBOT_MAXHEALTH = 50;
        public int BRAINERBOT_CURRENTHEALTH = 50;

        public bool IsBound = false;

        public static string BRAINERBOT_ASSETNAME = "Sprites/brainerbot";
        public static int BRAINERBOT_HOPPERSIZE = 100;

        public ProjectMercury.ParticleEffect field;

        /// <summary>
        /// Bot currently held; it is handed back to BotOwner.World when another bot takes its
        /// place.
        /// </summary>
        public Bot controlled = null;

        /// <summary>
        /// Bot being worked on, and the calls left before it is taken.
        /// </summary>
        private Bot attemptcontrolled = null;
        private int attemptcount = 0;

        public BrainerBot(int x, int y)
        {
            BOT_MAXSPEED = 50;
            ORE_PINK = true;
            BOT_OREDISTANCE = 100;
            BOT_MAXHEALTH = BRAINERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BRAINERBOT_CURRENTHEALTH;
            BOT_ASSETNAME = BRAINERBOT_ASSETNAME;
            BOT_SIZE = BRAINERBOT_SIZE;
            BOT_SPEED = 500;

            

            Setup(x, y);
        }


        /// <summary>
        /// Adds each body once, however many rays or fixtures reach it, together with its fraction
        /// and the Y offset of the hit point from the body's centre. cos(-atan2(sx, sy)) equals sy
        /// / length, so newx equals sy. Returning -1 makes Farseer ignore the fixture and continue,
        /// so every body along the ray is reported, not just the nearest.
        /// </summary>
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {

           
            if (!hitBodies.Contains(hitFixture.Body))
            {
                hitBodies.Add(hitFixture.Body);
                double sx = intersectionPoint.X - hitFixture.Body.Position.X;
                double sy = intersectionPoint.Y - hitFixture.Body.Position.Y;
                double length = Math.Sqrt(sx * sx + sy * sy);
                double angle2 = -Math.Atan2(sx, sy);

                double newx = length*Math.Cos(angle2);

                hitFracPlus.Add((float)newx);

                hitFrac.Add(fraction);
            }
            return -1;
        }

        internal static RayCastCallback _BeamCallback = new RayCastCallback(BeamHitCallback);


        /// <summary>
        /// Static, so casts from all BrainerBots share it; Field replaces it before casting.
        /// </summary>
        private static List<Body> hitBodies = new List<Body>();
        private static List<float> hitFrac = new List<float>();

        private static List<float> hitFracPlus = new List<float>();
        private static List<Vector2> hitVSource = new List<Vector2>();

        /// <summary>
        /// Picks the sprite by owner before the base call, then deep-copies the field effect so
        /// each bot has its own instance.
        /// </summary>
        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {

            singleTex = Global.content.Load<Texture2D>("Sprites/brainerbotsingle");

            if (owner == BotOwner.OreQward)
            {
                BOT_ASSETNAME = "Sprites/brainerbotqward";
            }
            else if (owner == BotOwner.OreStruck)
            {
                BOT_ASSETNAME = "Sprites/brainerbotstruck";
            } else if (owner == BotOwner.OreFull)
            {
                BOT_ASSETNAME = "Sprites/brainerbotfull";
            }
            else
            {
                BOT_ASSETNAME = "Sprites/brainerbot";
            }
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
            field = new ProjectMercury.ParticleEffect();
            field = theContentManager.Load<ProjectMercury.ParticleEffect>("Particles/affect").DeepCopy();
            field.LoadContent(theContentManager);
            field.Initialise();
        }

        public void Field()
        {
            // The effect sits 15 units ahead along (cos r, sin r), in screen coordinates.
            Vector2 v1 = botBody.Position + Global.cameraPosition;
            float fv1 = 15;
            v1 += new Vector2((float)Math.Cos(botBody.Rotation) * fv1, (float)Math.Sin(botBody.Rotation) * fv1);
            ExtendedParticleEffect.Trigger(field, ref v1, 60, botBody.Rotation + ((float)Math.PI / 2.0f), 54);
            hitBodies = new List<Body>();
            // Eleven rays at sideways offsets from -25 to 25 in steps of 5 along (-sin r, cos r),
            // each 160 long toward (cos r, sin r). Together they cover a strip 50 wide and 160
            // deep.
            for (int p = 0; p <= 10; p++)
            {
                float vx = -25 + p * 5;
                Vector2 p1 = new Vector2((float)Math.Cos(botBody.Rotation + ((float)Math.PI / 2.0f)) * vx,
                    (float)Math.Sin(botBody.Rotation + ((float)Math.PI / 2.0f)) * vx) + botBody.Position;

                float v = 160;
                Vector2 p2 = new Vector2((float)Math.Sin(botBody.Rotation + ((float)Math.PI / 2.0)) * v,
                  -(float)Math.Cos(botBody.Rotation + ((float)Math.PI / 2.0)) * v) + p1;
                Global.world.RayCast(_BeamCallback, p1, p2);
            }

            for (int p = 0; p < hitBodies.Count; p++)
            {
                // The bot's own body is skipped. Only bodies whose first fixture is Cat1 and that
                // belong to a listed bot are considered.
                if (hitBodies[p] != botBody)
                {
                            if (hitBodies[p].FixtureList != null && hitBodies[p].FixtureList.Count > 0 && hitBodies[p].FixtureList[0].CollisionCategories == Category.Cat1)
                            {

                                for (int z = 0; z < Global.BotList.Count; z++)
                                {
                                    if (hitBodies[p] == Global.BotList[z].botBody)
                                    {
                                        // attemptcount counts down once per Field call in which
                                        // the same candidate is still hit. Another bot takes its
                                        // place, with the count at 200, once it is no longer hit.
                                        if (attemptcontrolled == Global.BotList[z])
                                        {
                                            if (attemptcount == 0)
                                            {
                                                // The previous bot is released only if it is still
                                                // listed. Once taken, the candidate stays at count
                                                // 0, so later hits simply set its controller again.
                                                if (controlled != null && Global.BotList.Contains(controlled))
                                                {
                                                    controlled.controller = BotOwner.World;
                                                }
                                                Global.BotList[z].controller = owner;
                                                controlled = Global.BotList[z];
                                            }
                                            else
                                            {
                                                attemptcount--;
                                            }
                                        }
                                        else if (attemptcontrolled == null || !hitBodies.Contains(attemptcontrolled.botBody))
                                        {
                                            attemptcontrolled = Global.BotList[z];
                                            attemptcount = 200;
                                        }
                                    }
                                }
                            }
                    
                }
            }

           
        }

        /// <summary>
        /// Advances only the field effect and the base bot; Field is not called here.
        /// </summary>
        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            float timestep = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            field.Update(timestep);
            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Clears the deployed flag, then removes every enabled joint touching this body except
        /// mouse joints, whether or not the bot was deployed.
        /// </summary>
        public void UnDeploy(World world)
        {
            if (isDeployed)
            {
                isDeployed = false;
            }

            foreach (Joint j in world.JointList)
            {
                if (j.Enabled && j.JointType != JointType.FixedMouse &&
                    (j.BodyA == botBody || j.BodyB == botBody))
                {
                    world.RemoveJoint(j);
                }
            }
        }
    }
}

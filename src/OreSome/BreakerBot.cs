/*
 * Runs a mining bot that launches a separate drill body ahead of itself, collects ore blocks from
 * planetoids into its hopper or drops them, and can cast short beams from the frame it is docked
 * on. Bore creates the drill's physics body and pushes it forward on each call. Update tests the
 * drill's box against planetoid blocks and sends each touched block to Collide. StopBore removes
 * the drill and starts a cooldown that Bore counts down. FrameBore places five rays around the
 * docked frame and CheckFrameBore casts each one; the static BeamHitCallback writes the hit into
 * static fields that CheckFrameBore reads right after the cast.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;

using GameStateManagement;

namespace OreSome
{
    class BreakerBot : Bot
    {
        public Texture2D drillBodyTex;
        public Texture2D botBodyTex;
        public ParticleEffect redbore, redteleport;

        /// <summary>
        /// The callback is static, so raycast results land in the static hitBody and hitFrac, which
        /// every BreakerBot shares; CheckFrameBore clears them before each cast and reads them
        /// straight after.
        /// </summary>
        internal static RayCastCallback _BeamCallback = new RayCastCallback(BeamHitCallback);
        private static Body hitBody;

        /// <summary>
        /// Side length of the square drill body made in Bore; Update also uses it as the half-width
        /// of the drill's test box, so that box is 20 units across.
        /// </summary>
        public int BREAKERBOT_DRILLSIZE = 10;

        public static int BREAKERBOT_SIZE = 20;
        public static string BREAKERBOT_ASSETNAME = "Sprites/breakerbot";
        /// <summary>
        /// Bore lengths counted in Update calls: 75 normally, 150 once research entry 31 is
        /// researched.
        /// </summary>
        public int BREAKERBOT_MAXBORETIME = 75;
        public int BREAKERBOT_MAXBORETIMELONG = 150;
        /// <summary>
        /// Update calls left before the bore is stopped; 0 means no countdown is running.
        /// </summary>
        public int BREAKERBOT_BORETIME = 0;
        /// <summary>
        /// Non-null only from the moment Bore creates a drill until StopBore removes it.
        /// </summary>
        public Body drillBody = null;
        public int BREAKERBOT_MAXHEALTH = 50;
        public int BREAKERBOT_CURRENTHEALTH = 50;

        private static float hitFrac = 0f;

        private static Random beamRand = new Random();

        /// <summary>
        /// Bore sets this and StopBore clears it; Update and Draw use drillBody whenever it is
        /// true.
        /// </summary>
        public bool isDrilling = false;

        /// <summary>
        /// StopBore sets this to 30; Bore starts a new drill only at 0 and otherwise lowers it by
        /// one per call.
        /// </summary>
        public int drillDelay = 0;

        //Checks for destruction via bore for framebore
        //v = position, h = height d = distance
        public void CheckFrameBore(Vector2 v, float h, float w, float dist)
        {
            // Shifts v by h along the frame's forward axis (sin r, -cos r) and by w along its
            // sideways axis (cos r, sin r), where r is the frame's rotation; at r = 0, h = -70
            // moves v by (0, 70).
            v += new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * h), (float)(-Math.Cos(dock.parentFrame.frameBody.Rotation) * h));
            v += new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * w), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * w));

            // Reset so that a miss leaves hitBody null rather than a body from an earlier cast by
            // this or another bot.
            hitBody = null;
            hitFrac = 0;

            // The ray's end lies dist further along the forward axis, so every ray is dist units
            // long.
            Vector2 pos = v + new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * dist), (float)(-Math.Cos(dock.parentFrame.frameBody.Rotation) * dist));

            Vector2 endPos = pos;

            ExtendedParticleEffect.Trigger(cyanteleport,
                 ref endPos,
                 10f,
                 dock.parentFrame.frameBody.Rotation + MathHelper.Pi / 2,
                 27,
                 default(Vector2),
                 false,
                 1.0f);


            // Both points are moved by the camera position into world space before the cast.
            // Returning the fraction from the callback clips the ray there, so once the cast ends
            // hitBody holds the nearest body hit.
            Global.world.RayCast(_BeamCallback, v - Global.cameraPosition, pos - Global.cameraPosition);


            if (hitBody != null)
            {
                //Destroy the block it hit.

                //if planetoid, spawn ore.
                if (hitBody.FixtureList[0].CollisionCategories == Category.Cat3)
                {
                    //Find Planetoid
                    for (int i = 0; i < Global.PlanetoidList.Count; i++)
                    {
                        // Cat3 bodies are matched to a planetoid by its circle body; a Cat3 body
                        // that matches no planetoid has no effect.
                        if (hitBody == Global.PlanetoidList[i].circleBody)
                        {
                            //Destroy Random Block on Planetoid
                            if (Global.PlanetoidList[i].Blocks.Count > 0)
                            {
                                // Picks a random block index rather than the block under the beam;
                                // the upper bound of Next is exclusive, so the index is always
                                // valid.
                                int block = beamRand.Next(0, Global.PlanetoidList[i].Blocks.Count);

                                // Only types that derive directly from Block pass this test, and
                                // if the random pick is already destroyed the cast does nothing.
                                if (Global.PlanetoidList[i].Blocks[block].GetType().BaseType == typeof(Block) && Hopper.Count < BOT_HOPPERSIZE && Global.PlanetoidList[i].Blocks[block].isDestroyed == false)
                                {
                                    //Add to bot, or else delete it.
                                    Hopper.Add((Block)Global.PlanetoidList[i].Blocks[block]);
                                    ((Block)Global.PlanetoidList[i].Blocks[block]).isDestroyed = true;
                                }
                                else if (Global.PlanetoidList[i].Blocks[block].GetType().BaseType == typeof(Block) && Hopper.Count >= BOT_HOPPERSIZE && Global.PlanetoidList[i].Blocks[block].isDestroyed == false)
                                {
                                    // With the hopper full the block goes to AttemptDrop and is
                                    // marked destroyed whatever AttemptDrop returns.
                                    AttemptDrop((Block)Global.PlanetoidList[i].Blocks[block]);
                                    ((Block)Global.PlanetoidList[i].Blocks[block]).isDestroyed = true;
                                }
                            }
                            else
                            {
                                // A planetoid with no blocks left takes 1 damage to its body
                                // instead.
                                Damage.DamageBody(Global.PlanetoidList[i].circleBody, 1, owner);
                            }
                        }

                    }
                }
                else
                {
                    // Any other body hit takes 1 damage, credited to this bot's owner.
                    Damage.DamageBody(hitBody, 1, owner);
                }

            }
        }

        public void FrameBore()
        {
            // Frame position plus the camera offset, the screen-space form that CheckFrameBore
            // subtracts again before casting.
            Vector2 framePos = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);

            //Cross 1
            float distance = 110f;
            // With framePos 110 ahead of the frame centre, CheckFrameBore steps back 70 and casts
            // 50, so this first ray runs from 40 to 90 units ahead.
            framePos += new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * distance), (float)(-Math.Cos(dock.parentFrame.frameBody.Rotation) * distance));
            CheckFrameBore(framePos, -70f, 0f, 50f);

            //Effect
            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1,
                    ref framePos,
                    153,
                    dock.parentFrame.frameBody.Rotation + MathHelper.Pi / 2,
                    25,
                    default(Vector2),
                    false,
                    1.0f);


            //Cross 2
            distance = -30f;
            // The offsets add up on framePos: 110 - 30 leaves it 80 ahead, and the -50 step below
            // moves it 50 units to the side; its ray then runs from 10 to 60 units ahead.
            framePos += new Vector2((float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * distance), (float)(-Math.Cos(dock.parentFrame.frameBody.Rotation) * distance));

            float distance2 = -50f;
            framePos += new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * distance2), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * distance2));

            CheckFrameBore(framePos, -70f, 0f, 50f);

            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1,
               ref framePos,
               80,
               dock.parentFrame.frameBody.Rotation + MathHelper.Pi / 2,
               26,
               default(Vector2),
               false,
               1.0f);

            //Single
            distance2 = 25f;
            // Side steps of +25, +50 and +25 here and below put the last three rays at -25, +25
            // and +50 across, all at the same depth as the second ray.
            framePos += new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * distance2), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * distance2));
            CheckFrameBore(framePos, -70f, 0f, 50f);

            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1,
               ref framePos,
               80,
               dock.parentFrame.frameBody.Rotation + MathHelper.Pi / 2,
               26,
               default(Vector2),
               false,
               1.0f);

            //Single
            distance2 = 50f;
            framePos += new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * distance2), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * distance2));
            CheckFrameBore(framePos, -70f, 0f, 50f);

            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1,
               ref framePos,
               80,
               dock.parentFrame.frameBody.Rotation + MathHelper.Pi / 2,
               26,
               default(Vector2),
               false,
               1.0f);


            distance2 = 25f;
            framePos += new Vector2((float)(Math.Cos(dock.parentFrame.frameBody.Rotation) * distance2), (float)(Math.Sin(dock.parentFrame.frameBody.Rotation) * distance2));
            CheckFrameBore(framePos, -70f, 0f, 50f);

            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1,
               ref framePos,
               80,
               dock.parentFrame.frameBody.Rotation + MathHelper.Pi / 2,
               26,
               default(Vector2),
               false,
               1.0f);
        }

        /// <summary>
        /// A new drill starts only when none exists and the cooldown is 0; while a drill exists,
        /// each call sets its velocity again.
        /// </summary>
        public void Bore()
        {
            if (drillBody == null && drillDelay == 0)
            {
                isDrilling = true;

                // Length of the countdown, in Update calls, that ends this bore.
                int tempBoreTime = BREAKERBOT_MAXBORETIME;

                //Research for longer bore time.
                if (ResearchList.resList[31].isResearched)
                {
                    tempBoreTime = BREAKERBOT_MAXBORETIMELONG;
                }

                // Restarts the countdown that Update uses to call StopBore.
                BREAKERBOT_BORETIME = tempBoreTime;

                drillBody = new Body();
                int drillAdditionalDistance = 10;
                // sin(r - π/2) = -cos r and cos(r - π/2) = sin r, so the drill spawns 10 units
                // from the bot along (cos r, sin r), each part cut to an int; at r = 0 it is at (X
                // + 10, Y), with X and Y cut to ints too.
                Vector2 spawnPos = new Vector2((float)(-(int)(Math.Sin(botBody.Rotation - Math.PI / 2) * drillAdditionalDistance)) + (int)botBody.Position.X, ((int)(Math.Cos(botBody.Rotation - Math.PI / 2) * drillAdditionalDistance) + (int)botBody.Position.Y));
                // Square drill of side BREAKERBOT_DRILLSIZE with density 1, placed at spawnPos.
                drillBody = BodyFactory.CreateRectangle(Global.world, (float)BREAKERBOT_DRILLSIZE, (float)BREAKERBOT_DRILLSIZE, 1f, spawnPos);

                //Body Collision Event
                drillBody.OnCollision += new OnCollisionEventHandler(Collision.drillBody_OnCollision);

                drillBody.BodyType = BodyType.Dynamic;

                drillBody.Restitution = .3f;    //Bounce
                drillBody.LinearDamping = 0.2f;
                drillBody.AngularDamping = 0.8f;
                drillBody.Friction = .5f;       //Grip
                drillBody.Rotation = botBody.Rotation;

                //Collision
                drillBody.CollisionCategories = Category.Cat2;
                // Cat3, which CheckFrameBore treats as planetoid bodies, is not listed, so the
                // physics engine never makes the drill collide with them; blocks are reached
                // through the box test in Update instead.
                drillBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat10 | Category.Cat11;

                AllStop();
            }
            else
            {
                // The cooldown drops only while Bore keeps being called.
                if (drillDelay > 0)
                {
                    drillDelay--;
                }
            }
            if (drillBody != null)
            {
                isDrilling = true;
                int drillspeed = 180;
                // sin(r + π/2) = cos r and -cos(r + π/2) = sin r, so the drill moves at 180 units
                // per second along (cos r, sin r), the axis it spawned on; the value is set again
                // on each call, so a slowdown from a collision lasts only until the next call.
                Vector2 direction = new Vector2((float)(Math.Sin(drillBody.Rotation + Math.PI/2) * drillspeed),
                        (float)(-Math.Cos(drillBody.Rotation + Math.PI/2) * drillspeed));

                drillBody.LinearVelocity = direction;
            }
        }

        //For Breakerbot
        public void StopBore(bool force = true)
        {
            // force defaults to true; when it is false, only the current player's bot stops.
            if (isDrilling && (owner == Global.currentPlayer || force))
            {
                // Starts a 30-call cooldown that Bore counts down before it will launch a new
                // drill.
                drillDelay = 30;

                //Particle Effect
                Vector2 pos = new Vector2(drillBody.Position.X + (cameraPositionX), (drillBody.Position.Y + cameraPositionY));

                ExtendedParticleEffect.Trigger(redteleport,
                    ref pos,
                    BOT_SIZE / 2,
                    drillBody.Rotation + MathHelper.Pi,
                    0,
                    default(Vector2),
                    false,
                    1.0f);

                isDrilling = false;

                drillBody.CollisionCategories = Category.None;
                drillBody.CollidesWith = Category.None;
                Global.world.RemoveBody(drillBody);
                // Nulling the field ends the planetoid loop in Update early when Collide calls
                // this method during it.
                drillBody = null;
            }
        }

        /// <summary>
        /// All four ore flags are set, and size and health come from the BREAKERBOT_ fields before
        /// Setup is called with the position.
        /// </summary>
        public BreakerBot(int x, int y)
        {
            ORE_GREEN = true;
            ORE_BLUE = true;
            ORE_YELLOW = true;
            ORE_RED = true;
            BOT_ASSETNAME = BREAKERBOT_ASSETNAME;
            BOT_SIZE = BREAKERBOT_SIZE;
            BOT_SPEED = 800;
            BOT_MAXHEALTH = BREAKERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BREAKERBOT_CURRENTHEALTH;
            BOT_RANGE = 200;

            Setup(x, y);
        }

        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            // The bot texture and the drill texture are both chosen by owner; any other owner gets
            // the default sprites.
            singleTex = Global.content.Load<Texture2D>("Sprites/breakerbotsingle");
            if (owner == BotOwner.OreQward)
            {
                botBodyTex = theContentManager.Load<Texture2D>("Sprites/breakerbotqward");
            }
            else if (owner == BotOwner.OreStruck)
            {
                botBodyTex = theContentManager.Load<Texture2D>("Sprites/breakerbotstruck");
            }
            else if (owner == BotOwner.OreFull)
            {
                botBodyTex = theContentManager.Load<Texture2D>("Sprites/breakerbotfull");
            }
            else
            {
                botBodyTex = theContentManager.Load<Texture2D>("Sprites/breakerbot");
            }

            if (owner == BotOwner.OreQward)
            {
                drillBodyTex = theContentManager.Load<Texture2D>("Sprites/breakerbotbodyqward");
            }
            else if (owner == BotOwner.OreStruck)
            {
                drillBodyTex = theContentManager.Load<Texture2D>("Sprites/breakerbotbodystruck");
            }
            else if (owner == BotOwner.OreFull)
            {
                drillBodyTex = theContentManager.Load<Texture2D>("Sprites/breakerbotbodyfull");
            }
            else
            {
                drillBodyTex = theContentManager.Load<Texture2D>("Sprites/breakerbotbody");
            }

            ////PARTICLES
            redbore = new ParticleEffect();
            // Each bot works on a DeepCopy of the loaded effect, which is then loaded and
            // initialised before use.
            redbore = theContentManager.Load<ParticleEffect>("Particles/redborer").DeepCopy();
            redbore.LoadContent(theContentManager);
            redbore.Initialise();

            redteleport = new ParticleEffect();
            redteleport = theContentManager.Load<ParticleEffect>("Particles/redteleport").DeepCopy();
            redteleport.LoadContent(theContentManager);
            redteleport.Initialise();

            // The base class loads its content last, after this class has set the textures and
            // effects.
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            float dt = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            // The effects are advanced with elapsed seconds, whether or not the bot is drilling.
            redbore.Update(dt);
            redteleport.Update(dt);

            //Check collision for drill body
            if (isDrilling)
            {
                // Box reaching BREAKERBOT_DRILLSIZE on each side of the drill's centre, so it is
                // 20 by 20 units.
                BoundingBox drillRect = new BoundingBox(
                            new Vector3(drillBody.Position.X - BREAKERBOT_DRILLSIZE,
                                drillBody.Position.Y - BREAKERBOT_DRILLSIZE, 0.0f), 
                            new Vector3(drillBody.Position.X + BREAKERBOT_DRILLSIZE,
                                drillBody.Position.Y + BREAKERBOT_DRILLSIZE, 0.0f));

                // The loop also checks drillBody because Collide can call StopBore partway
                // through, which sets drillBody to null.
                for (int i = 0; i < Global.PlanetoidList.Count && drillBody != null; i++)
                {
                    // Rough box around the planetoid; only planetoids it meets get the closer
                    // checks below.
                    BoundingBox tempPlanetoidRect = new BoundingBox(
                            new Vector3(Global.PlanetoidList[i].circleBody.Position.X - (Global.PlanetoidList[i].diameter / 2),
                                Global.PlanetoidList[i].circleBody.Position.Y - (Global.PlanetoidList[i].diameter / 2), 0.0f),
                            new Vector3(Global.PlanetoidList[i].circleBody.Position.X + (Global.PlanetoidList[i].diameter),
                                Global.PlanetoidList[i].circleBody.Position.Y + (Global.PlanetoidList[i].diameter), 0.0f));

                    if (drillRect.Intersects(tempPlanetoidRect))
                    {
                        //Tunnel
                        double distance = Math.Sqrt((drillBody.Position.X - Global.PlanetoidList[i].circleBody.Position.X) * (drillBody.Position.X - Global.PlanetoidList[i].circleBody.Position.X) + (drillBody.Position.Y - Global.PlanetoidList[i].circleBody.Position.Y) * (drillBody.Position.Y - Global.PlanetoidList[i].circleBody.Position.Y));
                        // The tunnel effect shows only when the drill is more than 10 units inside
                        // the radius: for a diameter of 100 the distance must be under 40. Debris
                        // and Asteroid planetoids never show it.
                        if (distance + 10 < Global.PlanetoidList[i].diameter / 2 && Global.PlanetoidList[i].type != PlanetoidType.Debris && Global.PlanetoidList[i].type != PlanetoidType.Asteroid)
                        {
                            Vector2 pos = new Vector2(drillBody.Position.X + (cameraPositionX), (drillBody.Position.Y + cameraPositionY));

                            ExtendedParticleEffect.Trigger(Global.PlanetoidList[i].tunnel,
                                ref pos,
                                BOT_SIZE / 2,
                                drillBody.Rotation + MathHelper.Pi,
                                0,
                                default(Vector2),
                                false,
                                1.0f);
                        }

                        for (int j = 0; j < Global.PlanetoidList[i].Blocks.Count; j++)
                        {
                            BoundingBox tempRect = new BoundingBox(
                            new Vector3(Global.PlanetoidList[i].Blocks[j].Position.X, Global.PlanetoidList[i].Blocks[j].Position.Y, 0.0f),
                            new Vector3(Global.PlanetoidList[i].Blocks[j].Position.X + Global.PlanetoidList[i].Blocks[j].Size.Width, Global.PlanetoidList[i].Blocks[j].Position.Y + Global.PlanetoidList[i].Blocks[j].Size.Height, 0.0f));

                            // Each block's box runs from its Position to Position plus Size;
                            // blocks already destroyed are skipped.
                            if (drillRect.Intersects(tempRect) && Global.PlanetoidList[i].Blocks[j].isDestroyed == false) //Create pseudo-collision
                            {
                                //update global variables for what happens with planetoid when destroyed.
                                Global.PlanetoidList[i].isUntouched = false;
                                // Marks the planetoid as touched before the block is handled.
                                Collide(Global.PlanetoidList[i].Blocks[j]);
                            }
                        }

                    }
                }


            }


            // The countdown drops once per Update call; when it reaches 0, StopBore runs with its
            // default force of true.
            if (BREAKERBOT_BORETIME > 0)
            {
                BREAKERBOT_BORETIME--;
                if (BREAKERBOT_BORETIME == 0)
                {
                    StopBore();
                }
            }

            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        //Raycast callback
        static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            //Set global variables
            hitBody = hitFixture.Body;
            // The fraction is returned so the ray is clipped at this hit and only nearer fixtures
            // are reported after it.
            hitFrac = fraction;
            return fraction;
        }

        public override void Collide(object collided)
        {
            // Only types that derive directly from Block count as ore; anything else ends the
            // bore.
            if (collided.GetType().BaseType == typeof(Block) && Hopper.Count < BOT_HOPPERSIZE)
            {
                // A block is collected only at 0 health; each earlier hit lowers its health by one
                // and stops the bore. A block with 2 health takes two stopped bores and is
                // collected on the third.
                if (((Block)collided).ORE_HEALTH == 0)
                {
                    SoundEffects.PlayEffect(SoundEffects.oreTone, ((Block)collided).Position);
                    Hopper.Add(((Block)collided));
                    ((Block)collided).isDestroyed = true;
                }
                else
                {
                    ((Block)collided).ORE_HEALTH--;
                    StopBore();
                }
            }
            else if (collided.GetType().BaseType == typeof(Block) && Hopper.Count >= BOT_HOPPERSIZE)
            {
                //Deposit block, if can
                if (!AttemptDrop((Block)collided))
                {
                    StopBore();
                }
            }
            else
            {
                StopBore();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {

            if (isDrilling)
            {
                // Screen position of the drill, found by adding the camera offset to its body
                // position.
                Vector2 pos = new Vector2(drillBody.Position.X + (cameraPositionX), (drillBody.Position.Y + cameraPositionY));

                int drillspeed = 10;
                Vector2 direction = new Vector2((float)(Math.Sin(drillBody.Rotation + Math.PI / 2) * drillspeed),
                        (float)(-Math.Cos(drillBody.Rotation + Math.PI / 2) * drillspeed));

                // The bore particles come out 10 units ahead of the drill along its direction of
                // travel.
                Vector2 pos2 = pos + direction;


                ExtendedParticleEffect.Trigger(redbore,
                        ref pos2,
                        40f,
                        drillBody.Rotation + MathHelper.Pi,
                        9,
                        default(Vector2),
                        false,
                        1.0f);
                // base.Draw draws whichever texture is put in tex here: the drill texture while
                // drilling, otherwise the bot texture.
                tex = drillBodyTex;
            }
            else
            {
                tex = botBodyTex;
            }

            //Draw main
            base.Draw(spriteBatch);
        }

    }
}

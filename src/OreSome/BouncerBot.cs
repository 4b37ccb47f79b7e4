/*
 * Lets a bot carry blue and green ore and raise a ring-shaped physics shield around itself, plus a
 * curved ram plate welded ahead of its docking frame. ShieldUp builds the ring from the blue ore
 * available and pins it to botBody with a revolute joint. ShieldDown removes it, and ReShield
 * tears it down and rebuilds it at the current ore level. Update runs the per-frame counters
 * (reShieldCount, shieldDownCount, the green ore cooldown) and fires the shield particle effect;
 * Draw renders the shield texture that Update chose. shieldCount and overchargeCount are shared by
 * the shield methods, so the order of ShieldUp, ShieldDown and Overcharge calls decides when the
 * shield can still be raised or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common.Decomposition;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;


namespace OreSome
{
    class BouncerBot : Bot
    {
        /// <summary>
        /// Copied into the inherited BOT_MAXHEALTH and BOT_CURRENTHEALTH by the constructor.
        /// </summary>
        public int BOUNCERBOT_MAXHEALTH = 50;
        public int BOUNCERBOT_CURRENTHEALTH = 50;
        public static int BOUNCERBOT_SIZE = 20;
        public static string BOUNCERBOT_ASSETNAME = "Sprites/bouncerbot";
       
        /// <summary>
        /// Diameter of the ring shield in world units. ShieldUp and ReShield overwrite it with 100
        /// plus the count of available blue ore, and Update and Draw use it to size the effect and
        /// the texture.
        /// </summary>
        public int shieldSize = 200;
        public static string SHIELD_ASSETNAME = "Sprites/circle4";
        public static int BOUNCERBOT_HOPPERSIZE = 500;
        private Texture2D shieldCircle;
        public bool isOvercharged = false;
        public bool isShieldUp = false;
        /// <summary>
        /// Frames left before ShieldUp may act again. Update lowers it by one per frame, and
        /// ShieldUp does nothing until it reaches 0.
        /// </summary>
        public int shieldDownCount = 0;
        /// <summary>
        /// Shared budget for ShieldUp and ShieldDown: each call that acts lowers it by one. Once it
        /// is 0 or below, further calls only count it down to a floor of -50 and neither build nor
        /// remove a body.
        /// </summary>
        public int shieldCount = 11;
        /// <summary>
        /// Number of Overcharge calls needed before the shield becomes overcharged; ShieldDown puts
        /// it back to 100.
        /// </summary>
        public int overchargeCount = 100;
        public int shieldDamageCountdown = 0;
        public bool shieldGoingUp = false;

        public ParticleEffect spark;
        public ParticleEffect shield;
        public ParticleEffect shieldovercharge;

        public bool shieldAttempt = true;
        /// <summary>
        /// Frames until Update rebuilds the shield through ReShield. It reaches 0 on the tenth
        /// Update and then rests at -1.
        /// </summary>
        public int reShieldCount = 10;

        /// <summary>
        /// The inherited stats and ore flags are assigned before Setup(x, y) so they are already in
        /// place when it runs.
        /// </summary>
        public BouncerBot(int x, int y)
        {
            ORE_BLUE = true;
            ORE_GREEN = true;
            BOT_MAXSPEED = 80;
            BOT_MAXHEALTH = BOUNCERBOT_MAXHEALTH;
            BOT_CURRENTHEALTH = BOUNCERBOT_CURRENTHEALTH;
            BOT_ASSETNAME = BOUNCERBOT_ASSETNAME;
            BOT_SIZE = BOUNCERBOT_SIZE;
            BOT_HOPPERSIZE = BOUNCERBOT_HOPPERSIZE;
            BOT_SPEED = 300;
            Setup(x, y);

        }

        public override void LoadContent(ContentManager theContentManager, World w, int cameraPositionX, int cameraPositionY)
        {
            singleTex = Global.content.Load<Texture2D>("Sprites/bouncerbotsingle");


            // The sprite name is chosen by owner and stored in BOT_ASSETNAME before the base
            // LoadContent call at the end. Any other owner falls back to the plain bouncerbot
            // sprite.
            if (owner == BotOwner.OreQward)
            {
                BOT_ASSETNAME = "Sprites/bouncerbotqward";
            }
            else if (owner == BotOwner.OreStruck)
            {
                BOT_ASSETNAME = "Sprites/bouncerbotstruck";
            }
            else if (owner == BotOwner.OreFull)
            {
                BOT_ASSETNAME = "Sprites/bouncerbotfull";
            }
            else 
            {
                BOT_ASSETNAME = "Sprites/bouncerbot";
            }

            // Starting shield texture; Update switches it between circle4 and circle5 each frame
            // depending on overcharge.
            shieldCircle = Global.content.Load<Texture2D>("Sprites/circle4");


             spark = new ParticleEffect();
            // ContentManager returns the same cached object for every Load of one asset name, so
            // DeepCopy gives this bot its own effect instance. The other two effects follow the
            // same pattern.
            spark = theContentManager.Load<ParticleEffect>("Particles/spark").DeepCopy();
            spark.LoadContent(theContentManager);
            spark.Initialise();

             shield = new ParticleEffect();
            shield = theContentManager.Load<ParticleEffect>("Particles/shield").DeepCopy();
            shield.LoadContent(theContentManager);
            shield.Initialise();

             shieldovercharge = new ParticleEffect();
            shieldovercharge = theContentManager.Load<ParticleEffect>("Particles/shieldovercharge").DeepCopy();
            shieldovercharge.LoadContent(theContentManager);
            shieldovercharge.Initialise();

           
           
            base.LoadContent(theContentManager, w, cameraPositionX, cameraPositionY);
        }

        public void ShieldUp()
        {
            // Nothing happens while the shieldDownCount cooldown is still running.
            if (shieldDownCount == 0)
            {
                if (shieldCount > 0)
                {

                    List<Type> blueOreList = new List<Type>();
                    blueOreList.Add(typeof(BlueOre));

                      
                    
                    // Example: with 40 blue ore available, shieldSize is 140. The outer circle
                    // then has radius 70, shieldWidth is 140 / 100 = 1 by integer division, and
                    // the inner circle has radius 69.
                    shieldSize = 100 + GetAvailableOre(blueOreList).Count;
                    isShieldUp = true;
                    // Create the shield 
                    Vertices circle = (PolygonTools.CreateCircle(shieldSize / 2, 50));
                  
                    int shieldWidth = shieldSize / 100;
                  
                    Vertices circle2 = (PolygonTools.CreateCircle(shieldSize / 2 - shieldWidth, 50));

                    // The outer circle loses its last vertex and gains a copy of its first. The
                    // inner circle is reversed and the outer one is appended after it, giving one
                    // outline that runs along the inner edge one way and the outer edge the other
                    // way: a thin ring with a seam.
                    circle.RemoveAt(circle.Count - 1);
                    circle.Add(new Vector2(circle[0].X, circle[0].Y));
                    circle2.Reverse();
                    for (int i = 0; i < circle.Count; i++)
                    {
                        circle2.Add(circle[i]);
                      
                    }


                    // The ring outline is concave, so it is split into convex pieces for Farseer
                    // polygon fixtures, and all the pieces go into one compound body centred on
                    // the bot.
                    List<Vertices> vertices2 = BayazitDecomposer.ConvexPartition(circle2);
                    
                    shieldBody = BodyFactory.CreateCompoundPolygon(Global.world, vertices2, 1f, new Vector2(Position.X, Position.Y));
                    shieldBody.OnCollision += new OnCollisionEventHandler(Collision.shieldBody_OnCollision);
                    // The shield sits in Cat11 and collides with categories 1–3, 5–10 and 12, so
                    // it never touches Cat4 or another Cat11 shield.
                    shieldBody.CollisionCategories = (Category.Cat11);
                    shieldBody.CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat5 | Category.Cat6 |
                        Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat12);
                    shieldBody.BodyType = BodyType.Dynamic;
                    shieldBody.Restitution = 0.1f;
                    shieldBody.Friction = 0.5f;   // slippery so the bot can slide around the shield
                    shieldBody.Mass = 10f;
        
                    // Join the Bot to the shield
                    Joint shieldJoint = new RevoluteJoint(botBody, shieldBody, Vector2.Zero, Vector2.Zero);
                    shieldJoint.CollideConnected = false;
                    Global.world.AddJoint(shieldJoint);
                    shieldCount--;
                }
                else
                {
                    if (shieldCount > -50)
                    shieldCount--;
                }
            }
        }

        public void ShieldDown()
        {
            // While shieldCount is positive, this clears overcharge, resets its countdown and
            // removes the shield body, so shieldBody must not be null here.
            if (shieldCount > 0)
            {

                overchargeCount  = 100;
                isOvercharged = false;

                isShieldUp = false;
                shieldBody.CollisionCategories = (Category.None);
                shieldBody.CollidesWith = (Category.None);
                Global.world.RemoveBody(shieldBody);
                shieldBody = null;
                
                shieldCount--;
            }
            else
            {
                // With shieldCount at 0 or below, no body is removed. The counter keeps falling to
                // -50, and only a call made at that floor clears isOvercharged.
                if (shieldCount > -50)
                    shieldCount--;
                else
                    isOvercharged = false;
            }
        }

        /// <summary>
        /// Requires an existing shieldBody, which it removes before building a new ring sized to
        /// the current blue ore. Unlike ShieldUp, it leaves shieldCount and shieldDownCount
        /// unchanged.
        /// </summary>
        public void ReShield()
        {
            //duplicated from Shieldup


                   shieldBody.CollisionCategories = (Category.None);
                   shieldBody.CollidesWith = (Category.None);
                   Global.world.RemoveBody(shieldBody);
                    shieldBody = null;

                    List<Type> blueOreList = new List<Type>();
                    blueOreList.Add(typeof(BlueOre));



                    shieldSize = 100 + GetAvailableOre(blueOreList).Count;
                    isShieldUp = true;
                    // Create the shield 
                    Vertices circle = (PolygonTools.CreateCircle(shieldSize / 2, 50));

                    int shieldWidth = shieldSize / 100;

                    Vertices circle2 = (PolygonTools.CreateCircle(shieldSize / 2 - shieldWidth, 50));

                    circle.RemoveAt(circle.Count - 1);
                    circle.Add(new Vector2(circle[0].X, circle[0].Y));
                    circle2.Reverse();
                    for (int i = 0; i < circle.Count; i++)
                    {
                        circle2.Add(circle[i]);

                    }

                    List<Vertices> vertices2 = BayazitDecomposer.ConvexPartition(circle2);

                    shieldBody = BodyFactory.CreateCompoundPolygon(Global.world, vertices2, 1f, new Vector2(Position.X, Position.Y));
                    shieldBody.OnCollision += new OnCollisionEventHandler(Collision.shieldBody_OnCollision);
                    shieldBody.CollisionCategories = (Category.Cat11);
                    shieldBody.CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat5 | Category.Cat6 |
                        Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat12);
                    shieldBody.BodyType = BodyType.Dynamic;
                    shieldBody.Restitution = 0.1f;
                    shieldBody.Friction = 0.5f;   // slippery so the bot can slide around the shield
                    shieldBody.Mass = 10f;

                    // Join the Bot to the shield
                    Joint shieldJoint = new RevoluteJoint(botBody, shieldBody, Vector2.Zero, Vector2.Zero);
                    shieldJoint.CollideConnected = false;
                    Global.world.AddJoint(shieldJoint);


        }

        /// <summary>
        /// Each call lowers overchargeCount by one. Starting from 100, the 101st call is the first
        /// that can set isOvercharged, and it only does so while the shield is up.
        /// </summary>
        public void Overcharge()
        {
            if (overchargeCount > 0)
                overchargeCount--;
                //decrements the countdown if >0
            else
            {
                if (isShieldUp == true)         //you can only overcharge whilst shield is up
                    isOvercharged = true;
                    //once countdown =0, then it blasts all the greenore away, 
                    //as long as there IS some greenore in the supply
                    //otherwise it's isOvercharged == False
                    //attempts to buy until max per second goes by
            }
        }

        /// <summary>
        /// The ram plate body, or null when there is none. RamShield builds it only when null, so
        /// repeated calls reuse one body.
        /// </summary>
        private Body ramShield = null;
        /// <summary>
        /// Removing the body and nulling the field lets the next RamShield call build a fresh
        /// plate.
        /// </summary>
        public void RemoveRamShield()
        {
            if (ramShield != null)
            {
                Global.world.RemoveBody(ramShield);
                ramShield = null;
            }
        }



        /// <summary>
        /// Builds and welds the plate only once, but fires the frame's particle effect on every
        /// call. dock and dock.parentFrame must not be null.
        /// </summary>
        public void RamShield()
        {
            if (ramShield == null)
            {
                Vertices circle = new Vertices();
              

                // With BOT_SIZE 20, the outline runs from (-80, -18) up to a peak at (0, -50) and
                // down to (80, -18), then closes through (0, -40). This gives a thick arc that
                // bulges toward negative y.
                circle.Add(new Vector2(-BOT_SIZE * 4, -BOT_SIZE * 0.9f));
                circle.Add(new Vector2(-BOT_SIZE * 3.5f, -BOT_SIZE * 1.25f));
                circle.Add(new Vector2(-BOT_SIZE * 3, -BOT_SIZE * 1.55f));
                circle.Add(new Vector2(-BOT_SIZE * 2.5f, -BOT_SIZE * 1.8f));
                circle.Add(new Vector2(-BOT_SIZE * 2, -BOT_SIZE * 2f));
                circle.Add(new Vector2(-BOT_SIZE * 1f, -BOT_SIZE * 2.25f));
                circle.Add(new Vector2(-BOT_SIZE * 0.5f, -BOT_SIZE * 2.3f));
                circle.Add(new Vector2(0f, -BOT_SIZE * 2.5f));
                circle.Add(new Vector2(BOT_SIZE * 0.5f, -(float)BOT_SIZE * 2.3f));
                circle.Add(new Vector2(BOT_SIZE * 1f, -BOT_SIZE * 2.25f));
                circle.Add(new Vector2(BOT_SIZE * 1.5f, -BOT_SIZE * 2.15f));
                circle.Add(new Vector2(BOT_SIZE * 2, -BOT_SIZE * 2f));
                circle.Add(new Vector2(BOT_SIZE * 2.5f, -BOT_SIZE * 1.8f));
                circle.Add(new Vector2(BOT_SIZE * 3f, -BOT_SIZE * 1.55f));
                circle.Add(new Vector2(BOT_SIZE * 3.5f, -BOT_SIZE * 1.25f));
                circle.Add(new Vector2(BOT_SIZE * 4, -BOT_SIZE * 0.9f));
                circle.Add(new Vector2(0, -BOT_SIZE * 2f));


                // The arc is concave, so it is split into convex pieces before becoming one
                // compound body.
                List<Vertices> vertices2 = BayazitDecomposer.ConvexPartition(circle);

                Vector2 shieldPos = dock.parentFrame.frameBody.Position;
                float dist = BOT_SIZE;
                // Offsets the spawn point along the frame's facing by (sin r, -cos r) times dist.
                // With BOT_SIZE 20 that is 20 units toward negative y at rotation 0, and 20 units
                // toward positive x at rotation π/2.
                shieldPos = new Vector2((float)Math.Sin((double)(dock.parentFrame.frameBody.Rotation)) * dist, -(float)Math.Cos ((double)(dock.parentFrame.frameBody.Rotation)) * dist) + shieldPos;
                ramShield = BodyFactory.CreateCompoundPolygon(Global.world, vertices2, 1f, shieldPos);
                // The plate is Cat12 and collides with categories 1–3 and 5–11, so it hits the
                // ring shield but not Cat4 or another ram plate.
                ramShield.CollisionCategories = (Category.Cat12);
                ramShield.CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat5 | Category.Cat6 |
                    Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11);
                ramShield.BodyType = BodyType.Dynamic;
                ramShield.Rotation = dock.parentFrame.frameBody.Rotation; 
                ramShield.Restitution = 0.1f;
                ramShield.Friction = 0.5f;   // slippery so the bot can slide around the shield
                ramShield.Mass = 10f;

               ramShield.OnCollision += new OnCollisionEventHandler(Collision.ram_OnCollision);
                     // Join the Bot to the shield
                    Joint shieldJoint = new WeldJoint(dock.parentFrame.frameBody, ramShield, new Vector2(0f, -dist), Vector2.Zero);
                    shieldJoint.CollideConnected = false;
                    Global.world.AddJoint(shieldJoint);


            }

           // The particles are placed in screen space (frame position plus the stored camera
           // offset), moved BOT_SIZE - 5 along the facing, which is 15 units for BOT_SIZE 20.
           Vector2 particlelocation = new Vector2(dock.parentFrame.frameBody.Position.X + cameraPositionX, dock.parentFrame.frameBody.Position.Y + cameraPositionY);
            float distance = BOT_SIZE - 5;
            particlelocation = new Vector2((float)Math.Sin((double)(dock.parentFrame.frameBody.Rotation)) * distance, -(float)Math.Cos((double)(dock.parentFrame.frameBody.Rotation)) * distance) + particlelocation;
            ExtendedParticleEffect.Trigger(dock.parentFrame.frameeffect1, ref particlelocation, BOT_SIZE * 2, dock.parentFrame.frameBody.Rotation, 21);



        }

        /// <summary>
        /// Collects the frame bodies of the non-control hardpoints connected to this bot's dock. It
        /// then adds the bodies of any bots in Global.BotList whose dock is one of those
        /// hardpoints. Returns an empty list when dock is null.
        /// </summary>
        public List<Body> GetConnectedBodies()
        {
            List<Body> connectedBodies = new List<Body>();
            if (dock != null)
            {
                List<Hardpoint> conList = dock.GetConnectedHardpointsNonControl();

                for (int i = 0; i < conList.Count; i++ )
                {
                    connectedBodies.Add(conList[i].parentFrame.frameBody);
                    if (conList[i].parentFrame.FRAME_TYPE == FrameType.Claw)
                    {
                    }
                }


                for (int i = 0; i < Global.BotList.Count; i++)
                {
                    if ((Global.BotList[i].dock != null) && (conList.Contains(Global.BotList[i].dock) == true))
                    {
                        connectedBodies.Add(Global.BotList[i].botBody);
                    }
                }
            }

            return connectedBodies;
        }

        public override void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {

            // While overcharged, green ore is spent through AttemptBuy once every ORE_MAXCOOLDOWN
            // + 1 frames: the cooldown resets to ORE_MAXCOOLDOWN on each attempt and otherwise
            // drops by one per frame. Overcharge ends when no green ore is available or an attempt
            // fails.
            if (isOvercharged == true)
            {
                List<Type> greenOreList = new List<Type>();
                greenOreList.Add(typeof(GreenOre));
                if (GetAvailableOre(greenOreList).Count > 0)
                {
                    if (ORE_COOLDOWN <= 0)
                    {
                        //spray out 5 pieces of greenore each second
                        //small hacky mod on the regen mechanism, doesn't need to be ORE_COOLDOWN, but ok.
                        ORE_COOLDOWN = ORE_MAXCOOLDOWN;
                        if (AttemptBuy(greenOreList) == false)
                        {
                            isOvercharged = false;  //if AttemptBuy fails, stop being overcharged
                        }
                    }
                    else
                    {
                        ORE_COOLDOWN--;
                    }
                }
                else
                {
                    isOvercharged = false;  //if no GreenOre available in the hopper, stop spraying :D
                }
            }


            if (shieldAttempt == true)           //so that it only tries to shield ONCE after being hit
            {
                shieldAttempt = false;
            }

            // The counter stops at -1, so the value 0 that triggers ReShield below occurs on one
            // frame only, the tenth Update, unless something sets the field again.
            if (reShieldCount > -1)
            {
                reShieldCount--;
            }

             if (isShieldUp == true)
             {

                 // That rebuild resizes the ring to the blue ore available at that moment.
                 if (reShieldCount == 0)
                 {
                     ReShield();
                 }

                 



                 // draw a kewl shield around itself
                 Vector2 shieldlocation = new Vector2(botBody.Position.X + cameraPositionX, botBody.Position.Y + cameraPositionY);
                 // if overcharge, large shield

                   if (isOvercharged == true)
                   {
                       // ContentManager caches loaded assets, so loading the texture every frame
                       // hands back the asset already in memory.
                       shieldCircle = Global.content.Load<Texture2D>("Sprites/circle5");
                       
                       ExtendedParticleEffect.Trigger(shieldovercharge, ref shieldlocation, shieldSize, botBody.Rotation, 7);
                    
                       
                   }
                 else
                   {
                       shieldCircle = Global.content.Load<Texture2D>("Sprites/circle4");
                       ExtendedParticleEffect.Trigger(shield, ref shieldlocation, shieldSize, botBody.Rotation, 7);
                   }
             
             }

            // All three effects advance every frame, whether or not the shield is up.
            float dt = (float)theGameTime.ElapsedGameTime.TotalSeconds;

           
            spark.Update(dt);

            shield.Update(dt);
            shieldovercharge.Update(dt);
          

            // Runs down ShieldUp's cooldown one frame at a time until it reaches 0.
            if (shieldDownCount > 0)
            {
                shieldDownCount--;
            }
      
            
            base.Update(theGameTime, cameraPositionX, cameraPositionY);
        }

        /// <summary>
        /// Removes deployJoint only while isDeployed is true and then clears the flag, so a second
        /// call does nothing.
        /// </summary>
        public void UnDeploy(World world)
        {
            if (isDeployed == true)
            {
                world.RemoveJoint(deployJoint);
                isDeployed = false;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            

            if (isShieldUp == true)
            {
                // The destination square is shieldSize wide and centred on the bot in screen
                // space, shifted one pixel up and left. It samples the top-left 475×475 of the
                // texture with an alpha of 1 out of 255.
                spriteBatch.Draw(shieldCircle, new Rectangle((int)botBody.Position.X + cameraPositionX - shieldSize / 2 - 1, (int)botBody.Position.Y + cameraPositionY - shieldSize / 2 - 1, shieldSize, shieldSize),
                new Rectangle(0, 0, 475, 475), new Color(255, 255, 255, 1));
            }
            
            
            base.Draw(spriteBatch);
        }
        
    }
}

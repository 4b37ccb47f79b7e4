/*
 * Models a pickup canister in the physics world. Setup sizes the canister and centers it on a
 * point, then fills its hopper with ore blocks from the per-colour counts. LoadContent creates a
 * dynamic Farseer body at that position and picks a texture by canister type. Each frame, Update
 * copies the body's position into the sprite and shifts the draw rectangle by the camera offset,
 * and Draw renders it rotated with the body. The body is built from the Size and Position that
 * Setup sets, so Setup has to run before LoadContent.
 */
using System;
using System.Collections.Generic;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


using System.Xml.Serialization;
using System.Xml.Schema;
namespace OreSome
{
    public class Canister : Sprite
    {
        public int missionNumber = -1;
        public bool lastInMission = false;
        public int missionOrder = -1; //the order a mission is complete in, to start the next one

        public bool beaconOn;
        public int CAN_REDORE = 0;
        public int CAN_GREENORE = 0;
        public int CAN_YELLOWORE = 0;
        public int CAN_BLUEORE = 0;
        public string CAN_TITLE = "";
        public string CAN_MESSAGE = "";
        /// <summary>
        /// Side length used for the square draw rectangle, the physics body and the texture source
        /// region.
        /// </summary>
        public int CAN_SIZE = 10;
        public int CAN_TECH = -1;
        public CanisterType CAN_TYPE = CanisterType.Ore;
        /// <summary>
        /// Setup fills this with one Block per unit of the ore counts above.
        /// </summary>
        public List<Block> CanHopper = new List<Block>();
        public Type CAN_BEACON;

        public Body canBody;

        public bool isDestroyed = false;

        public Texture2D tex;

        public int cameraPositionX;
        public int cameraPositionY;

        Rectangle backgroundRectangle;

        /// <summary>
        /// Leaves the canister unplaced, so Setup must be called before LoadContent to give the
        /// body a size and position.
        /// </summary>
        public Canister()
        {
        }

        public Canister(int x, int y)
        {
            Setup(x, y);
        }

        /// <summary>
        /// Centers a CAN_SIZE square on (x, y). With CAN_SIZE 10 and a point of (100, 50), Position
        /// becomes (95, 45), and the rectangle's corner is moved there too.
        /// </summary>
        public void Setup(int x, int y)
        {
            backgroundRectangle = new Rectangle(x, y, CAN_SIZE, CAN_SIZE);
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;
            Position.X = x - (Size.Width / 2);
            Position.Y = y - (Size.Height / 2);
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;

            //fill up with ore
            for (var i = 0; i < CAN_GREENORE; i++)
            {
                // The hopper is filled from the counts as they stand when Setup runs, in the order
                // green, blue, yellow, red. Blocks are appended without clearing, so a second call
                // adds a second set.
                var ball = new GreenOre();
                CanHopper.Add(ball);
            }
            for (var i = 0; i < CAN_BLUEORE; i++)
            {
                var ball = new BlueOre();
                CanHopper.Add(ball);
            }
            for (var i = 0; i < CAN_YELLOWORE; i++)
            {
                var ball = new YellowOre();
                CanHopper.Add(ball);
            }
            for (var i = 0; i < CAN_REDORE; i++)
            {
                var ball = new RedOre();
                CanHopper.Add(ball);
            }
        }

        /// <summary>
        /// Builds a body with density 1 from the current Position and Size, in collision category
        /// 6, colliding with categories 1 through 11. It then loads the texture that matches
        /// CAN_TYPE; a type with no branch here leaves tex unchanged.
        /// </summary>
        public virtual void LoadContent(ContentManager theContentManager, World w)
        {
            canBody = BodyFactory.CreateRectangle(w, Size.Width, Size.Height, 1f, Position);
            canBody.BodyType = BodyType.Dynamic;
            canBody.Restitution = 0.3f;
            canBody.LinearDamping = .4f;
            canBody.AngularDamping = .2f;
            canBody.Friction = 0.5f;
            canBody.CollisionCategories = Category.Cat6;
            canBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;

            //load canister texture

            if (CAN_TYPE == CanisterType.Ore)
                tex = theContentManager.Load<Texture2D>("sprites/orecansmall"); 
            else if (CAN_TYPE == CanisterType.Message)
            tex = theContentManager.Load<Texture2D>("sprites/messagecansmall"); 
            else if (CAN_TYPE == CanisterType.Special)
            tex = theContentManager.Load<Texture2D>("Sprites/specialCansmall"); 
            else if (CAN_TYPE == CanisterType.Beacon)
                tex = theContentManager.Load<Texture2D>("Sprites/beaconCansmall");

            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;
        }

        /// <summary>
        /// Position follows the physics body each frame, and the draw rectangle adds the camera
        /// offset, so a body at (200, 80) with the camera at (-150, 0) is drawn at (50, 80).
        /// </summary>
        public virtual void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            Position.X = canBody.Position.X;
            Position.Y = canBody.Position.Y;
            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;
            this.backgroundRectangle.X = (int)(this.Position.X) + cameraPositionX;
            this.backgroundRectangle.Y = (int)(this.Position.Y) + cameraPositionY;
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;
        }
        /// <summary>
        /// Draws the top-left CAN_SIZE square of the texture, rotated by the body's rotation around
        /// half the size, so the sprite is centered on the body's position.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(tex, this.backgroundRectangle, new Rectangle(0, 0, CAN_SIZE, CAN_SIZE), Color.White, this.canBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), SpriteEffects.None, 0);
        }
    }
}

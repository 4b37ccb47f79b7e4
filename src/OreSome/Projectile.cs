/*
 * Holds a square projectile sprite backed by a Farseer physics body. Setup must run first, since
 * it sets the size and the camera-shifted position that LoadContent uses to build the body. Update
 * then copies the body's position plus the camera offset back into Position and the draw rectangle
 * each frame. Draw renders with the body's rotation. PROJ_SIZE and PROJ_ASSETNAME need their
 * values before Setup and LoadContent run, because both read them.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace OreSome
{
    public class Projectile : Sprite
    {
        public Body projBody;
        public Texture2D tex;
        public int PROJ_SPEED = 0, PROJ_SIZE = 0, cameraPositionX, cameraPositionY;
        public string PROJ_ASSETNAME = "";

        public Rectangle backgroundRectangle;

        public BotOwner owner;

        public bool isDetonated = false;

        public Projectile()
        {
        }

        public void Setup(int x, int y, int cameraPositionX, int cameraPositionY)
        {
            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;

            backgroundRectangle = new Rectangle(x, y, PROJ_SIZE, PROJ_SIZE);
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;
            // The point (x, y) becomes the centre, shifted by the camera: with x = 100, PROJ_SIZE
            // = 20 and cameraPositionX = 50, Position.X = 100 - 10 + 50 = 140.
            Position.X = x - Size.Width / 2 + cameraPositionX;
            Position.Y = y - Size.Height / 2 + cameraPositionY;
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;
        }

        /// <summary>
        /// Creates the physics body and loads the projectile texture.
        /// </summary>
        public virtual void LoadContent(ContentManager theContentManager, World w)
        {
            // The body is placed at Position minus Global.cameraPosition, so the physics world
            // works in coordinates without the camera offset that Update adds back.
            projBody = BodyFactory.CreateRectangle(w, Size.Width, Size.Height, 1, Position - Global.cameraPosition);
            projBody.BodyType = BodyType.Dynamic;
            projBody.Restitution = 0.3f;
            projBody.LinearDamping = 0.2f;
            projBody.Friction = 0.5f;
            projBody.CollisionCategories = Category.Cat7;
            // Category 7 is the projectile's own category, so projectiles also collide with one
            // another.
            projBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
            // Bullet mode makes Farseer use continuous collision, so fast projectiles do not pass
            // through thin bodies between steps.
            projBody.IsBullet = true;

            tex = theContentManager.Load<Texture2D>(PROJ_ASSETNAME);

            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;
        }

        public virtual void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY, World w)
        {
            // This reads projBody, so Update must not run before LoadContent has created the body.
            Position.X = projBody.Position.X + cameraPositionX;
            Position.Y = projBody.Position.Y + cameraPositionY;
            //Handle Screen Position Changes
            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;
        }

        /// <summary>
        /// Draws the projectile
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            
            // The origin at half the size makes the sprite turn about its centre; the source
            // rectangle takes a PROJ_SIZE square from the texture's top-left corner.
            spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, PROJ_SIZE, PROJ_SIZE), Color.White, projBody.Rotation, new Vector2(Size.Width / 2, Size.Height / 2), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Rotates the projectile a step towards (or away from) the given point.
        /// Returns true if the rotation was decreased.
        /// </summary>
        public bool TurnTowards(Vector2 vec, bool flee)
        {
            double w = 0;
            w = projBody.Position.X - vec.X;
            double h = 0;
            h = projBody.Position.Y - vec.Y;
            double t = w / h;

            // Atan2 takes w before h, so the angle is measured from the vertical axis rather than
            // the horizontal one.
            double angle = Math.Atan2(w, h);

            // The offset of a quarter turn lines the body rotation up with the vertical reference
            // of angle. When fleeing, the offset is a half turn further, so the target direction
            // is reversed.
            double projRot = (projBody.Rotation - MathHelper.PiOver2) % (2 * Math.PI);
            if (flee) projRot = (projBody.Rotation + MathHelper.PiOver2) % (2 * Math.PI);
            if (projRot < 0) projRot = 2 * Math.PI + projRot;
            if (angle < 0) angle = 2 * Math.PI + angle;
            angle = 2 * Math.PI - angle;

            bool wrapped = false;

            // Wrapped means the two angles are more than half a turn apart, so the shorter way
            // between them crosses zero. For example, with angle 6.0 and projRot 0.2 the gap is
            // 5.8, wrapped is set, and the rotation is increased.
            if (angle > projRot)
            {
                if (angle - projRot > Math.PI) wrapped = true;
            }
            else
            {
                if (projRot - angle > Math.PI) wrapped = true;
            }

            if ((angle > projRot && !wrapped) || (angle < projRot && wrapped))
            {
                // Angular velocity is cleared so that only the fixed 0.03 radian step changes the
                // rotation on this call.
                projBody.AngularVelocity = 0;
                projBody.Rotation -= 0.03f;
                return true;
            }
            projBody.AngularVelocity = 0;
            projBody.Rotation += 0.03f;
            return false;
        }
    }
}

/*
 * Draws one texture nearly see-through into a fixed-size rectangle that follows the inherited
 * Position. LoadContent must run before Update or Draw, since both read the texture's size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace OreSome
{
    public class TransparentSprite : Sprite 
    {
        private Texture2D tex;
        private Rectangle backgroundRectangle;

        private string ASSETNAME = ("Sprites/Bot_Construction");
        public int SIZE = 0;

        public Vector2 mDirection = Vector2.Zero;
        public Vector2 mSpeed = Vector2.Zero;
        public Vector2 mStartingPosition = Vector2.Zero;
        public float rotation = 0;

        public TransparentSprite(int width, int height, String assetname)
        {
            ASSETNAME = assetname;            
            // Only the width is kept here; the height lives in the rectangle alone.
            SIZE = width;
            this.backgroundRectangle = new Rectangle(0, 0, width, height);               
        }

        public void LoadContent(ContentManager theContentManager)
        {
            tex = theContentManager.Load<Texture2D>(ASSETNAME);
        }

        public void Update(GameTime theGameTime)
        {
            // Shifts by half the texture size, e.g. a 64-pixel texture at X 100 gives X 132.
            backgroundRectangle.X = (int)Position.X + tex.Width / 2;
            backgroundRectangle.Y = (int)Position.Y + tex.Height / 2;
            Size.Width = backgroundRectangle.Width;
            Size.Height = backgroundRectangle.Height;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The alpha of 10 out of 255 makes the sprite faint, and the centre origin makes it
            // rotate about its middle.
            spriteBatch.Draw(tex, backgroundRectangle, new Rectangle(0, 0, tex.Width, tex.Height), new Color(255,255,255,10), rotation, ((new Vector2(tex.Width / 2, tex.Height / 2))), SpriteEffects.None, 0);
        }        
    }
}

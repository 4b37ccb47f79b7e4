using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace OreSome
{
    /// <summary>
    /// Base of every game object with a place in the world. Position and Size are fields, so
    /// callers can set Position.X or Size.Width directly.
    /// </summary>
    public class Sprite
    {
        public Vector2 Position = Vector2.Zero;
        public Rectangle Size;

        /// <summary>
        /// Heading in radians. Block.Draw turns the sprite by it.
        /// </summary>
        public float mRotation = 0f;

        protected Texture2D mSpriteTexture;

        /// <summary>
        /// Loads the texture and takes Size from its width and height.
        /// </summary>
        public void LoadContent(ContentManager theContentManager, string theAssetName)
        {
            mSpriteTexture = theContentManager.Load<Texture2D>(theAssetName);
            Size = new Rectangle(0, 0, mSpriteTexture.Width, mSpriteTexture.Height);
        }
    }
}

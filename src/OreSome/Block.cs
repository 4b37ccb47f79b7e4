using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace OreSome
{
    /// <summary>
    /// One ore block. Each ore colour derives directly from Block, since the drills test
    /// GetType().BaseType == typeof(Block). A block with ORE_HEALTH 0 is collected on the next
    /// bore; isDestroyed flags it for removal.
    /// </summary>
    public class Block : Sprite
    {
        public int ORE_HEALTH = 0;
        public bool isDestroyed = false;

        /// <summary>
        /// Draws the block with its top-left corner at the screen point (x, y), turned by
        /// mRotation.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float x, float y)
        {
            spriteBatch.Draw(mSpriteTexture, new Vector2(x, y), null, Color.White, mRotation, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }
    }
}

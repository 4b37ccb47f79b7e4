/*
 * Block that loads the yellow block sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace OreSome
{
    class YellowOre : Block
    {
        private const string BLOCK_ASSETNAME = "Sprites/yellowblock";

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager theContentManager,
                                float x, float y)
        {
            // Position is set before the two-argument LoadContent overload loads the asset.
            Position = new Vector2(x, y);
            LoadContent(theContentManager, BLOCK_ASSETNAME);
        }        
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace OreSome
{
    class GreenOre : Block
    {
        private const string BLOCK_ASSETNAME = "Sprites/greenblock";

        public void LoadContent(ContentManager theContentManager, float x, float y)
        {
            // Position is set before the base load, which loads the green block sprite.
            Position = new Vector2(x, y);
            LoadContent(theContentManager, BLOCK_ASSETNAME);
        }
    }
}

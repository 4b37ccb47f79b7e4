/*
 * Two ore block kinds that differ only in sprite asset and starting ORE_HEALTH; each overload sets
 * health and Position, then passes its asset name to the inherited two-argument LoadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace OreSome
{
    class CyanOre : Block
    {
        private const string BLOCK_ASSETNAME = "Sprites/cyanblock";

        public void LoadContent(ContentManager theContentManager, float x, float y)
        {
            // Cyan ore gets 1 health, against 3 for purple.
            ORE_HEALTH = 1;
            Position = new Vector2(x, y);
            LoadContent(theContentManager, BLOCK_ASSETNAME);
        }
    }
    class PurpleOre : Block
    {
        private const string BLOCK_ASSETNAME = "Sprites/purpleblock";

        public void LoadContent(ContentManager theContentManager, float x, float y)
        {
            ORE_HEALTH = 3;
            Position = new Vector2(x, y);
            LoadContent(theContentManager, BLOCK_ASSETNAME);
        }
    }
}

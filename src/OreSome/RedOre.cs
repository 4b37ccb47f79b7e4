/*
 * Sets a red ore block's position, then loads its fixed sprite asset through the two-argument
 * LoadContent overload.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace OreSome
{
    class RedOre : Block
    {
        const string BLOCK_ASSETNAME = "Sprites/redblock";

        public void LoadContent(ContentManager theContentManager, float x, float y)
        {
            Position = new Vector2(x, y);
            LoadContent(theContentManager, BLOCK_ASSETNAME);
        }
    }
}

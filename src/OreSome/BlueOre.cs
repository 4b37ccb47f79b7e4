/*
 * Blue ore block: LoadContent first places the block at the given coordinates, then loads its blue
 * sprite through the base Block loader.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace OreSome
{
    class BlueOre : Block
    {
        private const string BLOCK_ASSETNAME = "Sprites/blueblock";

        public void LoadContent(ContentManager theContentManager, float x, float y)
        {
            Position = new Vector2(x, y);
            LoadContent(theContentManager, BLOCK_ASSETNAME);
        }
    }
}

/*
 * A block type with one point of ore health that takes its position from the caller and loads a
 * fixed sprite asset.
 */
using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;
using Ruminate.Utils;
using Ruminate.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace OreSome
{
    class PinkOre : Block
    {
        private const string BLOCK_ASSETNAME = "Sprites/pinkblock";
        public void LoadContent(ContentManager theContentManager, float x, float y)
        {
            ORE_HEALTH = 1;
            Position = new Vector2(x, y);
            // Calls the inherited two-argument overload with this class's asset path, after health
            // and position are set.
            LoadContent(theContentManager, BLOCK_ASSETNAME);
        }
    }
}

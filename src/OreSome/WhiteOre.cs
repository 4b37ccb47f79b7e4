/*
 * Defines a block that, when loaded, sets ORE_HEALTH to 10, places itself at (x, y) and passes the
 * white block sprite name to the Block loader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;

namespace OreSome
{
    class WhiteOre : Block
    {
        const string BLOCK_ASSETNAME = "Sprites/whiteblock";

        public void LoadContent(ContentManager theContentManager, float x, float y)
        {
            ORE_HEALTH = 10;
            Position = new Vector2(x, y);
            // Health and position are set first, before the base load runs.
            base.LoadContent(theContentManager, BLOCK_ASSETNAME);
        }
    }
}

/*
 * Defines an orange ore block with 3 health, loaded through the base Block content path.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision;
using ProjectMercury.Emitters;
using ProjectMercury;
using ProjectMercury.Controllers;

namespace OreSome
{
    class OrangeOre : Block
    {
        private const string BLOCK_ASSETNAME = "Sprites/orangeblock";
        /// <summary>
        /// Health and position are set first, then the base load runs with the orange sprite name.
        /// </summary>
        public void LoadContent(ContentManager theContentManager, float x, float y)
        {
            this.ORE_HEALTH = 3;
            this.Position = new Vector2(x, y);
            base.LoadContent(theContentManager, BLOCK_ASSETNAME);
        }
    }
}

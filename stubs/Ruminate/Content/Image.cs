// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// A picture stretched over the element's bounds.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ruminate.GUI.Framework;

namespace Ruminate.GUI.Content
{
    public class Image : Element
    {
        public Image(int x, int y, int width, int height, Texture2D texture)
            : base(new Offset(x, y, width, height))
        {
            Texture = texture;
        }

        public Image(int x, int y, Texture2D texture)
            : this(x, y, texture.Width, texture.Height, texture)
        {
        }

        public Texture2D Texture { get; set; }

        protected override void Draw()
        {
            SpriteBatch.Draw(Texture, LocationComponent.RenderBounds, Color.White);
        }
    }
}

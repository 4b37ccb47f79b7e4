// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// The skin given to RuminateGUI.SetTheme (the game's NewTheme fills it in): the label font and
// a texture tinted for panel backgrounds, borders and scroll bars.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ruminate.GUI.Framework
{
    public abstract class Theme
    {
        public SpriteFont Font { get; protected set; }
        public Texture2D Texture { get; protected set; }
        public Color PanelColor { get; protected set; }
        public Color BorderColor { get; protected set; }
        public Color BarColor { get; protected set; }
        public Color ThumbColor { get; protected set; }

        internal void DrawBox(SpriteBatch batch, Rectangle r)
        {
            batch.Draw(Texture, r, PanelColor);
            batch.Draw(Texture, new Rectangle(r.X, r.Y, r.Width, 1), BorderColor);
            batch.Draw(Texture, new Rectangle(r.X, r.Bottom - 1, r.Width, 1), BorderColor);
            batch.Draw(Texture, new Rectangle(r.X, r.Y, 1, r.Height), BorderColor);
            batch.Draw(Texture, new Rectangle(r.Right - 1, r.Y, 1, r.Height), BorderColor);
        }
    }
}

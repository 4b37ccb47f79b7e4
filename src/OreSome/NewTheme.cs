using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Ruminate.GUI.Framework;

namespace OreSome
{
    /// <summary>
    /// The game's skin for the GUI: labels use the "font" SpriteFont, and panels and scroll bars
    /// are a 1x1 white texture tinted dark and see-through, since no skin art ships with the game.
    /// </summary>
    public class NewTheme : Theme
    {
        public NewTheme(ContentManager content, RuminateGUI gui)
        {
            Font = content.Load<SpriteFont>("font");

            Texture2D white = new Texture2D(gui.GraphicsDevice, 1, 1);
            white.SetData(new Color[] { Color.White });
            Texture = white;

            // Colours are premultiplied, as SpriteBatch's default blending expects.
            PanelColor = Color.Black * 0.6f;
            BorderColor = new Color(90, 90, 130);
            BarColor = new Color(30, 30, 50) * 0.8f;
            ThumbColor = new Color(120, 120, 170);
        }
    }
}

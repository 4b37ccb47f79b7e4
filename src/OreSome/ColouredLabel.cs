/*
 * Draws a GUI label's text in a chosen colour with a chosen font. Draw is overridden to write
 * Value at the component's render location.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Ruminate.GUI.Framework;
using Ruminate.GUI.Content;
using Ruminate.Utils;
using Ruminate;

namespace OreSome
{
    public class ColouredLabel : Label
    {
        /// <summary>
        /// Defaults to -1 and is left for callers to set.
        /// </summary>
        public int Tag = -1;
        public Color colorText;
        private SpriteFont font;

        public ColouredLabel(int x, int y, string label, Color col, SpriteFont fn)
            : base(x, y, label)
        {
            font = fn;
            colorText = col;
            this.Value = label;
        }

        protected override void Draw()
        {
            // Uses the font and colour captured in the constructor for every draw.
            this.SpriteBatch.DrawString(font, this.Value, this.LocationComponent.RenderLocation, colorText);
        }
    }
}

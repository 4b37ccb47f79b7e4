// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// A line of text in the theme's font; its size is the measured text once a theme is set.
using Microsoft.Xna.Framework;
using Ruminate.GUI.Framework;

namespace Ruminate.GUI.Content
{
    public class Label : Element
    {
        private string _value;

        public Label(int x, int y, string label)
            : base(new Offset(x, y, 0, 0))
        {
            _value = label;
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                Render();
            }
        }

        protected override void Render()
        {
            if (Gui != null && Gui.Theme != null)
                LocationComponent.Size = Gui.Theme.Font.MeasureString(_value);
        }

        protected override void Draw()
        {
            if (Gui.Theme != null)
                SpriteBatch.DrawString(Gui.Theme.Font, _value, LocationComponent.RenderLocation, Color.White);
        }
    }
}

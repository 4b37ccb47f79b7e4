// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// Where an element sits: Location is its offset within its parent's child area, Size its size,
// ChildOffset the scroll shift of its children; RenderLocation/RenderBounds are the screen
// position worked out by the GUI on each Update and Draw.
using Microsoft.Xna.Framework;

namespace Ruminate.GUI.Framework
{
    public abstract class LocationComponent
    {
        public Vector2 Location { get; set; }
        public Vector2 Size { get; set; }
        public Vector2 ChildOffset { get; set; }
        public Vector2 RenderLocation { get; internal set; }
        public Rectangle RenderBounds { get; internal set; }
    }

    public class Offset : LocationComponent
    {
        public Offset(int x, int y, int width, int height)
        {
            Location = new Vector2(x, y);
            Size = new Vector2(width, height);
        }
    }
}

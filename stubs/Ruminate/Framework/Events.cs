// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// Mouse event arguments and the element event delegate.
namespace Ruminate.GUI.Framework
{
    public delegate void ElementEvent(Element sender);

    public enum MouseButton
    {
        None,
        Left,
        Right
    }

    public class MouseEventArgs
    {
        public MouseEventArgs(MouseButton button)
        {
            Button = button;
        }

        public MouseButton Button { get; private set; }
    }
}

// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// A container drawn as a theme box; children sit at their offsets inside it.
using System.Collections.Generic;
using Ruminate.GUI.Framework;

namespace Ruminate.GUI.Content
{
    public class Panel : Element
    {
        public Panel(int x, int y, int width, int height)
            : base(new Offset(x, y, width, height))
        {
        }

        public List<Element> Children
        {
            get { return ChildList; }
        }

        public void AddChild(Element child)
        {
            AddChildElement(child);
        }

        public void RemoveChild(Element child)
        {
            RemoveChildElement(child);
        }

        protected override void Draw()
        {
            if (Gui.Theme != null)
                Gui.Theme.DrawBox(SpriteBatch, LocationComponent.RenderBounds);
        }
    }
}

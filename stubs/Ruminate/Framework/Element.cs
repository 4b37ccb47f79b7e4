// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// Base of every widget: a node of the element tree with the hooks the GUI calls (Init and
// Render when attached, Update each frame, Draw inside the GUI's SpriteBatch pass, the mouse
// hooks from RuminateGUI.Update) and the events the default hooks raise.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ruminate.GUI.Framework
{
    public class Element
    {
        internal RuminateGUI Gui;
        internal Element Parent;
        internal readonly List<Element> ChildList = new List<Element>();
        // Visible part of the element and of its child area on screen.
        internal Rectangle Clip;
        internal Rectangle ChildClip;
        private bool _initialised;

        public ElementEvent ClickEvent;
        public ElementEvent ClickRightEvent;
        public ElementEvent MouseDownEvent;
        public ElementEvent MouseHoverEvent;

        protected Element(LocationComponent location)
        {
            LocationComponent = location;
            Visible = true;
        }

        public LocationComponent LocationComponent { get; set; }
        public bool Visible { get; set; }
        public bool IsHover { get; internal set; }
        public bool IsFocused { get; internal set; }

        public int width
        {
            get { return (int)LocationComponent.Size.X; }
        }

        public int height
        {
            get { return (int)LocationComponent.Size.Y; }
        }

        protected SpriteBatch SpriteBatch
        {
            get { return Gui == null ? null : Gui.SpriteBatch; }
        }

        protected virtual void Init() { }

        protected virtual void Render() { }

        /// <summary>
        /// The area children are placed and clipped in, relative to this element's top left.
        /// </summary>
        protected virtual Rectangle ChildRenderArea()
        {
            return new Rectangle(0, 0, (int)LocationComponent.Size.X, (int)LocationComponent.Size.Y);
        }

        protected virtual void MouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButton.Left && ClickEvent != null)
                ClickEvent(this);
            else if (e.Button == MouseButton.Right && ClickRightEvent != null)
                ClickRightEvent(this);
        }

        protected virtual void MouseDown(MouseEventArgs e)
        {
            if (MouseDownEvent != null)
                MouseDownEvent(this);
        }

        protected virtual void EnterHover(MouseEventArgs e) { }

        protected virtual void ExitHover(MouseEventArgs e) { }

        protected virtual void Update()
        {
            if (IsHover && MouseHoverEvent != null)
                MouseHoverEvent(this);
        }

        protected virtual void Draw() { }

        internal void AddChildElement(Element child)
        {
            child.Parent = this;
            ChildList.Add(child);
            if (Gui != null)
                child.Attach(Gui);
        }

        internal void RemoveChildElement(Element child)
        {
            if (ChildList.Remove(child))
            {
                child.Parent = null;
                child.Detach();
            }
        }

        internal void Attach(RuminateGUI gui)
        {
            Gui = gui;
            if (!_initialised)
            {
                _initialised = true;
                Init();
                Render();
            }
            foreach (Element child in ChildList)
                child.Attach(gui);
        }

        internal void Detach()
        {
            Gui = null;
            IsHover = false;
            IsFocused = false;
            foreach (Element child in ChildList)
                child.Detach();
        }

        internal void CallRender() { Render(); }
        internal Rectangle CallChildRenderArea() { return ChildRenderArea(); }
        internal void CallMouseClick(MouseEventArgs e) { MouseClick(e); }
        internal void CallMouseDown(MouseEventArgs e) { MouseDown(e); }
        internal void CallEnterHover(MouseEventArgs e) { EnterHover(e); }
        internal void CallExitHover(MouseEventArgs e) { ExitHover(e); }
        internal void CallUpdate() { Update(); }
        internal void CallDraw() { Draw(); }
    }
}

// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// Holds the top-level elements, lays the tree out (each element at its offset in its parent's
// child area), routes the mouse to the topmost element under the cursor and draws the tree
// through one SpriteBatch, children clipped to their parent with the scissor rectangle.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ruminate.GUI.Content;

namespace Ruminate.GUI.Framework
{
    public class RuminateGUI
    {
        private readonly Game _game;
        private readonly List<Element> _elements = new List<Element>();
        private readonly RasterizerState _scissor = new RasterizerState { CullMode = CullMode.None, ScissorTestEnable = true };
        private bool _started;
        private MouseState _last;
        private Element _hover, _focus, _downLeft, _downRight;

        internal SpriteBatch SpriteBatch;
        internal Theme Theme;
        internal MouseState MouseState;

        public RuminateGUI(Game game)
        {
            _game = game;
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return _game.GraphicsDevice; }
        }

        public void SetTheme(Theme theme)
        {
            Theme = theme;
            foreach (Element e in AllElements(false))
                e.CallRender();
        }

        public void AddElement(Element element)
        {
            if (_elements.Contains(element))
                return;
            _elements.Add(element);
            element.Attach(this);
        }

        public void RemoveElement(Element element)
        {
            if (_elements.Remove(element))
                element.Detach();
        }

        public void Update()
        {
            MouseState m = Mouse.GetState();
            if (!_started)
            {
                _last = m;
                _started = true;
            }
            MouseState = m;
            Arrange(_elements, Vector2.Zero, GraphicsDevice.Viewport.Bounds);
            Element over = FindAt(_elements, new Point(m.X, m.Y));

            if (over != _hover)
            {
                if (_hover != null)
                {
                    _hover.IsHover = false;
                    _hover.CallExitHover(new MouseEventArgs(MouseButton.None));
                }
                _hover = over;
                if (over != null)
                {
                    over.IsHover = true;
                    over.CallEnterHover(new MouseEventArgs(MouseButton.None));
                }
            }

            int wheel = m.ScrollWheelValue - _last.ScrollWheelValue;
            for (Element e = over; e != null && wheel != 0; e = e.Parent)
            {
                ScrollBars bars = e as ScrollBars;
                if (bars != null)
                {
                    bars.Scroll(wheel / 3);
                    break;
                }
            }

            bool leftDown = m.LeftButton == ButtonState.Pressed && _last.LeftButton == ButtonState.Released;
            bool leftUp = m.LeftButton == ButtonState.Released && _last.LeftButton == ButtonState.Pressed;
            bool rightDown = m.RightButton == ButtonState.Pressed && _last.RightButton == ButtonState.Released;
            bool rightUp = m.RightButton == ButtonState.Released && _last.RightButton == ButtonState.Pressed;
            _last = m;

            if (leftDown || rightDown)
            {
                if (_focus != null)
                    _focus.IsFocused = false;
                _focus = over;
                if (over != null)
                    over.IsFocused = true;
            }
            if (leftDown)
            {
                _downLeft = over;
                if (over != null)
                    over.CallMouseDown(new MouseEventArgs(MouseButton.Left));
            }
            if (rightDown)
            {
                _downRight = over;
                if (over != null)
                    over.CallMouseDown(new MouseEventArgs(MouseButton.Right));
            }
            if (leftUp)
            {
                if (over != null && over == _downLeft && over.Gui == this)
                    over.CallMouseClick(new MouseEventArgs(MouseButton.Left));
                _downLeft = null;
            }
            if (rightUp)
            {
                if (over != null && over == _downRight && over.Gui == this)
                    over.CallMouseClick(new MouseEventArgs(MouseButton.Right));
                _downRight = null;
            }

            foreach (Element e in AllElements(true))
                e.CallUpdate();
        }

        public void Draw()
        {
            if (SpriteBatch == null)
                SpriteBatch = new SpriteBatch(GraphicsDevice);
            Rectangle screen = GraphicsDevice.Viewport.Bounds;
            Rectangle oldScissor = GraphicsDevice.ScissorRectangle;
            Arrange(_elements, Vector2.Zero, screen);
            DrawClipped(_elements, screen);
            GraphicsDevice.ScissorRectangle = oldScissor;
        }

        private void DrawClipped(List<Element> list, Rectangle clip)
        {
            if (clip.Width <= 0 || clip.Height <= 0)
                return;
            Begin(clip);
            foreach (Element e in list)
            {
                if (!e.Visible)
                    continue;
                e.CallDraw();
                if (e.ChildList.Count > 0)
                {
                    SpriteBatch.End();
                    DrawClipped(e.ChildList, e.ChildClip);
                    Begin(clip);
                }
            }
            SpriteBatch.End();
        }

        private void Begin(Rectangle clip)
        {
            GraphicsDevice.ScissorRectangle = clip;
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, _scissor);
        }

        // Works out every element's screen position and visible part, parents first.
        private void Arrange(List<Element> list, Vector2 origin, Rectangle clip)
        {
            foreach (Element e in list)
            {
                LocationComponent lc = e.LocationComponent;
                lc.RenderLocation = origin + lc.Location;
                lc.RenderBounds = new Rectangle((int)lc.RenderLocation.X, (int)lc.RenderLocation.Y, (int)lc.Size.X, (int)lc.Size.Y);
                e.Clip = Rectangle.Intersect(lc.RenderBounds, clip);
                if (e.ChildList.Count > 0)
                {
                    ScrollBars bars = e as ScrollBars;
                    if (bars != null)
                        bars.ClampOffset();
                    Rectangle area = e.CallChildRenderArea();
                    area.Offset(lc.RenderBounds.X, lc.RenderBounds.Y);
                    e.ChildClip = Rectangle.Intersect(area, clip);
                    Arrange(e.ChildList, new Vector2(area.X, area.Y) + lc.ChildOffset, e.ChildClip);
                }
            }
        }

        // The topmost visible element under p: later siblings and children are drawn on top.
        private Element FindAt(List<Element> list, Point p)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Element e = list[i];
                if (!e.Visible)
                    continue;
                if (e.ChildList.Count > 0 && e.ChildClip.Contains(p))
                {
                    Element child = FindAt(e.ChildList, p);
                    if (child != null)
                        return child;
                }
                if (e.Clip.Contains(p))
                    return e;
            }
            return null;
        }

        private List<Element> AllElements(bool visibleOnly)
        {
            List<Element> all = new List<Element>();
            Collect(_elements, all, visibleOnly);
            return all;
        }

        private static void Collect(List<Element> list, List<Element> all, bool visibleOnly)
        {
            foreach (Element e in list)
            {
                if (visibleOnly && !e.Visible)
                    continue;
                all.Add(e);
                Collect(e.ChildList, all, visibleOnly);
            }
        }
    }
}

// Stand-in for the Ruminate GUI library: a plain replacement written from the game's calls.
// A container whose children scroll (ChildOffset) when they reach past it: a vertical bar on
// the right, a horizontal one at the bottom when the content is wider; the mouse wheel scrolls
// it and dragging a bar moves the content.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ruminate.GUI.Framework;

namespace Ruminate.GUI.Content
{
    public class ScrollBars : Element
    {
        private const int Bar = 10;
        // 0: not dragging, 1: the vertical bar, 2: the horizontal bar.
        private int _drag;

        public ScrollBars(int x, int y, int width, int height)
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

        private Vector2 ContentSize()
        {
            Vector2 max = Vector2.Zero;
            foreach (Element child in ChildList)
            {
                if (child.Visible)
                    max = Vector2.Max(max, child.LocationComponent.Location + child.LocationComponent.Size);
            }
            return max;
        }

        protected override Rectangle ChildRenderArea()
        {
            Vector2 size = LocationComponent.Size;
            int w = (int)size.X - Bar;
            int h = ContentSize().X > w ? (int)size.Y - Bar : (int)size.Y;
            return new Rectangle(0, 0, w, h);
        }

        internal void ClampOffset()
        {
            Rectangle area = ChildRenderArea();
            Vector2 content = ContentSize();
            Vector2 o = LocationComponent.ChildOffset;
            o.X = MathHelper.Clamp(o.X, Math.Min(0, area.Width - content.X), 0);
            o.Y = MathHelper.Clamp(o.Y, Math.Min(0, area.Height - content.Y), 0);
            LocationComponent.ChildOffset = o;
        }

        internal void Scroll(int pixels)
        {
            LocationComponent.ChildOffset += new Vector2(0, pixels);
            ClampOffset();
        }

        // Thumb position and length along a track of the given length.
        private static void Thumb(float track, float view, float content, float offset, out float pos, out float length)
        {
            length = Math.Min(track, Math.Max(10, track * view / content));
            pos = -offset / (content - view) * (track - length);
        }

        private Rectangle VerticalBar(Rectangle area)
        {
            Rectangle b = LocationComponent.RenderBounds;
            return new Rectangle(b.Right - Bar, b.Y, Bar, area.Height);
        }

        private Rectangle HorizontalBar(Rectangle area)
        {
            Rectangle b = LocationComponent.RenderBounds;
            return new Rectangle(b.X, b.Bottom - Bar, area.Width, Bar);
        }

        protected override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButton.Left)
            {
                Rectangle area = ChildRenderArea();
                Point p = new Point(Gui.MouseState.X, Gui.MouseState.Y);
                if (VerticalBar(area).Contains(p))
                    _drag = 1;
                else if (area.Height < LocationComponent.Size.Y && HorizontalBar(area).Contains(p))
                    _drag = 2;
            }
            base.MouseDown(e);
        }

        protected override void Update()
        {
            if (_drag != 0)
            {
                if (Gui.MouseState.LeftButton == ButtonState.Released)
                {
                    _drag = 0;
                }
                else
                {
                    Rectangle area = ChildRenderArea();
                    Vector2 content = ContentSize();
                    Vector2 o = LocationComponent.ChildOffset;
                    float pos, length;
                    if (_drag == 1 && content.Y > area.Height)
                    {
                        Rectangle bar = VerticalBar(area);
                        Thumb(bar.Height, area.Height, content.Y, o.Y, out pos, out length);
                        o.Y = -(Gui.MouseState.Y - bar.Y - length / 2) / (bar.Height - length) * (content.Y - area.Height);
                    }
                    else if (_drag == 2 && content.X > area.Width)
                    {
                        Rectangle bar = HorizontalBar(area);
                        Thumb(bar.Width, area.Width, content.X, o.X, out pos, out length);
                        o.X = -(Gui.MouseState.X - bar.X - length / 2) / (bar.Width - length) * (content.X - area.Width);
                    }
                    LocationComponent.ChildOffset = o;
                    ClampOffset();
                }
            }
            base.Update();
        }

        protected override void Draw()
        {
            Theme theme = Gui.Theme;
            if (theme == null)
                return;
            theme.DrawBox(SpriteBatch, LocationComponent.RenderBounds);
            Rectangle area = ChildRenderArea();
            Vector2 content = ContentSize();
            Vector2 o = LocationComponent.ChildOffset;
            float pos, length;
            Rectangle bar = VerticalBar(area);
            SpriteBatch.Draw(theme.Texture, bar, theme.BarColor);
            if (content.Y > area.Height)
            {
                Thumb(bar.Height, area.Height, content.Y, o.Y, out pos, out length);
                SpriteBatch.Draw(theme.Texture, new Rectangle(bar.X, bar.Y + (int)pos, bar.Width, (int)length), theme.ThumbColor);
            }
            if (content.X > area.Width)
            {
                bar = HorizontalBar(area);
                SpriteBatch.Draw(theme.Texture, bar, theme.BarColor);
                Thumb(bar.Width, area.Width, content.X, o.X, out pos, out length);
                SpriteBatch.Draw(theme.Texture, new Rectangle(bar.X + (int)pos, bar.Y, (int)length, bar.Height), theme.ThumbColor);
            }
        }
    }
}

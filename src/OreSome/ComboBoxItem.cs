/*
 * One entry of a combo box list, drawn as a texture with its label on top. Hovering tints the
 * entry blue and raises ClickEvent, and leaving restores white. A left click copies the label into
 * the parent combo box and asks ShipyardMenu.AddComboMenu to toggle the list, then marks the
 * parent collapsed. A right click raises ClickRightEvent instead.
 */
using System;
using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;
using Ruminate.Utils;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace OreSome
{
    public class ComboBoxItem: Element
    {
        public int width = 30;
        public int height = 30;
        SlidingDoorRenderer _slidingDoorRenderer;

        TextRenderer _textRenderer;

        Texture2D _text;
        Texture2D _default;
        Texture2D _hover;
        Texture2D _pressed;

        public Texture2D texture;

        public Color col = Color.White;
        public ElementEvent MouseDownEvent;

        public Vector2 buttonPos;

        public int Tag = 0;

        public ComboBox parent;
        public string Label { get; set; }
        public ElementEvent ClickEvent { get; set; }
        public ElementEvent ClickRightEvent { get; set; }

        /// <summary>
        /// The offset places the item at (x, y) with zero size; Init later sets the real size from
        /// the texture.
        /// </summary>
        public ComboBoxItem(int x, int y, string label, ElementEvent buttonEvent, Texture2D tex, ComboBox par) : base(new Offset(x, y, 0, 0))  { 
            this.texture = tex;
            this.ClickEvent = buttonEvent;
            Label = label;
            this.parent = par;
        }

        /// <summary>
        /// Only the width is checked: a 20-pixel-wide texture gets a 30 by 30 area, while a 40 by
        /// 10 texture keeps 40 by 10.
        /// </summary>
        protected override void Init()
        {
            if (this.texture.Width < 30)
            {
                LocationComponent.Size = new Vector2(30, 30);
            }
            else
            {
                LocationComponent.Size = new Vector2(this.texture.Width, this.texture.Height);
            }
            

        }

        protected override void Render()
        {
            var size = new Vector2(30, 30);
        }

        /// <summary>
        /// Uses the width and height fields, 30 by 30 by default, rather than the size Init set.
        /// </summary>
        protected override Rectangle ChildRenderArea()
        {
            return new Rectangle((int)LocationComponent.Location.X, (int)LocationComponent.Location.Y, width, height);
        }

        protected override void MouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButton.Left)
            {
                parent.Label = this.Label;
                // Passes the negation of expanded, read before the next line clears it.
                ShipyardMenu.AddComboMenu(parent,!parent.expanded);
                parent.expanded = false;
            }
            else if (e.Button == MouseButton.Right)
            {
                if (ClickRightEvent != null)
                    ClickRightEvent(this);
            }
        }

        protected override void MouseDown(MouseEventArgs e)
        {
            if (MouseDownEvent != null)
                MouseDownEvent(this);
        }

        /// <summary>
        /// ClickEvent is raised only while the item is still white, so it fires once until
        /// ExitHover resets the colour.
        /// </summary>
        protected override void EnterHover(MouseEventArgs e)
        {
            if (col == Color.White)
            {
                col = new Color(100, 100, 255);
                if (ClickEvent != null)
                    ClickEvent(this);
            }
            
        }

        protected override void ExitHover(MouseEventArgs e)
        {
            if (col != Color.White)
            {
                col = Color.White;
            }
        }

        protected override void Update()
        {
            
        }

        protected override void Draw()
        {
            // Items whose label is empty or only whitespace are always drawn white, so they never
            // show the hover tint.
            if (Label.Trim().Equals(""))
                col = Color.White;

            // The texture is stretched to width by height at the render bounds' corner, and the
            // label is drawn over it at layer depth 0.5.
            SpriteBatch.Draw(texture, new Rectangle(LocationComponent.RenderBounds.Left, LocationComponent.RenderBounds.Top, width, height), col);
            SpriteBatch.DrawString(Global.fn, Label, LocationComponent.RenderLocation, col, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
        }
}
    }

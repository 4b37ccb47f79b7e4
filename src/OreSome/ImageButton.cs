/*
 * A clickable GUI element draws a texture and a text label in one tint colour. It passes
 * left-click, right-click, mouse-down and hover input to ElementEvent handlers that the caller
 * supplies, and skips any that are null. The tint also records click state: a left click turns it
 * blue and fires ClickEvent only while it is white. Draw resets it to white only when the label is
 * blank.
 */
using System;
using Ruminate;
using Ruminate.GUI.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ruminate.GUI.Content;
using Microsoft.Xna.Framework.Graphics;

namespace OreSome { 
    public class ImageButton : Element {
        private SlidingDoorRenderer _slidingDoorRenderer;
        private TextRenderer _textRenderer;

        private Texture2D _text;
        private Texture2D _default;
        private Texture2D _hover;
        private Texture2D _pressed;
        public Texture2D texture;

        /// <summary>
        /// These fields hide the base members and set both the drawn texture size and
        /// ChildRenderArea. Init sets LocationComponent.Size separately, so the two sizes can
        /// differ.
        /// </summary>
        public new int width = 30;
        public new int height = 30;
        public int Tag = 0;


        public new ElementEvent MouseDownEvent;
        public new ElementEvent MouseHoverEvent;

        private string _label;
        public string Label {
            get { return _label; }
            set { _label = value; }
        }

        public Vector2 buttonPos;

        public bool small=false;

        public Color col=Color.White;

        /// <summary>
        /// A small button is 5x5 in both sizes. A normal one is always drawn at 30x30, whatever
        /// size its texture is.
        /// </summary>
        public ImageButton(int x, int y, string label, ElementEvent buttonEvent, Texture2D tex,bool newsmall=false)
            : base(new Offset(x, y, 0, 0)) {
            if (newsmall)
            {
                small = newsmall;
                width = 5;
                height = 5;
            }
            texture =tex;
            ClickEvent = buttonEvent;
            Label = label;   
        }


        private ElementEvent _click;
		private ElementEvent _clickRight;

        public new ElementEvent ClickEvent {
            get { return _click; }
            set { _click = value; }
        }

		public new ElementEvent ClickRightEvent
		{
			get { return _clickRight; }
			set { _clickRight = value; }
		}

        /// <summary>
        /// Non-small buttons read texture.Width here, so they need a non-null texture. A
        /// 20-pixel-wide texture gets a 30x30 area, and a 64x48 texture gets 64x48.
        /// </summary>
        protected override void Init() {

            if (small)
            {
                LocationComponent.Size =new Vector2(5,5);
            }
            else
            {
                if (texture.Width < 30)
                {
                    LocationComponent.Size = new Vector2(30, 30);
                }
                else
                {
                    LocationComponent.Size = new Vector2(texture.Width, texture.Height);
                }
            }
        }

        protected override void Render() {
        }

        protected override Rectangle ChildRenderArea() {
            return new Rectangle((int)LocationComponent.Location.X, (int)LocationComponent.Location.Y, width, height);
        }

        protected override void MouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButton.Left)
            {

                // This acts as a latch: the first left click sets the tint to (100,100,255) and
                // fires ClickEvent. Later left clicks do nothing until Draw restores white, which
                // happens only for a blank label.
                if (col == Color.White)
                {
                    col = new Color(100, 100, 255);
                    if (ClickEvent != null)
                    {
                        ClickEvent(this);
                    }
                }
            }
            else if (e.Button == MouseButton.Right)
            {
                if (ClickRightEvent != null)
                {
                    ClickRightEvent(this);
                }
            }
        }


        protected override void MouseDown(MouseEventArgs e)
        {
            if (MouseDownEvent != null)
            {
                MouseDownEvent(this);
            }
        }
        
        /// <summary>
        /// This fires on every update while the pointer is over the button, not once per entry.
        /// </summary>
        protected override void Update()
        {
                if (IsHover)
                {

                    if (MouseHoverEvent != null)
                    {
                        MouseHoverEvent(this);


                    }
                }
            
        }

        protected override void Draw() {

			// Trim needs a non-null Label. A label of only spaces counts as blank.
			if (Label.Trim().Equals(""))
				col = Color.White;

            SpriteBatch.Draw(texture,
                new Rectangle(LocationComponent.RenderBounds.Left,
                LocationComponent.RenderBounds.Top,
                width, height), col);
            // The label uses the same tint, so a clicked button's text also turns blue.
            SpriteBatch.DrawString(Global.fn, Label, LocationComponent.RenderLocation, col, 0, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
        }
    }
}

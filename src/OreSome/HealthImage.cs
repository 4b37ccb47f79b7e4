/*
 * HealthImage is a GUI element bound to one Bot that draws a thin translucent green health bar and
 * raises mouse events. Draw scales the bar's length by the bot's current health over its maximum,
 * at up to 120 pixels. A left click tints the element and raises ClickEvent only while col is
 * still White; a right click raises ClickRightEvent every time. Pressing raises MouseDownEvent,
 * and each Update while hovered raises MouseHoverEvent.
 */
using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;
using Ruminate.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace OreSome
{
    public class HealthImage : Element
    {
        private SlidingDoorRenderer _slidingDoorRenderer;
        private TextRenderer _textRenderer;
        private Texture2D _text;
        private Texture2D _default;
        private Texture2D _hover;
        private Texture2D _pressed;
        private Texture2D _rect;
        public Texture2D texture;

        public ElementEvent MouseDownEvent;
        public ElementEvent MouseHoverEvent;

        public Vector2 buttonPos = new Vector2();
        
        public int width = 30;
        public int height = 30;
        public int Tag = 0;

        public string Label { get; set; }
        public ElementEvent ClickEvent { get; set; }
        public ElementEvent ClickRightEvent { get; set; }
        
        private int xPos = 0;
        private int yPos = 0;
        public Color col = Color.White;

        private Bot b;

        /// <summary>
        /// Stores the bot whose health is drawn and places the element at (x, y) through both the
        /// offset and LocationComponent.
        /// </summary>
        public HealthImage(int x, int y, Bot nBot) : base(new Offset(x, y, 0, 0))
        {
            b = nBot;
            xPos = x;
            yPos = y;
            this.LocationComponent.Location = new Vector2((float)xPos, (float)yPos);
        }

        protected override void Init()
        {
           
        }

        protected override void Render()
        {
            Vector2 size = new Vector2();

            size = new Vector2(30, 30);

            
        }

        /// <summary>
        /// Uses the element's location with the width and height fields, 30 by 30 by default.
        /// </summary>
        protected override Rectangle ChildRenderArea()
        {
            return new Rectangle((int)LocationComponent.Location.X, (int)LocationComponent.Location.Y, width, height);
        }

        protected override void MouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButton.Left)
            {
                // Once col leaves White, later left clicks do nothing until something sets it back
                // to White.
                if (col == Color.White)
                {
                    col = new Color(100, 100, 255);
                    if (ClickEvent != null)
                    {
                        ClickEvent(this);
                    }
                }
            }
            else if(e.Button == MouseButton.Right)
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

        protected override void Draw()
        {
            // A 1x1 texture is created on the first Draw call and reused afterwards.
            if (_rect == null)
            {
                _rect = new Texture2D(this.SpriteBatch.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
                int[] i = new int[1];
                i[0] = 0xFFFFFF;
                _rect.SetData(i, 0, _rect.Width * _rect.Height);
            }
            Texture2D rect = _rect;

            Color color = new Color(0, 255, 0, 100);

            // Health fraction: 25 of 50 gives 0.5 and a bar 60 pixels long.
            double perc = (double)(b.BOT_CURRENTHEALTH) / (double)(b.BOT_MAXHEALTH);
            // The local width hides the field; the bar scales to 120 pixels, not to the 30-pixel
            // field used by ChildRenderArea.
            double width = 120 * perc;
            this.SpriteBatch.Draw(rect, new Rectangle((int)LocationComponent.RenderLocation.X, (int)LocationComponent.RenderLocation.Y, (int)width, 2), color);

        }
    }
}

/*
 * Defines a clickable combo-box element for the Ruminate GUI. It draws a stretched background, a
 * text label and a small arrow icon, and passes left clicks, right clicks and mouse-down to
 * ElementEvent delegates set by the caller. Opening and closing go through the shared
 * ShipyardMenu.comboBoxes list. A left click opens or closes this box's menu through
 * ShipyardMenu.AddComboMenu only when no other box is open; otherwise it collapses every open box.
 * Draw reads the expanded flag to flip the arrow, so the flag has to change together with each
 * AddComboMenu call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using Ruminate.GUI.Content.Framework;
using Ruminate.GUI.Framework;
using Ruminate.GUI.Content;
using Ruminate.Utils;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
namespace OreSome
{
    public class ComboBox : Element
    {
        #region Fields

        private SlidingDoorRenderer _slidingDoorRenderer;
        private Texture2D _text, _default, _hover, _pressed;

        public Texture2D texture, textureIcon;
        #endregion

        #region Properties

        /// <summary>
        /// The Event that should be executed
        /// </summary>
        public ElementEvent MouseDownEvent;
        public Vector2 buttonPos;
        private string _label;
        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        private ElementEvent _clickEvent;
        public ElementEvent ClickEvent
        {
            get { return _clickEvent; }
            set { _clickEvent = value; }
        }

        private ElementEvent _clickRightEvent;
        public ElementEvent ClickRightEvent {
            get { return _clickRightEvent; }
            set { _clickRightEvent = value; }
        }

        #endregion


        #region Rendering

        /// <summary>
        /// Draw and ChildRenderArea use these values, but Init sets the layout size from the
        /// constant 130 by 30, so the two agree only at the defaults.
        /// </summary>
        public int width = 130, height = 30;

        public int Tag = 0;

        public List<string> items = new List<string>();

        /// <summary>
        /// Tint passed to every draw call, for the background, the label and the arrow alike.
        /// </summary>
        public Color col = Color.White;
        #endregion
        /// <summary>
        /// True while this box's menu is open; MouseClick changes it in step with
        /// ShipyardMenu.AddComboMenu, and Draw uses it to choose the arrow's orientation.
        /// </summary>
        public bool expanded = false;
        public int selectedIndex = -1;
        #region Methods
        /// <summary>
        /// Creates a new ComboBox with an offset location and text value.
        /// </summary>
        /// <param name="x">The offset from the element's parent in the horizontal direction</param>
        /// <param name="y">The offset from the element's parent in the vertical direction</param>
        /// <param name="label">The text rendered on the combo box</param>
        /// <param name="buttonEvent">The event to execute upon clicking the combo box.</param>
        public ComboBox(int x, int y, string label, ElementEvent buttonEvent)
            : base(new Offset(x, y, 0, 0))
        {

            // Both textures come from the shared Global.content manager, which therefore has to be
            // ready before any ComboBox is constructed.
            texture = Global.content.Load<Texture2D>("Sprites/combo");

            textureIcon = Global.content.Load<Texture2D>("Sprites/comboIcon");
            ClickEvent = buttonEvent;
            Label = label;

        }
        protected override void Init()
        {
            LocationComponent.Size = new Vector2(130, 30);
        }

        protected override void Render()
        {
            Vector2 v = new Vector2(130, 30);
        }
        protected override Rectangle ChildRenderArea()
        {
            // Children are confined to a width by height rectangle at the unscaled Location, not
            // at RenderLocation.
            return new Rectangle((int)LocationComponent.Location.X, (int)LocationComponent.Location.Y, width, height);
        }
        protected override void MouseClick(MouseEventArgs e)
        {
            // ClickEvent fires before the expansion logic, so a handler sees expanded as it was
            // before this click.
            if (e.Button == MouseButton.Left)
            {
                if (ClickEvent != null)
                {
                    ClickEvent(this);
                }

                // justThis stays true only if no other box in the shared list is expanded; this
                // box's own state is ignored, so a second click on an open box can close it.
                bool justThis = true;
                for (int i = 0; i < ShipyardMenu.comboBoxes.Count; i++)
                {
                    if (ShipyardMenu.comboBoxes[i].expanded && ShipyardMenu.comboBoxes[i] != this) justThis = false;
                }

                if (justThis)
                {
                    // Passing !expanded before flipping the flag opens a closed menu and closes an
                    // open one, e.g. closed gives AddComboMenu(this, true), then expanded becomes
                    // true.
                    ShipyardMenu.AddComboMenu(this, !expanded);
                    expanded = !expanded;
                }
                else
                {
                    // When another box is open, the click only collapses every open box, this one
                    // included if open, and does not open this box; a further click is needed.
                    for (int i = 0; i < ShipyardMenu.comboBoxes.Count; i++)
                    {
                        if (ShipyardMenu.comboBoxes[i].expanded)
                        {
                            ShipyardMenu.AddComboMenu(ShipyardMenu.comboBoxes[i], false);
                            ShipyardMenu.comboBoxes[i].expanded = false;
                        }
                    }
                }
            }
            else if (e.Button == MouseButton.Right)
            {
                // Right clicks never change expansion; they only call ClickRightEvent when it is
                // set.
                if (ClickRightEvent != null)
                {
                    ClickRightEvent(this);
                }
            }
        }
        protected override void MouseDown(MouseEventArgs e)
        {
            // Fires on press, apart from MouseClick, and only calls MouseDownEvent when it is set.
            if (MouseDownEvent != null)
            {
                MouseDownEvent(this);
            }
        }
        protected override void Update()
        {

        }
        protected override void Draw()
        {
            SpriteBatch.Draw(texture, new Rectangle(LocationComponent.RenderBounds.Left, LocationComponent.RenderBounds.Top, width, height), col);

            // Label is drawn 5 pixels in from the top-left corner, at layer depth 0.5.
            SpriteBatch.DrawString(Global.fn, Label, LocationComponent.RenderLocation + new Vector2(5, 5), col, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);

            if (!expanded)
            {
                // The collapsed arrow sits 18 pixels in from the right edge and 10 from the top;
                // with width 130 its square spans Left+112 to Left+122.
                SpriteBatch.Draw(textureIcon, new Rectangle(LocationComponent.RenderBounds.Left + width - 18, LocationComponent.RenderBounds.Top + 10, 10, 10), col);
            }
            else
            {
                // Rotating by pi spins the icon about its top-left corner, which sends it up and
                // to the left of the target point. The point is therefore moved by 10 in x and in
                // y, so the flipped icon lands in the same square as the collapsed one.
                SpriteBatch.Draw(textureIcon, new Rectangle(LocationComponent.RenderBounds.Left + width - 18 + 10, LocationComponent.RenderBounds.Top + 10 + 10, 10, 10), new Rectangle(0, 0, 10, 10), col, (float)Math.PI, new Vector2(), SpriteEffects.None, 0f);

            }
        }
        #endregion


    }
}

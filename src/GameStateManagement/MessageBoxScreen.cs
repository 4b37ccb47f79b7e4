#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion


//-----------------------------------------------------------------------------
// Yes no message box.
//-----------------------------------------------------------------------------
namespace GameStateManagement {

    class MessageBoxScreen : GameScreen {

        #region Fields

        /// <summary>
        /// The trailing spaces pad the label so that centring on the string length shifts the
        /// visible word left. usageText2 does the same with leading spaces.
        /// </summary>
        const string usageText = "OK     "; //nice trick I found : so that the text is located in the middle, does damn work btw
        const string usageText2   = "  Cancel";

        string message;
        Texture2D gradientTexture;

        MouseState aPrevMouse;


        bool okHovered = false;
        bool cancelHovered = false;
        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor for a message box with the OK and Cancel prompt.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, true) {
        }

        /// <summary>
        /// Constructor for a message box with the OK and Cancel prompt.
        /// </summary>
        public MessageBoxScreen(string message, bool includeUsageText) {
            this.message = message;

            // As a popup, the screens beneath it keep drawing, and Draw dims them.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent MessageBoxScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent() {
            ContentManager content = ScreenManager.Game.Content;

            gradientTexture = content.Load<Texture2D>("sprites/veil");
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input) {
            PlayerIndex playerIndex;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            SpriteFont font = ScreenManager.Font;
            Vector2 usageTextSize = font.MeasureString(this.message);
            Vector2 textPosition = (viewportSize - usageTextSize) / 2;
            MouseState aCurMouse = Mouse.GetState();
            // Both buttons share a band whose bounds are exclusive. On a 600-pixel-high viewport,
            // it covers Y from 311 to 329.
            if (aCurMouse.Y > (viewport.Height / 2) +10 && aCurMouse.Y < (viewport.Height / 2) +30)
            {
                // OK is hit when X is strictly between centre-150 and centre-70, and Cancel when X
                // is strictly between centre+70 and centre+150. On an 800-pixel-wide viewport,
                // these are 251 to 329 and 471 to 549. Nothing in the middle 140 pixels is
                // selected.
                if (aCurMouse.X < viewport.Width / 2 - (2*35) && aCurMouse.X > viewport.Width / 2 - 150)
                {
                    okHovered = true;
                    cancelHovered = false;
                }
                else if (aCurMouse.X > viewport.Width / 2 + (2*35) && aCurMouse.X < viewport.Width / 2 + 150)
                {
                    okHovered = false;
                    cancelHovered = true;
                }
                else
                {
                    okHovered = false;
                    cancelHovered = false;
                }

            }
            else
            {
                okHovered = false;
                cancelHovered = false;
            }
            
            // A mouse click counts on the frame the left button is released after being pressed,
            // while the pointer is over the button. The menu-select key is checked first, so it
            // wins over cancel on the same frame.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex) || 
                (aCurMouse.LeftButton == ButtonState.Released && aPrevMouse.LeftButton == ButtonState.Pressed && okHovered))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex) ||
                (aCurMouse.LeftButton == ButtonState.Released && aPrevMouse.LeftButton == ButtonState.Pressed && cancelHovered))
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            // The mouse state is stored after the tests, so the next frame can detect the release
            // edge.
            aPrevMouse = aCurMouse;
        }


        #endregion

        #region Draw


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime) {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            // The extra 20 pixels of height leave room for the OK and Cancel row inside the
            // background.
            Vector2 textSize = font.MeasureString(message) + new Vector2(0, 20);
            
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            // The background extends 32 pixels past the text on the left and right, and 16 pixels
            // above and below it.
            const int vPad = 16;

            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);

            // Fade the popup alpha during transitions.
            Color color = Color.White * TransitionAlpha;

            spriteBatch.Begin();

            spriteBatch.Draw(gradientTexture, backgroundRectangle, color);
            spriteBatch.DrawString(font, message, textPosition, color);
            
            // Draw the usage text.
            textSize = font.MeasureString(usageText);
            textPosition = (viewportSize - textSize) / 2;
            // OK turns light blue while hovered. Otherwise it keeps the transition-faded colour.
            if (okHovered)
            {
                color = new Color(100, 100, 255);
            }
            // The labels sit 20 pixels below the centred line, with OK 100 pixels left of it and
            // Cancel 100 pixels right of it, which matches the ±70 to ±150 hit zones in
            // HandleInput.
            spriteBatch.DrawString(font, usageText, textPosition + new Vector2(-100, 20), color);

            textSize = font.MeasureString(usageText2);
            textPosition = (viewportSize - textSize) / 2;
            if (cancelHovered)
            {
                color = new Color(100, 100, 255);
            }
            else
            {
                color = Color.White;
            }
            spriteBatch.DrawString(font, usageText2, textPosition + new Vector2(100, 20), color);

            spriteBatch.End();
        }


        #endregion
    }
}

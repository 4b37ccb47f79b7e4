/*
 * Defines a menu screen titled Research with instant transitions. The player moves a wrapping
 * selection through its menu entries, and the screen closes when R is pressed. HandleInput arms
 * the close only after a pass in which R is not held and Tab is up, so an R press still held when
 * the screen first handles input does not close it. Draw sets the entries at a fixed left margin
 * and draws the title and a word-wrapped body block. WrapText does the wrapping by measuring words
 * with the screen font.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;

namespace OreSome
{
    /// <summary>
    /// The research screen is brought up over the game and
    /// is closed again by pressing R.
    /// </summary>
    class ResearchScreen : MenuScreen
    {
        /// <summary>
        /// Index into MenuEntries of the highlighted entry; HandleInput wraps it at both ends, and
        /// Draw compares it with each entry's index.
        /// </summary>
        int selectedEntry = 0;
        #region Fields

        #endregion

        #region Initialization
        /// <summary>
        /// Becomes true once R is released and Tab is up, and then stays true; until then an R
        /// press is ignored.
        /// </summary>
        bool setup = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ResearchScreen()
            : base("Research")
        {
            TransitionOnTime = TimeSpan.FromSeconds(0);
            TransitionOffTime = TimeSpan.FromSeconds(0);
            SoundEffects.StartGame();
        }
        #endregion


        public override void HandleInput(InputState input)
        {
            // The keyboard is polled directly, so R and Tab are tested as currently held, not as
            // newly pressed.
            KeyboardState state = Keyboard.GetState();

            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;

                // Moving up from the first entry wraps to the last, e.g. with 3 entries, 0 becomes
                // 2.
                if (selectedEntry < 0)
                    selectedEntry = MenuEntries.Count - 1;
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;

                // Moving down past the last entry wraps back to 0.
                if (selectedEntry >= MenuEntries.Count)
                    selectedEntry = 0;
            }
            PlayerIndex player;
            // Selection triggers nothing here; its only effect is filling player, which is later
            // passed to OnCancel.
            if (input.IsMenuSelect(ControllingPlayer, out player))
            {
            }
            if (state.IsKeyDown(Keys.R))
            {
                if (setup)
                {
                    OnCancel(player);
                }
            }
            else
            {
                if (state.IsKeyUp(Keys.Tab))
                {
                    setup = true;
                }
            }
        }



        #region Draw


        public override void Draw(GameTime gameTime)
        {
            UpdateMenuEntryLocations();

            GraphicsDevice graphics = ScreenManager.GraphicsDevice;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            spriteBatch.Begin();

            string bodyText = "";
           
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                // Only the entry at selectedEntry is highlighted, and only while the screen is
                // active.
                bool isSelected = IsActive && (i == selectedEntry);

                 // Each frame the entry is moved to x 40 and to 70 pixels above the Y that
                 // UpdateMenuEntryLocations has just assigned.
                 menuEntry.Position = new Vector2(40, menuEntry.Position.Y-70);
                menuEntry.Draw(this, isSelected, gameTime); 
            }

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Draw the menu title.
            Vector2 titlePosition = new Vector2(80, 80);
            // An origin at half the measured title size centres the title on titlePosition.
            Vector2 titleOrigin = font.MeasureString("Research") / 2;
            Color titleColor = new Color(192, 192, 192) * TransitionAlpha;
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, "Research", titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);
            // The body text reuses the title's origin and scale, so its anchor is offset by half
            // the size of the word Research.
            spriteBatch.DrawString(font, WrapText(font, bodyText, 480), new Vector2(250, titlePosition.Y + 40), new Color(192, 192, 192) * TransitionAlpha, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);
            spriteBatch.End();
        }
        #endregion
        /// <summary>
        /// Greedy word wrap: each word is added to the current line while the line's running width
        /// plus the word stays strictly under maxLineWidth; otherwise a newline starts a new line
        /// holding that word.
        /// </summary>
        public string WrapText(SpriteFont spriteFont, string text, float maxLineWidth)
        {
            string[] words = text.Split(' ');
            StringBuilder sb = new StringBuilder();
            float lineWidth = 0f;
            float spaceWidth = spriteFont.MeasureString(" ").X;
            foreach (string word in words)
            {
                Vector2 size = spriteFont.MeasureString(word);
                // E.g. with max 480, a line at 450 and a word 40 wide, 490 is not under 480, so
                // the word goes to a new line and lineWidth restarts at 40 plus one space. A word
                // wider than the limit still gets its own line, and a first word that is too wide
                // is preceded by a newline.
                if (lineWidth + size.X < maxLineWidth)
                {
                    sb.Append(word + " ");
                    // Each word's width is counted with one trailing space, matching the space
                    // appended after it.
                    lineWidth += size.X + spaceWidth;
                }
                else
                {
                    sb.Append("\n" + word + " ");
                    lineWidth = size.X + spaceWidth;
                }
            }
            return sb.ToString();
        }
    }
}

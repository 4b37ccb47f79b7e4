using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using OreSome;

namespace GameStateManagement
{
    /// <summary>
    /// The journal is brought up over the game while the journal key (Tab) is held, and goes away
    /// when it is released. The journal panels themselves are JournalMenu's GUI, drawn by the
    /// gameplay screen; this screen only takes the keys: Left and Right change tab, Up and Down
    /// move the selected entry.
    /// </summary>
    class JournalScreen : GameScreen
    {
        public JournalScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0);
            TransitionOffTime = TimeSpan.FromSeconds(0);
        }

        public override void HandleInput(InputState input)
        {
            // Reads the keyboard directly, so the key counts while held, not only on a fresh
            // press. The gameplay screen removes the panels once it sees the key up.
            KeyboardState state = Keyboard.GetState();
            if (state.IsKeyUp(KeyControls.journal))
            {
                ExitScreen();
                return;
            }

            PlayerIndex player;
            if (input.IsNewKeyPress(Keys.Left, ControllingPlayer, out player))
            {
                JournalMenu.changeMenuLeft();
            }
            if (input.IsNewKeyPress(Keys.Right, ControllingPlayer, out player))
            {
                JournalMenu.changeMenuRight();
            }

            // selectItem ignores an index past either end, so the selection stops there.
            int selected = JournalMenu.selected1;
            if (Global.journalMode == 1)
                selected = JournalMenu.selected2;
            else if (Global.journalMode == 2)
                selected = JournalMenu.selected3;

            if (input.IsMenuUp(ControllingPlayer))
            {
                JournalMenu.selectItem(selected - 1);
            }
            if (input.IsMenuDown(ControllingPlayer))
            {
                JournalMenu.selectItem(selected + 1);
            }
        }
    }
}

using System;
using Microsoft.Xna.Framework.Input;
using OreSome;

namespace GameStateManagement
{
    /// <summary>
    /// The galaxy map is brought up over the game while the map key (M) is held, and goes away
    /// when it is released. The map itself is MapMenu's GUI panel, drawn and clicked through the
    /// gameplay screen's GUI; this screen only keeps the game's own keys from acting meanwhile.
    /// </summary>
    class MapScreen : GameScreen
    {
        public MapScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0);
            TransitionOffTime = TimeSpan.FromSeconds(0);
        }

        public override void HandleInput(InputState input)
        {
            // The gameplay screen removes the map panel once it sees the key up.
            if (Keyboard.GetState().IsKeyUp(KeyControls.map))
            {
                ExitScreen();
            }
        }
    }
}

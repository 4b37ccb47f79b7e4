using System;

using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    /// <summary>
    /// Custom EventArgs which includes the PlayerIndex which triggered the event.
    /// This is used by the MenuEntry.Selected event.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        /// <summary>
        /// Immutable after construction, with no setter.
        /// </summary>
        private PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>
        /// The PlayerIndex property returns the PlayerIndex passed to
        /// the constructor.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}

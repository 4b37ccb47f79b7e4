/*
 * Carries a player index that may be null and a response that handlers can set, for save-device
 * events. The options menu handlers set Response to Force when device selection is cancelled or
 * the device disconnects.
 */
using System.Windows.Forms;

namespace EasyStorage
{
    public sealed class SaveDeviceEventArgs : System.EventArgs
    {
        // Fields
        private SaveDeviceEventResponse response;
        /// <summary>
        /// Null when no player has been assigned.
        /// </summary>
        private System.Nullable<Microsoft.Xna.Framework.PlayerIndex> playerToPrompt;

        // Methods
        public SaveDeviceEventArgs ()
        {
        }

        // Properties
        public SaveDeviceEventResponse Response
        {
            get
            {
                return response;
            }
            set
            {
                response = value;
            }
        }

        public System.Nullable<Microsoft.Xna.Framework.PlayerIndex> PlayerToPrompt
        {
            get
            {
                return playerToPrompt;
            }
            set
            {
                playerToPrompt = value;
            }
        }
    }
}

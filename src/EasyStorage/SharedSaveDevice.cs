using System;
using Microsoft.Xna.Framework.Storage;

namespace EasyStorage
{
    /// <summary>
    /// Uses this device when you have a game that uses the same save file for all
    /// players.
    /// For example, when the player on the Xbox 360 indicates that he wants to save
    /// somewhere, we should not prompt him to select a device because all users
    /// should have access to the save file. This device will always open what
    /// the player has selected for the save device, which will lead to better usability.
    /// </summary>
    public sealed class SharedSaveDevice : SaveDevice
    {
        protected override void GetStorageDevice(AsyncCallback callback)
        {
            // The selector is shown without a player index, so the chosen device is not bound to
            // one player's profile.
            StorageDevice.BeginShowSelector(callback, null);
        }
    }
}

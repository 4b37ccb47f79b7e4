using System;

namespace EasyStorage
{
    /// <summary>
    /// EventArgs passed for the SaveDevicePrompt event.  
    /// </summary>
    public sealed class SaveDevicePromptEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs a new SaveDevicePromptEventArgs.
        /// </summary>
        public SaveDevicePromptEventArgs()
        {
        }

        /// <summary>
        /// Allows modifying the property that controls whether the
        /// device prompt will be shown when GetSaveDeviceAsync is called.  This is 
        /// protected by an internal setter, so external assemblies (like the 
        /// DemoGame) won't be able to set this value.
        /// </summary>
        public bool ShowDeviceSelector { get; internal set; }
    }
}

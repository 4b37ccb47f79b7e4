#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ProjectMercury.Renderers;
using Microsoft.Xna.Framework.Graphics;
using EasyStorage;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various hopefully useful ways.
    /// </summary>
    class OptionsMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry resolutionMenuEntry;
        MenuEntry screenModeMenuEntry;
        MenuEntry volumeMenuEntry;
        MenuEntry effectVolumeMenuEntry;
        MenuEntry qualityMenuEntry;
        MenuEntry controlsMenuEntry;
        /// <summary>
        /// resWidths, resHeights and resolutions are parallel arrays indexed by currentResolution.
        /// They must keep the same length and order, or Back applies a size that differs from the
        /// label shown.
        /// </summary>
        static int[] resWidths = { 800, 1024, 1152, 1280, 1360, 1400, 1600, 1920};
        static int[] resHeights = { 600, 768, 864, 720, 768, 1050, 1024, 1080};

        static string[] resolutions = { "800 x 600", "1024 x 768", "1152 x 864",
        "1280 x 720", "1360 x 768","1400 x 1050", "1600 x 1024", "1920 x 1080"};
        
        /// <summary>
        /// Falls back to index 3 (1280 x 720) only on first load when no entry matches the
        /// viewport. Because the field is static, later screens keep the last choice.
        /// </summary>
        static int currentResolution = 3;

        static string[] volumes = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
        /// <summary>
        /// Static fields are read from the globals once, at type initialisation. The stored volume
        /// must stay within 0..10 or SetMenuEntryText throws when indexing volumes.
        /// </summary>
        static int currentVolume = OreSome.Music.MusicVolume;

        static string[] effectVolumes = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
        static int currentEffectVolume = OreSome.SoundEffects.EffectVolume;

        static string[] modes = { "Windowed", "Fullscreen" };
        static int currentScreenMode = OreSome.Global.screenMode;

        static string[] quality = { "On", "Off" };
        /// <summary>
        /// Index 0 ("On") means low quality is enabled, matching QualityMenuEntrySelected.
        /// </summary>
        static int currentQuality = OreSome.Global.lowQuality==true ? 0 : 1;
        static int startingRes;
        /// <summary>
        /// The save device component that the last SaveLoadSetup of a menu screen added, which the next one replaces.
        /// </summary>
        internal static SharedSaveDevice previousSaveDevice;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base("Options")
        {
            // Create our menu entries.
            for (int i = 0; i < resolutions.Length; i++)
            {
                // Matches by text, so a viewport such as 1366 x 768 matches nothing and leaves the
                // index unchanged.
                if (resolutions[i].Equals(OreSome.Global.graphics.GraphicsDevice.Viewport.Width + " x " + OreSome.Global.graphics.GraphicsDevice.Viewport.Height))
                {
                    currentResolution = i;
                }
            }
            // Snapshot taken on open, so Back restarts only when the resolution actually changed.
            startingRes = currentResolution;
            resolutionMenuEntry = new MenuEntry(string.Empty);
            screenModeMenuEntry = new MenuEntry(string.Empty);
            volumeMenuEntry = new MenuEntry(string.Empty);
            effectVolumeMenuEntry = new MenuEntry(string.Empty);
            qualityMenuEntry = new MenuEntry(string.Empty);
            controlsMenuEntry = new MenuEntry("Controls");

            // Entries are created with empty text and filled here, from the current indices.
            SetMenuEntryText();

            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            resolutionMenuEntry.Selected += ResolutionMenuEntrySelected;
            screenModeMenuEntry.Selected += ScreenModeMenuEntrySelected;
            volumeMenuEntry.Selected += VolumeMenuEntrySelected;
            effectVolumeMenuEntry.Selected += EffectVolumeMenuEntrySelected;
            qualityMenuEntry.Selected += QualityMenuEntrySelected;
            controlsMenuEntry.Selected += ControlsMenuEntrySelected;
            backMenuEntry.Selected += BackMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resolutionMenuEntry);
            // The order of Add is the on-screen order.
            MenuEntries.Add(screenModeMenuEntry);
            MenuEntries.Add(volumeMenuEntry);
            MenuEntries.Add(effectVolumeMenuEntry);
            MenuEntries.Add(qualityMenuEntry);
            MenuEntries.Add(controlsMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }


        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
            resolutionMenuEntry.Text = "Resolution: " + resolutions[currentResolution];
            screenModeMenuEntry.Text = "Screen Mode: " + modes[currentScreenMode];
            volumeMenuEntry.Text = "Music Volume: " + volumes[currentVolume];
            effectVolumeMenuEntry.Text = "Sound Effect Volume: " + effectVolumes[currentEffectVolume];
            qualityMenuEntry.Text = "Low Quality: " + quality[currentQuality];
        }

        /// <summary>
        /// Event handler for when the controls menu is selected
        /// </summary>
        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ControlsMenuScreen(), e.PlayerIndex);
        }
        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when the Resolution menu entry is selected.
        /// </summary>
        void ResolutionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Wraps from 7 back to 0. This only moves the index; nothing is applied until Back.
            currentResolution = (currentResolution + 1) % resolutions.Length;            
            SetMenuEntryText();
        }

        /// <summary>
        /// Event handler for when the Screen Mode menu entry is selected.
        /// </summary>
        void ScreenModeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            currentScreenMode = (currentScreenMode + 1) % modes.Length;
            // Stored globally at once, but only applied to the device in BackMenuEntrySelected.
            OreSome.Global.screenMode = currentScreenMode;           
            SetMenuEntryText();
        }


        /// <summary>
        /// Event handler for when the Volume menu entry is selected.
        /// </summary>
        void VolumeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            currentVolume = (currentVolume + 1) % volumes.Length;
            // Music volume takes effect immediately, unlike the resolution.
            OreSome.Music.MusicVolume = currentVolume;
            SetMenuEntryText();
        }


        /// <summary>
        /// Event handler for when the Sound Effect Volume menu entry is selected.
        /// </summary>
        void EffectVolumeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            currentEffectVolume = (currentEffectVolume + 1) % effectVolumes.Length;
            OreSome.SoundEffects.EffectVolume = currentEffectVolume;
            SetMenuEntryText();
        }


        /// <summary>
        /// Event handler for when the Quality menu entry is selected.
        /// </summary>
        void QualityMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            currentQuality = (currentQuality + 1) % quality.Length;
            if (0 == currentQuality)
            {
                OreSome.Global.lowQuality = true;
            }
            else
            {
                OreSome.Global.lowQuality = false;
            }   
            SetMenuEntryText();
        }

        /// <summary>
        /// Every Back creates a new SharedSaveDevice and adds it in place of the previous game component.
        /// </summary>
        public void SaveLoadSetup()
        {
            EasyStorageSettings.SetSupportedLanguages(Language.French, Language.Spanish);
            SharedSaveDevice saveDevice = new SharedSaveDevice();
            if (previousSaveDevice != null)
                ScreenManager.Game.Components.Remove(previousSaveDevice);
            previousSaveDevice = saveDevice;
            ScreenManager.Game.Components.Add(saveDevice);
            // Cancelling the selector or disconnecting the device answers Force instead of letting
            // the choice lapse.
            saveDevice.DeviceSelectorCanceled += (s, e) => e.Response = SaveDeviceEventResponse.Force;
            saveDevice.DeviceDisconnected += (s, e) => e.Response = SaveDeviceEventResponse.Force;

            saveDevice.PromptForDevice();
            saveDevice.DeviceSelected += delegate(object s, EventArgs e)
            {
                // The sender is the device the player picked. It is kept globally for later saves.
                OreSome.Global.SaveDevice = (SaveDevice)s;                
            };
        }

        /// <summary>
        /// Event handler for when the Back menu entry is selected.
        /// </summary>
        void BackMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Width and height come from the same index, so the pair always matches a listed
            // resolution.
            OreSome.Global.graphics.PreferredBackBufferWidth = resWidths[currentResolution];
            OreSome.Global.graphics.PreferredBackBufferHeight = resHeights[currentResolution];
            OreSome.Global.renderer = new SpriteBatchRenderer { GraphicsDeviceService = OreSome.Global.graphics };
            // ToggleFullScreen flips the state, so it is called only when the current state
            // differs from screenMode (1 fullscreen, 0 windowed).
            if(!OreSome.Global.graphics.IsFullScreen && OreSome.Global.screenMode == 1)
                OreSome.Global.graphics.ToggleFullScreen();
            if (OreSome.Global.graphics.IsFullScreen && OreSome.Global.screenMode == 0)
                OreSome.Global.graphics.ToggleFullScreen();
            OreSome.Global.graphics.ApplyChanges();

            SaveLoadSetup();
            
 
            OreSome.SaveLoad.SaveOptions();
            // A restart is needed only when the resolution differs from the one on entry. Other
            // options apply without one.
            if (!startingRes.Equals(currentResolution))
            {
                System.Diagnostics.Process MyGameProc = new System.Diagnostics.Process();
                MyGameProc.StartInfo.FileName = System.IO.Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "OreSome.exe" : "OreSome");
                MyGameProc.StartInfo.Arguments = "";
                MyGameProc.StartInfo.UseShellExecute = false;
                // The new process starts in the executable's folder.
                MyGameProc.StartInfo.WorkingDirectory = AppContext.BaseDirectory;
                MyGameProc.StartInfo.RedirectStandardOutput = true;
                MyGameProc.Start();
                // The new process is started before this one exits.
                OreSome.Global.gameReference.Exit();
            }
            OnCancel(e.PlayerIndex);
        }        
        #endregion
    }
}

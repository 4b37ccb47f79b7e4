using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using OreSome;
using EasyStorage;

namespace GameStateManagement
{
    /// <summary>
    /// The load menu lets the user pick a saved shipyard plan to load, or go back.
    /// </summary>
    class LoadMenuScreen : MenuScreen
    {
        /// <summary>
        /// Only the shipyard plan entry and Back are added to the menu; the auto and slot entries
        /// are built and wired but never shown.
        /// </summary>
        MenuEntry autoMenuEntry;
        MenuEntry save1MenuEntry;
        MenuEntry save2MenuEntry;
        MenuEntry save3MenuEntry;
        MenuEntry savePlanMenuEntry;
        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public LoadMenuScreen()
            : base("Load")
        {
            // add our menu entries
            autoMenuEntry = new MenuEntry(string.Empty);
            save1MenuEntry = new MenuEntry(string.Empty);
            save2MenuEntry = new MenuEntry(string.Empty);
            save3MenuEntry = new MenuEntry(string.Empty);
            savePlanMenuEntry = new MenuEntry(string.Empty);

            SetMenuEntryText();

            MenuEntry backMenuEntry = new MenuEntry("Back");

            // hook up menu event handlers
            autoMenuEntry.Selected += AutoMenuEntrySelected;
            save1MenuEntry.Selected += Save1MenuEntrySelected;
            save2MenuEntry.Selected += Save2MenuEntrySelected;
            save3MenuEntry.Selected += Save3MenuEntrySelected;
            savePlanMenuEntry.Selected += SavePlanMenuEntrySelected;
            backMenuEntry.Selected += BackMenuEntrySelected;

            // add entries to the menu
            MenuEntries.Add(savePlanMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// Entry text is set apart from construction, so every entry is created with an empty label
        /// first.
        /// </summary>
        void SetMenuEntryText()
        {
            autoMenuEntry.Text = "Load Last Auto Save";
            save1MenuEntry.Text = "Load Slot 1";
            save2MenuEntry.Text = "Load Slot 2";
            save3MenuEntry.Text = "Load Slot 3";
            savePlanMenuEntry.Text = "Load Shipyard Plan";
        }

        #region Handle Input
        /// <summary>
        /// Set nowhere in this class.
        /// </summary>
        static int startingRes;
        /// <summary>
        /// Event handler for when the Load Last Auto Save menu entry is selected.
        /// </summary>
        void AutoMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The slot loads differ only in the file name passed as the second argument.
            Global.gScreen = new GameplayScreen(false, Global.fileName_auto, false, false);
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameScreen[] { Global.gScreen});

            // The storage device is set up after the loading screen has been queued, so it is
            // prompted for while the load is under way.
            SaveLoadSetup();
        }


        /// <summary>
        /// Event handler for when the Load Slot 1 menu entry is selected.
        /// </summary>
        void Save1MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Global.gScreen = new GameplayScreen(false, Global.fileName_save1, false, false);
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameScreen[] { Global.gScreen});

            SaveLoadSetup();
        }

        /// <summary>
        /// Event handler for when the Load Slot 2 menu entry is selected.
        /// </summary>
        void Save2MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Global.gScreen = new GameplayScreen(false, Global.fileName_save2, false, false);
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameScreen[] { Global.gScreen});

            SaveLoadSetup();
        }

        /// <summary>
        /// Event handler for when the Load Slot 3 menu entry is selected.
        /// </summary>
        void Save3MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Global.gScreen = new GameplayScreen(false, Global.fileName_save3, false, false);
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameScreen[] { Global.gScreen});

            SaveLoadSetup();
        }

        /// <summary>
        /// Event handler for when the Load Shipyard Plan menu entry is selected.
        /// </summary>
        void SavePlanMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            string s = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory);
            // Plans are looked for in the Plans folder beside the executable.
            s += "/Plans/";
            ofd.InitialDirectory = s;
            ofd.Title = "Load Plan";
            ofd.Filter = "All Files (*.*)|*.*";

            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // When the name holds no backslash, LastIndexOf returns -1 and the whole name is
                // kept.
                int longNameRemove = ofd.FileName.LastIndexOf("\\");
                string fileName = ofd.FileName.Substring(longNameRemove + 1, ofd.FileName.Length - longNameRemove - 1);

                // The full path is passed on rather than the bare name, and both trailing flags
                // are true, unlike the slot loads.
                Global.gScreen = new GameplayScreen(false, ofd.FileName, true, true);
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                   new GameScreen[] { Global.gScreen });

                SaveLoadSetup();
            }
        }

        #region Easy Storage Device
        /// <summary>
        /// Creates a new SharedSaveDevice on every load and adds it to the game components in
        /// place of the previous one.
        /// </summary>
        public void SaveLoadSetup()
        {
            EasyStorageSettings.SetSupportedLanguages(Language.French, Language.Spanish);
            SharedSaveDevice storageDevice = new SharedSaveDevice();
            if (OptionsMenuScreen.previousSaveDevice != null)
                ScreenManager.Game.Components.Remove(OptionsMenuScreen.previousSaveDevice);
            OptionsMenuScreen.previousSaveDevice = storageDevice;
            ScreenManager.Game.Components.Add(storageDevice);

            // Force makes the device selector come back after a cancel or disconnect instead of
            // going on without storage.
            storageDevice.DeviceSelectorCanceled += (s, e) => e.Response = SaveDeviceEventResponse.Force;

            storageDevice.DeviceDisconnected += (s, e) => e.Response = SaveDeviceEventResponse.Force;

            storageDevice.PromptForDevice();

            // Global.SaveDevice is only set once a device has been picked; until then it keeps its
            // earlier value.
            storageDevice.DeviceSelected += (s, e) =>
            {
                Global.SaveDevice = (SaveDevice)s;
            };
        }
        #endregion

        void BackMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }
        #endregion
    }
}

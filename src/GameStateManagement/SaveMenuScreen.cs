#region Using Statements
using System;
using OreSome;
using System.Windows.Forms;
using EasyStorage;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// The save menu screen lets the player save to a slot or save a ship plan.
    /// </summary>
    class SaveMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry save1MenuEntry;
        MenuEntry save2MenuEntry;
        MenuEntry save3MenuEntry;
        MenuEntry savePlanEntry;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public SaveMenuScreen()
            : base("Save")
        {
            // Create our menu entries.
            save1MenuEntry = new MenuEntry(string.Empty);
            save2MenuEntry = new MenuEntry(string.Empty);
            save3MenuEntry = new MenuEntry(string.Empty);
             savePlanEntry = new MenuEntry("Save Plan");
            SetMenuEntryText();

            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            save1MenuEntry.Selected += Save1MenuEntrySelected;
            save2MenuEntry.Selected += Save2MenuEntrySelected;
            save3MenuEntry.Selected += Save3MenuEntrySelected;
            savePlanEntry.Selected += SavePlanMenuEntrySelected;
            backMenuEntry.Selected += BackMenuEntrySelected;

            // Add entries to the menu.

            if (!OreSome.Global.shipyard)
            {
                MenuEntries.Add(save1MenuEntry);
                MenuEntries.Add(save2MenuEntry);
                MenuEntries.Add(save3MenuEntry);
            }
            else
            {
                MenuEntries.Add(savePlanEntry);
            }
            
            MenuEntries.Add(backMenuEntry);
        }

        void SetMenuEntryText()
        {
            save1MenuEntry.Text = "Save Slot 1";
            save2MenuEntry.Text = "Save Slot 2";
            save3MenuEntry.Text = "Save Slot 3";
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Auto menu entry is selected.
        /// </summary>
        void AutoMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            OreSome.Global.gScreen = new GameplayScreen(false, OreSome.Global.fileName_auto, false, false);
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                               OreSome.Global.gScreen);

            SaveLoadSetup();

            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Save 1 menu entry is selected.
        /// </summary>
        void Save1MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // OnCancel closes this screen once the save call has returned.
            OreSome.SaveLoad.Save(OreSome.Global.fileName_save1);
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Save 2 menu entry is selected.
        /// </summary>
        void Save2MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            OreSome.SaveLoad.Save(OreSome.Global.fileName_save2);
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Save 3 menu entry is selected.
        /// </summary>
        void Save3MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            OreSome.SaveLoad.Save(OreSome.Global.fileName_save3);
            OnCancel(e.PlayerIndex);
        }

        void SavePlanMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // DateTime.Now.ToString() can contain ':' and, depending on culture, '/'. Neither is
            // allowed in a Windows file name, so both become spaces.
            sfd.FileName = "Plan " + DateTime.Now.ToString().Replace(":", " ").Replace("/", " ");
            // If the dialog is cancelled, nothing is saved and the menu stays open.
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                OreSome.SaveLoad.SaveBattleship(sfd.FileName);
                OnCancel(e.PlayerIndex);
            }
            
        }

        public void SaveLoadSetup()
        {
            EasyStorageSettings.SetSupportedLanguages(
                            Language.French,
                            Language.Spanish);

            SharedSaveDevice saveDevice =
                new SharedSaveDevice();
            if (OptionsMenuScreen.previousSaveDevice != null)
                ScreenManager.Game.Components.Remove(OptionsMenuScreen.previousSaveDevice);
            OptionsMenuScreen.previousSaveDevice = saveDevice;
            (ScreenManager.Game.Components).Add(saveDevice);

            // Cancelling the device prompt or disconnecting the device makes the player pick a
            // device again instead of carrying on without one.
            saveDevice.DeviceSelectorCanceled +=
                (s, e) => e.Response =
                    SaveDeviceEventResponse.Force;

            saveDevice.DeviceDisconnected +=
                (s, e) => e.Response =
                    SaveDeviceEventResponse.Force;

            saveDevice.PromptForDevice();

            // Global.SaveDevice is set only once a device has been selected.
            saveDevice.DeviceSelected +=
                (s, e) => { OreSome.Global.SaveDevice = (SaveDevice)s; };
        }

        /// <summary>
        /// Event handler for when the Back menu entry is selected.
        /// </summary>
        void BackMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        #endregion
    }
}

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
using OreSome;

namespace GameStateManagement
{
    /// <summary>
    /// The controls screen is brought up over the top of the options
    /// screen, and lets the user rebind the keyboard controls.
    /// </summary>
    internal class ControlsMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry forwardMenuEntry;
        MenuEntry backMenuEntry;
        MenuEntry turnLeftMenuEntry;
        MenuEntry turnRightMenuEntry;
        MenuEntry leftThrustMenuEntry;
        MenuEntry rightThrustMenuEntry;
        MenuEntry brakeMenuEntry;
        MenuEntry actionMenuEntry;
        MenuEntry researchMenuEntry;
        MenuEntry journalMenuEntry;
        MenuEntry mapMenuEntry;
        MenuEntry commandMenuEntry;
        MenuEntry edit = null;
        MenuEntry prevedit = null;

        /// <summary>
        /// Not read or written in this file.
        /// </summary>
        static int startingRes;
        
        MouseState aPrevMouse;

        /// <summary>
        /// Set false once a select press is handled. It becomes true again only when every key is
        /// up, so the key that confirmed the selection is not captured as the new binding.
        /// </summary>
        bool allow = true;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public ControlsMenuScreen()
            : base("Controls")
        {
            // Create our menu entries.
            forwardMenuEntry = new MenuEntry(string.Empty);
            backMenuEntry = new MenuEntry(string.Empty);
            turnLeftMenuEntry = new MenuEntry(string.Empty);
            turnRightMenuEntry = new MenuEntry(string.Empty);
            leftThrustMenuEntry = new MenuEntry(string.Empty);
            rightThrustMenuEntry = new MenuEntry(string.Empty);
            brakeMenuEntry = new MenuEntry(string.Empty);
            actionMenuEntry = new MenuEntry(string.Empty);
            researchMenuEntry = new MenuEntry(string.Empty);
            journalMenuEntry = new MenuEntry(string.Empty);
            mapMenuEntry = new MenuEntry(string.Empty);
            commandMenuEntry = new MenuEntry(string.Empty);

            SetMenuEntryText();

            // Hook up menu event handlers.
            forwardMenuEntry.Selected += MenuEntrySelected;
            backMenuEntry.Selected += MenuEntrySelected;
            turnLeftMenuEntry.Selected += MenuEntrySelected;
            turnRightMenuEntry.Selected += MenuEntrySelected;
            leftThrustMenuEntry.Selected += MenuEntrySelected;
            rightThrustMenuEntry.Selected += MenuEntrySelected;
            brakeMenuEntry.Selected += MenuEntrySelected;
            actionMenuEntry.Selected += MenuEntrySelected;
            researchMenuEntry.Selected += MenuEntrySelected;
            journalMenuEntry.Selected += MenuEntrySelected;
            mapMenuEntry.Selected += MenuEntrySelected;
            commandMenuEntry.Selected += MenuEntrySelected;

            MenuEntry returnMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            returnMenuEntry.Selected += BackMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(forwardMenuEntry);
            MenuEntries.Add(backMenuEntry);
            MenuEntries.Add(turnLeftMenuEntry);
            MenuEntries.Add(turnRightMenuEntry);
            MenuEntries.Add(leftThrustMenuEntry);
            MenuEntries.Add(rightThrustMenuEntry);
            MenuEntries.Add(brakeMenuEntry);
            MenuEntries.Add(actionMenuEntry);
            MenuEntries.Add(researchMenuEntry);
            MenuEntries.Add(journalMenuEntry);
            MenuEntries.Add(mapMenuEntry);
            MenuEntries.Add(commandMenuEntry);
            MenuEntries.Add(returnMenuEntry);
        }


        /// <summary>
        /// Fills in the latest values for the controls screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
            forwardMenuEntry.Text = "Forward Thrust: " + KeyControls.forwardThrust;
            backMenuEntry.Text = "Backward Thrust: " + KeyControls.backwardThrust;
            // The labels are crossed over: turnRightMenuEntry shows turnLeft, and the next line
            // the reverse. The capture branches below swap them the same way, so each label
            // matches the key it assigns.
            turnRightMenuEntry.Text = "Turn Left: " + KeyControls.turnLeft;
            turnLeftMenuEntry.Text = "Turn Right: " + KeyControls.turnRight;
            leftThrustMenuEntry.Text = "Left Thrust: " + KeyControls.leftThrust;
            rightThrustMenuEntry.Text = "Right Thrust: " + KeyControls.rightThrust;
            brakeMenuEntry.Text = "Stop/Brake: " + KeyControls.stop;
            actionMenuEntry.Text = "Active Ability: " + KeyControls.ability;
            researchMenuEntry.Text = "Research Menu: " + KeyControls.research;
            journalMenuEntry.Text = "Journal Menu: " + KeyControls.journal;
            mapMenuEntry.Text = "Map Menu: " + KeyControls.map;
            commandMenuEntry.Text = "Control Mode: " + KeyControls.controlMode;
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Handles menu navigation and captures new key bindings.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            KeyboardState kState = Keyboard.GetState();
            // Releasing all keys re-arms key capture.
            if (kState.GetPressedKeys().Length == 0)
            {
                allow = true;
            }

            MouseState mouse = Mouse.GetState();
            PlayerIndex player = PlayerIndex.One;
            // Cancel leaves the screen only when no entry is being edited. During an edit, it just
            // ends the edit.
            if (edit == null && input.IsMenuCancel(ControllingPlayer, out player))
            {
                OnCancel(player);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out player))
            {
                edit = null;
            }

            //Select Entry
            if ((edit == null && input.IsMenuSelect(ControllingPlayer, out player)) || (mouse.LeftButton == ButtonState.Released && aPrevMouse.LeftButton == ButtonState.Pressed))
            {
                allow = false;
                OnSelectEntry(selectedEntry, player);
            }
            else if (input.IsMenuSelect(ControllingPlayer, out player))
            {
                edit = null;
            }
            // Only the first pressed key is bound, and it is whichever key the keyboard state
            // lists first. Binding continues every frame while keys are held, until select or
            // cancel clears edit.
            if (allow && edit != null && kState.GetPressedKeys().Length > 0)
            {
                if (edit == forwardMenuEntry)
                {
                    KeyControls.forwardThrust = kState.GetPressedKeys()[0];
                }
                else if (edit == backMenuEntry)
                {
                    KeyControls.backwardThrust = kState.GetPressedKeys()[0];
                }
                else if (edit == turnLeftMenuEntry)
                {
                    KeyControls.turnRight = kState.GetPressedKeys()[0];
                }
                else if (edit == turnRightMenuEntry)
                {
                    KeyControls.turnLeft = kState.GetPressedKeys()[0];
                }
                else if (edit == rightThrustMenuEntry)
                {
                    KeyControls.rightThrust = kState.GetPressedKeys()[0];
                }
                else if (edit == leftThrustMenuEntry)
                {
                    KeyControls.leftThrust = kState.GetPressedKeys()[0];
                }
                else if (edit == brakeMenuEntry)
                {
                    KeyControls.stop = kState.GetPressedKeys()[0];
                }
                else if (edit == actionMenuEntry)
                {
                    KeyControls.ability = kState.GetPressedKeys()[0];
                }
                else if (edit == researchMenuEntry)
                {
                    KeyControls.research = kState.GetPressedKeys()[0];
                }
                else if (edit == journalMenuEntry)
                {
                    KeyControls.journal = kState.GetPressedKeys()[0];
                }
                else if (edit == mapMenuEntry)
                {
                    KeyControls.map = kState.GetPressedKeys()[0];
                }
                else if (edit == commandMenuEntry)
                {
                    KeyControls.controlMode = kState.GetPressedKeys()[0];
                }
                // This refreshes the labels so the new binding shows at once.
                SetMenuEntryText();
            }
            // Navigation is frozen during an edit, so arrow keys can be bound without moving the
            // selection.
            if (edit == null)
            {
                if (input.IsMenuUp(ControllingPlayer))
                {
                    selectedEntry--;

                    if (selectedEntry < 0)
                        selectedEntry = MenuEntries.Count - 1;
                    edit = null;
                }
                if (input.IsMenuDown(ControllingPlayer))
                {
                    selectedEntry++;

                    if (selectedEntry >= MenuEntries.Count)
                        selectedEntry = 0;
                    edit = null;
                }

                for (int x = 0; x < MenuEntries.Count; x++)
                {
                    // Hovering within 15 pixels vertically of an entry selects it. This runs after
                    // the keyboard moves, so the mouse position wins in the same frame.
                    if (mouse.Y > MenuEntries[x].Position.Y - 15 && mouse.Y < MenuEntries[x].Position.Y + 15)
                    {
                        selectedEntry = x;
                        edit = null;
                    }
                }
            }
            // This stores the mouse state for the release check in the next frame.
            aPrevMouse = mouse;
        }


        /// <summary>
        /// Event handler for when the Change Key menu entry is selected.
        /// </summary>
        void MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Every binding entry shares this handler, so the sender identifies which control will
            // be rebound.
            edit = (MenuEntry)sender;
            SetMenuEntryText();
        }

        /// <summary>
        /// Sets up the shared save device used to store the controls.
        /// </summary>
        public void SaveLoadSetup()
        {
            EasyStorageSettings.SetSupportedLanguages(Language.French, Language.Spanish);

            // Create a SaveDevice component and add it to the Game
            SharedSaveDevice saveDevice = new SharedSaveDevice();
            if (OptionsMenuScreen.previousSaveDevice != null)
                ScreenManager.Game.Components.Remove(OptionsMenuScreen.previousSaveDevice);
            OptionsMenuScreen.previousSaveDevice = saveDevice;
            (ScreenManager.Game).Components.Add(saveDevice);

            // Device chooser related logic

            // When PromptForDevice is called and the SaveDevice does not
            // actively force the user to select a device, the
            // DeviceSelectorCanceled event will fire when the user cancels device selection.
            saveDevice.DeviceSelectorCanceled += (s, e) => e.Response =
                SaveDeviceEventResponse.Force;

            // When the user forces a disconnect from the device storing the user's settings,
            // the DeviceDisconnected event will fire.
            saveDevice.DeviceDisconnected += (s, e) => e.Response =
                SaveDeviceEventResponse.Force;

            // Prompt the user to select a device on which to store settings.
            saveDevice.PromptForDevice();

            // Handle logic for Fire and Forget, new save device was selected
            saveDevice.DeviceSelected += new
                    EventHandler<EventArgs>((s, e) =>
                    {
                        Global.SaveDevice = (SaveDevice)s;
                    });
        }


        /// <summary>
        /// Event handler for when the Back menu entry is selected.
        /// </summary>
        void BackMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // A new SharedSaveDevice takes the previous one's place in the game's components every
            // time Back is chosen. SaveControls runs straight afterwards, before any device is selected by
            // the code shown.
            SaveLoadSetup();
            SaveLoad.SaveControls();
            OnCancel(e.PlayerIndex);
        }

        #endregion

    }
}

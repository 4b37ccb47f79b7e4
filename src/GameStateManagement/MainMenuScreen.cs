#region Using Statements
using Microsoft.Xna.Framework;
using OreSome;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Initialization


        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("OreSome")
        {
            // Create our menu entries.
            MenuEntry newGameMenuEntry = new MenuEntry("New Game");
            MenuEntry shipyardMenuEntry = new MenuEntry("Shipyard");
            MenuEntry loadMenuEntry = new MenuEntry("Load");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // Hook up menu event handlers.
            newGameMenuEntry.Selected += NewGameMenuEntrySelected;
            shipyardMenuEntry.Selected += ShipyardMenuEntrySelected;
            loadMenuEntry.Selected += LoadMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            exitMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(newGameMenuEntry);
            MenuEntries.Add(shipyardMenuEntry);
            MenuEntries.Add(loadMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }


        /// <summary>
        /// Starts the title music, which also creates the shared content manager.
        /// </summary>
        public override void LoadContent()
        {
            Music.MainMenu(ScreenManager);
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when the New Game menu entry is selected.
        /// </summary>
        void NewGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Global.gScreen = new GameplayScreen(true, "", false);
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, Global.gScreen);
        }


        /// <summary>
        /// Event handler for when the Shipyard menu entry is selected.
        /// </summary>
        void ShipyardMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Global.gScreen = new GameplayScreen(true, "", true);
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, Global.gScreen);
        }


        /// <summary>
        /// Event handler for when the Load menu entry is selected.
        /// </summary>
        void LoadMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new LoadMenuScreen(), e.PlayerIndex);
        }


        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }


        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the game.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "Are you sure you want to exit?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }


        #endregion
    }
}

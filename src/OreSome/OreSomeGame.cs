using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ProjectMercury.Renderers;

using Ruminate.GUI.Framework;

using EasyStorage;
using GameStateManagement;

namespace OreSome
{
    /// <summary>
    /// The game: it holds the graphics device, the screen manager and the shared GUI and particle
    /// renderer, restores the saved options and controls, and opens on the main menu.
    /// </summary>
    public class OreSomeGame : Game
    {
        ScreenManager screenManager;

        public OreSomeGame()
        {
            Global.graphics = new GraphicsDeviceManager(this);
            Global.gameReference = this;
            Content.RootDirectory = "Content";

            // 1280x720 is the Options menu's default choice; the side panels need the height.
            Global.graphics.PreferredBackBufferWidth = 1280;
            Global.graphics.PreferredBackBufferHeight = 720;

            // The saved options and controls are read before OptionsMenuScreen is first used,
            // since its static fields copy them when the type initialises.
            SharedSaveDevice saveDevice = new SharedSaveDevice();
            Components.Add(saveDevice);
            saveDevice.DeviceSelected += (s, e) => Global.SaveDevice = (SaveDevice)s;
            saveDevice.PromptForDevice();
            SaveLoad.LoadOptions();
            SaveLoad.LoadControls();

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            Components.Add(new FrameRateCounter(this));

            IsMouseVisible = true;

            screenManager.AddScreen(new BackgroundScreen(), null);
            screenManager.AddScreen(new MainMenuScreen(), null);
        }

        protected override void Initialize()
        {
            Global.gui = new RuminateGUI(this);
            Global.renderer = new SpriteBatchRenderer { GraphicsDeviceService = Global.graphics };

            base.Initialize();
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }
    }
}

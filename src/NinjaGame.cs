using System;
using System.IO;
using Microsoft.Xna.Framework;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    /// <summary>
    /// The game itself: starts the managers in the order they need and runs them every frame.
    /// </summary>
    public class NinjaGame : Game
    {
        #region Declarations
        /// <summary>
        /// Room for the materials of DataMaterials plus every tile sheet that the maps add.
        /// </summary>
        private const int MAXMATERIALS = 128;

        private readonly GraphicsDeviceManager graphics;
        private GameScreen[] screens;
        #endregion

        public NinjaGame()
        {
            graphics = new GraphicsDeviceManager(this);
            // Absolute, so the maps and sheets read with XDocument are found from any directory.
            Content.RootDirectory = Path.Combine(AppContext.BaseDirectory, "Content");
        }

        protected override void Initialize()
        {
            Logger.Init();
            // SaveManager.Init must run before GameManager.Init loads the save.
            SaveManager.Init();
            InputManager.Init();

            // Runs LoadContent, where the graphics device exists.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            RenderingManager.Init(graphics, Window, Content);
            // After RenderingManager, whose texture ids the materials look up.
            MaterialManager.Init(MAXMATERIALS, ref DataMaterials.Datas);
            AudioManager.Init(Content);
            GameManager.Init(this);

            screens = new GameScreen[]
            {
                new ScreenLogo(),
                new ScreenPressStart(),
                new ScreenMainMenu(),
                new ScreenPlay(),
                new ScreenOptions(),
                new ScreenLevelSelect(),
                new ScreenBriefing(),
                new ScreenGameArcade(),
                new ScreenPause(),
                new ScreenEndGame(),
            };
            ScreenManager.Init(ref screens);
        }

        protected override void Update(GameTime _gameTime)
        {
            float deltaTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;

            InputManager.Update(_gameTime);
            GameManager.Update(_gameTime);
            ScreenManager.UpdateScreen(_gameTime);
            AudioManager.Update(deltaTime);
            MaterialManager.Update(deltaTime);

            base.Update(_gameTime);
        }

        protected override void Draw(GameTime _gameTime)
        {
            RenderingManager.PreDraw(_gameTime);
            GameManager.Draw(_gameTime);
            RenderingManager.EndDraw();

            base.Draw(_gameTime);
        }
    }
}

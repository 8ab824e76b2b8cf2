/*
 * Sets up a 1920x1080 windowed game, prepares the save folder and the screen-sized Deathzone,
 * loads all content and then runs the screen states each frame. MonoGame calls LoadContent from
 * inside base.Initialize, so player settings exist before content is loaded, and the StateManager
 * is built only after fonts, images, sounds and text are ready. Each frame, Update handles Escape,
 * advances debounce timers and then the states. Draw clears the screen, stretches the background
 * over Deathzone, and lets the states draw inside the same SpriteBatch Begin/End pair.
 */
using System;
using System.IO;
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.StateMachine;
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CrashCourse.Shared
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        private StateManager stateManager;
        /// <summary>
        /// Static so any code can read the play area without a Game1 reference; it is also the
        /// destination rectangle for the background.
        /// </summary>
        public static Rectangle Deathzone { get; private set; }
        public static string GamePath { get; private set; }

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = 1920;
            graphics.PreferredBackBufferHeight = 1080;
            graphics.IsFullScreen = false;
            // Applied in the constructor so the back buffer is already 1920x1080 when Initialize
            // reads the viewport.
            graphics.ApplyChanges();
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The folder sits under the user's roaming application data folder.
            GamePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sample Studio", "Crash Course");
            // CreateDirectory does nothing if the folder already exists, so this is safe to run on
            // every start.
            Directory.CreateDirectory(GamePath);

            // Covers the whole viewport, 0,0 to 1920x1080 after the size change in the
            // constructor.
            Deathzone = graphics.GraphicsDevice.Viewport.Bounds;

            // Runs before base.Initialize, which triggers LoadContent, so player settings exist
            // before any state is built.
            PlayerSettings.SetupPlayerSettings();
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Font.Load(Content);
            Image.Load(Content);
            Sound.Load(Content);
            Text.LoadLanguage(Text.DefaultLanguage);
            stateManager = new StateManager(this);

            TrackManager.SetupTrackSettings();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                Exit();
            }

            // Runs before the states update, so debounce timers already include this frame's
            // elapsed time when states check them.
            DebounceManager.Update(gameTime);

            stateManager.Update(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            // Drawn first so everything the states draw appears on top of it.
            spriteBatch.Draw(Image.GetTexture("Background"), Deathzone, Color.White);

            stateManager.Draw(spriteBatch, gameTime);

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Avatar_Showdown
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        ScreenManager screenManager;
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // Requests a 720p back buffer. Sts.ScreenBounds is set to the same size by hand, so
            // change both together.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferMultiSampling = true;
            // MonoGame asks for 32 samples; 4 is what common GL drivers (software GL too) offer.
            graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
            Sts.ScreenBounds = new Rectangle(0, 0, 1280, 720);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            Assets.Initialize(Content, GraphicsDevice, graphics);

            screenManager = new ScreenManager(this);
            Assets.ScreenManager = screenManager;

            // The safe area is read once here; Functions.ResetSafeArea refreshes it later.
            Sts.ScreenBoundsSafe = GraphicsDevice.Viewport.TitleSafeArea;
            Components.Add(screenManager);
            Components.Add(new MessageDisplayComponent(this));
            // GamerServicesComponent has to be registered for Guide and SignedInGamers calls to
            // work.
            Components.Add(new GamerServicesComponent(this));

            // The splash screen is the first screen shown.
            screenManager.AddScreen(new SplashScreen(), null);
            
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
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Rumble is rebuilt every frame. It is reset to zero, then whatever base.Update leaves
            // in VibrationLevel goes to all four pads. Vibration therefore stops on the first
            // frame nothing sets it.
            Sts.VibrationLevel = 0;
            base.Update(gameTime);
            for (int i = 0; i < 4; i++)
                GamePad.SetVibration((PlayerIndex)i, Sts.VibrationLevel, Sts.VibrationLevel);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}

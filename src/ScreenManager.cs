using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Showdown
{
    /// <summary>
    /// Holds the stack of screens: updates each of them every frame, hands the input to the top
    /// screen that has focus, and draws them bottom to top. Screens beneath a screen that is not
    /// a popup are covered and transition off.
    /// </summary>
    class ScreenManager : DrawableGameComponent
    {
        #region Fields

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        SpriteBatch spriteBatch;
        SpriteFont font;

        bool isInitialized;

        /// <summary>
        /// When set, the dojo is drawn behind the screens while no BackgroundScreen is on the stack
        /// to draw it (for example while the loading screen waits between menus). Screens that draw
        /// their own background clear it.
        /// </summary>
        public bool DrawDojo;

        #endregion

        #region Properties

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        /// <summary>
        /// The menu font, Karate 36 unless a screen swaps it.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
            set { font = value; }
        }

        #endregion

        #region Initialization

        public ScreenManager(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            isInitialized = true;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Assets.font_Karate_36;

            // Screens added before the device was ready load now.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Reads the input once, then updates the screens from the top down. The first screen that
        /// is on or coming on takes the input; every screen under it is told another screen has
        /// focus, and every screen under a non-popup is told it is covered.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            input.Update();

            // A copy, because screens add and remove screens while they update.
            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (DrawDojo && !hasBackgroundScreen())
            {
                spriteBatch.Begin();
                spriteBatch.Draw(Assets.tx_dojo, Sts.ScreenBounds, Color.White);
                spriteBatch.End();
            }

            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        bool hasBackgroundScreen()
        {
            foreach (GameScreen screen in screens)
            {
                if (screen is BackgroundScreen)
                    return true;
            }
            return false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Puts a screen on top. A null controlling player lets any pad drive it.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // Before initialization the screen loads in LoadContent with the rest.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Takes a screen off at once, without a transition; ExitScreen is the usual way out.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// A copy of the stack, bottom first.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Draws black over the whole screen; alpha 0 is clear, 255 fully black.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();
            spriteBatch.Draw(Assets.tx_blank,
                             new Rectangle(0, 0, viewport.Width, viewport.Height),
                             new Color((byte)0, (byte)0, (byte)0, (byte)alpha));
            spriteBatch.End();
        }

        /// <summary>
        /// Draws white Verdana text with a black outline at the given scale, inside a
        /// SpriteBatch.Begin/End the caller has opened.
        /// </summary>
        public void DrawSideText(SpriteBatch batch, string text, Vector2 position, float scale)
        {
            // 16 black copies on a 3 px circle, then the white text on top.
            DifficultyScreen.drawOutlineText(Assets.font_Verdana, batch, text, position, 3, 16,
                                             Color.White, Color.Black, scale);
        }

        #endregion
    }
}

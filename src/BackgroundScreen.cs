using System;
using Avatar_Showdown;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Showdown
{
    /// <summary>
    /// The background screen sits behind all the other menu screens.
    /// It draws a background image that remains fixed in place regardless
    /// of whatever transitions the screens on top of it may be doing.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        protected ContentManager content;
        Texture2D backgroundTexture;

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // Created only once and reused if LoadContent runs again.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // The texture comes from shared Assets. This screen's own content manager loads
            // nothing here.
            backgroundTexture = Assets.tx_dojo;
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Points at the most recently constructed instance. Each new BackgroundScreen replaces it.
        /// </summary>
        public static BackgroundScreen CurrentBackGroundScreen;
        public BackgroundScreen() :
            base()
        {
            CurrentBackGroundScreen = this;
            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #region Update and Draw

        /// <summary>
        /// Updates the background screen. Unlike most screens, this should not
        /// transition off even if it has been covered by another screen: it is
        /// supposed to be covered, after all! This overload forces the
        /// coveredByOtherScreen parameter to false in order to stop the base
        /// Update method wanting to transition off.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passing false keeps this screen from transitioning off while menus cover it.
            base.Update(gameTime, otherScreenHasFocus, false);



        }
        /// <summary>
        /// Draws the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Rectangle fullscreen = Sts.ScreenBounds;

            // Blending off: the image is written opaque over the full screen bounds, ignoring
            // texture alpha.
            spriteBatch.Begin(SpriteBlendMode.None);

            spriteBatch.Draw(backgroundTexture, fullscreen, Color.White);

            spriteBatch.End();

            if (Assets.ScreenManager.DrawDojo)
            {

                // Only when DrawDojo is set: the back buffer fades by the inverse of the
                // transition alpha, over the image just drawn.
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }


        }


        #endregion

    }
}

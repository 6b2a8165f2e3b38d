#define USE_THREADS

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace Avatar_Showdown
{
    class NetworkBusyScreen : GameScreen
    {
        IAsyncResult asyncResult;

        Texture2D catTexture;

        public NetworkBusyScreen(IAsyncResult asyncResult)
        {
            this.asyncResult = asyncResult;

            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.1);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            catTexture = Assets.tx_spinner;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (asyncResult != null && asyncResult.IsCompleted)
            {
#if USE_THREADS
                if (OperationCompleted != null)
                    OperationCompleted(this, new OperationCompletedEventArgs(asyncResult));
                ExitScreen();
                asyncResult = null;
#endif
            }
        }

        public event EventHandler<OperationCompletedEventArgs> OperationCompleted;
        /// <summary>
        /// Draws the busy screen, which is a pulsing spinner in the middle of
        /// the screen. It gets faded in/out when it appears/disappears,
        /// and it blocks input by virtue of being a popup.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Vector2 catSize = new Vector2(catTexture.Width);

            Vector2 center = new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Center.Y);

            Color color = Color.White;

            color.A = TransitionAlpha;

            spriteBatch.Begin();
            float scale = (float)Math.Abs(Math.Cos(10 * gameTime.TotalGameTime.TotalSeconds)) / 2;
            spriteBatch.Draw(catTexture, center, null, color, 0, catSize / 2, scale, 0, 0);
            spriteBatch.End();
        }
    }
}

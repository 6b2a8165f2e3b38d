/*
 * Shows a centred logo on black until a time limit is reached or a skip is requested, then loads
 * the legal screen. Update accumulates game time, and HandleInput only sets a skip flag, which
 * Update acts on once at least one second has passed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Showdown
{
    class SplashScreen : GameScreen
    {
        double timeOn;
        bool skipRequested;
        Vector2 position;

        public SplashScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(2.0);

            timeOn = 0;
            skipRequested = false;

            // This is the top-left corner that centres the logo in the safe area, found by
            // subtracting half the logo's pixel size from the centre.
            position = new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Center.Y) - 
                new Vector2(Assets.tx_logo.Width, Assets.tx_logo.Height) / 2;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            timeOn += gameTime.ElapsedGameTime.TotalSeconds;

            // A skip pressed at 0.3 seconds still waits until 1 second, while the time limit
            // applies whether or not a skip was asked for.
            if (timeOn >= Sts.SplashScreenMaxTime || (timeOn >= 1 && skipRequested))
            {
                LoadingScreen.Load(ScreenManager, false, null,
                    new LegalScreen());
            }
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            PlayerIndex index;
            if (input.IsMenuSelect(null, out index))
            {
                skipRequested = true;
                // Skipping also shortens the fade-out from two seconds to half a second.
                TransitionOffTime = TimeSpan.FromSeconds(0.5);
            }

        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Color thisColor = Color.Black;
            // TransitionPosition is 1 when the screen is fully off and 0 when it is active, so
            // this black overlay hides the logo at the ends of a transition and disappears while
            // the screen is on.
            thisColor.A = (byte)((TransitionPosition) * 255.0f);

            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(Assets.tx_blank,
                Sts.ScreenBounds, Color.Black);

            ScreenManager.SpriteBatch.Draw(Assets.tx_logo,
                position, Color.White);

            ScreenManager.SpriteBatch.Draw(Assets.tx_blank,
                Sts.ScreenBounds, thisColor);

            ScreenManager.SpriteBatch.End();
        }
    }
}

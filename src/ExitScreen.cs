/*
 * Fades the whole screen to black, then quits the game. The overlay alpha follows the 0.7 second
 * transition, while Update counts game time on its own and calls Game.Exit once more than 0.85
 * seconds have passed, which is after the fade has finished.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Showdown
{
    class ExitScreen : GameScreen
    {
        double onTime;

        public ExitScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.7);
            onTime = 0;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            onTime += gameTime.ElapsedGameTime.TotalSeconds;

            if (onTime > 0.85)
            {
                ScreenManager.Game.Exit();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Color thisColor = Color.Black;
            // The transition alpha makes the black overlay go from clear to opaque as the screen
            // comes on.
            thisColor.A = TransitionAlpha;

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, thisColor);
            ScreenManager.SpriteBatch.End();
        }
    }
}

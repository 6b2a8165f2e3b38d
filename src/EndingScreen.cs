/*
 * Shows a popup congratulation card once the game is beaten, with a closing note that depends on
 * difficulty, and closes it when the player presses cancel. The text is built once in the
 * constructor, then drawn each frame centred on a parchment that fades in and out with the screen
 * transition.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Avatar_Showdown
{
    class EndingScreen : GameScreen
    {
        string message;

        public EndingScreen()
        {
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            message =  "Congratulations! You beat the game.\n";
            message += "If you liked it please give it a\n";
            message += "5 star rating!";

            // The easy-mode flag picks the postscript: easy players are pointed at hard mode, and
            // everyone else gets the unlock code.
            if (Sts.easyMode)
            {
                message += "\n\nPS: Beat the game on hard and you'll\n";
                message += "unlock a secret weapon in our next\n game, Unstoppable.";
            }
            else
            {
                message += "\n\nUse the code \"roundhouse\" in\n";
                message += "CalleVo: UNSTOPPABLE to\n";
                message += "unlock an exclusive weapon.";
            }
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            PlayerIndex playerIndex;
            // Passing null for the controlling player lets a cancel press from any controller
            // close the card.
            if (input.IsMenuCancel(null, out playerIndex))
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            ScreenManager.FadeBackBufferToBlack(100);

            spriteBatch.Begin();

            Color backColor = Color.White;
            // Both colours take the transition alpha, so the parchment, text and button glyph fade
            // together.
            backColor.A = TransitionAlpha;
            Color foreColor = Color.Black;
            foreColor.A = TransitionAlpha;

            spriteBatch.Draw(Assets.tx_parchment, Sts.ScreenBoundsSafe, backColor);

            // Subtracting half the measured size from the safe-area centre centres the block. For
            // example, a 600 by 200 message on a centre of (640, 360) starts at (340, 260).
            Vector2 textSize = Assets.font_Karate_36.MeasureString(message);

            Tools.drawOutlineText(spriteBatch, message,
                new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Center.Y) - textSize / 2, 3f, 16, backColor, foreColor, 1f);

            spriteBatch.Draw(Assets.button_B,
               new Vector2(Sts.ScreenBoundsSafe.Center.X - Assets.button_A.Width / 2f, Sts.ScreenBoundsSafe.Bottom - Assets.button_A.Height), backColor);

            spriteBatch.End();
        }
    }
}

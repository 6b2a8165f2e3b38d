/*
 * Shows a fixed disclaimer as three centered lines on black, with a black overlay that follows the
 * screen transition. Update counts the time on screen. It calls Functions.GoToStartScreen once
 * Sts.SplashScreenMaxTime is reached, or after at least one second if a skip was requested.
 * HandleInput records the skip and shortens the fade-out. drawOutlineText is a shared helper that
 * can draw offset copies of text behind the main text.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Avatar_Showdown
{
    class LegalScreen : GameScreen
    {
        double timeOn;
        bool skipRequested;
        Vector2 position;

        public LegalScreen()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(1.0);
            this.TransitionOffTime = TimeSpan.FromSeconds(2.0);
            timeOn = 0;
            // Assets.tx_logo must be loaded before this constructor runs. The result is the
            // top-left corner that centers the logo in the safe area.
            position = new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Center.Y) 
                - new Vector2(Assets.tx_logo.Width, Assets.tx_logo.Height) / 2;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            timeOn += gameTime.ElapsedGameTime.TotalSeconds;

            // A skip only counts after the first second, so a press at 0.4 seconds takes effect at
            // the one-second mark.
            if (timeOn >= Sts.SplashScreenMaxTime || (timeOn >= 1 && skipRequested))
            {
                Functions.GoToStartScreen();
            }
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            PlayerIndex player;
            if (input.IsMenuSelect(null, out player))
            {
                this.skipRequested = true;
                this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            float scale = 1.0f;
            Color overlayColor = Color.Black;
            // The alpha grows with TransitionPosition. A value of 0 leaves the overlay clear, and
            // 0.5 gives 127 because the byte cast drops the fraction.
            overlayColor.A = (byte)(TransitionPosition * 255);

            string line1 = "All avatars appearing in this game are ";
            string line2 = "fictitious. Any resemblance to real persons,";
            string line3 = "living or dead, is purely coincidental.";

            // Each line is centered by its own width. line1 sits one line1 height above the screen
            // center, line2 sits at the center, and line3 sits one line3 height below.
            Vector2 size = Assets.font_Verdana.MeasureString(line1) * scale;
            Vector2 pos1 = new Vector2(Sts.ScreenBounds.Center.X, Sts.ScreenBounds.Center.Y);
            pos1.X -= size.X / 2;
            pos1.Y -= size.Y;

            size = Assets.font_Verdana.MeasureString(line2) * scale;
            Vector2 pos2 = new Vector2(Sts.ScreenBounds.Center.X, Sts.ScreenBounds.Center.Y);
            pos2.X -= size.X / 2;

            size = Assets.font_Verdana.MeasureString(line3) * scale;
            Vector2 pos3 = new Vector2(Sts.ScreenBounds.Center.X, Sts.ScreenBounds.Center.Y);
            pos3.X -= size.X / 2;
            pos3.Y += size.Y;

            ScreenManager.SpriteBatch.Begin();
            // The order matters: black fill first, then the text, then the overlay last so the
            // fade covers the text.
            ScreenManager.SpriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, Color.Black);

            // A count of 0 skips the outline loop, so only the foreground text is drawn.
            drawOutlineText(
                ScreenManager.SpriteBatch, line1, pos1,
                3, 0, Color.White, Color.White,
                scale);

            drawOutlineText(
                ScreenManager.SpriteBatch, line2, pos2,
                3, 0, Color.White, Color.White,
                scale);

            drawOutlineText(
                ScreenManager.SpriteBatch, line3, pos3,
               3, 0, Color.White, Color.White,
               scale);


            ScreenManager.SpriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, overlayColor);
            ScreenManager.SpriteBatch.End();
        }

        /// <summary>
        /// Helper draws text with a border around it.
        /// </summary>
        public static void drawOutlineText(SpriteBatch spriteBatch, string text,
                                            Vector2 position, float offset, int count,
                                            Color foreColor, Color backColor, float scale)
        {
            Vector2 origin = Vector2.Zero;
            for (int i = 0; i < count; i++)
            {
                // The copies sit at count evenly spaced angles, each offset units from position.
                // With count 4 the angles are π/2, π, 3π/2 and 2π. The origin is zero, so position
                // is the top-left of the text.
                Vector2 target = position +
                    Tools.RadiansToVector(MathHelper.TwoPi / count * (i + 1)) * offset;
                spriteBatch.DrawString(Assets.font_Verdana, text, target, backColor, 0f,
                    origin, scale, SpriteEffects.None, 0);
            }
            spriteBatch.DrawString(Assets.font_Verdana, text, position, foreColor, 0f, origin,
                    scale, SpriteEffects.None, 0);
        }
    }
}

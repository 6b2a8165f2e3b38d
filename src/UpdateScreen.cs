/*
 * Pops up a note about the update on a widened parchment, with a single Back entry that cancels
 * the screen. Draw does all the rendering itself: it dims the screens below, then draws the
 * parchment, an A button glyph and the outlined message, all faded by the transition alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Avatar_Showdown
{
    internal class UpdateScreen : MenuScreen
    {
        string message;

        public UpdateScreen()
            : base("")
        {
            IsPopup = true;
            scrollRectangle = Sts.ScreenBoundsSafe;
            // Inflate widens the rectangle by 100 pixels on each side, 200 in total, and leaves
            // the height unchanged.
            scrollRectangle.Inflate(100, 0);

            MenuEntry backEntry = new MenuEntry(Resources.Back);
            // The Back entry is wired straight to OnCancel, the screen's cancel handler.
            backEntry.Selected += new EventHandler<PlayerIndexEventArgs>(OnCancel);
            MenuEntries.Add(backEntry);

            message = "In this update we fixed a few things, such as the crashes\n";
            message += "that were happening in online mode. We also added two new\n";
            message += "characters to single player. Awesome!\n\n";
            message += "And hey, if you like the game or it made you laugh, please\n";
            message += "give it a 5 star rating! (just bring up the guide menu, go\n";
            message += "left and go to your game library. Then click on our game and\n";
            message += "go to Rate) Thanks! And even bigger thanks to everyone who\n";
            message += "bought the game. It's a huge help in getting our studio\n";
            message += "started. Also, we have the complete sales data public on\n";
            message += "our website, updated every day. So check it out if you're\n";
            message += "curious.";

            TransitionOnTime = TimeSpan.FromSeconds(0.3);
            TransitionOffTime = TimeSpan.FromSeconds(0.3);
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 messageCorner = new Vector2(Sts.ScreenBoundsSafe.Left + 10, Sts.ScreenBoundsSafe.Top + 90);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // The dimming grows with the transition. At the full alpha of 255 this passes 170, and
            // the integer division rounds down.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Color foreColor = Color.White;
            Color backColor = Color.Black;
            foreColor.A = TransitionAlpha;
            backColor.A = TransitionAlpha;

            spriteBatch.Begin();

            spriteBatch.Draw(Assets.tx_parchment, scrollRectangle, foreColor);

            spriteBatch.Draw(Assets.button_A, new Vector2(Sts.ScreenBoundsSafe.Center.X - Assets.button_A.Width / 2f, Sts.ScreenBoundsSafe.Bottom - Assets.button_A.Height), foreColor);

            // Index 0 draws Verdana at 0.8 scale with a 16-copy outline 3 pixels wide. Any other
            // index uses VerdanaS at full scale with an 8-copy outline 1 pixel wide.
            if (selectedEntry == 0)
            {
                drawOutlineText(Assets.font_Verdana, spriteBatch, message, messageCorner, 3f, 16, foreColor, backColor, 0.8f);
            }
            else
            {
                drawOutlineText(Assets.font_VerdanaS, spriteBatch, message, messageCorner, 1f, 8, foreColor, backColor, 1f);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// This is the same outline drawing as SellScreen's: count background copies spaced evenly
        /// around a circle of radius offset, then the foreground copy on top. With count 8 the
        /// copies are 45 degrees apart.
        /// </summary>
        public static void drawOutlineText(SpriteFont font, SpriteBatch spriteBatch, string text,
            Vector2 position, float offset, int count, Color foreColor, Color backColor, float scale)
        {
            Vector2 origin = Vector2.Zero;

            for (int i = 0; i < count; i++)
            {
                Vector2 thisPos = position + Tools.RadiansToVector(MathHelper.TwoPi / count * (i + 1)) * offset;
                spriteBatch.DrawString(font, text, thisPos, backColor, 0, origin, scale, SpriteEffects.None, 0);
            }

            spriteBatch.DrawString(font, text, position, foreColor, 0, origin, scale, SpriteEffects.None, 0);
        }
    }
}

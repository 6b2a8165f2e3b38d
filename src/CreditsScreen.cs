using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Showdown
{
    /// <summary>
    /// Meet the team: one page for each of the four bios, with that member's avatar from
    /// Assets.MeetManager beside it, then the studio's page and the credits. Right or A turns to
    /// the next page and left to the previous one, both wrapping around; Back returns.
    /// </summary>
    class CreditsScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Pages 0 to 3 are the bios, in the order the avatars were added to MeetManager.
        /// </summary>
        string[] pages;
        int page;

        #endregion

        #region Initialization

        public CreditsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            pages = new string[]
            {
                Assets.jonnyMessage,
                Assets.jeremyMessage,
                Assets.tyMessage,
                Assets.jesseMessage,
                Assets.calleVoMessage,
                Assets.creditsMessage,
            };
            page = 0;
        }

        public override void LoadContent()
        {
            // The main menu has normally loaded them already; the avatars live there.
            if (!Assets.HasLoadedGameplayAssets)
                Assets.LoadGamePlayAssets(ScreenManager.Game.Content);
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
            else if (input.IsMenuRight(ControllingPlayer, out playerIndex) ||
                     input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                Assets.sfx_menu_move.Play();
                page = (page + 1) % pages.Length;
            }
            else if (input.IsMenuLeft(ControllingPlayer, out playerIndex))
            {
                Assets.sfx_menu_move.Play();
                page = (page + pages.Length - 1) % pages.Length;
            }
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            Assets.MeetManager.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Color backColor = Color.White;
            Color foreColor = Color.Black;
            backColor.A = TransitionAlpha;
            foreColor.A = TransitionAlpha;

            // The parchment takes the left three fifths of the safe area; the avatar stands to
            // its right.
            Rectangle scroll = new Rectangle(Sts.ScreenBoundsSafe.Left + 40, Sts.ScreenBoundsSafe.Top + 20,
                                             Sts.ScreenBoundsSafe.Width * 3 / 5 - 40, Sts.ScreenBoundsSafe.Height - 40);

            // The title is centred on the scroll, 30 px inside its top.
            string title = Resources.Credits.ToLower();
            Vector2 titlePosition = new Vector2(scroll.Center.X - Assets.font_Karate_36.MeasureString(title).X / 2,
                                                scroll.Top + 30);

            Vector2 textPosition = new Vector2(scroll.Left + 40, scroll.Top + 130);

            // The A and B glyphs sit at the bottom of the scroll, each followed by its word.
            Vector2 buttonPosition = new Vector2(scroll.Left + 40, scroll.Bottom - Assets.button_A.Height - 30);

            spriteBatch.Begin();

            spriteBatch.Draw(Assets.tx_parchment, scroll, backColor);

            Tools.drawOutlineText(spriteBatch, title, titlePosition, 3, 16, backColor, foreColor, 1f);

            spriteBatch.DrawString(Assets.font_VerdanaS, pages[page], textPosition, foreColor);

            spriteBatch.Draw(Assets.button_A, buttonPosition, backColor);
            buttonPosition.X += Assets.button_A.Width + 5;
            spriteBatch.DrawString(Assets.font_Verdana, " next", buttonPosition, foreColor);

            buttonPosition.X += Assets.font_Verdana.MeasureString(" next").X + 100;
            spriteBatch.Draw(Assets.button_B, buttonPosition, backColor);
            buttonPosition.X += Assets.button_B.Width + 5;
            spriteBatch.DrawString(Assets.font_Verdana, " back", buttonPosition, foreColor);

            spriteBatch.End();

            // Only the bio pages have an avatar; page i shows MeetManager's avatar i.
            if (page < 4)
            {
                Assets.MeetManager.Draw(gameTime, page);
            }
        }

        #endregion
    }
}

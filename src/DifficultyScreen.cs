/*
 * Shows a difficulty menu with easy, hard and back entries beside how-to-play text. Either
 * difficulty records the choice in Sts.easyMode, turns off the dojo background and starts a local
 * solo game. It does this by showing a profile sign-in screen that opens a
 * CreateOrFindSessionScreen once a profile signs in. Back returns to the main menu and sets
 * isReturning so Draw skips its extra fade-out. drawOutlineText is a static helper for outlined
 * strings.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;


namespace Avatar_Showdown
{
    class DifficultyScreen : MenuScreen
    {
        #region Fields (5)

        string easyText, hardText, howToPlay, instructions;
        /// <summary>
        /// Set only by OnCancel; it keeps the second fade in Draw from darkening the screen on the
        /// way back to the main menu.
        /// </summary>
        bool isReturning;

        #endregion

        #region Constructors (1)

        public DifficultyScreen()
            : base("")
        {
            MenuEntry easy = new MenuEntry(Resources.EasyMode);
            MenuEntry hard = new MenuEntry(Resources.HardMode);
            MenuEntry back = new MenuEntry(Resources.Back);
            easy.Selected += easySelected;
            hard.Selected += hardSelected;
            back.Selected += OnCancel;
            MenuEntries.Add(easy);
            MenuEntries.Add(hard);
            MenuEntries.Add(back);
            howToPlay = "HOW TO PLAY";
            instructions = "When you see the flash...\npress any button.";
            easyText = "There is no penalty for losing.\n" +
                "Just keep trying, you'll get it.\n\n" +
                "How to play:\nWhen you see the flash,\npress any button.";
            hardText = "Defeat will send you back one\nlevel. Consistency is required.\n\n" +
                "How to play:\nWhen you see the flash,\npress any button.";
        }

        #endregion

        #region Methods (6)

        // Public Methods (2) 

        public override void Draw(GameTime gameTime)
        {
            // Darkens by two thirds of the transition alpha; at 255 that gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            // The text sits 10 pixels right of and below the top-right corner of the menu's scroll
            // rectangle.
            Vector2 textPosition = new Vector2(scrollRectangle.Right + 10, scrollRectangle.Top + 10);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.DrawSideText(ScreenManager.SpriteBatch, howToPlay, textPosition, 1.5f);
            // Moves the next line below the heading by its measured height times the same 1.5
            // scale used to draw it.
            textPosition.Y += Assets.font_Verdana.MeasureString(howToPlay).Y * 1.5f;
            ScreenManager.DrawSideText(ScreenManager.SpriteBatch, instructions, textPosition, 1f);
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
            
            // When leaving for a game, fades by the remaining share: at TransitionAlpha 255 the
            // value is 255 - 170 = 85.
            if (ScreenState == ScreenState.TransitionOff && !isReturning)
            {
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha * 2 / 3);
            }
        }

        /// <summary>
        /// Draws count copies in backColor at evenly spaced angles around position, each pushed out
        /// by offset, then draws the foreground copy on top. With count 4 the angles are π/2, π,
        /// 3π/2 and 2π.
        /// </summary>
        public static void drawOutlineText(SpriteFont font, SpriteBatch spriteBatch, string text,
            Vector2 position, float offset, int count, Color foreColor, Color backColor, float scale)
        {
            Vector2 origin = Vector2.Zero;
            for (int i = 0; i < count; i++)
            {
                Vector2 pos = position +
                    Tools.RadiansToVector(MathHelper.TwoPi / count * (i + 1)) * offset;
                spriteBatch.DrawString(font, text, pos, backColor, 0f, origin, scale, SpriteEffects.None, 0f);
            }
            spriteBatch.DrawString(font, text, position, foreColor, 0f, origin, scale, SpriteEffects.None, 0f);
        }

        // Private Methods (4) 

        private void CreateOrFindSession(NetworkSessionType sessionType,
            PlayMode playmode, PlayerIndex playerIndex)
        {
            // Start a ProfileSignInScreen, checking profiles for the current platform.
            ProfileSignInScreen screen = new ProfileSignInScreen(sessionType);

            // Once the user has selected a profile, continue by starting up a
            // CreateOrFindSessionScreen, using the signed-in profile.
            screen.ProfileSignedIn += (sender, e) =>
            {
                // Captures sessionType and playmode from the enclosing call, so the session screen
                // matches the chosen mode.
                GameScreen createOrFindSessionScreen = new CreateOrFindSessionScreen(
                            sessionType, playmode);

                ScreenManager.AddScreen(createOrFindSessionScreen, playerIndex);
            };

            // The handler is attached before the screen is added, so it is in place before the
            // screen can raise the event.
            ScreenManager.AddScreen(screen, playerIndex);
        }

        void easySelected(object sender, PlayerIndexEventArgs e)
        {
            // Follows the same flow as hardSelected except for this flag.
            Sts.easyMode = true;
            Assets.ScreenManager.DrawDojo = false;
            CreateOrFindSession(NetworkSessionType.Local, PlayMode.Solo, e.PlayerIndex);
        }

        void hardSelected(object sender, PlayerIndexEventArgs e)
        {
            Sts.easyMode = false;
            Assets.ScreenManager.DrawDojo = false;
            CreateOrFindSession(NetworkSessionType.Local, PlayMode.Solo, e.PlayerIndex);
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            isReturning = true;
            Functions.GoToMainMenu(null, null);
        }

        #endregion
    }
}

/*
 * Shows the title art and a pulsing "press start" prompt, and waits for a player to select it.
 * Selecting it opens a local profile sign-in screen. Once a profile signs in, that player is
 * registered through GamerManager and the game goes to the main menu. Loading starts a looping
 * wind sound if none is playing. After 25 seconds with focus, the screen stacks a promo video on
 * top of itself.
 */
#region Using Statements

using System;
using Avatar_Showdown.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

#endregion

namespace Avatar_Showdown
{
    /// <summary>
    /// The press start screen is the first thing displayed when the game starts up.
    /// </summary>
    internal class PressStartScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Both draw positions are computed once in the constructor and only read in Draw.
        /// </summary>
        private Vector2 titlePosition;
        private Vector2 startPosition;

        /// <summary>
        /// Seconds this screen has been shown while holding focus.
        /// </summary>
        private double timeOn = 0;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public PressStartScreen()
            : base("")
        {
            // Create our menu entries.
            MenuEntry pressStartMenuEntry = new MenuEntry(Resources.PressStart);

            pressStartMenuEntry.Selected += pressStartMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(pressStartMenuEntry);

            startPosition = new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Bottom);
            // The prompt is drawn at scale 1.5, so its measured size is scaled by 1.5. Shifting
            // left by half the scaled width centers it, and shifting up by the full scaled height
            // puts its bottom edge on the safe area's bottom.
            startPosition.X -= Assets.font_Karate_36.MeasureString(Resources.PressStart).X / 2f * 1.5f;
            startPosition.Y -= Assets.font_Karate_36.MeasureString(Resources.PressStart).Y * 1.5f;

            // Centers the title texture horizontally, with its top 100 pixels below the safe
            // area's top.
            titlePosition = new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Top + 100) - new Vector2(Assets.tx_title.Width, 0) / 2f;

            drawScroll = false;
        }

        #endregion
 
        #region Methods 
        
        public override void LoadContent()
        {
            base.LoadContent();

            // The wind instance lives in shared Assets, so it is created and started only while
            // that field is null, never once per screen.
            if (Assets.sfxI_wind == null)
            {
                Assets.sfxI_wind = Assets.sfx_wind.CreateInstance();
                Assets.sfxI_wind.IsLooped = true;
                Assets.sfxI_wind.Play();
            }
        }

        /// <summary>
        /// Handle input for the screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // A TransitionPosition of 0 means the screen is fully shown, so presses during a fade
            // in or out are ignored.
            if (TransitionPosition == 0.0f)
                base.HandleInput(input);
        }

        /// <summary>
        /// Event handler for when the Press Start menu entry is selected.
        /// </summary>
        void pressStartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ProfileSignInScreen profileScreen = new ProfileSignInScreen(NetworkSessionType.Local);
            profileScreen.ProfileSignedIn += delegate
            {
                GamerManager.PressStart(e.PlayerIndex);
                Functions.GoToMainMenu(null, GamerManager.GamerOne.PlayerIndex);
            };

            ScreenManager.AddScreen(profileScreen, e.PlayerIndex);
        }


        /// <summary>
        /// Cancelling is ignored on this screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
        }


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The timer pauses, without resetting, while another screen has focus, such as the
            // sign-in or promo screen.
            if (!otherScreenHasFocus)
            {
                timeOn += gameTime.ElapsedGameTime.TotalSeconds;
                if (timeOn >= 25.0)
                {
                    // Resetting before adding the promo screen restarts the 25 second count when
                    // focus comes back.
                    timeOn = 0;
                    ScreenManager.AddScreen(new PromoVideoScreen(), null);
                }
            }
        }
        
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();

            // With TransitionAlpha 255, |sin| of 0 gives fadeOut 0.7 and alpha 76. |sin| of 1
            // gives alpha 255. The prompt therefore pulses once every pi seconds.
            float fadeOut = 0.7f * (1 - (float)Math.Abs(Math.Sin(gameTime.TotalGameTime.TotalSeconds)));
            byte alpha = (byte)(TransitionAlpha * (1 - fadeOut));
            Color white = Color.White;
            white.A = TransitionAlpha;

            Color black = Color.Black;
            black.A = TransitionAlpha;

            ScreenManager.SpriteBatch.Draw(Assets.tx_title, titlePosition, white);

            // Lowered only after the title is drawn, so only the prompt pulses.
            white.A = alpha;
            black.A = alpha;
            Tools.drawOutlineText(ScreenManager.SpriteBatch, Resources.PressStart.ToLower(), startPosition, 5, 16, white, black, 1.5f);

            ScreenManager.SpriteBatch.End();
        }


        #endregion
    }
}

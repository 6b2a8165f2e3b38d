/*
 * Shows a modal popup with a message on a parchment panel and closes it on the first menu select
 * or cancel. HandleInput raises Accepted or Cancelled with the index of the pressing player, then
 * calls ExitScreen. Draw darkens what lies beneath, centres the text, and sizes the panel from the
 * measured text. Below the text it shows either an A "yes" and B "no" hint pair or a single
 * centred A button.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Runtime.CompilerServices;


namespace Avatar_Showdown
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields
        string message;
        Texture2D gradientTexture;
        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public MessageBoxScreen(string message) : this(message, true) { }
        /// <summary>
        /// includeUsageText picks the button row Draw shows: the yes/no pair when true, a lone
        /// centred A icon when false.
        /// </summary>
        public MessageBoxScreen(string message, bool includeUsageText)
        {
            this.message = message;

            // Draw darkens the screens drawn beneath it instead of clearing the screen, so it is
            // marked as a popup.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
            this.includeUsageText = includeUsageText;
        }
        private bool includeUsageText;

        #endregion

        #region Load / Unload
        public override void LoadContent()
        {

            gradientTexture = Assets.tx_gradient;
        }
        #endregion

        #region Handle Input
        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // Select is tested before cancel, so if both fire in the same frame only Accepted is
            // raised.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                // The event is raised before ExitScreen, so handlers run while this box is still
                // on the screen.
                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // Centres the text in the viewport, then nudges it down by 10; e.g. a 1280x720
            // viewport and 400x40 text gives (440, 340), then (440, 350).
            Vector2 textPosition = (viewportSize - textSize) / 2;
            textPosition.Y += 10;
            // Pads the text by 64 on each side and 36 above and below; with the numbers above the
            // panel is at (376, 314), size 528x112.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 64, (int)textPosition.Y - 36,
                                                         (int)textSize.X + 128, (int)textSize.Y + 72);
            // Extra 80 pixels of height leave room for the button row under the text, so 112
            // becomes 192.
            backgroundRectangle.Height += 80;

            
            // Only the parchment and button icons fade with the transition; the text is always
            // drawn opaque black.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);


            Vector2 buttonPosition = textPosition;
            buttonPosition.X += 10;
            // The button row starts 10 pixels right of the text and one text-height below its top.
            buttonPosition.Y += font.MeasureString(message).Y;

            Vector2 buttonTextOffset = new Vector2(0f, 5);
            //-----Draw-----
            spriteBatch.Begin();
            spriteBatch.Draw(Assets.tx_parchment, backgroundRectangle, color);

            spriteBatch.DrawString(font, message, textPosition, Color.Black);

            if (includeUsageText)
            {
                spriteBatch.Draw(Assets.button_A, buttonPosition, color);
                buttonPosition.X += (Assets.button_A.Width + 5);
                spriteBatch.DrawString(font, " yes", buttonPosition + buttonTextOffset, Color.Black);

                // Skips past the " yes" label plus a 100 pixel gap before placing the B icon.
                buttonPosition.X += font.MeasureString(" yes").X + 100;
                spriteBatch.Draw(Assets.button_B, buttonPosition, color);
                buttonPosition.X += (Assets.button_A.Width + 5);
                spriteBatch.DrawString(font, " no", buttonPosition + buttonTextOffset, Color.Black);
            }
            else
            {
                // Without usage text, only the A icon is drawn, centred on the safe area
                // horizontally but kept on the same row.
                buttonPosition.X = Sts.ScreenBoundsSafe.Center.X - Assets.button_A.Width / 2f;
                spriteBatch.Draw(Assets.button_A, buttonPosition, color);
            }
            spriteBatch.End();
        }
        #endregion
    }
}

/*
 * Plays a video in a popup once the screen becomes active, then either closes itself or shows a
 * message with an A icon. Construction mutes the shared wind sound and UnloadContent restores it
 * to full volume, stops and disposes the player and asks Assets to unload the video. Subclasses
 * must set Video before the screen first reaches the Active state, as PromoVideoScreen does in
 * LoadContent. Select and cancel are still handled by MessageBoxScreen, so the player can dismiss
 * the popup at any time.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;


namespace Avatar_Showdown
{
    class VideoPopUp : MessageBoxScreen
    {
        #region Fields
        VideoPlayer player;
        Texture2D videoTexture;
        /// <summary>
        /// Fixed size the video frame is stretched to when drawn.
        /// </summary>
        readonly int width = 1024;
        readonly int height = 768;
        private Rectangle box;
        /// <summary>
        /// Set by subclasses; when true, the popup stays open after playback and shows Message
        /// until dismissed.
        /// </summary>
        protected bool ShowMessage;
        private bool showText;
        private bool gotTime;
        /// <summary>
        /// Makes Play run only once, and keeps the Stopped check from firing before playback
        /// begins, since a new player reports Stopped.
        /// </summary>
        private bool hasStarted;
        private double startTime;

        protected Video Video;
        protected string Message;
        
        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public VideoPopUp()
            : base(String.Empty)
        {
            IsPopup = true;

            gotTime = false;
            hasStarted = false;
            box = new Rectangle(0, 0, width, height); 
            box.X = Sts.ScreenBoundsSafe.Center.X - box.Width / 2;
            box.Y = Sts.ScreenBoundsSafe.Center.Y - box.Height / 2;
            float scale = 1.2f;
            box.Inflate(
                (int)((scale - 1) * box.X),
                (int)((scale - 1) * box.Y));

            player = new VideoPlayer();
            // The shared sound instance may not be loaded, so its volume is only touched when it
            // exists.
            if (Assets.sfxI_wind != null)
            {
                Assets.sfxI_wind.Volume = 0f;
            }

        }

        #endregion

        #region Unload

        public override void UnloadContent()
        {
            base.UnloadContent();
            if (Assets.sfxI_wind != null)
            {
                Assets.sfxI_wind.Volume = 1f;
            }
            player.Stop();
            player.Dispose();
            Assets.UnloadVideo();
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (player != null)
            {
                // Playback waits for the Active state, so it does not start while the popup is
                // still transitioning on.
                if (ScreenState == ScreenState.Active && !hasStarted)
                {
                    hasStarted = true;
                    player.Play(Video);
                }
                else
                {
                    if (!player.IsDisposed)
                    {
                        // A Stopped state after playback began means the video has ended.
                        if (player.State == MediaState.Stopped && hasStarted)
                        {
                            if (ShowMessage)
                            {
                                showText = true;
                            }
                            else
                            {
                                ExitScreen();
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!gotTime)
            {
                startTime = gameTime.TotalGameTime.TotalSeconds;
                gotTime = true;
            }
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Color backgroundColor = Color.Black;
            // Full-screen black backdrop whose alpha follows the transition, hiding the game
            // behind the video.
            backgroundColor.A = TransitionAlpha;

            spriteBatch.Begin();

            spriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, backgroundColor);

            // The texture is only fetched while playing, so the last frame is not drawn after the
            // video stops.
            if (player.State == MediaState.Playing)
            {
                videoTexture = player.GetTexture();
                
                if (videoTexture != null)
                {
                    // Centres the 1024x768 frame on the safe area; with a safe-area centre of
                    // (640, 360) it starts at (128, -24).
                    Rectangle screen = new Rectangle(
                        Sts.ScreenBoundsSafe.Center.X - this.width / 2,
                        Sts.ScreenBoundsSafe.Center.Y - this.height / 2, width, height);

                    spriteBatch.Draw(videoTexture, screen, Color.White);
                }
            }
            if (ShowMessage && showText) {
                string text = Message;
                spriteBatch.DrawString(Assets.font_Verdana, text, new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Center.Y) - Assets.font_Verdana.MeasureString(text) / 2, Color.White);
                // The A icon sits centred 30 pixels above the bottom of the safe area.
                spriteBatch.Draw(Assets.button_A,
                    new Vector2(Sts.ScreenBoundsSafe.Center.X - Assets.button_A.Width / 2f,
                        Sts.ScreenBoundsSafe.Bottom - Assets.button_A.Height - 30), Color.White);
            }
            spriteBatch.End();

        }

        #endregion
    }

    class PromoVideoScreen : VideoPopUp
    {
        #region Load / Unload
        public override void LoadContent()
        {
            base.LoadContent(); 
            // Loading here sets Video before Update starts playback on the first active frame.
            Assets.LoadShowdownVideo();
            Video = Assets.video_showdown;
        }
        #endregion
    }
}

using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;



namespace Avatar_Showdown
{
    /// <summary>
    /// This screen runs a showdown match between two gamers, either
    /// locally or within a network session.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields

        NetworkSession networkSession;
        PacketReader packetReader = new PacketReader();
        PacketWriter packetWriter = new PacketWriter();

        ContentManager content;
        SpriteFont gameFont;
        Texture2D backgroundTexture;

        Showdown showdown;

        /// <summary>
        /// This hides the base IsActive. In a network session the match keeps updating under the
        /// pause menu or any other popup, and stops only once the screen is exiting. Locally the
        /// base rule applies, so pausing freezes the match.
        /// </summary>
        private bool IsActive
        {
            get 
            {
                if (networkSession == null) 
                {
                    return base.IsActive;
                }
                return !IsExiting;
            }
        }
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen(NetworkSession networkSession)
        {
            this.networkSession = networkSession;
            TransitionOnTime = TimeSpan.FromSeconds(1.50);
            TransitionOffTime = TimeSpan.FromSeconds(0.50);

            if (networkSession != null)
            {
                // The opponent is the last local gamer who is not GamerOne. With only one local
                // gamer it stays null, and Showdown gets null for its second player.
                SignedInGamer opponent = null;
                foreach (LocalNetworkGamer local in networkSession.LocalGamers)
                {
                    if (GamerManager.GamerOne != local.SignedInGamer)
                    {
                        opponent = local.SignedInGamer;
                    }
                }
                if (opponent != null)
                {
                    showdown = new Showdown(GamerManager.GamerOne, opponent);
                }
                else
                {
                    showdown = new Showdown(GamerManager.GamerOne, null);
                }
                
            }
            else
            {
                // A local match takes both players from GamerManager, whatever their sign-in
                // state.
                showdown = new Showdown(GamerManager.GamerOne, GamerManager.GamerTwo);
            }
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // Created only once, so calling LoadContent again reuses the same manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            gameFont = Assets.font_Karate_36;

            // Loaded through this screen's own content manager, since UnloadContent disposes it;
            // the dojo that Assets shares stays for the other screens.
            backgroundTexture = content.Load<Texture2D>("textures/dojoBackground");
            if (showdown != null)
            {
                // Showdown loads its own content here; the screen does not load it for it.
                showdown.LoadContent();
            }
            
            // Once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.Game.ResetElapsedTime();
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();

            if (showdown != null)
            {
                showdown.UnloadContent();
            }
            backgroundTexture.Dispose();
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (IsActive)
            {
                // Timer advances only while the match is active, so time spent paused in a local
                // game is not counted.
                Timer.Update(gameTime);

                if (showdown != null)
                {
                    showdown.Update(gameTime);
                }
            }

            // The session went back to the lobby, so pull everyone back there.
            if (networkSession != null && !IsExiting && networkSession.SessionState == NetworkSessionState.Lobby)
            {
                LoadingScreen.Load(ScreenManager, false, null, 
                    new BackgroundScreen(),
                    new LobbyScreen(networkSession));
            }
        }


        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            if (showdown != null)
            {
                // Showdown sees the input before the pause check, so the same frame's input still
                // reaches the match.
                showdown.HandleInput(input);
            }

            // Look up inputs for the active player profile.
            if (ControllingPlayer.HasValue)
            {
                HandlePlayerInput(input, ControllingPlayer.Value);
            }
            else if (networkSession != null)
            {
                // Without a controlling player, every local gamer can pause. The loop stops at the
                // first one who does, so each frame adds at most one pause menu.
                foreach (LocalNetworkGamer local in networkSession.LocalGamers)
                {
                    if (!HandlePlayerInput(input, local.SignedInGamer.PlayerIndex)) 
                    {
                        break;
                    }
                }
            }
        }

        private bool HandlePlayerInput(InputState input, PlayerIndex playerIndex) 
        {
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];
            // True only on the update where a pad that was connected reports disconnected. That is
            // treated the same as pressing pause.
            bool playerLeft = !gamePadState.IsConnected && input.GamePadWasConnected[(int)playerIndex];
            // If they pressed pause, bring up the pause menu screen.
            if (input.IsPauseGame(playerIndex) || playerLeft)
            {
                // The pause menu is owned by the player who paused or whose pad dropped.
                ScreenManager.AddScreen(new PauseMenuScreen(networkSession), playerIndex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // This game has a blue background. Why? Because!
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();


            
            spriteBatch.Draw(backgroundTexture,
                new Vector2(Sts.ScreenBounds.Center.X, Sts.ScreenBounds.Center.Y) - 
                new Vector2(backgroundTexture.Width, backgroundTexture.Height) / 2, Color.White);
            

            spriteBatch.DrawString(gameFont, "FIGHT!", new Vector2(Sts.ScreenBounds.Center.X, Sts.ScreenBounds.Top), Color.Maroon);

            if (networkSession != null)
            {
                // AllGamers counts remote gamers as well as local ones.
                string numnetGamersText = "Players: " + networkSession.AllGamers.Count;
                Vector2 txtPost = new Vector2(100, 480);

                spriteBatch.DrawString(gameFont, numnetGamersText, txtPost, Color.White);
            }

            spriteBatch.End();

            if (showdown != null)
            {
                // Drawn after the sprite batch has ended, so Showdown is free to begin its own
                // batch, and it appears on top of the background and text.
                showdown.Draw(gameTime);
            }
            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        #endregion
    }
}

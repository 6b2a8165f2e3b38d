/*
 * Runs the match screen. In a network session the constructor tags up to two local gamers with an
 * OnlinePlayer. While the session is Playing, each Update sets up each tagged local player once,
 * sends its initialized flag and avatar description, and creates the Showdown once two signed-in
 * gamers have been recorded. After networkSession.Update, incoming packets fill a remote gamer's
 * OnlinePlayer. A return to the Lobby state loads the lobby screen, and a pause press or a lost
 * gamepad opens the pause menu.
 */
using System;
using System.Linq;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

namespace Avatar_Showdown
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class ShowdownScreen : GameScreen
    {
        #region Fields

        NetworkSession networkSession;

        ContentManager content;

        Texture2D backgroundTexture;

        Showdown showdown;
        AvatarManager avatarManager;

        bool bothHaveInitialized;

        PacketReader packetReader = new PacketReader();
        PacketWriter packetWriter = new PacketWriter();

        OnlinePlayer Player1, Player2;
        SignedInGamer sig1;
        SignedInGamer sig2;

        /// <summary>
        /// This hides the base property. With a session, the screen counts as active until it
        /// exits, so the timer and showdown keep updating while the pause menu covers it. Without a
        /// session the base rule applies.
        /// </summary>
        bool IsActive
        {
            get
            {
                if (networkSession == null)
                {
                    return base.IsActive;
                }
                else
                {
                    return !IsExiting;
                }
            }
        }

        #endregion
        public ShowdownScreen(NetworkSession networkSession)
        {
            this.networkSession = networkSession;


            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            avatarManager = new AvatarManager();

            Player1 = Player2 = null;
            sig1 = sig2 = null;
            if (networkSession != null)
            {
                // Only the first two local gamers get an OnlinePlayer tag. Any further local
                // gamers stay untagged, and Update and Draw skip them.
                foreach (LocalNetworkGamer player in networkSession.LocalGamers)
                {
                    if (Player1 == null)
                    {
                        Player1 = new OnlinePlayer();
                        player.Tag = Player1;
                    }
                    else if (Player2 == null)
                    {
                        Player2 = new OnlinePlayer();
                        player.Tag = Player2;
                    }
                }

            }


        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Loaded through this screen's own content manager, since UnloadContent disposes it;
            // the dojo that Assets shares stays for the other screens.
            backgroundTexture = content.Load<Texture2D>("textures/dojoBackground");

            // showdown is only created in Update, so it is still null on the first load and this
            // call is skipped.
            if (showdown != null)
                showdown.LoadContent();

            // Resetting the elapsed time keeps the game from treating the load as one long frame.
            ScreenManager.Game.ResetElapsedTime();
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();

            if (showdown != null)
                showdown.UnloadContent();

            backgroundTexture.Dispose();
        }

        #region Update and Draw


        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // The showdown gets this frame's input before the pause check, so it still sees that
            // input on a frame that adds the pause menu.
            if (showdown != null)
                showdown.HandleInput(input);

            // Look up inputs for the active player profile.
            if (ControllingPlayer.HasValue)
            {
                // Read input from the keyboard and gamepad.
                HandlePlayerInput(input, (PlayerIndex)ControllingPlayer);
            }
            else
            {
                // The loop stops at the first gamer that opens the pause menu, so one frame adds
                // at most one pause screen.
                if (networkSession != null)
                {
                    // handle regardless of who the sign-in is.
                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                    {
                        if (!HandlePlayerInput(input, gamer.SignedInGamer.PlayerIndex))
                        {
                            break;
                        }
                    }
                }
            }
        }

        bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];

            // This is true when the pad reports not connected while input.GamePadWasConnected is
            // set for that index.
            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[(int)playerIndex];

            if (input.IsPauseGame(playerIndex) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(networkSession), playerIndex);
                // Returning false tells the caller that a pause screen was added.
                return false;
            }
            return true;
        }


        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The timer and showdown advance only while IsActive. The network work below runs
            // whether or not the screen has focus.
            if (IsActive)
            {
                Timer.Update(gameTime);

                if (showdown != null)
                    showdown.Update(gameTime);

            }

            if (networkSession != null && !IsExiting)
            {
                if (networkSession.SessionState == NetworkSessionState.Lobby)
                {
                    // When the session returns to Lobby, this swaps in a fresh background and the
                    // lobby screen.
                    LoadingScreen.Load(
                            ScreenManager, false, null,
                            new BackgroundScreen(),
                            new LobbyScreen(networkSession));
                }
                else if (networkSession.SessionState == NetworkSessionState.Playing)
                {
                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                    {
                        OnlinePlayer localPlayer = gamer.Tag as OnlinePlayer;
                        if (localPlayer != null)
                        {
                            // Each local player's avatar is set up once, from the signed-in
                            // gamer's avatar description.
                            if (!localPlayer.HasInitialized)
                            {
                                localPlayer.AvatarDescription = gamer.SignedInGamer.Avatar.Description;
                                localPlayer.SetUpAvatar();
                                localPlayer.HasInitialized = true;

                            }
                            localPlayer.Update(gameTime);
                            // Each frame sends one packet per tagged local gamer: the flag first,
                            // then the description bytes, in order. The reader below reads them in
                            // that same order.
                            packetWriter.Write(localPlayer.HasInitialized);
                            packetWriter.Write(localPlayer.AvatarDescription);
                            gamer.SendData(packetWriter, SendDataOptions.InOrder);


                            // Once both slots are filled the Showdown is created. After that
                            // showdown is non-null and this block is skipped.
                            if (showdown == null)
                            {

                                if (sig1 == null)
                                    sig1 = gamer.SignedInGamer;
                                else if (sig2 == null)
                                    sig2 = gamer.SignedInGamer;

                                if (sig1 != null && sig2 != null)
                                    showdown = new Showdown(sig1, sig2);
                            }
                        }
                    }
                }


                // The session is pumped after the sends and before the reads, so this frame's
                // packets go out and received ones become available.
                networkSession.Update();

                // Read in packets sent over the network.
                if (networkSession != null)
                {
                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                    {
                        // Every queued packet is drained each frame, and each one is read as the
                        // boolean followed by the description bytes.
                        while (gamer.IsDataAvailable)
                        {
                            NetworkGamer sender;
                            gamer.ReceiveData(packetReader, out sender);
                            // Own packets are skipped. Remote values are stored on the sender's
                            // own OnlinePlayer (sender.Tag), made on its first packet.
                            if (!sender.IsLocal)
                            {
                                OnlinePlayer remotePlayer = sender.Tag as OnlinePlayer;
                                if (remotePlayer == null)
                                    sender.Tag = remotePlayer = new OnlinePlayer();
                                remotePlayer.HasInitialized = packetReader.ReadBoolean();
                                // Reads exactly as many bytes as the receiver's own description
                                // holds, so the sender's must be the same length.
                                remotePlayer.AvatarDescription = packetReader.ReadBytes(gamer.SignedInGamer.Avatar.Description.Length);
                            }
                        }

                    }
                }

            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Only the render target is cleared.
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            // The background is drawn centered: its top-left corner is the screen center minus
            // half its size.
            spriteBatch.Draw(backgroundTexture,
                new Vector2(Sts.ScreenBounds.Center.X, Sts.ScreenBounds.Center.Y)
                - new Vector2(backgroundTexture.Width, backgroundTexture.Height) / 2,
                Color.White);
            // The text's top-left corner is at the top center, so "FIGHT!" starts at the middle
            // and runs to the right.
            spriteBatch.DrawString(Assets.font_Karate_36, "FIGHT!", new Vector2(Sts.ScreenBounds.Center.X, Sts.ScreenBounds.Top), Color.Maroon);

            if (networkSession != null)
            {
                // how many players are in the session?
                string players = "Players: " + networkSession.AllGamers.Count;
                // This position is fixed at (100, 480) regardless of screen size.
                Vector2 playerPosition = new Vector2(100, 480);
                spriteBatch.DrawString(Assets.font_Karate_36, players, playerPosition, Color.White);

                // display information for each player
                foreach (NetworkGamer gamer in networkSession.AllGamers)
                {
                    OnlinePlayer player = gamer.Tag as OnlinePlayer;
                    // Only gamers with an OnlinePlayer tag draw. The constructor tags local gamers,
                    // and a remote gamer is tagged by its first packet.
                    if (player != null)
                    {
                        player.Draw(gameTime);
                    }
                }
            }
            spriteBatch.End();

            // The showdown draws after the sprite batch ends, on top of the background and text.
            if (showdown != null)
                showdown.Draw(gameTime);
            // The fade runs only during a transition, using the inverse of TransitionAlpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        #endregion
    }
}

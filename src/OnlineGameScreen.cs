using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Showdown
{
    /// <summary>
    /// Base for networked screens. While the session is Playing, each frame it tags every gamer,
    /// sends local data, pumps the session, then reads remote packets. With no session it acts as
    /// an ordinary screen.
    /// </summary>
    class OnlineGameScreen : GameScreen
    {
        protected NetworkSession networkSession;
        /// <summary>
        /// With a session, the screen counts as active until it starts exiting, whatever its focus.
        /// </summary>
        bool IsActive
        {
            get
            {
                if (networkSession == null)
                    return base.IsActive;
                else
                    return !IsExiting;
            }
        }
        protected PacketWriter packetWriter = new PacketWriter();
        protected PacketReader packetReader = new PacketReader();
        protected ContentManager content;
        protected SpriteBatch spriteBatch;
        public OnlineGameScreen(NetworkSession networkSession)
        {
            this.networkSession = networkSession;
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // Only one content manager is ever created, so repeated LoadContent calls reuse it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            spriteBatch = ScreenManager.SpriteBatch;
        }


        /// <summary>
        /// A subclass can override this method to perform custom set-up
        /// actions when a new gamer joins the session.
        /// </summary>
        protected virtual void TagGamer(NetworkGamer gamer)
        {
        }

        /// <summary>
        /// A subclass can override this method to handle local input relating
        /// to the specified gamer instance.
        /// </summary>
        protected virtual void HandleGamerInput(LocalNetworkGamer gamer, InputState input)
        {
        }

        /// <summary>
        /// A subclass can override this method to send custom network
        /// packets relating to the specified gamer instance.
        /// </summary>
        protected virtual void WriteGamer(LocalNetworkGamer gamer, GameTime gameTime)
        {
        }

        /// <summary>
        /// A subclass can override this method to read custom network
        /// packets relating to the specified gamer instance.
        /// </summary>
        protected virtual void ReadGamer(NetworkGamer sender)
        {
        }

        /// <summary>
        /// A subclass can override this method to draw a custom visual
        /// representation for the specified gamer instance.
        /// </summary>
        protected virtual void DrawGamer(NetworkGamer gamer)
        {
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (networkSession != null)
            {
                if (!IsExiting)
                {
                    // Once the game ends and the session is back in its lobby, return to
                    // the lobby.
                    if (networkSession.SessionState == NetworkSessionState.Lobby)
                    {
                        // The lobby is loaded with the same session.
                        LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new LobbyScreen(networkSession));
                    }
                    else if (networkSession.SessionState == NetworkSessionState.Playing)
                    {
                        // TagGamer runs for every gamer on every Playing frame, so overrides must
                        // cope with being called again for the same gamer.
                        foreach (NetworkGamer gamer in networkSession.AllGamers)
                        {
                            TagGamer(gamer);
                        }
                        // Write our data to any local gamers.
                        foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                        {
                            WriteGamer(gamer, gameTime);
                            // WriteGamer fills the shared packetWriter, and SendData sends it and
                            // empties it. Each local gamer therefore sends only what was written
                            // for it this frame.
                            gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                        }


                        // Update the network session.
                        networkSession.Update();
                        // Checked again after Update, before any packets are read.
                        if (networkSession == null)
                            return;
                        // Read data for any remote gamers.
                        NetworkGamer sender;
                        foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                        {
                            // Drains every queued packet each frame so none are left waiting until
                            // the next one.
                            while (gamer.IsDataAvailable)
                            {

                                gamer.ReceiveData(packetReader, out sender);

                                // Packets sent by gamers on this machine never reach ReadGamer.
                                if (!sender.IsLocal)
                                    ReadGamer(sender);
                            }
                        }
                    }
                }
            }
        }


            /// <summary>
            /// Draws the gameplay screen.
            /// </summary>
            public override void Draw(GameTime gameTime)
            {
                if (networkSession != null)
                    DrawNetworkSession();

                base.Draw(gameTime);
            }
            /// <summary>
            /// Draws the gameplay screen when a network session is active.
            /// </summary>
            private void DrawNetworkSession()
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                // All DrawGamer calls share this one Begin/End pair, so overrides must not call
                // Begin on this SpriteBatch themselves.
                spriteBatch.Begin();

                // Draw all the gamers, including local and remote.
                foreach (NetworkGamer gamer in networkSession.AllGamers)
                {
                    DrawGamer(gamer);
                }

                spriteBatch.End();
            }
            /// <summary>
            /// Lets the game respond to player input.
            /// </summary>
            public override void HandleInput(InputState input)
            {
                base.HandleInput(input);
                if (networkSession == null)
                {
                    // Ask for a sign-in if nobody is signed in.
                    if (IsActive && (Gamer.SignedInGamers.Count == 0))
                    {
                        // Opens the sign-in guide with two panes, and offline profiles are
                        // allowed.
                        Guide.ShowSignIn(2, false);
                    }

                }
                else
                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                    {
                        HandleGamerInput(gamer, input);
                    }
            }
        }
    }

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Avatar_Showdown
{
    /// <summary>
    /// Lobby for a session: gamers mark ready, and the host starts the match once everyone is
    /// ready and more than one gamer is present, or the single player of a solo session is.
    /// </summary>
    class LobbyScreen : GameScreen
    {
        #region Private Interface

        private NetworkSession networkSession;
        private Vector2 messageCenter;

        #endregion


        #region Initialization

        /// <summary>
        /// Constructs a new lobby screen.
        /// </summary>
        public LobbyScreen(NetworkSession networkSession)
        {
            this.networkSession = networkSession;
            // Host migration and join-in-progress are turned off, so the lobby only proceeds while
            // the original host stays and the roster is fixed once play starts.
            networkSession.AllowHostMigration = false;
            networkSession.AllowJoinInProgress = false;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
            {
                // Tags are cleared here so that no object left from an earlier session stays
                // attached to these gamers.
                gamer.Tag = null;
                gamer.SignedInGamer.Presence.PresenceMode = GamerPresenceMode.WaitingInLobby;
            }

            // SessionProperties[0] holds the mode as an int cast from Sts.NetMode; Update, Draw
            // and HandleInput all branch on it.
            if (networkSession.SessionProperties[0] == (int)Sts.NetMode.online)
            {
                // start session as though we were doing matchmaking
                networkSession.StartGame();
            }

            // Anchor for the lone-player prompt; Draw centres each line of text horizontally on
            // its X.
            messageCenter = new Vector2(
                Sts.ScreenBoundsSafe.Center.X + (Sts.ScreenBoundsSafe.Width / 2.0f) - 250,
                Sts.ScreenBoundsSafe.Top + 190);
        }


        /// <summary>
        /// Loads graphics content for this screen. 
        /// </summary>
        public override void LoadContent()
        {
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the lobby screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Once this screen is exiting, nothing else runs here, including the
            // networkSession.Update pump below.
            if (IsExiting == false)
            {
                // show error
                if (Sts.showErrorBox)
                {
                    // The flag is cleared before the box is added, so each error shows only one
                    // message box rather than one per frame.
                    Sts.showErrorBox = false;
                    ScreenManager.AddScreen(new MessageBoxScreen("a networking error occured", false), null);
                }

                // Reaching Playing is the only route into the match screen, whether the session
                // was started here or on a remote host.
                if (networkSession.SessionState == NetworkSessionState.Playing)
                {
                    // load the game
                    LoadingScreen.Load(ScreenManager, false, null, new OnlineShowdownScreen(networkSession));
                }
                else if (networkSession.IsHost && networkSession.IsEveryoneReady && (networkSession.AllGamers.Count > 1 || networkSession.SessionProperties[0] == (int)PlayMode.Solo))
                {
                    // the host is automattically starting the game
                    networkSession.StartGame();
                }
                else if ((networkSession.IsHost == false && networkSession == null) || networkSession.IsDisposed || (networkSession.SessionState == NetworkSessionState.Ended))
                {
                    // send the player to the out screen
                    NetworkSessionComponent.EndSessionImmediately(ScreenManager);
                    MessageBoxScreen errorScreen = new MessageBoxScreen("you have been disconnected");
                    Functions.GoToMainMenu(errorScreen, null);
                    // The session is disposed now, so there is nothing left to pump.
                    return;
                }

                // Pump the underlying session object.
                networkSession.Update();
            }
        }
        

        /// <summary>
        /// Handles user input.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Only handle input for certain gamers once the transition has finished.
            if (TransitionPosition > 0.3)
            {
                // Input is ignored until the screen has mostly transitioned on, so a press carried
                // over from the previous screen cannot ready or cancel anyone.
                return;
            }

            PlayerIndex playerIndex;
            PlayerIndex playerIndex2;

            foreach (LocalNetworkGamer localGamer in networkSession.LocalGamers)
            {
                playerIndex = localGamer.SignedInGamer.PlayerIndex;

                // see if the sign-in prompt is being requested; any pad may ask, so this is
                // checked on the first gamer's pass only, for one sign-in screen a press
                if (localGamer == networkSession.LocalGamers[0] && input.IsMenuSelect(null, out playerIndex2))
                {
                    if (networkSession.SessionProperties[0] == (int)Sts.NetMode.casual)
                    {
                        checkForSignin(playerIndex2);
                    }
                }

                // Select readies this gamer, Y opens the friends list and cancel backs out. The
                // else-if chain means one press per frame triggers only one of these actions.
                if (input.IsMenuSelect(playerIndex, out playerIndex2))
                {
                    HandleMenuSelect(localGamer);
                }
                else if (input.IsNewButtonPress(Buttons.Y, playerIndex, out playerIndex2))
                {
                    SignedInGamer gamer = Functions.GetSignedInGamer(playerIndex2);
                    // The friends guide needs a gamer signed in to Live on that pad; otherwise the
                    // press is ignored.
                    if (gamer != null && gamer.IsSignedInToLive == true)
                    {
                        Guide.ShowFriends(playerIndex2);
                    }
                }
                else if (input.IsMenuCancel(playerIndex, out playerIndex2))
                {
                    HandleMenuCancel(localGamer);
                }
            }
        }
        
        /// <summary>
        /// Opens the profile sign-in screen for the pressing pad and adds the newly signed-in
        /// profile to the session as a local gamer.
        /// </summary>
        private void checkForSignin(PlayerIndex playerIndex)
        {
            ProfileSignInScreen screen = new ProfileSignInScreen(networkSession.SessionType);
            screen.ProfileSignedIn += delegate(object sender2, EventArgs e2)
            {
                SignedInGamer signedInGamer = Functions.GetSignedInGamer(playerIndex);
                if (signedInGamer != null)
                {
                    // Matching by gamertag keeps one profile from being added to the session
                    // twice.
                    bool alreadyHere = false;
                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                    {
                        if (gamer.SignedInGamer.Gamertag == signedInGamer.Gamertag)
                            alreadyHere = true;
                    }
                    if (!alreadyHere)
                    {
                        networkSession.AddLocalGamer(signedInGamer);
                    }
                }
            };
            ScreenManager.AddScreen(screen, playerIndex);
        }

        /// <summary>
        /// Handler for when the user has pressed the menu select button.
        /// </summary>
        void HandleMenuSelect(LocalNetworkGamer gamer)
        {
            if (TransitionPosition > 0.3)
            {
                return;
            }

            // Ready is only ever set here, never toggled off; clearing it is left to
            // HandleMenuCancel.
            if (!gamer.IsReady)
            {
                gamer.IsReady = true;
            }
        }


        /// <summary>
        /// Event handler for when the host ends the session.
        /// </summary>
        void ConfirmStartGameMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // StartGame is only called while the session is still in the lobby.
            if (networkSession.SessionState == NetworkSessionState.Lobby)
            {
                networkSession.StartGame();
            }
        }


        /// <summary>
        /// Handler for when the user has pressed the menu cancel button.
        /// </summary>
        void HandleMenuCancel(LocalNetworkGamer gamer)
        {

            // Cancel works in two steps: the first press withdraws readiness and a second press
            // leaves the session.
            if (gamer.IsReady)
            {
                gamer.IsReady = false;
            }
            else
            {
                PlayerIndex playerIndex = gamer.SignedInGamer.PlayerIndex;
                NetworkSessionComponent.LeaveSession(ScreenManager, playerIndex);
            }
        }


        /// <summary>
        /// Draws the lobby screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Online sessions draw no lobby UI; the constructor already started those games.
            if (networkSession.SessionProperties[0] == (int)Sts.NetMode.online)
            {
                return;
            }
            // Draw the background rectangle.
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            Vector2 center = new Vector2(400, Sts.ScreenBoundsSafe.Top - 10);
            Color outlineColor = Color.Black;
            Color textColor = Color.White;
            // Both the fill and outline colours use TransitionAlpha, so the text fades in and out
            // with the screen.
            outlineColor.A = TransitionAlpha;
            textColor.A = TransitionAlpha;

            // Draw the message box text.
            spriteBatch.Begin();

            // draw the left player's name
            Vector2 textPosition;

            
            // The "press A when ready" line is shown only when an opponent is present.
            if (networkSession.AllGamers.Count > 1)
            {

                textPosition = center;
                Tools.drawOutlineText(spriteBatch, "press", textPosition, 3, StrokeType.full, textColor, outlineColor);

                // Each word is offset by the measured width of the previous one, so the line flows
                // without fixed positions.
                textPosition.X += Assets.font_Karate_36.MeasureString("Press").X + 5;
                spriteBatch.Draw(Assets.button_A, textPosition - new Vector2(0, 5), Color.White);

                textPosition.X += Assets.button_A.Width +10;
                Tools.drawOutlineText(spriteBatch, "when", textPosition, 3, StrokeType.full, textColor, outlineColor);


                textPosition.X += Assets.font_Karate_36.MeasureString("when ").X;
                Tools.drawOutlineText(spriteBatch, "ready", textPosition, 3, StrokeType.full, textColor, outlineColor);

            }

            // The order of AllGamers decides the side: index 0 is drawn on the left and every
            // other index on the right, so with more than two gamers the right-hand names overlap.
            for (int i = 0; i < this.networkSession.AllGamers.Count; i++)
            {
                DrawGamer(this.networkSession.AllGamers[i], i);
            }

            // if only 1 person in the lobby
            if (this.networkSession.AllGamers.Count < 2)
            {
                textPosition = messageCenter;
                // With one gamer present, casual mode asks a second local player to join and
                // singleplayer mode shows a waiting message; other modes show nothing.
                string str = "";
                if (networkSession.SessionProperties[0] == (int)Sts.NetMode.casual)
                {
                    str = "press";
                    textPosition.X -= Assets.font_Karate_36.MeasureString(str).X / 2;
                    Tools.drawOutlineText(spriteBatch, str, textPosition, 3, StrokeType.full, textColor, outlineColor);

                    textPosition.Y += Assets.font_Karate_36.MeasureString(str).Y;
                    textPosition.X = messageCenter.X - (Assets.button_A.Width / 2);
                    spriteBatch.Draw(Assets.button_A, textPosition, Color.White);
                    textPosition.Y += Assets.button_A.Height;

                    str = "to join";
                    textPosition.X = messageCenter.X - (Assets.font_Karate_36.MeasureString(str).X / 2);
                    Tools.drawOutlineText(spriteBatch, str, textPosition, 3, StrokeType.full, textColor, outlineColor);
                }
                else if (networkSession.SessionProperties[0] == (int)Sts.NetMode.singleplayer)
                {
                    str = "awaiting";
                    // The text is moved down half a line, so the two lines sit a little lower than
                    // the casual prompt.
                    textPosition.Y += Assets.font_Karate_36.MeasureString(str).Y / 2;
                    textPosition.X -= Assets.font_Karate_36.MeasureString(str).X / 2;
                    Tools.drawOutlineText(spriteBatch, str, textPosition, 3, StrokeType.full, textColor, outlineColor);


                    textPosition.Y += Assets.font_Karate_36.MeasureString(str).Y;
                    str = "challenger";
                    textPosition.X = messageCenter.X - (Assets.font_Karate_36.MeasureString(str).X / 2);
                    Tools.drawOutlineText(spriteBatch, str, textPosition, 3, StrokeType.full, textColor, outlineColor);
                }
            }
                        
            spriteBatch.End();

        }

        /// <summary>
        /// Helper draws the gamertag and status of a single network session gamer.
        /// </summary>
        void DrawGamer(NetworkGamer gamer, int index)
        {
            // Look up the gamertag of this network session gamer, and
            // measure the size of that string when rendered in our font.
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.Font;
            // Gamers are drawn 30 pixels above the vertical centre of the safe area.
            Vector2 position = new Vector2(0, Sts.ScreenBoundsSafe.Center.Y - 30);
            string gamertag = gamer.Gamertag;
            if (index == 0)
            {
                position.X = Sts.ScreenBoundsSafe.Left + 30;
            }
            else
            {
                // The right-hand gamer is right-aligned: the tag width and checkmark width are
                // subtracted, leaving a 30-pixel margin from the safe-area edge.
                position.X = Sts.ScreenBoundsSafe.Right - font.MeasureString(gamertag).X - Assets.tx_checkmark.Width - 30;
            }
            // A gamer who is talking is drawn in gray as a voice indicator.
            Color gamertagColor = (gamer.IsTalking) ? Color.Gray : Color.White;

            Color blackColor = Color.Black;

            gamertagColor.A = TransitionAlpha;
            blackColor.A = TransitionAlpha;

            // If the gamer is ready, show a checkmark.
            if (gamer.IsReady)
            {
                spriteBatch.Draw(Assets.tx_checkmark, position, null, gamertagColor);
            }

            // The name is shifted past the checkmark slot whether or not the checkmark is drawn,
            // so it does not move when the gamer readies.
            position.X += Assets.tx_checkmark.Width;

            Tools.drawOutlineText(spriteBatch, gamertag, position, 3, StrokeType.full, gamertagColor, blackColor);
        }


        /// <summary>
        /// Alpha fades a color according to the current transition position.
        /// This is used to fade text colors out when the user is exiting
        /// the page.
        /// </summary>
        Color FadeAlphaDuringTransition(Color color)
        {
            // Keeps the RGB values and replaces only the alpha with the screen's TransitionAlpha.
            return new Color(color.R, color.G, color.B, TransitionAlpha);
        }
        #endregion
    }
}

/*
 * The main menu builds its entry list once in the constructor, and each entry's Selected event is
 * wired to a handler that pushes another screen onto the ScreenManager. Trial mode is read at
 * construction to decide whether to show the unlock entry, and Update removes that entry once the
 * game leaves trial mode. LoadContent starts the looping wind sound and loads gameplay assets into
 * the shared static Assets holder, guarding each so returning to this menu does not repeat the
 * work. Draw adds a trailer thumbnail with outlined caption text, and pressing X on any pad opens
 * the matching video screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;


namespace Avatar_Showdown
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    internal class MainMenuScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Kept as fields because Update removes unlockME from the list later, and latencySelected
        /// rewrites latencyME's text after each change.
        /// </summary>
        private MenuEntry unlockME;
        private MenuEntry latencyME;
        /// <summary>
        /// True only while unlockME is in the menu, so Update removes it at most once.
        /// </summary>
        private bool unlockExists;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base(Resources.MainMenu)
        {
            // Create our menu entries.
            MenuEntry playGameMenuEntry = new MenuEntry(Resources.SinglePlayer);
            MenuEntry localMenuEntry = new MenuEntry(Resources.LocalMatch);
            MenuEntry liveMenuEntry = new MenuEntry(Resources.PlayerMatch);
            MenuEntry photoMenuEntry = new MenuEntry("photos");
            MenuEntry helpMenuEntry = new MenuEntry(Resources.HowToPlay);
            MenuEntry tellMenuEntry = new MenuEntry(Resources.TellFriends);
            MenuEntry creditsMenuEntry = new MenuEntry(Resources.Credits);
            MenuEntry updateMenuEntry = new MenuEntry(Resources.Update);
            MenuEntry exitMenuEntry = new MenuEntry(Resources.Exit);
            MenuEntry showdownME = new MenuEntry("Promo Video");
            // The caption is taken from the current setting, so it matches the value on entry.
            latencyME = new MenuEntry(getLatencyTitle());
            unlockME = new MenuEntry(Resources.UnlockGame);

            MenuEntry settingsMenuEntry = new MenuEntry(Resources.Settings);

            playGameMenuEntry.Selected += SinglePlayerMenuEntrySelected;
            localMenuEntry.Selected += LocalMenuEntrySelected;
            liveMenuEntry.Selected += LiveMenuEntrySelected;
            settingsMenuEntry.Selected += settingsMESelected;
            photoMenuEntry.Selected += faceMESelected;
            tellMenuEntry.Selected += tellSelected;
            helpMenuEntry.Selected += helpSelected;
            showdownME.Selected += showdownSelected;
            creditsMenuEntry.Selected += creditsSelected;
            updateMenuEntry.Selected += updateSelected;
            unlockME.Selected += unlockSelected;
            exitMenuEntry.Selected += exitMESelected;
            latencyME.Selected += latencySelected;

            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(localMenuEntry);
            MenuEntries.Add(liveMenuEntry);
            MenuEntries.Add(tellMenuEntry);
            MenuEntries.Add(creditsMenuEntry);
            MenuEntries.Add(showdownME);
            MenuEntries.Add(updateMenuEntry);
            // Trial mode is sampled here only once; if the game is bought later, Update handles
            // removing the entry.
            if (Guide.IsTrialMode)
                MenuEntries.Add(unlockME);
            MenuEntries.Add(exitMenuEntry);

            unlockExists = Guide.IsTrialMode;
        }
        #endregion

        #region Handle Input

        public override void LoadContent()
        {
            base.LoadContent();
            // Assets fields are static and outlive this screen, so the null check keeps a second
            // looping wind instance from stacking when the menu is shown again.
            if (Assets.sfxI_wind == null)
            {
                Assets.sfxI_wind = Assets.sfx_wind.CreateInstance();
                Assets.sfxI_wind.IsLooped = true;
                Assets.sfxI_wind.Play();
            }
            if (!Functions.FirstStartPressed)
                Functions.FirstStartPressed = true;
            // The flag makes this a one-time load, however often the menu is recreated.
            if (!Assets.HasLoadedGameplayAssets)
                Assets.LoadGamePlayAssets(ScreenManager.Game.Content);
        }
        
        /// <summary>
        /// Maps the current latency setting to the menu caption; the last return covers any value
        /// outside the three checked.
        /// </summary>
        private string getLatencyTitle()
        {
            if (Sts.LatencyMode == LatencyMode.None) return "latency: none";
            if (Sts.LatencyMode == LatencyMode.Low) return "latency: low";
            if (Sts.LatencyMode == LatencyMode.High) return "latency: high";
            return "latency: huh?";
        }

        void NetworkSession_InviteAccepted(object sender, InviteAcceptedEventArgs e)
        {
            NetworkSessionComponent.InviteAccepted(ScreenManager, e);
        }

        /// <summary>
        /// When the user cancels the main menu, go back to the start screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            Functions.GoToStartScreen();
        }

        /// <summary>
        ///     Unloads content for the screen
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        /// <summary>
        /// Handles user input like button presses on the game + check for 
        /// unstoppable video easter egg.
        /// </summary>
        /// <param name="input">User Input</param>
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
            PlayerIndex index;

            // Passing null accepts X from any controller, not only the controlling player.
            if (input.IsNewButtonPress(Buttons.X, null, out index))
            {
                unstoppableSelected();
            }
        }

        #endregion

        #region Handle Input

        void SinglePlayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                                            new DifficultyScreen());
        }

        void tellSelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new TellScreen(), ControllingPlayer);
        }

        void latencySelected(object sender, PlayerIndexEventArgs e)
        {
            // Steps through the integer values 0, 1 and 2 and wraps around, for example 2 becomes
            // 3, and 3 % 3 gives 0. The caption is then refreshed so the entry shows the new
            // value.
            int mI = (int)Sts.LatencyMode;
            mI++;
            mI %= 3;
            Sts.LatencyMode = (LatencyMode)mI;
            latencyME.Text = getLatencyTitle();
        }

        void helpSelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new helpScreen(), ControllingPlayer);
        }

        void updateSelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new UpdateScreen(), null);
        }

        void creditsSelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new CreditsScreen(), ControllingPlayer);
        }

        void unlockSelected(object sender, PlayerIndexEventArgs e)
        {
            // The marketplace opens only for a player signed in to LIVE; a missing or local-only
            // profile gets the message box instead.
            SignedInGamer m = Functions.GetSignedInGamer(e.PlayerIndex);
            if (m != null && m.IsSignedInToLive)
            {
                Guide.ShowMarketplace(e.PlayerIndex);
                return;
            }

            ScreenManager.AddScreen(new MessageBoxScreen("you must sign in with a LIVE\nenabled gamertag to do this", false), null);
        }

        void showdownSelected(object sender, PlayerIndexEventArgs e)
        {
            VideoPopUp v = new PromoVideoScreen();
            ScreenManager.AddScreen(v, ControllingPlayer);
        }

        void unstoppableSelected()
        {
            // The accept sound is played here because this path comes from a raw button press, not
            // from a menu entry selection.
            Assets.sfx_menu_accept.Play();
            VideoPopUp v = new UnstoppableVideoScreen();
            ScreenManager.AddScreen(v, ControllingPlayer);
        }
		
        void LocalMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Trial players are sent to the sell screen with the mode they picked instead of a
            // session.
            if (Guide.IsTrialMode)
            {
                ScreenManager.AddScreen(new SellScreen(PlayMode.Local), null);
            }
            else
            {
                    CreateOrFindSession(NetworkSessionType.Local, PlayMode.Local, e.PlayerIndex);
            }
        }

        void settingsMESelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }

        void faceMESelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new PhotoScreen(e.PlayerIndex), null);
        }

	        void LiveMenuEntrySelected(object sender, PlayerIndexEventArgs e)
	        {
	            if (Guide.IsTrialMode)
	            {
	                ScreenManager.AddScreen(new SellScreen(PlayMode.Live), null);
	            }
	            else
	            {
	                CreateOrFindSession(NetworkSessionType.PlayerMatch, PlayMode.Live, e.PlayerIndex);
	            }
            }

        /// <summary>
        /// Helper method shared by the local and live menu entry handlers.
        /// </summary>
        void CreateOrFindSession(NetworkSessionType sessionType, PlayMode playmode,
                                 PlayerIndex playerIndex)
        {
            // When joining a network session, we need a profile to sign
            // in, because lots of the screens need to know how to draw
            // gamertags.
            ProfileSignInScreen profileSignIn = new ProfileSignInScreen(sessionType);

            // Once the profile signin is completed, create or find a
            // network session as normal.
            profileSignIn.ProfileSignedIn += (sender, e) =>
            {
                GameScreen nextScreen = new CreateOrFindSessionScreen(
                                                    sessionType, playmode);

                ScreenManager.AddScreen(nextScreen, playerIndex);
            };

            // The sign-in screen is pushed first; the session screen is added only when its
            // ProfileSignedIn event fires.
            ScreenManager.AddScreen(profileSignIn, playerIndex);
        }

        /// <summary>
        /// The user wants to exit
        /// </summary>
        void exitMESelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(Resources.ConfirmExitSample);

            // Only acceptance is handled, so cancelling the box just closes it and leaves the menu
            // as it was.
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ExitScreen(), ControllingPlayer);
        }

        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // This covers a purchase made while the menu is open: the unlock entry is removed on
            // the first frame after trial mode ends.
            if (unlockExists && !Guide.IsTrialMode)
            {
                menuEntries.Remove(unlockME);
                unlockExists = false;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // The thumbnail is 500 by 375 and sits 10 pixels inside the safe area's right edge,
            // centred vertically. For example, if the safe right edge is 1216, then X = 1216 - 500
            // - 10 = 706.
            Rectangle tb = new Rectangle(0, 0, 500, 375);
            tb.X = Sts.ScreenBoundsSafe.Right - tb.Width - 10;
            tb.Y = Sts.ScreenBoundsSafe.Center.Y - tb.Height / 2;
            Color c = Color.White;
            // Both colours use TransitionAlpha so the thumbnail and text fade along with the
            // screen.
            c.A = TransitionAlpha;

            Color black = Color.Black;
            black.A = TransitionAlpha;
            spriteBatch.Begin();
            Rectangle bg = tb;
            // Inflating by 10 and 5 gives a 520 by 385 black frame around the thumbnail.
            bg.Inflate(10, 5);
            spriteBatch.Draw(Assets.tx_blank, bg, black);
            spriteBatch.Draw(Assets.tx_trailer_thumb, tb, c);
            string message = Resources.WatchTrailer + "\n" + Resources.Unstoppable;
            // The caption's measured height is subtracted so the text ends just above the
            // thumbnail.
            Vector2 strpos = new Vector2(tb.X, tb.Y - Assets.font_Verdana.MeasureString(message).Y);
            float mag = 5;
            int j = 16;
            for (int i = 0; i < j; i ++)
            {
                // Sixteen black copies are offset 5 pixels at angles of 2π/16 times (i + 1), one
                // every 22.5 degrees through a full turn, which draws an outline under the white
                // text.
                Vector2 dif = strpos + Tools.RadiansToVector((float)(Math.PI * 2f / (float)j * (i + 1))) * mag;
                spriteBatch.DrawString(Assets.font_Verdana, message, dif, black);
            }
            spriteBatch.DrawString(Assets.font_Verdana, message, strpos, c);
            spriteBatch.DrawString(Assets.font_Verdana, message, strpos, c);
            spriteBatch.End();
        }
    }
}

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace Avatar_Showdown
{
    /// <summary>
    /// Invisible popup that makes sure the controlling player has a signed-in profile before
    /// going on. ProfileSignedIn is raised once the profile is there, then the screen exits;
    /// cancelling exits without raising it.
    /// </summary>
    class ProfileSignInScreen : GameScreen
    {
        #region Fields

        NetworkSessionType sessionType;

        /// <summary>
        /// Set once the guide has been asked, so the sign-in panes are shown only once.
        /// </summary>
        bool haveShownGuide;

        #endregion

        #region Events

        public event EventHandler<EventArgs> ProfileSignedIn;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a sign-in screen for the kind of session that will follow.
        /// </summary>
        public ProfileSignInScreen(NetworkSessionType sessionType)
        {
            this.sessionType = sessionType;

            // A popup, so the screen it was opened from keeps drawing beneath it.
            IsPopup = true;
        }

        #endregion

        #region Update

        /// <summary>
        /// Raises ProfileSignedIn once the controlling player has a profile, asking the guide to
        /// sign one in the first time there is none.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Once raised, the screen exits, so ProfileSignedIn is never raised twice.
            if (IsExiting)
                return;

            if (Functions.GetSignedInGamer(ControllingPlayer.Value) != null)
            {
                if (ProfileSignedIn != null)
                    ProfileSignedIn(this, EventArgs.Empty);

                ExitScreen();
            }
            else if (!haveShownGuide && !Guide.IsVisible)
            {
                haveShownGuide = true;

                // A player match needs a profile that can go online.
                Guide.ShowSignIn(1, sessionType == NetworkSessionType.PlayerMatch);
            }
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Cancel leaves without raising ProfileSignedIn.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
        }

        #endregion
    }
}

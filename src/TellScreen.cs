/*
 * Offers three entries for telling others about the game. One composes a fixed message to the
 * player's whole friends list, one opens the compose screen with no recipients given, and one goes
 * back. Both send paths need the pressing player to be signed in to LIVE. Otherwise a message box
 * explains this and nothing is sent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Showdown
{
    class TellScreen : MenuScreen
    {
        string message;
        public TellScreen()
            : base("")
        {
            message = "Avatar Showdown is awesome and funny! Check it out under Indie Games.";

            MenuEntry MEtellAll = new MenuEntry(Resources.TellAll);
            MenuEntry MEtellSelect = new MenuEntry(Resources.TellSelect);
            MenuEntry MEcancel = new MenuEntry(Resources.Back);

            MEtellAll.Selected += allSelected;
            MEtellSelect.Selected += chooseSelected;
            MEcancel.Selected += OnCancel;

            MenuEntries.Add(MEtellAll);
            MenuEntries.Add(MEtellSelect);
            MenuEntries.Add(MEcancel);
        }

        void allSelected(object sender, PlayerIndexEventArgs e)
        {
            // The event's pad picks the gamer, so the message comes from whoever pressed the
            // entry.
            SignedInGamer gamer = Functions.GetSignedInGamer(e.PlayerIndex);
            if (gamer != null && gamer.IsSignedInToLive)
            {
                Guide.ShowComposeMessage(e.PlayerIndex, message, gamer.GetFriends());
            }
            else
            {
                ScreenManager.AddScreen(new MessageBoxScreen("you must sign in with a LIVE\nenabled gamertag to do this", false), null);
            }
        }

        void chooseSelected(object sender, PlayerIndexEventArgs e)
        {
            SignedInGamer gamer = Functions.GetSignedInGamer(e.PlayerIndex);
            if (gamer != null && gamer.IsSignedInToLive)
            {
                Guide.ShowComposeMessage(e.PlayerIndex, message, null);
            }
            else
            {
                ScreenManager.AddScreen(new MessageBoxScreen("you must sign in with a LIVE\nenabled gamertag to do this", false), null);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}

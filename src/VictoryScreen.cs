/*
 * Shows a match result. The winner's and loser's avatars stand on either side with randomly chosen
 * cheer and mope poses. A red outlined title names the winner or shows the game-over text, and a
 * two-entry menu sits on a parchment panel. The constructor subscribes to the session's
 * SessionEnded event and UnloadContent unsubscribes. If the session ends while the screen is up,
 * the rematch entry is removed once. The first entry returns to the lobby and the second leaves
 * the session.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;


namespace Avatar_Showdown
{
    class VictoryScreen : MenuScreen
    {
        MenuEntry MErematch;

        AvatarManager avatarManager;
        Avatar winnerAvatar;
        Avatar loserAvatar;
        string winner;

        int cpLevel;

        bool hasRemovedRematch;

        NetworkSession networkSession;
        ContentManager content;

        /// <summary>
        /// Both avatars stand at Y = down and Z = zoom, offset sideways from the safe-area centre
        /// and turned by rotation, π/6 or 30 degrees.
        /// </summary>
        float zoom = -100;
        float offset = 300;
        float down = 40;
        float rotation = MathHelper.Pi/6;

        public VictoryScreen(NetworkSession networkSession, Avatar winnerAvatar, Avatar loserAvatar, string name, int cplevel = 0)
            : base("")
        {
            Assets.ScreenManager.DrawDojo = false;
            this.networkSession = networkSession;
            this.winnerAvatar = winnerAvatar;
            this.loserAvatar = loserAvatar;
            winner = name;

            avatarManager = new AvatarManager();

            cpLevel = cplevel;

            // A positive cplevel labels the first entry Continue, and choosing it changes
            // Sts.CurrentLevel. The default of 0 gives a plain Rematch.
            if (cpLevel > 0)
            {
                MErematch = new MenuEntry(Resources.Continue);
            }
            else
            {
                MErematch = new MenuEntry(Resources.Rematch);
            }
            MenuEntry MEendMatch = new MenuEntry(Resources.EndMatch);

            MErematch.Selected += rematchEntrySelected;
            MEendMatch.Selected += quitEntrySelected;

            MenuEntries.Add(MErematch);
            MenuEntries.Add(MEendMatch);

            hasRemovedRematch = false;

            // networkSession is dereferenced here, so it must not be null.
            networkSession.SessionEnded += networkSession_SessionEnded;
        }

        void networkSession_SessionEnded(object sender, NetworkSessionEndedEventArgs e)
        {
            // The flag stops a second SessionEnded from removing the entry again.
            if (!hasRemovedRematch)
            {
                hasRemovedRematch = true;
                MenuEntries.Remove(MErematch);
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();

            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            avatarManager.LoadContent(content);
            avatarManager.AddAvatar(winnerAvatar);
            avatarManager.AddAvatar(loserAvatar);

            setupAvatars();
        }

        void setupAvatars()
        {
            // With offset 300, the winner stands 300 right of the safe-area centre and the loser
            // 300 left, turned -π/6 and +π/6 about Y.
            winnerAvatar.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X + offset, down, zoom);
            winnerAvatar.Rotation = new Vector3(0, -rotation, 0);

            // Two coin flips pick one of three poses. hybrid gives Cheer5 with Sweat3; otherwise
            // lame gives Cheer1 and neither gives Cheer3, and both of those use Sweat1.
            bool hybrid = Tools.GetRandomBool(0.5f);
            bool lame = Tools.GetRandomBool(0.5f);

            winnerAvatar.PlayAnimation(hybrid ? AnimationType.Cheer5 : lame ? AnimationType.Cheer1 : AnimationType.Cheer3);
            winnerAvatar.SetExpression(hybrid ? ExpressionType.Sweat3 : lame ? ExpressionType.Sweat1 : ExpressionType.Sweat1);

            loserAvatar.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X - offset, down, zoom);
            loserAvatar.Rotation = new Vector3(0, rotation, 0);
            
            // New flips for the loser give Moping4 with Sad3, Moping0 with Sad4, or Moping1 with
            // Sad2.
            hybrid = Tools.GetRandomBool(0.5f);
            lame = Tools.GetRandomBool(0.5f);
            
            loserAvatar.PlayAnimation(hybrid ? AnimationType.Moping4 : lame ? AnimationType.Moping0 : AnimationType.Moping1);
            loserAvatar.SetExpression(hybrid ? ExpressionType.Sad3 : lame ? ExpressionType.Sad4 : ExpressionType.Sad2);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            avatarManager.UnloadContent();
            networkSession.SessionEnded -= networkSession_SessionEnded;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            avatarManager.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch batch = ScreenManager.SpriteBatch;

            // Draw order is the dojo backdrop, then the menu panel, the title, the 3D avatars and
            // the fade. Each batch ends before baseDraw opens its own.
            batch.Begin();
            batch.Draw(Assets.tx_dojo, Sts.ScreenBounds, Color.White);
            batch.End();

            baseDraw(gameTime);

            batch.Begin();

            string line;

            // A winner of NONAME shows the game-over text alone, with no "wins!" line.
            if (winner == "NONAME")
            {
                line = Resources.GameOver;
            }
            else
            {
                line = winner;
            }

            // The width is measured at the 1.3 drawing scale, so subtracting half of it centres
            // the line.
            Vector2 size = Assets.font_Karate_36.MeasureString(line) * 1.3f;
            Vector2 position = new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Top + 40);
            position.X -= size.X / 2;
            position.Y += 30;

            Tools.drawOutlineText(batch, line, position, 3, 16, Color.Red, Color.Black, 1.3f);

            if (winner != "NONAME")
            {
                line = "wins!";

                size = Assets.font_Karate_36.MeasureString(line) * 1.3f;
                // The second line starts one scaled line height lower: Top + 60 + size.Y, against
                // Top + 70 for the first.
                position = new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Top + 30 + size.Y);
                position.X -= size.X / 2;
                position.Y += 30;

                Tools.drawOutlineText(batch, line, position, 3, 16, Color.Red, Color.Black, 1.3f);
            }

            batch.End();

            avatarManager.Draw(gameTime);

            // At full visibility TransitionAlpha is 255, so the fade is 0. During transitions the
            // whole frame darkens.
            ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        void baseDraw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            Rectangle rect = new Rectangle();
            // The panel is three fifths of the safe width wide and 20 taller than the safe height,
            // centred on the safe area.
            rect.Width = Sts.ScreenBoundsSafe.Width * 3 / 5;
            rect.Height = Sts.ScreenBoundsSafe.Height + 20;
            rect.X = Sts.ScreenBoundsSafe.Center.X - rect.Width / 2;
            rect.Y = Sts.ScreenBoundsSafe.Center.Y - rect.Height / 2;

            Vector2 position = menuEntriesCorner;
            float totalheight = 0;
            float maxwidth = 0;

            for (int i = 0; i < menuEntries.Count; i++)
            {
                Vector2 size = menuEntries[i].GetSize(this);
                totalheight += size.Y;
                if (size.X > maxwidth)
                    maxwidth = size.X;
            }

            position.X = rect.Left + 30;
            position.Y = Sts.ScreenBoundsSafe.Center.Y - totalheight / 2 + 20;

            // make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // TransitionPosition is squared, so at 0.5 the offset is 0.25: 64 pixels left while
            // transitioning on, 128 right otherwise.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            if (menuEntries.Count > 0)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(Assets.tx_parchment, rect, Sts.ColorParchment);

                // Draw each menu entry in turn.
                for (int i = 0; i < menuEntries.Count; i++)
                {
                    MenuEntry menuEntry = menuEntries[i];

                    // An entry draws as selected only while the screen is active, the cursor is
                    // enabled and the index matches.
                    bool isSelected = IsActive && (i == selectedEntry && cursorEnabled);

                    // Each entry is centred on its Text width, 10 left of centre, and moved 20
                    // right when selected. MenuEntry.Draw then applies its own slide.
                    position.X = Sts.ScreenBoundsSafe.Center.X - font.MeasureString(menuEntry.Text).X / 2 - 10;

                    position.X += isSelected ? 20 : 0;

                    menuEntry.Draw(this, position, isSelected, gameTime);

                    position.Y += menuEntry.GetSize(this).Y;
                }

                spriteBatch.End();
            }
        }

        /// <summary>
        /// This empty override makes the cancel button do nothing here, so players leave only
        /// through the menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
        }

        void rematchEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Assets.ScreenManager.DrawDojo = false;
            // In a computer level, a NONAME result drops one level but never below
            // Sts.LowestLevel, and any named winner raises it by one. For example, level 3 with
            // LowestLevel 3 stays 3.
            if (cpLevel > 0)
            {
                if (winner == "NONAME")
                {
                    Sts.CurrentLevel--;
                    if (Sts.CurrentLevel < Sts.LowestLevel)
                    {
                        Sts.CurrentLevel = Sts.LowestLevel; // don't lower the level if you already beat it
                    }
                }
                else
                {
                    Sts.CurrentLevel++;
                }

                LoadingScreen.Load(ScreenManager, false, null,
                   new LobbyScreen(networkSession));
            }

            else
            {
                // A rematch also loads the background screen beneath the lobby.
                LoadingScreen.Load(ScreenManager, false, null,
                   new BackgroundScreen(), new LobbyScreen(networkSession));
            }
        }

        void quitEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            NetworkSessionComponent.LeaveSession(ScreenManager, e.PlayerIndex);
        }
    }
}

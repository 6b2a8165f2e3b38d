/*
 * Blocks a trial player until they unlock the full game, showing a feature list and two entries.
 * Buying opens the marketplace for a gamer signed in to LIVE and otherwise shows a message box.
 * Declining resets level progress to 1 and closes the screen. HandleInput checks Guide.IsTrialMode
 * on each call: once the trial has ended it sets hasBought, and on later calls it either starts a
 * local solo session through the profile sign-in screen or closes, depending on the play mode
 * given to the constructor. Draw replaces the usual menu drawing with baseDraw, then adds the
 * title and body text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Avatar_Showdown
{
    class SellScreen : MenuScreen
    {
        String text = "";
        String titleText = "";
        float scale = 0.9f;
        bool hasBought = false;
        Vector2 textSize;
        PlayMode playMode;
        PlayerIndex outIndex;

        public SellScreen(PlayMode playMode)
            : base("")
        {
            this.playMode = playMode;

            titleText = "unlock the full game to continue";
            text += "-Finish the fight! Includes the most epic last boss \nof all time.\n\n";
            text += "-Play against your friends locally or online!\n\n";
            text += "-Feel warm and fuzzy inside for supporting CalleVo.\nThis money will make Unstoppable even better.";
            // The body is measured at the same 0.9 scale it is drawn with.
            textSize = Assets.font_Verdana.MeasureString(text) * scale;

            MenuEntry buyEntry = new MenuEntry(Resources.SellBuy);
            MenuEntry noEntry = new MenuEntry(Resources.SellNo);

            buyEntry.Selected += new EventHandler<PlayerIndexEventArgs>(buySelected);
            noEntry.Selected += new EventHandler<PlayerIndexEventArgs>(noSelected);
            MenuEntries.Add(buyEntry);
            MenuEntries.Add(noEntry);
        }

        void buySelected(object sender, PlayerIndexEventArgs e)
        {
            SignedInGamer gamer = Functions.GetSignedInGamer(e.PlayerIndex);

            // A null gamer and a gamer not signed in to LIVE both fall through to the message box.
            if (gamer != null && gamer.IsSignedInToLive)
            {
                Guide.ShowMarketplace(e.PlayerIndex);
            }
            else
            {
                ScreenManager.AddScreen(new MessageBoxScreen("you must sign in with a LIVE\nenabled gamertag to do this", false), null);
            }
        }

        void noSelected(object sender, PlayerIndexEventArgs e)
        {
            // Declining puts both CurrentLevel and LowestLevel back to 1 before the screen closes.
            Sts.CurrentLevel = 1;
            Sts.LowestLevel = 1;
            ExitScreen();
        }

        void CreateOrFindSession(NetworkSessionType sessionType, PlayMode playmode, PlayerIndex playerIndex)
        {
            // When we create a network session, the game requires you to already have selected
            // which local gamer will be the host, so we first have to display the
            // ProfileSignInScreen.
            ProfileSignInScreen profileScreen = new ProfileSignInScreen(sessionType);

            // The delegate captures sessionType, playmode and playerIndex, so the session screen
            // is added only after the profile screen raises ProfileSignedIn.
            profileScreen.ProfileSignedIn += delegate(object sender, EventArgs e)
            {
                // After screen returns successfully, we can move to
                // CreateOrFindSessionScreen
                GameScreen screen = new CreateOrFindSessionScreen(sessionType, playmode);
                ScreenManager.AddScreen(screen, playerIndex);
            };

            ScreenManager.AddScreen(profileScreen, playerIndex);
        }

        /// <summary>
        /// The empty override means a cancel press does nothing here, and the player has to pick an
        /// entry.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
        }


        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            // The first call after the trial ends only records the purchase; the follow-up action
            // happens on the next call.
            if (!hasBought)
            {
                if (!Guide.IsTrialMode)
                {
                    hasBought = true;
                }
            }
            else
            {
                if (playMode == PlayMode.Solo)
                {
                    CreateOrFindSession(NetworkSessionType.Local, PlayMode.Solo, outIndex);
                }
                else
                {
                    ExitScreen();
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            baseDraw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            
            spriteBatch.Begin();

            Color foreColor = Color.Black;
            foreColor.A = TransitionAlpha;

            float titleScale = 1.1f;
            // The title is measured at 1.1 scale and moved left by half its width to centre it, so
            // an 800-pixel title on a centre x of 640 starts at 240. Its top sits 80 pixels below
            // the top of the safe area.
            Vector2 titleSize = Assets.font_Karate_36.MeasureString(titleText) * titleScale;
            Vector2 titlePosition = new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Top + 40);
            titlePosition.X = titlePosition.X - titleSize.X / 2;
            titlePosition.Y += 40;

            Tools.drawOutlineText(spriteBatch, titleText, titlePosition, 5f, 16, Color.Red, Color.Black, titleScale); 

            // The body starts 65 pixels right and 70 pixels down from the safe area's corner, plus
            // the scaled title height so it sits below the title.
            Vector2 textPosition = new Vector2(Sts.ScreenBoundsSafe.Left, Sts.ScreenBoundsSafe.Top);
            textPosition += new Vector2(65, 70);
            textPosition.Y += titleSize.Y;

            spriteBatch.DrawString(Assets.font_Verdana, text, textPosition, foreColor, 0, Vector2.Zero, scale, SpriteEffects.None, 0);

            spriteBatch.End();
        }

        /// <summary>
        /// Draws count copies of the text in backColor around a circle of radius offset, at angles
        /// of TwoPi/count times 1 through count, then draws the text in foreColor on top. With
        /// count 16 the copies are 22.5 degrees apart.
        /// </summary>
        public static void drawOutlineText(SpriteFont font, SpriteBatch spriteBatch, string text,
            Vector2 position, float offset, int count, Color foreColor, Color backColor, float scale)
        {
            for (int i = 0; i < count; i++)
            {
                Vector2 thisPos = position + Tools.RadiansToVector(MathHelper.TwoPi / count * (i + 1)) * offset;
                spriteBatch.DrawString(font, text, thisPos, backColor, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }

            spriteBatch.DrawString(font, text, position, foreColor, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }


        /// <summary>
        /// Draws the parchment over the safe area and lays the menu entries out as a column
        /// starting 150 pixels below the safe-area centre; nothing is drawn when there are no
        /// entries.
        /// </summary>
        void baseDraw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Rectangle scrollRectangle = new Rectangle(0, 0, Sts.ScreenBoundsSafe.Width * 3 / 5, Sts.ScreenBoundsSafe.Height + 20);
            scrollRectangle.X = Sts.ScreenBoundsSafe.Center.X - scrollRectangle.Width / 2;
            scrollRectangle.Y = Sts.ScreenBoundsSafe.Center.Y - scrollRectangle.Height / 2;

            Vector2 position = menuEntriesCorner;

            float width = 0;
            float height = 0;

            // calculate the height of the menu entrie block, plus find the longest entry
            for (int i = 0; i < menuEntries.Count; i++)
            {
                Vector2 sizeV = menuEntries[i].GetSize(this);
                height += sizeV.Y;
                if (sizeV.X > width) width = sizeV.X;
            }

            position.X = scrollRectangle.Left + 20;
            position.Y = Sts.ScreenBoundsSafe.Center.Y + 150;

            float transSquared = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transSquared * 256;
            else
                position.X += transSquared * 512;

            if (menuEntries.Count > 0)
            {


                spriteBatch.Begin();

                Color thisColor = Color.White;
                thisColor.A = TransitionAlpha;
                spriteBatch.Draw(Assets.tx_parchment, Sts.ScreenBoundsSafe, thisColor);

                for (int i = 0; i < menuEntries.Count; i++)
                {
                    MenuEntry menuEntry = menuEntries[i];

                    // An entry is drawn as selected only when this screen is active, its index is
                    // the selected one and the cursor is enabled.
                    bool isSelected = IsActive && (i == selectedEntry) && cursorEnabled;

                    // Each entry is centred on the Verdana width of its own text, and the selected
                    // one is shifted 20 pixels right.
                    position.X = Sts.ScreenBoundsSafe.Center.X - Assets.font_Verdana.MeasureString(menuEntry.Text).X / 2;
                    position.X += (isSelected) ? 20 : 0;
                    // The screen manager's font is switched to Verdana just for the entry draw and
                    // set back to font_Karate_36 afterwards.
                    ScreenManager.Font = Assets.font_Verdana;
                    menuEntry.Draw(this, position, isSelected, gameTime);

                    // The next entry goes below this one by the height GetSize returns.
                    position.Y += menuEntry.GetSize(this).Y;
                    ScreenManager.Font = Assets.font_Karate_36;
                }
                spriteBatch.End();


            }
        }
    }
}

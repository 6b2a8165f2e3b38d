using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Showdown
{
    /// <summary>
    /// Base for the menus: a title and a list of entries on a parchment scroll at the left of the
    /// screen. Up and down move the selection (wrapping around), left and right raise the entry's
    /// MenuLeft/MenuRight, select raises its Selected, and cancel calls OnCancel.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        protected List<MenuEntry> menuEntries = new List<MenuEntry>();
        protected int selectedEntry = 0;
        string menuTitle;

        /// <summary>
        /// While false the selection is neither drawn nor moved, and select does nothing.
        /// </summary>
        protected bool cursorEnabled = true;

        /// <summary>
        /// Where the first entry is drawn once the transition is done; each entry's Y is the middle
        /// of its line.
        /// </summary>
        protected Vector2 menuEntriesCorner;

        /// <summary>
        /// The parchment behind the title and entries, drawn while drawScroll is set.
        /// </summary>
        protected Rectangle scrollRectangle;
        protected bool drawScroll = true;

        #endregion

        #region Properties

        public IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        #endregion

        #region Initialization

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // The scroll takes the left part of the safe area, leaving the right for pictures and
            // side text. On the 1280x720 safe area it is 560 wide, from X 40 to 600.
            scrollRectangle = new Rectangle(Sts.ScreenBoundsSafe.Left + 40, Sts.ScreenBoundsSafe.Top,
                                            Sts.ScreenBoundsSafe.Width / 2 - 80, Sts.ScreenBoundsSafe.Height);

            // Entries start under the title line.
            menuEntriesCorner = new Vector2(scrollRectangle.Left + 60, scrollRectangle.Top + 140);
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (cursorEnabled && menuEntries.Count > 0)
            {
                if (input.IsMenuUp(ControllingPlayer, out playerIndex))
                {
                    Assets.sfx_menu_move.Play();

                    selectedEntry--;

                    if (selectedEntry < 0)
                        selectedEntry = menuEntries.Count - 1;
                }

                if (input.IsMenuDown(ControllingPlayer, out playerIndex))
                {
                    Assets.sfx_menu_move.Play();

                    selectedEntry++;

                    if (selectedEntry >= menuEntries.Count)
                        selectedEntry = 0;
                }

                if (input.IsMenuLeft(ControllingPlayer, out playerIndex))
                {
                    Assets.sfx_menu_move.Play();
                    menuEntries[selectedEntry].OnEntryLeft(playerIndex);
                }

                if (input.IsMenuRight(ControllingPlayer, out playerIndex))
                {
                    Assets.sfx_menu_move.Play();
                    menuEntries[selectedEntry].OnEntryRight(playerIndex);
                }

                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    Assets.sfx_menu_accept.Play();
                    OnSelectEntry(selectedEntry, playerIndex);
                    // The handler may have opened another screen; cancel is not also read this
                    // frame.
                    return;
                }
            }

            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }

        /// <summary>
        /// Raises the entry's Selected event.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Cancel leaves the menu unless a menu says otherwise.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// The same, in the form a menu entry's Selected event takes, for Back entries.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = IsActive && (i == selectedEntry) && cursorEnabled;

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        /// <summary>
        /// Draws the scroll, the title and the entries. The entries slide in from the left and out
        /// to the right, on a squared curve that slows near the end; the title rises as it leaves.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Vector2 position = menuEntriesCorner;

            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            Color scrollColor = Color.White;
            scrollColor.A = TransitionAlpha;

            spriteBatch.Begin();

            if (drawScroll)
            {
                spriteBatch.Draw(Assets.tx_parchment, scrollRectangle, scrollColor);
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry) && cursorEnabled;

                menuEntry.Draw(this, position, isSelected, gameTime);

                position.Y += menuEntry.GetSize(this).Y;
            }

            if (menuTitle.Length > 0)
            {
                string title = menuTitle.ToLower();

                // Centred on the scroll, 40 px from its top, and lifted up to 100 px while the
                // screen transitions.
                Vector2 titlePosition = new Vector2(scrollRectangle.Center.X, scrollRectangle.Top + 40);
                titlePosition.X -= Assets.font_Karate_36.MeasureString(title).X / 2;
                titlePosition.Y -= transitionOffset * 100;

                Color titleColor = Color.White;
                Color outlineColor = Color.Black;
                titleColor.A = TransitionAlpha;
                outlineColor.A = TransitionAlpha;

                Tools.drawOutlineText(spriteBatch, title, titlePosition, 3, 16, titleColor, outlineColor, 1f);
            }

            spriteBatch.End();
        }

        #endregion
    }
}

/*
 * A single text item in a menu. It stores its label and raises Selected, MenuLeft or MenuRight
 * when the matching On method is called. Update eases a selection fade, and Draw uses that fade to
 * slide the label and draw a shadow ring around it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Showdown
{
    class MenuEntry
    {
        string text;
        /// <summary>
        /// Runs from 0 to 1 and shows how far the entry has eased into its selected look.
        /// </summary>
        float selectionFade;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public event EventHandler<PlayerIndexEventArgs> Selected;
        public event EventHandler<PlayerIndexEventArgs> MenuRight;
        public event EventHandler<PlayerIndexEventArgs> MenuLeft;

        /// <summary>
        /// Each On method passes this entry as the sender, so handlers such as
        /// FaceScreen.changeFace can identify the entry by its Text.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        protected internal virtual void OnEntryRight(PlayerIndex playerIndex)
        {
            if (MenuRight != null)
                MenuRight(this, new PlayerIndexEventArgs(playerIndex));
        }

        protected internal virtual void OnEntryLeft(PlayerIndex playerIndex)
        {
            if (MenuLeft != null)
                MenuLeft(this, new PlayerIndexEventArgs(playerIndex));
        }

        public MenuEntry(string text)
        {
            this.text = text;
        }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // The fade moves 8 units per second and is clamped to 0..1, so a full change takes an
            // eighth of a second.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 8;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, Vector2 position,
                                                    bool isSelected, GameTime gameTime)
        {
            Color color = isSelected ? Color.White : Color.Black;

            // In trial mode the two match entries are tinted red when selected and brown
            // otherwise.
            if (text == Resources.LocalMatch || text == Resources.PlayerMatch)
            {
                if (Guide.IsTrialMode)
                {
                    color = isSelected ? Color.Red : Color.Brown;
                }
            }

            // The fade term is multiplied by zero, so scale is 1 in both cases.
            float scale = isSelected ? 1 + 0.0f * selectionFade : 1;

            color.A = screen.TransitionAlpha;

            // A selected entry slides from position.X + 20 toward position.X as the fade grows. At
            // fade 0.5 it sits at position.X + 10.
            float x = isSelected ? position.X + 20 - 20 * selectionFade : position.X + 20;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;
            // An origin at half the line spacing centres the text vertically on position.Y.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            string label = text.ToLower();
            if (text == Resources.SellBuy || text == Resources.SellNo)
            {
                label = text;
            }

            Color shadowColor = Color.Black;
            shadowColor.A = screen.TransitionAlpha;

            position.X = x;

            float r = 3;
            // A selected entry gets 16 shadow copies, spaced 2π/16 apart at radius 3 around the
            // label. Unselected entries use a total of 0, so the loop and its division by total
            // never run.
            for (int i = 0, total = isSelected ? 16 : 0; i < total; i++)
            {
                Vector2 pos = position + Tools.RadiansToVector(MathHelper.TwoPi / total * (i + 1)) * r;
                spriteBatch.DrawString(font, label, pos, shadowColor, 0, origin, scale, 0, 0);
            }

            spriteBatch.DrawString(font, label, position, color, 0, origin, scale, 0, 0);
        }

        public virtual Vector2 GetSize(MenuScreen screen)
        {
            // The width is that of Text as stored, and the height is one font line.
            return new Vector2(screen.ScreenManager.Font.MeasureString(Text).X, screen.ScreenManager.Font.LineSpacing);
        }
    }
}

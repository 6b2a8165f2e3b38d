using System;
using System.Collections.Generic;
using Avatar_Showdown.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Showdown
{
    /// <summary>
    /// Short notices (a gamer joined, a gamer left) drawn over every screen for a few seconds at
    /// the top right of the safe area, newest at the bottom. Each fades in and out. Screens and
    /// components find it as the IMessageDisplay service.
    /// </summary>
    class MessageDisplayComponent : DrawableGameComponent, IMessageDisplay
    {
        #region Fields

        /// <summary>
        /// How long a notice stays, and how long its fade in and fade out take, in seconds.
        /// </summary>
        const float showTime = 4;
        const float fadeInTime = 0.25f;
        const float fadeOutTime = 0.5f;

        SpriteBatch spriteBatch;

        // The notices shown now and their ages in seconds, at the same indices, oldest first.
        List<string> messages = new List<string>();
        List<float> ages = new List<float>();

        #endregion

        #region Initialization

        public MessageDisplayComponent(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(IMessageDisplay), this);

            // Drawn after the screens, so the notices sit on top of every one of them.
            DrawOrder = 1000;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Ages the notices and drops those whose time is up.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = messages.Count - 1; i >= 0; i--)
            {
                ages[i] += elapsed;

                if (ages[i] >= showTime)
                {
                    messages.RemoveAt(i);
                    ages.RemoveAt(i);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (messages.Count == 0)
                return;

            SpriteFont font = Assets.font_VerdanaS;
            Vector2 position = new Vector2(Sts.ScreenBoundsSafe.Right - 20, Sts.ScreenBoundsSafe.Top + 20);

            spriteBatch.Begin();

            for (int i = 0; i < messages.Count; i++)
            {
                // Alpha rises over the first quarter second and falls over the last half second.
                float alpha = Math.Min(ages[i] / fadeInTime, (showTime - ages[i]) / fadeOutTime);
                alpha = MathHelper.Clamp(alpha, 0, 1);

                Vector2 size = font.MeasureString(messages[i]);
                Vector2 textPosition = new Vector2(position.X - size.X, position.Y);

                Rectangle back = new Rectangle((int)textPosition.X - 8, (int)textPosition.Y - 4,
                                               (int)size.X + 16, (int)size.Y + 8);

                spriteBatch.Draw(Assets.tx_blank, back, new Color((byte)0, (byte)0, (byte)0, (byte)(160 * alpha)));
                spriteBatch.DrawString(font, messages[i], textPosition, Color.White * alpha);

                position.Y += size.Y + 12;
            }

            spriteBatch.End();
        }

        #endregion

        #region IMessageDisplay

        /// <summary>
        /// Queues a notice; the text is string.Format(message, parameters).
        /// </summary>
        public void ShowMessage(string message, params object[] parameters)
        {
            messages.Add(string.Format(message, parameters));
            ages.Add(0);
        }

        #endregion
    }
}

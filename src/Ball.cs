using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace Avatar_Showdown
{
    /// <summary>
    /// A colorful physically simulated entity, controlled via an XInput gamepad.
    /// </summary>
    class Ball
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public PlayerIndex PlayerIndex;
        public Avatar Avatar;

        public float Rotation;
        public Color Color;
        public bool hasInitialized = false;

        /// <summary>
        /// Shared static list: each Initialize call adds to it and nothing here ever removes from
        /// it.
        /// </summary>
        public static List<Ball> balls = new List<Ball>();
        
        public Ball() 
        {
        }


        /// <summary>
        /// Initializes the ball.
        /// </summary>
        public void Initialize(SignedInGamer gamer)
        {
            // Calling Initialize twice on one ball adds it to the list twice.
            balls.Add(this);

            PlayerIndex = gamer.PlayerIndex;
            // Uses the gamer's primary colour when one is set, otherwise a random colour.
            Color = gamer.GameDefaults.PrimaryColor ?? Tools.GetRandomColor();
            Position = new Vector2(
                Tools.GetRandomFloat(Sts.ScreenBoundsSafe.Left, Sts.ScreenBoundsSafe.Right),
                Tools.GetRandomFloat(Sts.ScreenBoundsSafe.Top, Sts.ScreenBoundsSafe.Bottom));
            this.Avatar = new Avatar(gamer);
        }

        /// <summary>
        /// Updates this ball's velocity based on its proximity to other balls.
        /// </summary>
        public void CheckCollisions(GamerCollection<NetworkGamer> gamers)
        {
            // for each gamer's ball
            foreach (NetworkGamer otherGamer in gamers)
            {
                // Get references to the other ball.
                Ball otherBall = otherGamer.Tag as Ball;

                // Don't collide with a gamer that has not yet been initialized.
                if (otherBall == null || otherBall == this)
                    continue;

                // get difference in distance from this ball and the other
                Vector2 difference = otherBall.Position - this.Position;
                
                // Normalizing a zero vector gives NaN, so balls sitting on the same spot apply no
                // push to each other.
                if (difference != Vector2.Zero)
                    difference.Normalize();

                // Every other ball adds a fixed push of 100 units towards itself, whatever the
                // distance.
                this.Velocity += (difference *100);
            }
        }

        /// <summary>
        /// Updates this ball.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // simulate actual physics
            Position += Velocity * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // make the ball decelerate like it's moving on the floor: 0.9% of its speed is left
            // after a second
            Velocity *= (float)Math.Pow(0.009f, gameTime.ElapsedGameTime.TotalSeconds);
            
            // prevent the ball from leaving the screen edge
            Position = Vector2.Clamp(Position,
                new Vector2(Sts.ScreenBoundsSafe.Left, Sts.ScreenBoundsSafe.Top)+new Vector2(50),
                new Vector2(Sts.ScreenBoundsSafe.Right, Sts.ScreenBoundsSafe.Bottom)-new Vector2(50));
        }


        /// <summary>
        /// Applies movement from the specified input state.
        /// </summary>
        public void HandleInput(InputState input)
        {
            Vector2 direction = input.LastGamePadStates[(int)PlayerIndex].ThumbSticks.Left;
            // The stick's Y axis is flipped because stick up is positive while screen Y grows
            // downwards.
            direction.Y *= -1;
            {
                direction *= 500;

                // A stick at rest leaves the current velocity unchanged instead of zeroing it.
                if (direction.Length() > 0.001f)
                    this.Velocity = direction;
            }
        }


        /// <summary>
        /// Draws the ball.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            
            Rectangle rect = new Rectangle((int)Position.X, (int)Position.Y,100,100);
            // The square is shifted so the position marks its centre. Rotation uses a zero origin,
            // so it turns about the top-left corner.
            rect.X -= 50;
            rect.Y -= 50;
            // Draw the ball as a tinted square centred on its position.
            spriteBatch.Draw(Avatar_Showdown.Assets.tx_blank, rect, null, Color, this.Rotation, Vector2.Zero,
                             SpriteEffects.None, 0.0f);
        }
    }
}

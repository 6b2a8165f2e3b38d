using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Avatar_Showdown
{
    /// <summary>
    /// A test screen for networked play, where each gamer
    /// controls a ball whose state is sent over the network.
    /// </summary>
    class TestNetworkScreen : OnlineGameScreen
    {
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public TestNetworkScreen(NetworkSession networkSession)
            : base(networkSession)
        {
           
        }

        /// <summary>
        /// Tags a newly arrived gamer with a ball.
        /// </summary>
        protected override void TagGamer(NetworkGamer gamer)
        {
            // A gamer who already has a tag keeps it, so a second call for the same gamer leaves
            // the existing ball and its state in place.
            if (gamer.Tag == null)
            {
                gamer.Tag = new Ball();
            }
        }
        #endregion

        #region Update and Draw

        protected override void HandleGamerInput(LocalNetworkGamer gamer, InputState input)
        {
            // Gamers whose tag is not a Ball are skipped here and in every other per-gamer method
            // below.
            Ball ball = gamer.Tag as Ball;
            if (ball != null)
            {
                ball.HandleInput(input);
            }
        }

        /// <summary>
        /// Writes the state of this object into a packet to be sent over the network.
        /// </summary>
        protected override void WriteGamer(LocalNetworkGamer gamer, GameTime gameTime)
        {
            Ball ball = gamer.Tag as Ball;
            if (ball != null)
            {
                // Collisions are checked against all gamers, remote ones included, before this
                // ball moves for the frame.
                ball.CheckCollisions(networkSession.AllGamers);
                ball.Update(gameTime);
                // Initialization runs once, on the first write after the ball exists, and only for
                // local gamers since only they come through here.
                if (!ball.hasInitialized)
                {
                    ball.Initialize(gamer.SignedInGamer);
                    ball.hasInitialized = true;
                }

                // The write order must match ReadGamer exactly: bool, color, position, velocity,
                // rotation. Adding or reordering a field on one side only misreads every later
                // value.
                packetWriter.Write(ball.hasInitialized);
                packetWriter.Write(ball.Color);
                packetWriter.Write(ball.Position);
                packetWriter.Write(ball.Velocity);
                packetWriter.Write(ball.Rotation);
            }
        }

        /// <summary>
        /// Reads the state of an object from a packet received from the network.
        /// </summary>
        protected override void ReadGamer(NetworkGamer sender)
        {
            Ball ball = sender.Tag as Ball;
            if (ball != null)
            {
                // Remote balls take their whole state from the packet, including the initialized
                // flag, and are never simulated locally.
                ball.hasInitialized = packetReader.ReadBoolean();
                ball.Color = packetReader.ReadColor();
                ball.Position = packetReader.ReadVector2();
                ball.Velocity = packetReader.ReadVector2();
                ball.Rotation = packetReader.ReadSingle();
            }
        }
        /// <summary>
        /// Draws a gamer.
        /// </summary>
        protected override void DrawGamer(NetworkGamer gamer)
        {
            Ball ball = gamer.Tag as Ball;
            if (ball != null)
            {
                ball.Draw(spriteBatch);

                // Draw the player's name, marking the host.
                string tag = gamer.Gamertag;
                Color tagColor = Color.Black;
                // With this origin the name is drawn offset from the ball's position rather than
                // on it.
                Vector2 tagOrigin = new Vector2(100, 150);

                if (gamer.IsHost)
                    tag += " (host)";

                if (gamer.IsTalking)
                    tagColor = Color.Yellow;

                spriteBatch.DrawString(Assets.font_Karate_36, tag,
                                       ball.Position, tagColor, 0, tagOrigin, 0.6f, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Only the colour target is cleared; depth and stencil are left as they are.
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.LightGray, 0, 0);
            base.Draw(gameTime);
        }


        #endregion
    }
}

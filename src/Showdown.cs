/*
 * Runs repeated reaction duels between two players, each driven by a signed-in gamer or by the
 * computer when none is given. Three timers chain a round: getReady places the avatars and starts
 * decideTimer, whose handler picks a random flash delay and starts flashTimer. The flash turns on
 * the red cue, after which Update calls checkPlayers each frame until both players have reacted.
 * The result is then applied, and resetTimer leads back to getReady. LoadContent has to run first,
 * because it starts the first round.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Avatar_Showdown
{
    class Showdown
    {
        Player player1, player2;
        public AvatarManager AvatarManager;
        /// <summary>
        /// The constructor binds each timer's Fire event to one step of the round, and each handler
        /// stops its own timer before acting.
        /// </summary>
        Timer resetTimer, decideTimer, flashTimer;
        bool hasDecided;
        double flashTime;
        bool hasReacted;
        bool hasFlashed;

        double reactionTime;

        public Showdown(SignedInGamer gamer1, SignedInGamer gamer2)
        {
            //avatar stuff
            AvatarManager = new AvatarManager();

            //do player1
            if (gamer1 != null)
            {
                player1 = new Player(this, PlayerType.Gamer);
                player1.AttachGamer(gamer1);
            }
            else
                player1 = new Player(this, PlayerType.Computer);

            //do player2
            if (gamer2 != null)
            {
                player2 = new Player(this, PlayerType.Gamer);
                player2.AttachGamer(gamer2);
            }
            else
                player2 = new Player(this, PlayerType.Computer);

            resetTimer = new Timer();
            resetTimer.Fire += new Timer.NotifyHandler(getReady);
            decideTimer = new Timer();
            decideTimer.Fire += new Timer.NotifyHandler(decideFlashTime);
            flashTimer = new Timer();
            flashTimer.Fire += new Timer.NotifyHandler(flash);
        }

        public void LoadContent()
        {
            player1.LoadContent();
            player2.LoadContent();
            getReady();
        }

        public void UnloadContent()
        {
            player1.UnloadContent();
            player2.UnloadContent();
            AvatarManager.UnloadContent();
        }

        public void HandleInput(InputState input)
        {
            player1.HandleInput(input);
            player2.HandleInput(input);
        }

        void getReady()
        {
            resetTimer.Stop();

            hasDecided = false;

            // Players start a quarter of the safe width in from opposite edges, turned 45 degrees
            // in opposite directions. With a safe area spanning x 64 to 1216, player1 stands at
            // 352 and player2 at 928.
            player2.Avatar.Position = new Vector3(Sts.ScreenBoundsSafe.Right - Sts.ScreenBoundsSafe.Width/4f, 0, 0);
            player2.Avatar.Velocity = new Vector3(0, 0, 0);
            player2.Avatar.Rotation = new Vector3(0, -MathHelper.PiOver4, 0);

            player1.Avatar.Position = new Vector3(Sts.ScreenBoundsSafe.Left + Sts.ScreenBoundsSafe.Width / 4f, 0, 0);
            player1.Avatar.Velocity = new Vector3(0, 0, 0);
            player1.Avatar.Rotation = new Vector3(0, MathHelper.PiOver4, 0);

            player1.GetReady();
            player2.GetReady();

            decideTimer.Start(1);
        }

        void decideFlashTime()
        {
            decideTimer.Stop();

            // Both players receive the same delay that flashTimer is started with, drawn from
            // Tools.GetRandomFloat between 1 and 5.
            flashTime = Tools.GetRandomFloat(1f, 5f);

            hasDecided = true;

            player1.TellFlashTime(flashTime);
            player2.TellFlashTime(flashTime);

            flashTimer.Start(flashTime);
        }
        void flash()
        {
            flashTimer.Stop();
            hasFlashed = true;
            reactionTime = 0;
        }

        void checkPlayers()
        {
            // A round is decided only once both players report a reaction: the smaller
            // reactionTime wins, and equal times give a tie.
            if (player1.hasReacted && player2.hasReacted)
            {
                if (player1.reactionTime < player2.reactionTime)
                {
                    victory(player1);
                    defeat(player2);
                }
                else if (player2.reactionTime < player1.reactionTime)
                {
                    victory(player2);
                    defeat(player1);
                }
                else
                {
                    tie();
                }
                // Clearing hasFlashed stops further checks and hides the red cue. resetTimer,
                // started with 3, then begins the next round through getReady.
                resetTimer.Start(3);
                hasReacted = true;
                hasFlashed = false;
            }
        }

        void victory(Player player)
        {
            player.Victory();
        }

        void defeat(Player player)
        {
            player.Defeat();
        }

        void tie()
        {
            player1.Tie();
            player2.Tie();
        }

        public void Update(GameTime gameTime)
        {
            player1.Update(gameTime);
            player2.Update(gameTime);

            if (hasFlashed)
            {
                // This counter uses real elapsed time rather than game time.
                reactionTime += gameTime.ElapsedRealTime.TotalSeconds;
                checkPlayers();
            }
            AvatarManager.Update(gameTime);
        }

        public void Draw(GameTime gameTime)
        {
            player1.Draw(gameTime);

            player2.Draw(gameTime);

            AvatarManager.Draw(gameTime);

            SpriteBatch spriteBatch = Assets.ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            if (hasFlashed)
            {
                Rectangle thisRect = Sts.ScreenBoundsSafe;
                // Negative inflation removes a quarter of the width and height from each side,
                // leaving the central half. For example, a 1152 by 648 safe area gives a 576 by
                // 324 box.
                thisRect.Inflate(-Sts.ScreenBoundsSafe.Width / 4, -Sts.ScreenBoundsSafe.Height / 4);

                spriteBatch.Draw(Assets.tx_gradient, thisRect, Color.Red);
            }

            spriteBatch.End();
        }
    }
}

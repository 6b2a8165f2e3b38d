using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Showdown
{
    /// <summary>
    /// One side of a Showdown round: a signed-in gamer who presses a button after the flash, or
    /// the computer, which answers after the current level's reaction time. The reaction time
    /// counts from the flash, which comes the told flash time after TellFlashTime.
    /// </summary>
    class Player
    {
        #region Fields

        public Avatar Avatar;
        public bool hasReacted;
        public double reactionTime;

        Showdown showdown;
        PlayerType playerType;
        SignedInGamer gamer;

        /// <summary>
        /// Seconds the computer takes to react; unused for a gamer.
        /// </summary>
        double computerTime;
        byte[] computerDescription;

        bool hasFlashTime;
        double flashTime;
        double timeSinceTold;

        #endregion

        #region Initialization

        public Player(Showdown showdown, PlayerType playerType)
        {
            this.showdown = showdown;
            this.playerType = playerType;

            if (playerType == PlayerType.Computer)
            {
                string name;
                computerTime = Descriptions.SetCP(Sts.CurrentLevel, out computerDescription, out name);
            }
        }

        public void AttachGamer(SignedInGamer gamer)
        {
            this.gamer = gamer;
        }

        public void LoadContent()
        {
            if (playerType == PlayerType.Computer)
                Avatar = new Avatar(computerDescription);
            else
                Avatar = new Avatar(gamer);

            // The shared manager loads its animations for the first player only; the second
            // player's avatar gets the same ones.
            if (showdown.AvatarManager.avatars.Count == 0)
                showdown.AvatarManager.LoadContent(Assets.ScreenManager.Game.Content);
            showdown.AvatarManager.AddAvatar(Avatar);
        }

        public void UnloadContent()
        {
            showdown.AvatarManager.RemoveAvatar(Avatar);
        }

        #endregion

        #region Round

        /// <summary>
        /// Starts a round: nothing reacted and no flash time known yet.
        /// </summary>
        public void GetReady()
        {
            hasReacted = false;
            reactionTime = 0;
            hasFlashTime = false;
            timeSinceTold = 0;

            Avatar.SetExpression(ExpressionType.Angry);
            Avatar.PlayAnimation(AnimationType.Stance);
        }

        /// <summary>
        /// The flash comes flashTime seconds from now.
        /// </summary>
        public void TellFlashTime(double flashTime)
        {
            this.flashTime = flashTime;
            timeSinceTold = 0;
            hasFlashTime = true;
        }

        public void Victory()
        {
            Avatar.SetExpression(ExpressionType.Angry);
            Avatar.PlayAnimation(AnimationType.Punch);
        }

        public void Defeat()
        {
            Avatar.SetExpression(ExpressionType.Dead);
            Avatar.PlayAnimation(AnimationType.Faint);
        }

        public void Tie()
        {
            Avatar.SetExpression(ExpressionType.Sad);
            Avatar.PlayAnimation(AnimationType.Punch);
        }

        bool hasFlashed
        {
            get { return hasFlashTime && timeSinceTold >= flashTime; }
        }

        #endregion

        #region Update, Input and Draw

        public void HandleInput(InputState input)
        {
            // Only a gamer's own presses after the flash count; the computer reacts in Update.
            if (playerType == PlayerType.Gamer && hasFlashed && !hasReacted)
            {
                PlayerIndex playerIndex;
                if (Tools.GetAnyButtonPress(input, gamer.PlayerIndex, out playerIndex))
                    hasReacted = true;
            }
        }

        public void Update(GameTime gameTime)
        {
            double elapsed = gameTime.ElapsedGameTime.TotalSeconds;

            if (hasFlashTime && !hasReacted)
            {
                timeSinceTold += elapsed;
                if (timeSinceTold > flashTime)
                {
                    // Only the part of this frame after the flash counts as reaction time.
                    reactionTime = timeSinceTold - flashTime;

                    if (playerType == PlayerType.Computer && reactionTime >= computerTime)
                        hasReacted = true;
                }
            }
        }

        /// <summary>
        /// The avatar itself is drawn by the Showdown's AvatarManager.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
        }

        #endregion
    }
}

/*
 * Shows the signed-in gamer's avatar in front of a black background for posing and photographing.
 * The player's avatar is created in the constructor, handed to an AvatarManager in LoadContent,
 * and repositioned each Update from position and rotation, which HandleInput changes from the
 * thumbsticks. Pausing with Start freezes the manager's animation and blocks the other controls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Showdown
{
    internal class PhotoScreen : GameScreen
    {
        AvatarManager manager;
        Avatar avatar;
        PlayerIndex playerIndex;
        /// <summary>
        /// Toggled by Start; while true, input apart from Start is ignored and the manager is not
        /// updated.
        /// </summary>
        bool isPaused;
        Vector3 position;
        Vector3 rotation;
        #region initialize
        public PhotoScreen(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
            manager = new AvatarManager();
            SignedInGamer gamer = Functions.GetSignedInGamer(playerIndex);
            // Without a signed-in gamer, avatar stays null: nothing is added to the manager and
            // input apart from Start is skipped.
            if (gamer != null)
            {
                avatar = new Avatar(gamer);
                position = new Vector3(Sts.ScreenBoundsSafe.Center.X + 130, 0, 0);
                // Starts 130 pixels right of the safe area centre, turned by -π/8, which is -22.5
                // degrees.
                rotation = new Vector3(0, (float)-Math.PI / 8, 0);
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();
            manager.LoadContent(ScreenManager.Game.Content);
            if (avatar != null)
                manager.AddAvatar(avatar);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            manager.UnloadContent();
        }
        #endregion initialize

        #region input
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
            PlayerIndex index;
            // Start is checked before the pause guard so it can also unpause.
            if (input.IsNewButtonPress(Buttons.Start, null, out index))
                isPaused = !isPaused;
            if (isPaused || avatar == null) return;
            if (input.IsMenuCancel(null, out index))
                ExitScreen();
            else if (input.IsNewButtonPress(Buttons.Y, null, out index))
                avatar.PlayAnimation(AnimationType.Angry);
            else if (input.IsNewButtonPress(Buttons.X, null, out index))
                avatar.SetExpression(ExpressionType.Angry);
            else if (input.IsNewButtonPress(Buttons.A, null, out index))
                avatar.SetExpression(ExpressionType.Normal);
            // The sticks are read only from the pad this screen was opened with, while the buttons
            // above accept any pad.
            Vector2 left = input.CurrentGamePadStates[(int)playerIndex].ThumbSticks.Left;
            Vector2 right = input.CurrentGamePadStates[(int)playerIndex].ThumbSticks.Right;
            position.X += left.X;
            // Stick Y is positive when pushed up, so it is subtracted to move the avatar up on
            // screen.
            position.Y -= left.Y;
            position.Z -= right.Y;
            // At full deflection the avatar turns 0.1 radian per input frame.
            rotation.Y += right.X * .1f;
        }
        #endregion input

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (avatar != null)
            {
                // The pose is applied even while paused, so stick changes made before pausing
                // still show.
                avatar.Position = position;
                avatar.Rotation = rotation;
            }
            if (!isPaused)
                manager.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            var spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            // The black fill goes in its own sprite batch, ended before the manager draws, so the
            // avatar is drawn over it.
            spriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, Color.Black);
            spriteBatch.End();
            manager.Draw(gameTime);
        }
    }
}

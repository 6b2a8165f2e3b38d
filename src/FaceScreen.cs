/*
 * Lets a player build an avatar face from a menu. Five entries step the left and right eye, the
 * left and right eyebrow and the mouth through their enum values when left or right is pressed.
 * changeFace keeps each choice in a field, and Update copies those fields every frame into the
 * AvatarExpression created in LoadContent, so LoadContent must run before the first Update.
 * HandleInput moves a position and rotation from the thumbsticks. Save opens a local profile
 * sign-in screen and calls saveExpression once a profile signs in.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

namespace Avatar_Showdown
{
    class FaceScreen : MenuScreen
    {
        float x, y;

        float zoom;

        /// <summary>
        /// Created in LoadContent and rebuilt from the five part fields on every Update.
        /// </summary>
        AvatarExpression expression;
        /// <summary>
        /// The current choice for each face part. Each starts at enum value zero and only
        /// changeFace changes it.
        /// </summary>
        AvatarEye leftEye;
        AvatarEye rightEye;
        AvatarEyebrow leftBrow;
        AvatarEyebrow rightBrow;
        AvatarMouth mouth;

        MenuEntry MEleftEye;
        MenuEntry MErightEye;
        MenuEntry MEleftBrow;
        MenuEntry MErightBrow;
        MenuEntry MEmouth;
        MenuEntry MEaccept;
        MenuEntry MEcancel;

        /// <summary>
        /// Built up from the thumbsticks in HandleInput, one step per call with no time scaling.
        /// </summary>
        Vector3 pos;
        Vector3 rot;

        public FaceScreen()
            : base("Face")
        {
            x = 240.4444f;
            y = -431.7899f;

            MEleftEye = new MenuEntry(Resources.AvatarLeftEye);
            MErightEye = new MenuEntry(Resources.AvatarRightEye);

            MEleftBrow = new MenuEntry(Resources.AvatarLeftEyeBrow);
            MErightBrow = new MenuEntry(Resources.AvatarRightEyeBrow);

            MEmouth = new MenuEntry(Resources.AvatarMouth);

            MEaccept = new MenuEntry("Save");
            MEcancel = new MenuEntry("Cancel");

            // Each part entry sends left and right presses to changeFace as -1 or +1. changeFace
            // tells the parts apart by the entry's Text, so these five labels must stay distinct.
            MEmouth.MenuLeft += new EventHandler<PlayerIndexEventArgs>(faceLeft);
            MEmouth.MenuRight += new EventHandler<PlayerIndexEventArgs>(faceRight);

            MEleftEye.MenuLeft += new EventHandler<PlayerIndexEventArgs>(faceLeft);
            MEleftEye.MenuRight += new EventHandler<PlayerIndexEventArgs>(faceRight);

            MErightEye.MenuLeft += new EventHandler<PlayerIndexEventArgs>(faceLeft);
            MErightEye.MenuRight += new EventHandler<PlayerIndexEventArgs>(faceRight);

            MEleftBrow.MenuLeft += new EventHandler<PlayerIndexEventArgs>(faceLeft);
            MEleftBrow.MenuRight += new EventHandler<PlayerIndexEventArgs>(faceRight);

            MErightBrow.MenuLeft += new EventHandler<PlayerIndexEventArgs>(faceLeft);
            MErightBrow.MenuRight += new EventHandler<PlayerIndexEventArgs>(faceRight);

            // Save and Cancel use Selected, not left or right, so they never reach changeFace.
            MEaccept.Selected += accept;
            MEcancel.Selected += OnCancel;

            MenuEntries.Add(MEleftEye);
            MenuEntries.Add(MErightEye);

            MenuEntries.Add(MEleftBrow);
            MenuEntries.Add(MErightBrow);

            MenuEntries.Add(MEmouth);

            MenuEntries.Add(MEaccept);
            MenuEntries.Add(MEcancel);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            zoom = 650;

            expression = new AvatarExpression();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        void saveExpression()
        {
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            // Falls back to the first pad when no player controls the screen, so a null
            // ControllingPlayer still indexes a game pad state.
            int pad = (int)(ControllingPlayer ?? PlayerIndex.One);
            Vector2 ls = input.CurrentGamePadStates[pad].ThumbSticks.Left, rs = input.CurrentGamePadStates[pad].ThumbSticks.Right;

            // The left stick moves X, and its Y is subtracted so pushing up lowers pos.Y. The
            // right stick's Y moves Z, and its X turns the Y rotation at a tenth of the rate.
            pos.X += ls.X;
            pos.Y -= ls.Y;
            pos.Z -= rs.Y;

            rot.Y += rs.X * 0.1f;
        }

        void accept(object sender, PlayerIndexEventArgs e)
        {
            // Saving waits for a sign-in. saveExpression runs only when the pushed screen raises
            // ProfileSignedIn, and the screen is added for the player who pressed Save.
            ProfileSignInScreen screen = new ProfileSignInScreen(NetworkSessionType.Local);

            screen.ProfileSignedIn += delegate(object o, EventArgs ee) { saveExpression(); };
            ScreenManager.AddScreen(screen, e.PlayerIndex);
            return;
        }

        void faceLeft(object sender, PlayerIndexEventArgs e)
        {
            changeFace(sender, -1);
        }

        void faceRight(object sender, PlayerIndexEventArgs e)
        {
            changeFace(sender, +1);
        }

        void changeFace(object sender, int offset)
        {
            // Senders that are not MenuEntry objects are ignored.
            MenuEntry me = sender as MenuEntry;
            if (me != null)
            {
                // The first pass reads the chosen part's current value plus the offset.
                int val = 0;

                if (me.Text == Resources.AvatarMouth)
                {
                    val = (int)mouth + offset;
                }

                else if (me.Text == Resources.AvatarLeftEye)
                {
                    val = (int)leftEye + offset;
                }

                else if (me.Text == Resources.AvatarRightEye)
                {
                    val = (int)rightEye + offset;
                }

                else if (me.Text == Resources.AvatarLeftEyeBrow)
                {
                    val = (int)leftBrow + offset;
                }

                else if (me.Text == Resources.AvatarRightEyeBrow)
                {
                    val = (int)rightBrow + offset;
                }


                // Eyes and mouth cycle through 14 values and eyebrows through 5.
                int max = 0;

                if (me.Text == Resources.AvatarMouth
                    || me.Text == Resources.AvatarLeftEye
                    || me.Text == Resources.AvatarRightEye)
                {
                    max = 14;
                }

                else if (me.Text == Resources.AvatarRightEyeBrow
                    || me.Text == Resources.AvatarLeftEyeBrow)
                {
                    max = 5;
                }

                // Wraps in both directions. On the mouth, stepping left from 0 gives -1, which
                // becomes 13, and 13 % 14 stays 13. Stepping right from 13 gives 14, and 14 % 14
                // is 0. An eyebrow at 4 stepping right gives 5 % 5, which is 0.
                if (val < 0)
                    val = max - 1;

                val %= max;

                // The second pass writes the wrapped value back to the part that the first pass
                // picked.
                if (me.Text == Resources.AvatarMouth)
                {
                    mouth = (AvatarMouth)(val);
                }

                else if (me.Text == Resources.AvatarLeftEye)
                {
                    leftEye = (AvatarEye)(val);
                }

                else if (me.Text == Resources.AvatarRightEye)
                {
                    rightEye = (AvatarEye)(val);
                }

                else if (me.Text == Resources.AvatarLeftEyeBrow)
                {
                    leftBrow = (AvatarEyebrow)(val);
                }

                else if (me.Text == Resources.AvatarRightEyeBrow)
                {
                    rightBrow = (AvatarEyebrow)(val);
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Because this copy runs every frame, the expression always holds the latest menu
            // choice without changeFace touching it.
            expression.LeftEye = leftEye;
            expression.RightEye = rightEye;

            expression.LeftEyebrow = leftBrow;
            expression.RightEyebrow = rightBrow;

            expression.Mouth = mouth;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch batch = ScreenManager.SpriteBatch;

            batch.Begin();
            batch.End();

            base.Draw(gameTime);
        }
    }
}

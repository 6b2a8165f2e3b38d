// Stands in for XNA 3.1's Microsoft.Xna.Framework.Input.GamePad (the console's controllers).
// A real controller is read through MonoGame's GamePad; without one, the keyboard plays
// controllers One and Two, and Three and Four are disconnected.
extern alias MonoGame;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The four controllers. Keys for One: A B X Y face buttons, Enter = Start, Backspace = Back,
    /// arrows = left stick and D-pad. Keys for Two: K = A, L = B, J = X, I = Y, P = Start,
    /// O = Back, T F G H = up, left, down, right.
    /// </summary>
    public static class GamePad
    {
        #region Key sets

        /// <summary>
        /// One controller's keys, in the order A, B, X, Y, Start, Back, up, left, down, right.
        /// </summary>
        static readonly Keys[][] keySets =
        {
            new Keys[] { Keys.A, Keys.B, Keys.X, Keys.Y, Keys.Enter, Keys.Back, Keys.Up, Keys.Left, Keys.Down, Keys.Right },
            new Keys[] { Keys.K, Keys.L, Keys.J, Keys.I, Keys.P, Keys.O, Keys.T, Keys.F, Keys.G, Keys.H },
        };

        #endregion

        #region State

        /// <summary>
        /// The real controller's state when one is connected at this index; otherwise the
        /// keyboard's controller for One and Two, and a disconnected state for Three and Four.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState real = MonoGame::Microsoft.Xna.Framework.Input.GamePad.GetState(playerIndex);
            if (real.IsConnected || (int)playerIndex >= keySets.Length)
                return real;

            return keyboardState(keySets[(int)playerIndex], Keyboard.GetState());
        }

        /// <summary>
        /// A connected controller state built from one key set.
        /// </summary>
        static GamePadState keyboardState(Keys[] keys, KeyboardState keyboard)
        {
            Buttons buttons = 0;
            Buttons[] mapped =
            {
                Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Start, Buttons.Back,
                Buttons.DPadUp, Buttons.DPadLeft, Buttons.DPadDown, Buttons.DPadRight,
            };
            for (int i = 0; i < keys.Length; i++)
            {
                if (keyboard.IsKeyDown(keys[i]))
                    buttons |= mapped[i];
            }

            // The direction keys move the left stick fully as well as the D-pad; Y is up.
            Vector2 leftStick = Vector2.Zero;
            if ((buttons & Buttons.DPadUp) != 0)
                leftStick.Y += 1;
            if ((buttons & Buttons.DPadDown) != 0)
                leftStick.Y -= 1;
            if ((buttons & Buttons.DPadLeft) != 0)
                leftStick.X -= 1;
            if ((buttons & Buttons.DPadRight) != 0)
                leftStick.X += 1;

            return new GamePadState(
                new GamePadThumbSticks(leftStick, Vector2.Zero),
                new GamePadTriggers(0, 0),
                new GamePadButtons(buttons),
                new GamePadDPad(
                    (buttons & Buttons.DPadUp) != 0 ? ButtonState.Pressed : ButtonState.Released,
                    (buttons & Buttons.DPadDown) != 0 ? ButtonState.Pressed : ButtonState.Released,
                    (buttons & Buttons.DPadLeft) != 0 ? ButtonState.Pressed : ButtonState.Released,
                    (buttons & Buttons.DPadRight) != 0 ? ButtonState.Pressed : ButtonState.Released));
        }

        #endregion

        #region Vibration

        /// <summary>
        /// Passes the motor speeds to the real controller, if there is one.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return MonoGame::Microsoft.Xna.Framework.Input.GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
        }

        #endregion
    }
}

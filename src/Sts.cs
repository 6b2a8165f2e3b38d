using Microsoft.Xna.Framework;

namespace Avatar_Showdown
{
    /// <summary>
    /// Static settings, rule values and single-player progress shared by every screen.
    /// </summary>
    static class Sts
    {
        #region Screen

        /// <summary>
        /// The back buffer's size; Game1 sets it to the 1280x720 it asks for.
        /// </summary>
        public static Rectangle ScreenBounds = new Rectangle(0, 0, 1280, 720);

        /// <summary>
        /// The title-safe part of the screen; Game1 and Functions.ResetSafeArea read it from the
        /// viewport.
        /// </summary>
        public static Rectangle ScreenBoundsSafe = new Rectangle(0, 0, 1280, 720);

        /// <summary>
        /// Metres of avatar world space per screen pixel. The versus panel raises an avatar by
        /// 240.4444 pixels per metre it is shorter, so one metre is about 240 pixels.
        /// </summary>
        public static float unitScale = 1 / 240.4444f;

        /// <summary>
        /// Tint of the parchment behind the reaction times and the result menu.
        /// </summary>
        public static Color ColorParchment = new Color(245, 235, 210);

        #endregion

        #region Timing and rules

        /// <summary>
        /// Seconds the splash and legal screens stay up unless skipped.
        /// </summary>
        public static double SplashScreenMaxTime = 4;

        /// <summary>
        /// Seconds of the Setup phase, in which the versus panels slide in and out.
        /// </summary>
        public static double DblVSTime = 4;

        /// <summary>
        /// The flash comes between FlashMin and FlashMax seconds into the wait.
        /// </summary>
        public static float FlashMin = 2;
        public static float FlashMax = 5;

        /// <summary>
        /// Early presses that lose the round: two foul marks are shown, the third foul loses.
        /// </summary>
        public static int FoulsToLose = 3;

        /// <summary>
        /// Round wins that take the match; the match screen sets 1 against the computer and 2
        /// between two players.
        /// </summary>
        public static int WinsToWin = 2;

        #endregion

        #region Levels and progress

        /// <summary>
        /// In hard mode the lowest level trails the current level by at most this many levels.
        /// </summary>
        public static int MaxLowestLevels = 3;

        /// <summary>
        /// The last level a trial can win; beating it leads to the sell screen.
        /// </summary>
        public static int TrialMaxLevel = 3;

        /// <summary>
        /// The last boss's level. Functions.CompleteGame raises it to 100 once the game is beaten.
        /// </summary>
        public static int LastLevel = 12;

        public static int CurrentLevel = 1;

        /// <summary>
        /// The level a lost match in hard mode never drops below.
        /// </summary>
        public static int LowestLevel = 1;

        public static bool easyMode = false;

        /// <summary>
        /// Set when the player quit a match, so the match screen does not treat the ended
        /// session as a disconnect.
        /// </summary>
        public static bool justQuitMatch = false;

        /// <summary>
        /// Set when a networking error happened; the lobby shows one message box and clears it.
        /// </summary>
        public static bool showErrorBox = false;

        /// <summary>
        /// Rumble sent to every pad after each update; Game1 resets it to 0 every frame.
        /// </summary>
        public static float VibrationLevel = 0;

        public static LatencyMode LatencyMode = LatencyMode.None;

        #endregion

        /// <summary>
        /// The mode stored in SessionProperties[0], numbered like PlayMode (Solo, Local, Live).
        /// </summary>
        public enum NetMode
        {
            singleplayer = 0,
            casual = 1,
            online = 2,
        }
    }
}

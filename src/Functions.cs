/*
 * Static helpers shared by the game's screens: screen navigation through LoadingScreen, lookup of
 * a signed-in gamer, resetting level progress, refreshing the safe screen area and exiting. Quote
 * getters pick their text from the public index fields random to random4. These are read at call
 * time, so whatever value a field holds when a getter runs decides its line. Navigation and exit
 * go through Assets.ScreenManager, which must be assigned before any of them is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Showdown
{
    static class Functions
    {
        public static int random = 0;
        public static int random2 = 0;
        public static int random3 = 0;
        public static int random4 = 0;
        /// <summary>
        /// Lines are broken with \n for display; GetFacts indexes this array directly, so random
        /// must stay within 0 to 12 or the lookup throws IndexOutOfRangeException.
        /// </summary>
        public static string[] facts = new string[]{
        "I don't go hunting, I go killing.",
        "My tears cure cancer.\nToo bad I've never cried.",
        "Guns don't kill people,\nI kill people.",
        "I can slam a revolving door.",
        "There's no chin behind my beard,\nonly another fist.",
        "When the boogie man goes\nto sleep every night, he\nchecks his closet for me.",
        "I use pepper spray\nto spice up my steaks.",
        "I can swim through land.",
        "I don't shower, I\nonly take blood baths.",
        "I sleep with a pillow under my gun.",
        "I don't churn butter.\nI roundhouse kick the cows\nand the butter comes straight out.",
        "Aliens exist, they just\nknow better than to visit\na planet with me on it.",
        "When Bruce Banner gets mad\nhe turns into the hulk.\n When the Hulk gets mad\nhe turns into me."
    };

        /// <summary>
        /// The new BackgroundScreen, MainMenuScreen and the given popup are passed to
        /// LoadingScreen.Load in that order, so the popup is the last screen handed over.
        /// </summary>
        public static void GoToMainMenu(GameScreen popupToAdd, PlayerIndex? ControllingPlayer = null)
        {
            Assets.ScreenManager.DrawDojo = true;

            LoadingScreen.Load(Assets.ScreenManager, true, null,
                               new BackgroundScreen(), 
                               new MainMenuScreen(),
                               popupToAdd);
        }
        /// <summary>
        /// Scans the signed-in gamers and returns the first whose PlayerIndex matches, or null when
        /// none does.
        /// </summary>
        public static SignedInGamer GetSignedInGamer(PlayerIndex playerIndex)
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                if (gamer.PlayerIndex == playerIndex)
                    return gamer;

            return null;
        }

        /// <summary>
        /// Resets progress to level 1, with LastLevel set to 100, before returning to the main menu
        /// with the ending screen as its popup.
        /// </summary>
        public static void CompleteGame()
        {
            Sts.LastLevel = 100;
            Sts.CurrentLevel = 1;
            Sts.LowestLevel = 1;
            GoToMainMenu(new EndingScreen(), null);
        }
        public static string GetFacts()
        {
            return facts[random];
        }

        public static string GetJoker()
        {
            // Zero selects the first line; any other value, negative included, selects the second.
            if (random2 == 0)
                return "How about a magic trick?";
            else
                return "Why so serious?";
        }

        public static string GetArnold()
        {
            if (random3 == 0)
                return "I know now why you cry.";
            else
                return "Hasta la vista, baby.";
        }

        public static string GetMJ()
        {
            if (random3 == 0)
                return "Slumber party at my place!\n\nOW!";
            else
                return "Slumber party at my place!\n\nHEE-HEE! SHAMONE!";
        }
        public static void GoToStartScreen()
        {
            LoadingScreen.Load(Assets.ScreenManager, false, null, new BackgroundScreen(), new PressStartScreen());
        }
        public static bool FirstStartPressed = false;

        public static void ResetSafeArea()
        {
            // Copies the current viewport's TitleSafeArea into the shared settings.
            Sts.ScreenBoundsSafe = Assets.GraphicsDevice.Viewport.TitleSafeArea;
        }

        public static void ExitGame()
        {
             Assets.ScreenManager.Game.Exit();
        }

    }
}

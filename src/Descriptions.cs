using System;
using System.Collections.Generic;

namespace Avatar_Showdown
{
    /// <summary>
    /// Avatar descriptions of the team and, per single-player level, the computer opponent: its
    /// reaction time, avatar, name and taunt. Levels 1 to 11 are designed, Sts.LastLevel is the
    /// last boss, and any other level (up to 100 once the game is beaten) gets a challenger whose
    /// reaction time keeps shrinking.
    /// </summary>
    static class Descriptions
    {
        #region Fields

        /// <summary>
        /// Bytes in an avatar description.
        /// </summary>
        const int DescriptionLength = 1021;

        /// <summary>
        /// Reaction time in seconds of the opponents on levels 1 to 11; level 1 is index 0.
        /// </summary>
        static readonly double[] designedTimes = { 0.60, 0.52, 0.46, 0.41, 0.37, 0.34, 0.31, 0.28, 0.26, 0.24, 0.22 };

        static readonly string[] designedNames =
        {
            "Alex", "Riley", "Morgan", "Casey", "Street Brawler", "Shadow Ninja",
            "The Clown", "The Cyborg", "The Pop King", "Ronin", "The Bearded Ranger"
        };

        static readonly string[] challengerTaunts =
        {
            "Another one for the wall.",
            "My reflexes are legendary.",
            "Blink and it's over.",
            "I have waited a long time for this."
        };

        #endregion

        #region Team

        public static byte[] getJonny()
        {
            return makeDescription(1);
        }

        public static byte[] getJesse()
        {
            return makeDescription(2);
        }

        public static byte[] getJeremy()
        {
            return makeDescription(3);
        }

        public static byte[] getTy()
        {
            return makeDescription(4);
        }

        #endregion

        #region Computer opponents

        /// <summary>
        /// Levels whose opponent keeps a calm face instead of an angry one: the friendly first
        /// sparring partner, the pop king and the last boss.
        /// </summary>
        public static List<int> NotAngryLevels
        {
            get { return new List<int> { 1, 9, Sts.LastLevel }; }
        }

        /// <summary>
        /// Sets up the computer opponent of a level: gives its avatar description and name and
        /// returns its reaction time in seconds. The last boss answers the flash at once.
        /// </summary>
        public static double SetCP(int level, out byte[] description, out string name)
        {
            if (level == Sts.LastLevel)
            {
                description = makeDescription(1000);
                name = "The Master";
                return 0;
            }

            if (level <= designedTimes.Length)
            {
                name = designedNames[level - 1];
                // The first four opponents are the team itself.
                switch (level)
                {
                    case 1: description = getJonny(); break;
                    case 2: description = getJesse(); break;
                    case 3: description = getJeremy(); break;
                    case 4: description = getTy(); break;
                    default: description = makeDescription(100 + level); break;
                }
                return designedTimes[level - 1];
            }

            // Past the designed levels every level is 0.8 ms faster than the one before it, so
            // level 99 answers in about 0.15 seconds.
            description = makeDescription(100 + level);
            name = "Challenger " + level;
            return designedTimes[designedTimes.Length - 1] - 0.0008 * (level - designedTimes.Length);
        }

        /// <summary>
        /// The taunt the opponent of a level says before the flash.
        /// </summary>
        public static string GetMessage(int level)
        {
            if (level == Sts.LastLevel)
                return "I forgive you.";

            switch (level)
            {
                case 1: return "Let's warm up. Wait for the flash!";
                case 2: return "Don't blink.";
                case 3: return "I've been practicing.";
                case 4: return "Patience is a virtue.";
                case 5: return "You want a piece of me?";
                case 6: return "You won't even see me move.";
                case 7: return Functions.GetJoker();
                case 8: return Functions.GetArnold();
                case 9: return Functions.GetMJ();
                case 10: return "My blade is faster than your thumb.";
                case 11: return Functions.GetFacts();
                default: return challengerTaunts[level % challengerTaunts.Length];
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A placeholder description: the same bytes every time for the same seed.
        /// </summary>
        static byte[] makeDescription(int seed)
        {
            byte[] description = new byte[DescriptionLength];
            new Random(seed).NextBytes(description);
            return description;
        }

        #endregion
    }
}

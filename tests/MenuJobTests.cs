/*
 * Drives the title screen and the main menu's other entries through the shared GameDriver,
 * checking which screen reaches the top after each press or selection. Printed captures whatever a
 * single action writes to the console, so a test can check text the game prints instead of
 * showing. RunWhile steps the game against a real stopwatch until a screen type has left the
 * stack, because video playback follows wall time rather than the driver's made-up clock. Each
 * test begins with GameDriver.Start, so it starts at the splash screen with sign-ins, trial mode
 * and progress reset.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Avatar_Showdown;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarShowdown.Tests
{
    /// <summary>
    /// The title's idle video and the main menu's other entries, played
    /// through Game1 as a player plays them.
    /// </summary>
    public class MenuJobTests
    {
        /// <summary>
        /// What the action writes to standard output (where the Guide stand-in says what the
        /// console would show).
        /// </summary>
        internal static string Printed(System.Action action)
        {
            // The writer collects everything printed while the action runs, and the current
            // Console.Out is kept so that it can be put back.
            StringWriter writer = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                // Restoring in finally means an exception or failed assertion inside the action
                // still leaves the console on its old writer for the tests that follow.
                Console.SetOut(console);
            }
            return writer.ToString();
        }

        /// <summary>
        /// Plays on while a screen of type T is on the stack. The video stand-in plays by the wall
        /// clock, so the limit is real seconds.
        /// </summary>
        static void RunWhile<T>(GameDriver game, double maxRealSeconds = 20) where T : GameScreen
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Stops when no non-exiting T remains or when the wall-time limit runs out; each pass
            // adds 0.1 s of game time, so game time and real time drift apart.
            while (game.Has<T>() && clock.Elapsed.TotalSeconds < maxRealSeconds)
                game.Step(0.1);
            // Fails here if the limit ran out while T was still on the stack.
            Assert.False(game.Has<T>());
        }

        [Fact]
        public void IdleOnTitleOpensPromoVideoThatClosesAtItsEnd()
        {
            GameDriver game = GameDriver.Start();
            game.RunUntil<PressStartScreen>(20);
            // Twenty-three game seconds on the title must not bring up the video, yet it must
            // appear within the next three, which places the idle delay between those bounds.
            game.Run(23);
            Assert.False(game.Has<PromoVideoScreen>());

            game.RunUntil<PromoVideoScreen>(3);
            RunWhile<PromoVideoScreen>(game);
            // Once the video ends, the title has to be back on top and fully on within one game
            // second.
            game.RunUntil<PressStartScreen>(1);
        }

        [Fact]
        public void TellFriendsComposesForPlayerOneAndPadWithoutProfileGetsLiveMessage()
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            game.Select(Resources.TellFriends);
            game.RunUntil<TellScreen>();

            // Both pad One selections run inside one capture, and the check needs exactly two
            // printed lines that name Player One and mention Indie Games.
            string printed = Printed(() =>
            {
                game.Select(Resources.TellAll);
                game.Select(Resources.TellSelect);
            });
            Assert.Equal(2, printed.Split('\n').Count(line => line.Contains("Player One") && line.Contains("Indie Games")));

            // Start clears every signed-in gamer, so pad Two has no profile and gets a message
            // box; A from pad Two dismisses it and returns to the tell screen.
            game.Select(Resources.TellSelect, PlayerIndex.Two);
            game.RunUntil<MessageBoxScreen>();
            game.Press(Buttons.A, PlayerIndex.Two);
            game.RunUntil<TellScreen>();
            game.Select(Resources.Back);
            game.RunUntil<MainMenuScreen>();
        }

        [Fact]
        public void CreditsTurnsThroughBiosStudioAndCreditsAndBackReturns()
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            game.Select(Resources.Credits);
            CreditsScreen credits = game.RunUntil<CreditsScreen>();
            // The meet manager holds four avatars, which the four bio pages below rely on.
            Assert.Equal(4, Assets.MeetManager.avatars.Count);

            // Four bios, the studio and the credits, then round to the first bio again.
            for (int page = 1; page <= 6; page++)
            {
                game.Press(Buttons.A);
                // Worked example: page starts at 0, presses one to five give pages 1 to 5, and the
                // sixth press gives 6 % 6 = 0, back to the first bio.
                Assert.Equal(page % 6, LadderJobTests.Field<int>(credits, "page"));
            }

            game.Press(Buttons.B);
            game.RunUntil<MainMenuScreen>();
        }

        [Fact]
        public void PromoVideoEntryClosesAtItsEndAndXVideoShowsItsMessageUntilA()
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            game.Select("Promo Video");
            game.RunUntil<PromoVideoScreen>();
            RunWhile<PromoVideoScreen>(game);
            game.RunUntil<MainMenuScreen>(1);

            game.Press(Buttons.X);
            UnstoppableVideoScreen video = game.RunUntil<UnstoppableVideoScreen>();
            Stopwatch clock = Stopwatch.StartNew();
            // Plays in real time until half a second past the video's length, so it has finished;
            // the popup must still be on top with its text showing, meaning it waits for A instead
            // of closing.
            while (clock.Elapsed < Assets.video_unstoppable.Duration + TimeSpan.FromSeconds(0.5))
                game.Step(0.1);
            Assert.Same(video, game.Top);
            // showText is declared on VideoPopUp, so the lookup names that class instead of the
            // screen's own type.
            Assert.True(LadderJobTests.Field<bool>(video, "showText", typeof(VideoPopUp)));

            game.Press(Buttons.A);
            game.RunUntil<MainMenuScreen>();
            Assert.False(game.Has<UnstoppableVideoScreen>());
        }

        [Fact]
        public void UpdateNotesPopUpOverTheMenuAndBackCloses()
        {
            GameDriver game = GameDriver.Start();
            MainMenuScreen menu = game.ToMainMenu();
            game.Select(Resources.Update);
            game.RunUntil<UpdateScreen>();
            // The menu stays Active beneath the notes, so they pop up over it, and Back must bring
            // back that same menu instance.
            Assert.Equal(ScreenState.Active, menu.ScreenState);

            game.Select(Resources.Back);
            Assert.Same(menu, game.RunUntil<MainMenuScreen>());
        }

        [Fact]
        public void UnlockGameReachesStoreButStaysTrialAndPadWithoutProfileGetsLiveMessage()
        {
            GameDriver game = GameDriver.Start(trial: true);
            game.ToMainMenu();
            // In trial mode this entry prints a Marketplace prompt; a second later the game is
            // still in trial and the menu still offers Unlock.
            Assert.Contains("Marketplace", Printed(() => game.Select(Resources.UnlockGame)));
            game.Run(1);
            Assert.True(Guide.IsTrialMode);
            Assert.Contains(((MenuScreen)game.Top).MenuEntries, entry => entry.Text == Resources.UnlockGame);

            // Pad Two has no signed-in profile, so the same entry brings up a message box.
            game.Select(Resources.UnlockGame, PlayerIndex.Two);
            game.RunUntil<MessageBoxScreen>();
        }
    }
}

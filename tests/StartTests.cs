/*
 * Walks the game from launch through the splash, legal and press-start screens, into the main menu
 * and back, and out through the exit prompt, checking screens and sign-in state through
 * GameDriver.
 */
using System;
using Avatar_Showdown;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarShowdown.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsLogoThenLegalNoticeThenTitle()
        {
            GameDriver game = GameDriver.Start();
            Assert.IsType<SplashScreen>(game.Top);
            game.RunUntil<LegalScreen>(10);
            game.RunUntil<PressStartScreen>(20);
        }

        [Fact]
        public void PressStartSignsInAndOpensMainMenuOverDojo()
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            // Reaching the main menu must sign in Player One, load the sound assets and turn on
            // the dojo backdrop.
            Assert.Equal("Player One", GamerManager.GamerOne.Gamertag);
            Assert.True(game.Screens.DrawDojo);
            Assert.NotNull(Assets.sfxI_wind);

            // B on the main menu goes back to the press-start screen.
            game.Press(Buttons.B);
            game.RunUntil<PressStartScreen>();
        }

        [Fact]
        public void ExitConfirmedFadesAndEndsTheGame()
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            game.Select(Resources.Exit);
            game.RunUntil<MessageBoxScreen>();
            game.Press(Buttons.A);
            game.Run(2);
            // The extra Tick after two frames lets the exit take effect before HasExited is
            // checked.
            game.Tick();
            Assert.True(game.HasExited);
        }
    }
}

/*
 * Plays the session flows through the shared game: Local Match with pad Two joining, a duel won
 * over several rounds, then Rematch or End Match; Player Match searching for sessions and creating
 * one; and pausing a single-player duel. ToLocalLobbyWithTwo returns the lobby's private
 * NetworkSession, so tests can check its gamers, its state and its disposal after the screens have
 * moved on. Each round is played by stepping to the flash phase and answering with A from the
 * chosen pad, then stepping to Wait2.
 */
using System.Linq;
using Avatar_Showdown;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace AvatarShowdown.Tests
{
    /// <summary>
    /// Local and Player Match sessions, the lobby and pausing, played through Game1.
    /// </summary>
    public class SessionJobTests
    {
        /// <summary>
        /// From the main menu through Local Match to the lobby, with pad Two joined by pressing A.
        /// </summary>
        internal static NetworkSession ToLocalLobbyWithTwo(GameDriver game)
        {
            game.ToMainMenu();
            game.Select(Resources.LocalMatch);
            LobbyScreen lobby = game.RunUntil<LobbyScreen>();
            // A from pad Two joins it to the session; the lobby must still be on top afterward.
            game.Press(Buttons.A, PlayerIndex.Two);
            game.RunUntil<LobbyScreen>();
            return LadderJobTests.Field<NetworkSession>(lobby, "networkSession");
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LocalMatchTwoJoinsBothReadyTwoWinsThenRematchOrEndMatch(bool rematch)
        {
            GameDriver game = GameDriver.Start();
            NetworkSession session = ToLocalLobbyWithTwo(game);
            // Gamertags follow join order: pad One, which made the session, then pad Two.
            Assert.Equal(new[] { "Player One", "Player Two" }, session.AllGamers.Select(g => g.Gamertag));
            game.Press(Buttons.A, PlayerIndex.One);
            game.Press(Buttons.A, PlayerIndex.Two);
            OnlineShowdownScreen duel = game.RunUntil<OnlineShowdownScreen>();
            // WinsToWin is 2, so two rounds, each answered at the flash only by pad Two, are
            // enough for Player Two to take the match.
            Assert.Equal(2, Sts.WinsToWin);
            for (int round = 0; round < 2; round++)
            {
                LadderJobTests.RunUntilPhase(game, duel, ShowdownPhase.Flash, 0.1);
                game.Press(Buttons.A, PlayerIndex.Two);
                LadderJobTests.RunUntilPhase(game, duel, ShowdownPhase.Wait2, 0.1);
            }
            VictoryScreen victory = game.RunUntil<VictoryScreen>();
            Assert.Equal("Player Two", LadderJobTests.Field<string>(victory, "winner"));

            game.Select(rematch ? Resources.Rematch : Resources.EndMatch);
            if (rematch)
            {
                game.RunUntil<LobbyScreen>();
                // Rematch returns both gamers to the same session's lobby; End Match instead
                // confirms with a box, and the session is disposed by the time the main menu is
                // back.
                Assert.Equal(NetworkSessionState.Lobby, session.SessionState);
                Assert.Equal(2, session.AllGamers.Count);
                return;
            }
            game.RunUntil<MessageBoxScreen>();
            game.Press(Buttons.A);
            game.RunUntil<MainMenuScreen>();
            Assert.True(session.IsDisposed);
        }

        [Fact]
        public void PlayerMatchFindsNoSessionsAndCreateSessionWaitsForChallenger()
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            game.Select(Resources.PlayerMatch);
            game.RunUntil<CreateOrFindSessionScreen>();
            game.Select(Resources.FindSessions);
            MessageBoxScreen box = game.RunUntil<MessageBoxScreen>();
            Assert.Equal(Resources.NoSessionsFound, LadderJobTests.Field<string>(box, "message"));
            game.Press(Buttons.A);
            game.RunUntil<CreateOrFindSessionScreen>();

            game.Select(Resources.CreateSession);
            OnlineShowdownScreen waiting = game.RunUntil<OnlineShowdownScreen>();
            // With nobody to join, five seconds of waiting leave the duel screen on top with one
            // gamer and the phase at DoNothing.
            game.Run(5);
            NetworkSession session = LadderJobTests.Field<NetworkSession>(waiting, "networkSession");
            Assert.Same(waiting, game.Top);
            Assert.Single(session.AllGamers);
            Assert.Equal(ShowdownPhase.DoNothing, LadderJobTests.Phase(waiting));
        }

        [Fact]
        public void StartPausesSinglePlayerDuelResumeReturnsQuitGoesToMainMenu()
        {
            GameDriver game = GameDriver.Start();
            OnlineShowdownScreen duel = LadderJobTests.ToDuel(game, Resources.EasyMode);
            LadderJobTests.RunUntilPhase(game, duel, ShowdownPhase.Wait, 0.1);
            game.Press(Buttons.Start);
            game.RunUntil<PauseMenuScreen>();
            // Paused longer than the flash can take to come: the duel stands still.
            game.Run(Sts.FlashMax + 1);
            Assert.Equal(ShowdownPhase.Wait, LadderJobTests.Phase(duel));

            game.Select(Resources.ResumeGame);
            // Resume must bring back the same duel instance; Quit then asks for confirmation
            // before returning to the main menu.
            Assert.Same(duel, game.RunUntil<OnlineShowdownScreen>());
            game.Press(Buttons.Start);
            game.RunUntil<PauseMenuScreen>();
            game.Select(Resources.QuitGame);
            game.RunUntil<MessageBoxScreen>();
            game.Press(Buttons.A);
            game.RunUntil<MainMenuScreen>();
        }
    }
}

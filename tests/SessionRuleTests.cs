/*
 * Drives a whole game through GameDriver by pressing buttons per player and running frames, then
 * checks the session and the screen stack to pin down the lobby, sign-in, leave, start, pause and
 * packet rules. Private state such as networkSession and message is read through
 * LadderJobTests.Field, and the private WriteGamer and ReadGamer are invoked by reflection. Each
 * test starts its own game with GameDriver.Start. Lobbies come either from ToLobby here or from
 * SessionJobTests.ToLocalLobbyWithTwo.
 */
using System.Reflection;
using Avatar_Showdown;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace AvatarShowdown.Tests
{
    /// <summary>
    /// The rules the session jobs rest on: sign-in, joining the lobby, leaving, starting, pausing
    /// and the duel's packets.
    /// </summary>
    public class SessionRuleTests
    {
        /// <summary>
        /// From the main menu into the lobby of a single-player (easy) or local session.
        /// </summary>
        static NetworkSession ToLobby(GameDriver game, bool solo)
        {
            game.ToMainMenu();
            if (solo)
            {
                game.Select(Resources.SinglePlayer);
                // Single player opens a difficulty screen first, so easy mode is chosen there
                // before the lobby appears.
                game.RunUntil<DifficultyScreen>();
                game.Select(Resources.EasyMode);
            }
            else
            {
                game.Select(Resources.LocalMatch);
            }
            // The lobby's private networkSession is returned so tests can inspect the session the
            // menus created.
            return LadderJobTests.Field<NetworkSession>(game.RunUntil<LobbyScreen>(), "networkSession");
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ProfileSignedInRaisedOnceAndNotOnCancel(bool cancel)
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            int raised = 0;
            // The sign-in screen is added straight onto the stack for Player Two, so the count
            // reflects only this screen's event.
            ProfileSignInScreen signIn = new ProfileSignInScreen(NetworkSessionType.Local);
            signIn.ProfileSignedIn += (sender, e) => raised++;
            game.Screens.AddScreen(signIn, PlayerIndex.Two);
            // B is pressed before any frame runs, so the sign-in is cancelled before it can
            // complete.
            if (cancel)
                game.Press(Buttons.B, PlayerIndex.Two);
            game.Run(2);
            Assert.Equal(cancel ? 0 : 1, raised);
            // A cancelled sign-in must also leave Player Two signed out, not just skip the event.
            Assert.Equal(!cancel, Gamer.SignedInGamers[PlayerIndex.Two] != null);
        }

        [Fact]
        public void ProfileAlreadyInSessionIsNotAddedTwice()
        {
            GameDriver game = GameDriver.Start();
            NetworkSession session = ToLobby(game, false);
            // Player One is already in the session, so this press must not add a second entry.
            game.Press(Buttons.A, PlayerIndex.One);
            game.Run(1);
            Assert.Single(session.AllGamers);

            // Player Two needs two presses here. Afterwards the session holds exactly two gamers
            // and reports everyone ready.
            game.Press(Buttons.A, PlayerIndex.Two);
            game.Run(1);
            game.Press(Buttons.A, PlayerIndex.Two);
            game.Run(1);
            Assert.Equal(2, session.AllGamers.Count);
            Assert.True(session.IsEveryoneReady);
        }

        /// <summary>
        /// With two gamers in the lobby, one press of A opens one sign-in screen, and one press of
        /// Y one friends list, however many gamers the lobby checks.
        /// </summary>
        [Fact]
        public void OnePressInLobbyWithTwoGamersActsOnce()
        {
            GameDriver game = GameDriver.Start();
            SessionJobTests.ToLocalLobbyWithTwo(game);
            game.Run(1);
            LobbyScreen lobby = (LobbyScreen)game.Top;
            // HandleInput is called once with a single A press so exactly one input reaches the
            // lobby. A duplicate sign-in screen would show up as a second match.
            lobby.HandleInput(GameDriver.Input(Buttons.A, PlayerIndex.Two));
            Assert.Single(game.Screens.GetScreens(), s => s is ProfileSignInScreen);

            game.Run(2);
            // Printed captures what the Y press prints, and a single non-empty line means the
            // friends list was opened once.
            string printed = MenuJobTests.Printed(() => game.Press(Buttons.Y, PlayerIndex.Two));
            Assert.Single(printed.Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LeavingAsksHostWithOthersToEndSessionOtherwiseToLeaveIt(bool withTwo)
        {
            GameDriver game = GameDriver.Start();
            // With two gamers the host is asked to end the session for both. Alone in a solo
            // lobby, the prompt is to leave it.
            NetworkSession session = withTwo ? SessionJobTests.ToLocalLobbyWithTwo(game) : ToLobby(game, true);
            game.Press(Buttons.B);
            MessageBoxScreen box = game.RunUntil<MessageBoxScreen>();
            Assert.Equal(withTwo ? Resources.ConfirmEndSession : Resources.ConfirmLeaveSession,
                         LadderJobTests.Field<string>(box, "message"));
            // Either confirmation must return to the main menu and dispose the session.
            game.Press(Buttons.A);
            game.RunUntil<MainMenuScreen>();
            Assert.True(session.IsDisposed);
        }

        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, false, false)]
        [InlineData(false, true, false)]
        public void LobbyStartsSoloOnceReadyButLocalOnlyWithTwoAllReady(bool solo, bool twoJoins, bool starts)
        {
            GameDriver game = GameDriver.Start();
            NetworkSession session = twoJoins ? SessionJobTests.ToLocalLobbyWithTwo(game) : ToLobby(game, solo);
            // Only Player One presses A. In the two-gamer case Player Two stays unready, so the
            // match must not start, and a local lobby with one gamer must not start either.
            game.Press(Buttons.A, PlayerIndex.One);
            game.Run(3);
            Assert.Equal(starts, session.SessionState == NetworkSessionState.Playing);
            Assert.Equal(starts, game.Has<OnlineShowdownScreen>());
        }

        /// <summary>
        /// The session ends under the lobby: by its host, which raises SessionEnded, or by the
        /// game dropping it, which the lobby finds on its next update.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SessionEndedUnderThePlayerGoesToMainMenuWithTheReason(bool droppedByTheGame)
        {
            GameDriver game = GameDriver.Start();
            NetworkSession session = ToLobby(game, false);
            // Dispose stands for the host ending the session. EndSessionImmediately is the game
            // dropping it.
            if (droppedByTheGame)
                NetworkSessionComponent.EndSessionImmediately(game.Screens);
            else
                session.Dispose();
            MessageBoxScreen box = game.RunUntil<MessageBoxScreen>();
            // The disconnect text is compared as a literal, while the host-ended text comes from
            // Resources.
            Assert.Equal(droppedByTheGame ? "you have been disconnected" : Resources.ErrorHostEndedSession,
                         LadderJobTests.Field<string>(box, "message"));
            Assert.True(game.Has<MainMenuScreen>());
        }

        [Fact]
        public void SessionBackInItsLobbyTakesTheDuelToTheLobby()
        {
            GameDriver game = GameDriver.Start();
            OnlineShowdownScreen duel = LadderJobTests.ToDuel(game, Resources.EasyMode);
            NetworkSession session = LadderJobTests.Field<NetworkSession>(duel, "networkSession");
            // EndGame puts the session back in its lobby state. The duel must hand that same
            // session object to the new lobby.
            session.EndGame();
            LobbyScreen lobby = game.RunUntil<LobbyScreen>();
            Assert.Same(session, LadderJobTests.Field<NetworkSession>(lobby, "networkSession"));
        }

        /// <summary>
        /// The reported fault: Start during the flash. The duel blocks pausing then, and Start is
        /// no reaction either, so the round goes on (and the computer wins it).
        /// </summary>
        [Fact]
        public void StartDuringFlashNeitherPausesNorCountsAsReaction()
        {
            GameDriver game = GameDriver.Start();
            OnlineShowdownScreen duel = LadderJobTests.ToDuel(game, Resources.EasyMode);
            // The duel runs until it enters its flash phase, and Start is pressed only then.
            LadderJobTests.RunUntilPhase(game, duel, ShowdownPhase.Flash, 0.1);
            game.Press(Buttons.Start);
            NetworkSession session = LadderJobTests.Field<NetworkSession>(duel, "networkSession");
            Assert.False(game.Has<PauseMenuScreen>());
            // The local gamer's Tag holds its Avy, whose hasResponded must stay false after Start.
            Assert.False(((Avy)session.LocalGamers[0].Tag).hasResponded);
        }

        [Fact]
        public void DuelPacketsReadBackAsWrittenFirstWithDescriptionThenWithout()
        {
            GameDriver game = GameDriver.Start();
            NetworkSession session = SessionJobTests.ToLocalLobbyWithTwo(game);
            // The screen is built only for its packet writer and reader and its private WriteGamer
            // and ReadGamer. It is never added to the screen manager.
            OnlineShowdownScreen screen = new OnlineShowdownScreen(session);
            LocalNetworkGamer one = session.LocalGamers[0];
            Avy sent = new Avy(), read = new Avy();
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            GameTime gameTime = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(0.1));
            // The same sent and read objects are reused for both rounds. On the second round, the
            // description check passes only if read keeps what the first packet gave it or the
            // second packet carries it again.
            for (int packet = 0; packet < 2; packet++)
            {
                // Packet 0 sends flash 3.5, response 0 and not responded. Packet 1 sends flash
                // 4.5, response 0.25 and responded.
                sent.timeFlash = 3.5 + packet;
                sent.timeResponse = 0.25 * packet;
                sent.hasResponded = packet == 1;
                one.Tag = sent;
                // WriteGamer fills the screen's packetWriter from gamer one's Tag, with a frame of
                // 0.1 seconds elapsed.
                typeof(OnlineShowdownScreen).GetMethod("WriteGamer", flags).Invoke(screen, new object[] { one, gameTime });
                one.SendData(LadderJobTests.Field<PacketWriter>(screen, "packetWriter"), SendDataOptions.ReliableInOrder);

                NetworkGamer sender;
                // Local gamer two receives what gamer one sent. The sender it reports is given the
                // read Avy so that ReadGamer fills that object.
                session.LocalGamers[1].ReceiveData(LadderJobTests.Field<PacketReader>(screen, "packetReader"), out sender);
                sender.Tag = read;
                typeof(OnlineShowdownScreen).GetMethod("ReadGamer", flags).Invoke(screen, new object[] { sender });

                Assert.Equal(sent.AvatarDescription, read.AvatarDescription);
                // All six fields are compared as one array, so a mismatch shows every value at
                // once.
                Assert.Equal(new object[] { sent.hasInitialized, sent.GamerIndex, sent.timeFlash, sent.timeResponse, sent.hasResponded, sent.hasLoaded },
                             new object[] { read.hasInitialized, read.GamerIndex, read.timeFlash, read.timeResponse, read.hasResponded, read.hasLoaded });
            }
        }
    }
}

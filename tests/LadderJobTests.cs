using System;
using System.Linq;
using System.Reflection;
using Avatar_Showdown;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace AvatarShowdown.Tests
{
    /// <summary>
    /// The single-player ladder, with its trial limit and its ending, played through Game1 as a
    /// player plays it.
    /// </summary>
    public class LadderJobTests
    {
        #region Helpers

        /// <summary>
        /// A non-public field of a screen, declared by its own class or the base class named.
        /// </summary>
        internal static T Field<T>(object screen, string name, Type declaredBy = null)
        {
            return (T)(declaredBy ?? screen.GetType()).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        internal static ShowdownPhase Phase(OnlineShowdownScreen duel)
        {
            return Field<ShowdownPhase>(duel, "showdownPhase");
        }

        /// <summary>
        /// The player's own duelist: the Avy on the session's local gamer.
        /// </summary>
        internal static Avy Human(OnlineShowdownScreen duel)
        {
            return (Avy)Field<NetworkSession>(duel, "networkSession").LocalGamers[0].Tag;
        }

        /// <summary>
        /// From the start through the main menu, Single Player, a difficulty and the lobby (A,
        /// ready) to the first duel.
        /// </summary>
        internal static OnlineShowdownScreen ToDuel(GameDriver game, string difficulty)
        {
            game.ToMainMenu();
            game.Select(Resources.SinglePlayer);
            game.RunUntil<DifficultyScreen>();
            game.Select(difficulty);
            game.RunUntil<LobbyScreen>();
            game.Press(Buttons.A);
            return game.RunUntil<OnlineShowdownScreen>();
        }

        /// <summary>
        /// Plays the duel in steps of the given seconds, for at most 30 seconds, until it reaches
        /// the given phase.
        /// </summary>
        internal static void RunUntilPhase(GameDriver game, OnlineShowdownScreen duel, ShowdownPhase phase, double step = 0.05)
        {
            for (double t = 0; t < 30 && Phase(duel) != phase; t += step)
                game.Step(step);
            Assert.Equal(phase, Phase(duel));
        }

        /// <summary>
        /// Waits for the flash and answers it with A at once, which beats every opponent but the
        /// last.
        /// </summary>
        internal static void WinRound(GameDriver game, OnlineShowdownScreen duel)
        {
            RunUntilPhase(game, duel, ShowdownPhase.Flash);
            game.Press(Buttons.A);
            RunUntilPhase(game, duel, ShowdownPhase.Wait2);
        }

        /// <summary>
        /// Plays until a new duel screen (the next level's) is on top.
        /// </summary>
        internal static OnlineShowdownScreen NextDuel(GameDriver game, OnlineShowdownScreen duel)
        {
            for (int i = 0; i < 200; i++)
            {
                game.Step(0.1);
                OnlineShowdownScreen next = game.Top as OnlineShowdownScreen;
                if (next != null && next != duel && next.ScreenState == ScreenState.Active)
                    return next;
            }
            throw new Xunit.Sdk.XunitException("no next duel");
        }

        #endregion

        [Fact]
        public void LadderWinTakesLevelAndMeetsNextOpponent()
        {
            GameDriver game = GameDriver.Start();
            OnlineShowdownScreen duel = ToDuel(game, Resources.EasyMode);
            Assert.Equal(1, Field<Avy>(duel, "CPAvy").CPlevel);
            RunUntilPhase(game, duel, ShowdownPhase.Setup);
            RunUntilPhase(game, duel, ShowdownPhase.Wait);
            WinRound(game, duel);
            Assert.True(Human(duel).timeResponse < Field<Avy>(duel, "CPAvy").timeResponse);

            OnlineShowdownScreen next = NextDuel(game, duel);
            Assert.Equal(2, Sts.CurrentLevel);
            Assert.Equal(2, Field<Avy>(next, "CPAvy").CPlevel);
        }

        [Fact]
        public void LadderLossGivesGameOverAndEndMatchLeavesForMainMenu()
        {
            GameDriver game = GameDriver.Start();
            ToDuel(game, Resources.HardMode);
            VictoryScreen over = game.RunUntil<VictoryScreen>(40);
            Assert.Equal("NONAME", Field<string>(over, "winner"));
            Assert.Equal(new[] { Resources.Continue, Resources.EndMatch }, over.MenuEntries.Select(e => e.Text));

            game.Select(Resources.EndMatch);
            game.RunUntil<MessageBoxScreen>();
            game.Press(Buttons.A);
            game.RunUntil<MainMenuScreen>();
        }

        [Fact]
        public void TrialPastLastTrialLevelSellsAndBuyStaysTrial()
        {
            GameDriver game = GameDriver.Start(trial: true);
            Sts.CurrentLevel = Sts.TrialMaxLevel;
            OnlineShowdownScreen duel = ToDuel(game, Resources.HardMode);
            WinRound(game, duel);
            game.RunUntil<SellScreen>(20);

            game.Select(Resources.SellBuy);
            Assert.True(Guide.IsTrialMode);
            Assert.IsType<SellScreen>(game.Top);
            game.Select(Resources.SellBuy, Microsoft.Xna.Framework.PlayerIndex.Two);
            game.RunUntil<MessageBoxScreen>();
            game.Press(Buttons.A);
            game.RunUntil<SellScreen>();

            game.Select(Resources.SellNo);
            game.RunUntil<MainMenuScreen>();
            Assert.Equal(1, Sts.CurrentLevel);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void TrialMatchEntriesLeadToSellScreenAndNoGoesBack(int entry)
        {
            GameDriver game = GameDriver.Start(trial: true);
            MainMenuScreen menu = game.ToMainMenu();
            // Entries 1 and 2 are Local Match and Player Match.
            game.Select(menu.MenuEntries[entry].Text);
            game.RunUntil<SellScreen>();
            game.Select(Resources.SellNo);
            game.RunUntil<MainMenuScreen>();
        }

        [Theory]
        [InlineData(true, "secret weapon")]
        [InlineData(false, "roundhouse")]
        public void BeatingLastLevelShowsEndingOverMainMenu(bool easy, string text)
        {
            GameDriver game = GameDriver.Start();
            Sts.CurrentLevel = Sts.LastLevel;
            OnlineShowdownScreen duel = ToDuel(game, easy ? Resources.EasyMode : Resources.HardMode);
            Assert.Equal(12, Field<Avy>(duel, "CPAvy").CPlevel);
            WinRound(game, duel);

            EndingScreen ending = game.RunUntil<EndingScreen>(20);
            Assert.True(game.Has<MainMenuScreen>());
            Assert.Contains(text, Field<string>(ending, "message"));
            Assert.Equal(100, Sts.LastLevel);
            Assert.Equal(1, Sts.CurrentLevel);
            game.Press(Buttons.B);
            game.RunUntil<MainMenuScreen>();
        }
    }
}

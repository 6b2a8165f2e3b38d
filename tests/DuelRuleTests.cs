using System;
using System.Collections.Generic;
using Avatar_Showdown;
using CustomAvatarAnimation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static AvatarShowdown.Tests.LadderJobTests;

namespace AvatarShowdown.Tests
{
    /// <summary>
    /// The rules a duel rests on: fouls, round outcomes, pausing, level changes, opponents by level
    /// and the custom animations' keyframes.
    /// </summary>
    public class DuelRuleTests
    {
        [Fact]
        public void DuelRuleEarlyPressesAreFoulsAndTheThirdLosesTheRound()
        {
            GameDriver game = GameDriver.Start();
            OnlineShowdownScreen duel = ToDuel(game, Resources.HardMode);
            for (int foul = 1; foul <= 3; foul++)
            {
                RunUntilPhase(game, duel, ShowdownPhase.Wait);
                game.Press(Buttons.A);
                Assert.Equal(ShowdownPhase.Foul, Phase(duel));
                Assert.Equal(foul, Field<int>(duel, "fouls1"));
            }
            RunUntilPhase(game, duel, ShowdownPhase.Wait2);
            Assert.Equal(1, Field<int>(duel, "wins2"));
            Assert.Equal("NONAME", Field<string>(game.RunUntil<VictoryScreen>(), "winner"));
        }

        /// <summary>
        /// Both sides answer before the flash: the earlier one is charged, a dead heat charges no
        /// one, and either way the foul screen shows.
        /// </summary>
        [Theory]
        [InlineData(0.2, 0.3, 1, 0)]
        [InlineData(0.3, 0.2, 0, 1)]
        [InlineData(0.2, 0.2, 0, 0)]
        public void DuelRuleBothEarlyChargesTheEarlierOne(double human, double computer, int fouls1, int fouls2)
        {
            GameDriver game = GameDriver.Start();
            OnlineShowdownScreen duel = ToDuel(game, Resources.HardMode);
            RunUntilPhase(game, duel, ShowdownPhase.Wait);
            Answer(Human(duel), human);
            Answer(Field<Avy>(duel, "CPAvy"), computer);
            game.Step();
            Assert.Equal(ShowdownPhase.Foul, Phase(duel));
            Assert.Equal(fouls1, Field<int>(duel, "fouls1"));
            Assert.Equal(fouls2, Field<int>(duel, "fouls2"));
        }

        /// <summary>
        /// Both answer after the flash: the quicker wins the round; equal times are a tie, which
        /// gives no win and starts another round.
        /// </summary>
        [Theory]
        [InlineData(0.25, 0.30, 1, 0)]
        [InlineData(0.30, 0.25, 0, 1)]
        [InlineData(0.30, 0.30, 0, 0)]
        public void DuelRuleQuickerAnswerWinsAndTieReplays(double human, double computer, int wins1, int wins2)
        {
            GameDriver game = GameDriver.Start();
            OnlineShowdownScreen duel = ToDuel(game, Resources.HardMode);
            RunUntilPhase(game, duel, ShowdownPhase.Flash);
            Answer(Human(duel), human);
            Answer(Field<Avy>(duel, "CPAvy"), computer);
            game.Step();
            Assert.Equal(ShowdownPhase.Wait2, Phase(duel));
            Assert.Equal(wins1, Field<int>(duel, "wins1"));
            Assert.Equal(wins2, Field<int>(duel, "wins2"));
            if (wins1 + wins2 == 0)
            {
                RunUntilPhase(game, duel, ShowdownPhase.Setup);
                Assert.False(game.Has<VictoryScreen>());
            }
        }

        /// <summary>
        /// One side answers and the other doesn't: the round ends once the silent side is a second
        /// behind, and its time (over half a second behind) is hidden.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DuelRuleSideTooSlowLosesAfterASecond(bool humanAnswers)
        {
            GameDriver game = GameDriver.Start();
            OnlineShowdownScreen duel = ToDuel(game, Resources.HardMode);
            Avy computer = Field<Avy>(duel, "CPAvy");
            RunUntilPhase(game, duel, ShowdownPhase.Flash);
            if (humanAnswers)
            {
                computer.CPtime = 10;
                game.Press(Buttons.A);
            }
            RunUntilPhase(game, duel, ShowdownPhase.Wait2);

            Avy slow = humanAnswers ? computer : Human(duel);
            Avy quick = humanAnswers ? Human(duel) : computer;
            Assert.False(slow.hasResponded);
            Assert.InRange(slow.timeResponse, quick.timeResponse + 1, quick.timeResponse + 1.2);
            Assert.Equal(humanAnswers ? 1 : 0, Field<int>(duel, "wins1"));
            Assert.Equal(humanAnswers, Field<bool>(duel, "goodTime1"));
            Assert.Equal(!humanAnswers, Field<bool>(duel, "goodTime2"));
        }

        /// <summary>
        /// Continue after a loss: hard drops one level but never below the lowest (which trails the
        /// level played by at most three), easy keeps the level.
        /// </summary>
        [Theory]
        [InlineData(false, 5, 1, 4)]
        [InlineData(false, 3, 3, 3)]
        [InlineData(true, 5, 1, 5)]
        public void DuelRuleContinueAfterLossSetsLevel(bool easy, int level, int lowest, int expected)
        {
            GameDriver game = GameDriver.Start();
            Sts.CurrentLevel = level;
            Sts.LowestLevel = lowest;
            ToDuel(game, easy ? Resources.EasyMode : Resources.HardMode);
            game.RunUntil<VictoryScreen>(40);
            game.Select(Resources.Continue);
            game.RunUntil<LobbyScreen>();
            game.Press(Buttons.A);
            OnlineShowdownScreen duel = game.RunUntil<OnlineShowdownScreen>();
            Assert.Equal(expected, Sts.CurrentLevel);
            Assert.Equal(expected, Field<Avy>(duel, "CPAvy").CPlevel);
        }

        /// <summary>
        /// Every opponent up to the last boss answers faster than the one before; the last boss
        /// answers at once; once the game is beaten (last level 100) every level up to 100 still
        /// has an opponent with an avatar and a taunt.
        /// </summary>
        [Fact]
        public void DuelRuleOpponentsGetFasterUpToTheLastBoss()
        {
            int lastLevel = Sts.LastLevel;
            try
            {
                foreach (int last in new[] { 12, 100 })
                {
                    Sts.LastLevel = last;
                    double previous = double.MaxValue;
                    for (int level = 1; level <= last; level++)
                    {
                        byte[] description;
                        string name;
                        double time = Descriptions.SetCP(level, out description, out name);
                        Assert.Equal(1021, description.Length);
                        Assert.False(string.IsNullOrEmpty(Descriptions.GetMessage(level)));
                        if (level == last)
                        {
                            Assert.Equal(0, time);
                        }
                        else
                        {
                            Assert.InRange(time, 0.1, previous - 0.0001);
                            previous = time;
                        }
                    }
                    Assert.Contains(last, Descriptions.NotAngryLevels);
                }
            }
            finally
            {
                Sts.LastLevel = lastLevel;
            }
        }

        /// <summary>
        /// Each bone takes its latest keyframe at or before the position (identity before its
        /// first); past the end the clip wraps when looping and holds its end otherwise.
        /// </summary>
        [Theory]
        [InlineData(0.4, false, 0.4, 1, false)]
        [InlineData(1.2, false, 1.2, 2, true)]
        [InlineData(2.4, true, 0.4, 1, false)]
        [InlineData(2.4, false, 2.0, 2, true)]
        public void DuelRuleKeyframePlaybackTakesLatestKeyframe(double elapsed, bool loop, double position, float bone3, bool bone5Moved)
        {
            Matrix moved = Matrix.CreateTranslation(0, 0, 5);
            List<Keyframe> keyframes = new List<Keyframe>
            {
                new Keyframe(3, TimeSpan.Zero, Matrix.CreateTranslation(1, 0, 0)),
                new Keyframe(5, TimeSpan.FromSeconds(0.5), moved),
                new Keyframe(3, TimeSpan.FromSeconds(1), Matrix.CreateTranslation(2, 0, 0)),
            };
            CustomAvatarAnimationPlayer player = new CustomAvatarAnimationPlayer("Test", TimeSpan.FromSeconds(2), keyframes);
            player.Update(TimeSpan.FromSeconds(elapsed), loop);

            Assert.Equal(position, player.CurrentPosition.TotalSeconds, 3);
            Assert.Equal(bone3, player.BoneTransforms[3].Translation.X);
            Assert.Equal(bone5Moved ? moved : Matrix.Identity, player.BoneTransforms[5]);
            Assert.Equal(Matrix.Identity, player.BoneTransforms[0]);
        }

        /// <summary>
        /// The test network screen's balls slow down like on a floor: a frame takes a little off,
        /// a second nearly all.
        /// </summary>
        [Fact]
        public void BallSlowsDownOverASecondNotAtOnce()
        {
            Ball ball = new Ball { Position = new Vector2(640, 360), Velocity = new Vector2(500, 0) };
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));
            ball.Update(frame);
            Assert.InRange(ball.Velocity.X, 400, 500);
            for (int i = 1; i < 60; i++)
                ball.Update(frame);
            Assert.InRange(ball.Velocity.X, 1, 10);
        }

        /// <summary>
        /// Makes a duelist answer with the given reaction time.
        /// </summary>
        static void Answer(Avy avy, double time)
        {
            avy.timeResponse = time;
            avy.hasResponded = true;
        }
    }
}

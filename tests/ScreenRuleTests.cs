/*
 * Checks the screen framework beneath the menus, feeding keyboard state or direct calls into the
 * shared game and reading private fields such as the selected menu entry. Hold pushes keys through
 * Keyboard's non-public SetKeys for one frame, then clears them in a finally so a failed step
 * cannot leave a key stuck down for later tests. The other tests add screens to the ScreenManager
 * directly, skipping the menus, and then check screen states, transitions, loading order, shared
 * textures and the master volume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Avatar_Showdown;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarShowdown.Tests
{
    /// <summary>
    /// The screen framework's rules the menu jobs rest on: selection wrapping, input going only to
    /// the top screen, exit transitions and loading between screen sets.
    /// </summary>
    public class ScreenRuleTests
    {
        /// <summary>
        /// Looked up once by reflection; it takes a List&lt;Keys&gt; of the keys held down, and an
        /// empty list means none.
        /// </summary>
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// Holds a key down for one frame and lets it go the next, through the whole input path:
        /// keyboard, the controller stand-in, InputState and ScreenManager.
        /// </summary>
        static void Hold(GameDriver game, Keys key)
        {
            try
            {
                setKeys.Invoke(null, new object[] { new List<Keys> { key } });
                game.Step();
            }
            finally
            {
                setKeys.Invoke(null, new object[] { new List<Keys>() });
            }
            // The second frame runs with no key down, so the next Hold is seen as a fresh press
            // and not a held key.
            game.Step();
        }

        [Theory]
        [InlineData(new[] { Keys.Up }, -1)]
        [InlineData(new[] { Keys.Up, Keys.Down }, 0)]
        public void MenuSelectionWrapsAtBothEnds(Keys[] keys, int expected)
        {
            GameDriver game = GameDriver.Start();
            MainMenuScreen menu = game.ToMainMenu();
            foreach (Keys key in keys)
                Hold(game, key);

            // Worked example: with N entries and the selection starting at 0, one Up must give (-1
            // + N) % N = N - 1, the last entry, and Up then Down gives (0 + N) % N = 0.
            int count = menu.MenuEntries.Count;
            Assert.Equal((expected + count) % count, LadderJobTests.Field<int>(menu, "selectedEntry", typeof(MenuScreen)));
        }

        [Fact]
        public void PopupTakesTheInputWhileTheMenuBeneathStaysDrawn()
        {
            GameDriver game = GameDriver.Start();
            MainMenuScreen menu = game.ToMainMenu();
            game.Select(Resources.Exit);
            game.RunUntil<MessageBoxScreen>();

            // Down and X reach only the message box on top, so the menu's selection stays 0 and X,
            // which opens the unstoppable video from the menu, does nothing.
            Hold(game, Keys.Down);
            Hold(game, Keys.X);
            Assert.Equal(0, LadderJobTests.Field<int>(menu, "selectedEntry", typeof(MenuScreen)));
            Assert.False(game.Has<UnstoppableVideoScreen>());
            // The menu is still Active, so it stays drawn, but IsActive is false because it no
            // longer has focus.
            Assert.Equal(ScreenState.Active, menu.ScreenState);
            Assert.False(menu.IsActive);

            // B cancels the box; then the menu hears X again.
            Hold(game, Keys.Back);
            game.RunUntil<MainMenuScreen>();
            // Cancelling the exit box must not close the game, which the Exiting handler would
            // record in HasExited.
            Assert.False(game.HasExited);
            Hold(game, Keys.X);
            Assert.True(game.Has<UnstoppableVideoScreen>());
        }

        [Fact]
        public void ExitScreenTransitionsOffThenRemovesTheScreen()
        {
            GameDriver game = GameDriver.Start();
            MainMenuScreen menu = game.ToMainMenu();
            game.Select(Resources.Credits);
            CreditsScreen credits = game.RunUntil<CreditsScreen>();
            // The full-screen credits push the menu beneath into the Hidden state.
            Assert.Equal(ScreenState.Hidden, menu.ScreenState);

            game.Press(Buttons.B);
            // Just after B the credits are partway through leaving: TransitionOff, a position
            // strictly between 0 and 1, and still on the stack until the transition ends.
            Assert.Equal(ScreenState.TransitionOff, credits.ScreenState);
            Assert.InRange(credits.TransitionPosition, 0.01f, 0.99f);
            Assert.Contains(credits, game.Screens.GetScreens());

            Assert.Same(menu, game.RunUntil<MainMenuScreen>(1));
            Assert.DoesNotContain(credits, game.Screens.GetScreens());
        }

        [Fact]
        public void LoadingWaitsForTheOldScreensToGoAndSkipsNullScreens()
        {
            GameDriver game = GameDriver.Start();
            MainMenuScreen menu = game.ToMainMenu();
            // After one 0.1 s step the menu is still present and credits have not been added, so
            // loading waits for the old screens to finish leaving.
            LoadingScreen.Load(game.Screens, false, null, null, new CreditsScreen(), null);
            game.Step(0.1);
            Assert.Contains(menu, game.Screens.GetScreens());
            Assert.False(game.Has<CreditsScreen>());

            game.RunUntil<CreditsScreen>(3);
            // Credits end up as the only screen, so the null entries added nothing and the loading
            // screen removed itself.
            Assert.IsType<CreditsScreen>(Assert.Single(game.Screens.GetScreens()));
        }

        [Theory]
        [InlineData(typeof(ShowdownScreen))]
        [InlineData(typeof(GameplayScreen))]
        public void MatchScreenGoneLeavesTheSharedDojoForTheMenus(Type screenType)
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            // Each match screen is built with a single null argument, stays on the stack for one
            // frame, and is then removed; the dojo texture the menus share must not be disposed.
            GameScreen screen = (GameScreen)Activator.CreateInstance(screenType, new object[] { null });
            game.Screens.AddScreen(screen, null);
            game.Step();
            game.Screens.RemoveScreen(screen);
            Assert.False(Assets.tx_dojo.IsDisposed);
        }

        [Fact]
        public void OptionsVolumeEntryStepsUpToFullThenBackToSilent()
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            game.Screens.AddScreen(new OptionsMenuScreen(), PlayerIndex.One);
            MenuScreen options = game.RunUntil<OptionsMenuScreen>();
            try
            {
                // Starting at 0.95, one select must land exactly on 1 and the next on 0, with the
                // entry text showing the silent level.
                SoundEffect.MasterVolume = 0.95f;
                options.MenuEntries[0].OnSelectEntry(PlayerIndex.One);
                Assert.Equal(1f, SoundEffect.MasterVolume);
                options.MenuEntries[0].OnSelectEntry(PlayerIndex.One);
                Assert.Equal(0f, SoundEffect.MasterVolume);
                Assert.Equal("Volume: 0", options.MenuEntries[0].Text);
            }
            finally
            {
                // Master volume is global to the process, so it goes back to full even after a
                // failed assertion, for later tests on the shared game.
                SoundEffect.MasterVolume = 1f;
            }
        }

        [Fact]
        public void FaceEditorSaveAsksForAProfile()
        {
            GameDriver game = GameDriver.Start();
            game.ToMainMenu();
            game.Screens.AddScreen(new FaceScreen(), PlayerIndex.One);
            FaceScreen face = game.RunUntil<FaceScreen>();
            // With no signed-in profile, Save must push a sign-in screen at once, checked without
            // stepping a frame.
            face.MenuEntries.First(e => e.Text == "Save").OnSelectEntry(PlayerIndex.One);
            Assert.Contains(game.Screens.GetScreens(), s => s is ProfileSignInScreen);
        }
    }
}

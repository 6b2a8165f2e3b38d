using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Avatar_Showdown;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One game window at a time: no test in this assembly runs in parallel with another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AvatarShowdown.Tests
{
    /// <summary>
    /// Runs the real Game1 frame by frame on a made-up clock, so a test can pass seconds of play in
    /// no time, and hands InputState values to the screen that has focus.
    /// </summary>
    class GameDriver : Game1
    {
        static GameDriver shared;
        TimeSpan total;
        public bool HasExited;

        /// <summary>
        /// Signs everyone out, puts progress back to its start, and opens a new game window that
        /// has run its first frame (the splash screen).
        /// </summary>
        public static GameDriver Start(bool trial = false)
        {
            GameDriver game = shared;
            var signedIn = (IList<SignedInGamer>)typeof(ReadOnlyCollection<SignedInGamer>)
                .GetProperty("Items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Gamer.SignedInGamers);
            signedIn.Clear();
            Guide.SimulateTrialMode = trial;
            Sts.CurrentLevel = Sts.LowestLevel = 1;
            Sts.LastLevel = 12;
            Sts.easyMode = Sts.justQuitMatch = Sts.showErrorBox = false;
            Assets.HasLoadedGameplayAssets = false;
            Assets.sfxI_wind = null;
            Functions.FirstStartPressed = false;
            GamerManager.GamerOne = GamerManager.GamerTwo = null;

            if (game == null)
            {
                // MonoGame's sound can't be set up twice in one process, so every test shares one
                // game; each starts it over from the splash screen, as Game1.Initialize does.
                shared = game = new GameDriver();
                game.Exiting += (sender, e) => game.HasExited = true;
                game.RunOneFrame();
                return game;
            }
            game.HasExited = false;
            foreach (GameScreen screen in game.Screens.GetScreens())
                game.Screens.RemoveScreen(screen);
            game.Screens.DrawDojo = false;
            game.Screens.AddScreen(new SplashScreen(), null);
            return game;
        }

        public ScreenManager Screens
        {
            get { return Assets.ScreenManager; }
        }

        /// <summary>
        /// The screen that takes input: the top one that is on or coming on.
        /// </summary>
        public GameScreen Top
        {
            get
            {
                return Screens.GetScreens().Last(s => s.ScreenState == ScreenState.Active ||
                                                      s.ScreenState == ScreenState.TransitionOn);
            }
        }

        /// <summary>
        /// Runs one update and one draw that take the given number of seconds.
        /// </summary>
        public void Step(double seconds = 1 / 30.0)
        {
            TimeSpan elapsed = TimeSpan.FromSeconds(seconds);
            total += elapsed;
            GameTime gameTime = new GameTime(total, elapsed);
            Update(gameTime);
            if (BeginDraw())
            {
                Draw(gameTime);
                EndDraw();
            }
        }

        public void Run(double seconds)
        {
            for (double t = 0; t < seconds; t += 0.1)
                Step(0.1);
        }

        /// <summary>
        /// Plays until a screen of type T is on top and fully on, for at most the given seconds.
        /// </summary>
        public T RunUntil<T>(double maxSeconds = 10) where T : GameScreen
        {
            for (double t = 0; t < maxSeconds; t += 0.1)
            {
                Step(0.1);
                if (Top is T && Top.ScreenState == ScreenState.Active)
                    return (T)Top;
            }
            throw new Xunit.Sdk.XunitException(typeof(T).Name + " never came on top; on top: " +
                string.Join(", ", Screens.GetScreens().Select(s => s.GetType().Name + ":" + s.ScreenState)));
        }

        /// <summary>
        /// Hands the screen with focus one frame in which the buttons went down on a controller.
        /// </summary>
        public void Press(Buttons buttons, PlayerIndex player = PlayerIndex.One)
        {
            Top.HandleInput(Input(buttons, player));
            Step();
        }

        public static InputState Input(Buttons buttons, PlayerIndex player = PlayerIndex.One)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[(int)player] = new GamePadState(new GamePadThumbSticks(),
                new GamePadTriggers(), new GamePadButtons(buttons), new GamePadDPad());
            return input;
        }

        /// <summary>
        /// Raises the Selected event of the menu entry with that text on the top menu.
        /// </summary>
        public void Select(string entry, PlayerIndex player = PlayerIndex.One)
        {
            MenuScreen menu = (MenuScreen)Top;
            menu.MenuEntries.First(e => e.Text == entry).OnSelectEntry(player);
            Step();
        }

        /// <summary>
        /// From the start to the main menu as a player gets there: through the splash and the
        /// legal notice, then A on the title.
        /// </summary>
        public MainMenuScreen ToMainMenu()
        {
            RunUntil<PressStartScreen>(20);
            Press(Buttons.A);
            return RunUntil<MainMenuScreen>();
        }

        public bool Has<T>() where T : GameScreen
        {
            return Screens.GetScreens().Any(s => s is T && !s.IsExiting);
        }
    }
}

/*
 * Countdown timers kept in a shared static list and driven by Timer.Update, which must be called
 * each frame with the game time. Each update subtracts elapsed seconds from every registered timer
 * and raises Fire once one reaches zero or below.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Avatar_Showdown
{
    class Timer
    {
        public static List<Timer> Timers = new List<Timer>();
        private double timeRemaining;
        private double interval;
        public delegate void NotifyHandler();
        public double TimeRemaining
        {
            get { return timeRemaining; }
        }
        public event NotifyHandler Fire;
        public bool HasStopped
        {
            get { return (timeRemaining <= 0); }
        }
        public void Start(double interval)
        {
            // A zero interval would read as stopped through HasStopped; epsilon keeps it running
            // so it fires on the next update.
            if (interval == 0) { interval = double.Epsilon; }
            // Removing before adding keeps a restarted timer listed only once.
            Timers.Remove(this);
            Timers.Add(this);
            this.interval = interval;
            timeRemaining = interval;
        }
        public void Stop()
        {
            timeRemaining = 0;
            Timers.Remove(this);
        }

        public static void Update(GameTime gameTime)
        {
            // Walking backwards means a handler that stops its own timer does not shift any
            // entries still to be visited.
            for( int i = Timers.Count - 1; i >= 0; i-- )
            {
                Timer timer = Timers[i];
                timer.timeRemaining -= gameTime.ElapsedGameTime.TotalSeconds;
                if( timer.timeRemaining <= 0 )
                {
                    timer.Fire();
                    // Unless the handler stopped it, reloads the full interval and drops any
                    // overshoot: with a 1.0 interval and 1.3 seconds elapsed, the timer restarts at
                    // 1.0, not 0.7.
                    if (Timers.Contains(timer))
                        timer.timeRemaining = timer.interval;
                }
            }
        }
    }
}

/*
 * Counts elapsed milliseconds toward a limit, for timers that fire and restart. Update adds time
 * only while Active. IsTriggered reports whether the count has reached the limit and can reset it
 * to 0. Active has no effect on IsTriggered or Reset.
 */
using Microsoft.Xna.Framework;

namespace NorvoTra.System
{
    public class TimePair
    {
        private int current;
        private int max;

        /// <summary>
        /// Starts true, so a new timer counts from its first Update.
        /// </summary>
        private bool active = true;

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public int CurrentTime
        {
            get
            {
                return current;
            }
            set
            {
                current = value;
            }
        }

        public int MaxTime
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
            }
        }

        public TimePair(int max, int current)
        {
            this.current = current;
            this.max = max;
        }

        public TimePair(int max)
        {
            this.current = 0;
            this.max = max;
        }

        public void Update(GameTime time)
        {
            if (active == false) { return; }

            // The cast drops fractions, so a 16.67 ms frame adds 16 and a timer updated at 60 fps
            // runs slightly behind game time.
            this.current += (int)time.ElapsedGameTime.TotalMilliseconds;
        }

        public void Update(int time)
        {
            if (active == false) { return; }

            this.current += time;
        }

        public bool IsTriggered(bool reset)
        {
            // A limit of 0 never fires, whatever the count.
            if (this.max == 0)
            {
                return false;
            }

            if (this.current >= this.max)
            {
                if (reset)
                {
                    // Overshoot is discarded: with max 500 and 16 ms steps the count reaches 512,
                    // fires and restarts at 0, not 12.
                    this.current = 0;
                }

                return true;
            }
            return false;
        }

        public void Reset()
        {
            this.current = 0;
        }
    }
}

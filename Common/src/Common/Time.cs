/*
 * Keeps two shared clocks whose Now is a stored snapshot instead of a live reading. Time.Update
 * counts its calls and refreshes both snapshots only when the count reaches refresh_frames, then
 * restarts the count. The network clock's snapshot is shifted back by NetworkCompensation seconds,
 * and Compensate applies the same shift to any given time.
 */
using System;

namespace Common
{
    public static class Time
    {

        public static Clock systemClock
        {
            get { return _systemClock; }
        }

        public static Clock networkClock { get { return _networkClock; } }
        public static double NetworkCompensation
        {
            get
            {
                return networkClock.CompensationSeconds;
            }
            set
            {
                networkClock.CompensationSeconds = value;
            }
        }

        private static Clock _systemClock = new Clock(0);
        private static Clock _networkClock = new Clock(0);

        /// <summary>
        /// frames starts equal to refresh_frames, so the first Update refreshes at once; after that
        /// Now moves only on every refresh_frames-th call, e.g. every 20th.
        /// </summary>
        public static int frames = 20;
        public static int refresh_frames = 20;
        public static void Update()
        {
            frames++;
            if (frames < refresh_frames)
                return;
            _systemClock.Update();
            _networkClock.Update();
            frames = 0;
        }

    }
    public class Clock
    {
        internal double CompensationSeconds;//network compensation
        public DateTimeOffset Now;

        public Clock(double compensation)
        {
            this.CompensationSeconds = compensation;
        }
        /// <summary>
        /// Now keeps its default value until the first Update; a compensation of 2.5 puts it 2.5
        /// seconds before the local time.
        /// </summary>
        public void Update()
        {
            if (CompensationSeconds == 0)
                Now = DateTimeOffset.Now;
            else
                Now = DateTimeOffset.Now - TimeSpan.FromSeconds(CompensationSeconds);
        }
        public DateTimeOffset Compensate(DateTimeOffset dateTimeOffset)
        {
            if (CompensationSeconds == 0)
                return dateTimeOffset;
            else
                return dateTimeOffset - TimeSpan.FromSeconds(CompensationSeconds);
        }
    }
}

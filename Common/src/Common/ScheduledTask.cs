/*
 * Holds one recurring job and its timing, for a scheduler that orders jobs by next_launch. Start
 * sets the first launch after the start delay. Each Execute runs the action and chooses what
 * follows. A failure with a retry interval above zero schedules a retry. Any other result waits
 * one period, or ends the task when the period is zero. With a period of 60 and a retry of 10, a
 * failure returns in 10 seconds in state Retrying, and a success returns in 60 seconds in state
 * Looping.
 */
using System;

namespace Common
{
	public class ScheduledTask
	{
		public enum State { NotStarted, Started, Looping, Retrying, Stopped }
		public string name { get; private set; }
		public State state { get; private set; }
		public int delay_seconds { get; private set; }
		public int period_seconds { get; private set; }
		public int seconds_between_retry { get; private set; }
		public DateTime next_launch { get; private set; }
		private Func<object, bool> action;
		private bool _terminated;
		public bool terminated { get { return _terminated; } }

		/// <summary>
		/// A plain Action is wrapped to report success every time, so it never retries.
		/// </summary>
		public ScheduledTask(string name, Action action, int start_delay_seconds, int period_seconds)
			: this (name, (o) => { action(); return true; }, start_delay_seconds, period_seconds)
		{}

		public ScheduledTask(string name, Func<object,bool> action, int start_delay_seconds, int period_seconds)
			: this (name, action, start_delay_seconds, period_seconds, 0)
		{}

		/// <summary>
		/// Passed to every action call, starting as null.
		/// </summary>
		private object persistent_state = null;
		public ScheduledTask(string name, Func<object, bool> action, int start_delay_seconds, int period_seconds, int seconds_between_retry)
		{
			this.name = name;
			this.delay_seconds = start_delay_seconds;
			this.period_seconds = period_seconds;
			this.seconds_between_retry = seconds_between_retry;
			this.action = action;
			this.state = State.NotStarted;
			// MaxValue keeps an unstarted task after all started ones when tasks are sorted by
			// launch time.
			next_launch = DateTime.MaxValue;
		}

		public void Start()
		{
			state = State.Started;
			next_launch = Time.systemClock.Now.UtcDateTime.AddSeconds (delay_seconds);
		}

		public void Execute()
		{
			// With seconds_between_retry at zero, a failure takes the same path as a success.
			if (!this.action (persistent_state) && seconds_between_retry > 0) {
				state = State.Retrying;
				next_launch = Time.systemClock.Now.UtcDateTime.AddSeconds (seconds_between_retry);
			} else {
				state = State.Looping;
				if (period_seconds > 0) //Loop forever
					next_launch = Time.systemClock.Now.UtcDateTime.AddSeconds (period_seconds);
				else
					_terminated = true;
			}
		}

		public override string ToString()
		{
			// The seconds value turns negative once the launch time has passed.
			return string.Format ("{0} {1} in {2} seconds", name, state, (next_launch - Time.systemClock.Now.UtcDateTime).TotalSeconds);
		}
	}
}

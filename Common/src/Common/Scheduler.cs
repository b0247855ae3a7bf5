using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
	/// <summary>
	/// Tasks are kept sorted by next_launch, so only the head of the list needs checking.
	/// </summary>
	public class Scheduler
	{
		private int refresh_period_frames;
		private List<ScheduledTask> tasks = new List<ScheduledTask>();
		private int frame = 0;
        protected bool runlock = false;

		public bool paused {get; private set;}

		public Scheduler(int refresh_period_frames)
		{
            Time.Update(); //In caso qualche task si basi sul tempo, meglio aggiornarlo prima di poterli creare
			this.refresh_period_frames = refresh_period_frames;
			// Starts paused, so nothing runs until Start is called.
			Pause();
		}

		public void Pause()
		{
			paused = true;
		}

		public void Start()
		{
			paused = false;
		}

		public void Update()
		{
			if (paused)
				return;
			frame ++;
			// Refresh runs on every (refresh_period_frames + 1)th Update call; with 3, that is
			// every fourth call.
			if (frame > refresh_period_frames) {
				frame = 0;
				Refresh();
			}
		}

		protected virtual void Refresh()
		{
			while (tasks.Count > 0) {
				ScheduledTask task = tasks[0];
				if (task.terminated) {
					tasks.RemoveAt(0);
					continue;
				}
				if (Time.systemClock.Now.UtcDateTime > task.next_launch) {

					task.Execute();
					if (task.terminated)
						tasks.RemoveAt (0);
					if (tasks.Count > 1)
						Sort ();
				}
				// At most one task runs per refresh, even when several are due.
				break;
			}
		}

		public void Schedule(ScheduledTask task)
		{
			tasks.Add (task);
			task.Start ();
			Sort ();
		}

		private void Sort()
		{
			tasks.Sort ((a, b) => a.next_launch.CompareTo (b.next_launch));
		}

		/// <summary>
		/// Runs the first task with that name right away, even while paused; the list is sorted
		/// again after it, as its next launch moved.
		/// </summary>
		public void Request(string operationName)
		{
			ScheduledTask task = tasks.FirstOrDefault (t => t.name == operationName);
			if (task != null) {
				task.Execute ();
				Sort ();
			}
		}
	}	
}

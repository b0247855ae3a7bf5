/*
 * Attaches a continuation to faulted tasks that passes each inner exception to an optional static
 * handler. Every exception is marked handled, so none is rethrown.
 */
using System;
using System.Threading.Tasks;

namespace Common
{
	public static class ExceptionSupport
	{
		public static Action<object> UncaughtTaskExceptionHandler;

		public static void ReportAndExit(Task task)
		{
			task.Exception.Handle(e =>
				{
					if (UncaughtTaskExceptionHandler != null)
						try {
							UncaughtTaskExceptionHandler(e);
						} catch (Exception e2) {
							// If the handler throws, it is called once more with both exceptions
							// wrapped together.
							UncaughtTaskExceptionHandler(new AggregateException(e, e2));
						}
					return true;
				});
		}
		
		/// <summary>
		/// The returned continuation runs only if the task faults; otherwise it ends canceled.
		/// </summary>
		public static Task HandleExceptions(this Task task)
		{
			return task.ContinueWith(ReportAndExit, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}

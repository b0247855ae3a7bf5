/*
 * Blocks the calling thread for the given number of milliseconds.
 */
using System.Threading;

namespace Common
{
	public static class TaskSupport
	{
		public static void Sleep (int millisecond)
		{
			Thread.Sleep (millisecond);
		}
	}
}

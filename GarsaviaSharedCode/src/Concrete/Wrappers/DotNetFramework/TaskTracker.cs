using System.Threading;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Counts the tasks from the task factory that have started and not yet ended.
	/// </summary>
	public class TaskTracker : ITaskTracker
	{
		private readonly object sync = new object();
		private int running;

		/// <summary>
		/// Counts a task that is about to start.
		/// </summary>
		public void Begin()
		{
			lock (this.sync)
			{
				this.running++;
			}
		}

		/// <summary>
		/// Counts a task that has ended and wakes whoever waits.
		/// </summary>
		public void End()
		{
			lock (this.sync)
			{
				this.running--;
				Monitor.PulseAll(this.sync);
			}
		}

		/// <summary>
		/// Blocks until every started task has ended.
		/// </summary>
		public void WaitForAll()
		{
			lock (this.sync)
			{
				while (this.running > 0)
				{
					Monitor.Wait(this.sync);
				}
			}
		}
	}
}

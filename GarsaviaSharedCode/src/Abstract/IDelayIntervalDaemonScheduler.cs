using System;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Schedule for a daemon that runs again a fixed delay after each run. One instance per daemon.
	/// </summary>
	public interface IDelayIntervalDaemonScheduler : IDaemonScheduler
	{
		/// <summary>
		/// Sets the delay before the next run.
		/// </summary>
		void RunAfterDelay(TimeSpan delay);
	}
}

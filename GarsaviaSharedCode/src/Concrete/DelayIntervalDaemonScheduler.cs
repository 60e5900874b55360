using System;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Runs a daemon again a fixed delay after each run.
	/// </summary>
	public class DelayIntervalDaemonScheduler : IDelayIntervalDaemonScheduler
	{
		private TimeSpan delay;

		public void RunAfterDelay(TimeSpan delay) => this.delay = delay;

		public TimeSpan GetDelayBeforeNextRun() => delay;
	}
}

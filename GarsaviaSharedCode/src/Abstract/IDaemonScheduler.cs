using System;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Tells a daemon how long to wait before its next run.
	/// </summary>
	public interface IDaemonScheduler
	{
		TimeSpan GetDelayBeforeNextRun();
	}
}

using System;
using GarsaviaSharedCode.Models.Events;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// A background job of the service that runs on its own schedule.
	/// </summary>
	public interface IDaemon : IDisposable
	{
		/// <summary>
		/// Raised when a run of the daemon fails.
		/// </summary>
		event EventHandler<ErrorEventArgs> Error;

		/// <summary>
		/// Starts the schedule.
		/// </summary>
		void Start();

		/// <summary>
		/// Stops the schedule and waits for a running pass to end.
		/// </summary>
		void Stop();
	}
}

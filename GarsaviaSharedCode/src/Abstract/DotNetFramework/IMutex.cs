using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// A lock that one thread holds at a time.
	/// </summary>
	public interface IMutex : IDisposable
	{
		/// <summary>
		/// Waits up to the timeout for the lock. True if it was taken.
		/// </summary>
		bool WaitOne(TimeSpan timeout);

		/// <summary>
		/// Lets the lock go.
		/// </summary>
		void ReleaseMutex();
	}
}

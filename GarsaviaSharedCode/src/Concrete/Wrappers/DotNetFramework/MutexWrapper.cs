using System;
using System.Threading;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// An unnamed System.Threading.Mutex; the thread that took it must let it go.
	/// </summary>
	public class MutexWrapper : IMutex
	{
		private readonly Mutex mutex = new Mutex();

		/// <summary>
		/// Waits up to the timeout for the lock. True if it was taken.
		/// </summary>
		public bool WaitOne(TimeSpan timeout)
		{
			return this.mutex.WaitOne(timeout);
		}

		/// <summary>
		/// Lets the lock go.
		/// </summary>
		public void ReleaseMutex()
		{
			this.mutex.ReleaseMutex();
		}

		/// <summary>
		/// Frees the mutex.
		/// </summary>
		public void Dispose()
		{
			this.mutex.Dispose();
		}
	}
}

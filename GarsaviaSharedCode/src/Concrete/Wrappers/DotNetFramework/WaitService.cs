using System;
using System.Threading;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Waits by sleeping the calling thread.
	/// </summary>
	public class WaitService : IWaitService
	{
		/// <summary>
		/// Blocks the calling thread for the given time.
		/// </summary>
		public void Wait(TimeSpan time)
		{
			Thread.Sleep(time);
		}
	}
}

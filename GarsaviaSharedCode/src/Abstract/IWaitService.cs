using System;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Waits.
	/// </summary>
	public interface IWaitService
	{
		/// <summary>
		/// Blocks the calling thread for the given time.
		/// </summary>
		void Wait(TimeSpan time);
	}
}

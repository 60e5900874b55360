using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// A manual reset event, unset when created.
	/// </summary>
	public interface IManualResetEvent : IDisposable
	{
		void Set();

		/// <summary>
		/// True when the event was set within the timeout.
		/// </summary>
		bool WaitOne(TimeSpan timeout);
	}
}

using System;
using System.Threading;

using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// IManualResetEvent over ManualResetEvent.
	/// </summary>
	public class ManualResetEventWrapper : IManualResetEvent
	{
		/// <summary>
		/// Starts unset. Once Set, it stays set and releases every WaitOne, since nothing here
		/// resets it.
		/// </summary>
		private readonly ManualResetEvent inner = new ManualResetEvent(false);

		public void Set() => inner.Set();
		public bool WaitOne(TimeSpan timeout) => inner.WaitOne(timeout);
		public void Dispose() => inner.Dispose();
	}
}

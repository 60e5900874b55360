using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// A task made from an action, which a caller can wait on.
	/// </summary>
	public interface ITaskAction : ITask
	{
		/// <summary>
		/// Waits up to the timeout for the task to end. True if it ended.
		/// </summary>
		bool WaitFor(TimeSpan timeout);
	}
}

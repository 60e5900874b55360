using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// A unit of work that runs on its own thread.
	/// </summary>
	public interface ITask
	{
		/// <summary>
		/// Raised on the task's own thread once the action has ended, also when it threw.
		/// </summary>
		event EventHandler ThreadCompleted;

		/// <summary>
		/// Id of the thread the task runs on.
		/// </summary>
		int ManagedThreadId { get; }

		/// <summary>
		/// Starts the thread.
		/// </summary>
		void Start();
	}
}

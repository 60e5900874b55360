using System;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Runs an action on a dedicated background thread. ThreadCompleted is raised on that same
	/// thread after the action, so handlers can match the task by the current thread id.
	/// </summary>
	public class TaskAction : ITaskAction
	{
		private readonly Action action;
		private readonly TaskTracker tracker;
		private readonly IUnexpectedErrorHandler errorHandler;
		private readonly Thread thread;

		/// <summary>
		/// Raised on the task's own thread once the action has ended, also when it threw.
		/// </summary>
		public event EventHandler ThreadCompleted;

		/// <summary>
		/// Default constructor. The thread is made here but started only by Start.
		/// </summary>
		public TaskAction(Action action, TaskTracker tracker, IUnexpectedErrorHandler errorHandler)
		{
			this.action = action;
			this.tracker = tracker;
			this.errorHandler = errorHandler;
			this.thread = new Thread(this.Execute) { IsBackground = true };
		}

		/// <summary>
		/// Id of the thread the task runs on.
		/// </summary>
		public int ManagedThreadId => this.thread.ManagedThreadId;

		/// <summary>
		/// Starts the thread; the tracker counts the task until it has ended.
		/// </summary>
		public void Start()
		{
			this.tracker.Begin();
			try
			{
				this.thread.Start();
			}
			catch
			{
				this.tracker.End();
				throw;
			}
		}

		/// <summary>
		/// Waits up to the timeout for the thread to end. True if it ended.
		/// </summary>
		public bool WaitFor(TimeSpan timeout)
		{
			return this.thread.Join(timeout);
		}

		private void Execute()
		{
			try
			{
				this.Invoke(this.action);
				this.Invoke(() => this.ThreadCompleted?.Invoke(this, EventArgs.Empty));
			}
			finally
			{
				this.tracker.End();
			}
		}

		private void Invoke(Action work)
		{
			// An exception left on a thread of its own would end the process, so it goes to the
			// error handler instead.
			try
			{
				work();
			}
			catch (Exception e)
			{
				this.errorHandler.Handle(nameof(TaskAction), e);
			}
		}
	}
}

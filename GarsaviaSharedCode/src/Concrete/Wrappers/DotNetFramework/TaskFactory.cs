using System;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Makes tasks that each run on a thread of their own and are counted by the tracker.
	/// </summary>
	public class TaskFactory : ITaskFactory
	{
		private readonly TaskTracker tracker;
		private readonly IUnexpectedErrorHandler errorHandler;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TaskFactory(TaskTracker tracker, IUnexpectedErrorHandler errorHandler)
		{
			this.tracker = tracker;
			this.errorHandler = errorHandler;
		}

		/// <summary>
		/// Makes a task for the action without starting it.
		/// </summary>
		public ITaskAction Create(Action action)
		{
			return new TaskAction(action, this.tracker, this.errorHandler);
		}

		/// <summary>
		/// Makes a task for the action and starts it.
		/// </summary>
		public ITaskAction Run(Action action)
		{
			ITaskAction task = this.Create(action);
			task.Start();
			return task;
		}
	}
}

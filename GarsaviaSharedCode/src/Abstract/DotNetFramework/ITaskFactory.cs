using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Makes tasks, each on a thread of its own.
	/// </summary>
	public interface ITaskFactory
	{
		/// <summary>
		/// Makes a task for the action without starting it.
		/// </summary>
		ITaskAction Create(Action action);

		/// <summary>
		/// Makes a task for the action and starts it.
		/// </summary>
		ITaskAction Run(Action action);
	}
}

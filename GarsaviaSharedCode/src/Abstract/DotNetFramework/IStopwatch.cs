using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Times a piece of work.
	/// </summary>
	public interface IStopwatch
	{
		/// <summary>
		/// Time taken by the last timed action.
		/// </summary>
		TimeSpan Elapsed { get; }

		/// <summary>
		/// Runs the action and keeps the time it took.
		/// </summary>
		void ExecuteTimed(Action action);

		/// <summary>
		/// The elapsed time as text for the logs.
		/// </summary>
		string GetElapsedText();
	}
}

using System;
using System.Diagnostics;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Times work with a System.Diagnostics.Stopwatch.
	/// </summary>
	public class StopwatchWrapper : IStopwatch
	{
		private readonly Stopwatch stopwatch = new Stopwatch();

		/// <summary>
		/// Time taken by the last timed action.
		/// </summary>
		public TimeSpan Elapsed => this.stopwatch.Elapsed;

		/// <summary>
		/// Runs the action and keeps the time it took, also when it throws.
		/// </summary>
		public void ExecuteTimed(Action action)
		{
			this.stopwatch.Restart();
			try
			{
				action();
			}
			finally
			{
				this.stopwatch.Stop();
			}
		}

		/// <summary>
		/// The elapsed time as hours:minutes:seconds.milliseconds.
		/// </summary>
		public string GetElapsedText()
		{
			TimeSpan elapsed = this.stopwatch.Elapsed;
			return ((int)elapsed.TotalHours).ToString("00") + elapsed.ToString(@"\:mm\:ss\.fff");
		}
	}
}

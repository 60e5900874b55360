using System;

namespace GarsaviaSharedCode.Models.Events
{
	/// <summary>
	/// An error raised by a background job.
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		public ErrorEventArgs(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; }
	}
}

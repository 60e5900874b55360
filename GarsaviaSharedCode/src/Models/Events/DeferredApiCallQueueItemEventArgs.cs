using System;

namespace GarsaviaSharedCode.Models.Events
{
	/// <summary>
	/// A queued API call that could not be pushed.
	/// </summary>
	public class DeferredApiCallQueueItemEventArgs : EventArgs
	{
		/// <summary>
		/// Container of the queued call.
		/// </summary>
		public string ContainerDn { get; set; }

		/// <summary>
		/// The queued call, as stored.
		/// </summary>
		public string Record { get; set; }

		/// <summary>
		/// What the API answered.
		/// </summary>
		public string Response { get; set; }
	}
}

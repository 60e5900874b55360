using System;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// An alert call waiting in the deferred API call queue (URL payload of its record).
	/// </summary>
	public class DeferredApiCall
	{
		public AlertType AlertType { get; set; }

		public AlertSubjectCompromisedUserData[] Users { get; set; }

		public DateTime QueuedUtc { get; set; }

		/// <summary>
		/// How many pushes of this call the API has refused so far.
		/// </summary>
		public int FailedPushCount { get; set; }
	}
}

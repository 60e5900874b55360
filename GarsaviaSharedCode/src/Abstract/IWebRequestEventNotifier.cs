using System;
using GarsaviaSharedCode.Models.Events;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Tells listeners about every API request that succeeded or failed.
	/// </summary>
	public interface IWebRequestEventNotifier
	{
		event EventHandler<JsonRestRequestSuccessEventArgs> RequestSuccess;

		event EventHandler<JsonRestRequestFailedEventArgs> RequestFailed;

		/// <summary>
		/// Raises RequestSuccess for the URL.
		/// </summary>
		void NotifyRequestSuccess(string apiUrl);

		/// <summary>
		/// Raises RequestFailed for the URL.
		/// </summary>
		void NotifyRequestFailed(string apiUrl);
	}
}

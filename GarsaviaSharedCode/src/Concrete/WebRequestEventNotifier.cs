using System;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.Events;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Passes the outcome of API requests on to whoever listens.
	/// </summary>
	public class WebRequestEventNotifier : IWebRequestEventNotifier
	{
		public event EventHandler<JsonRestRequestSuccessEventArgs> RequestSuccess;

		public event EventHandler<JsonRestRequestFailedEventArgs> RequestFailed;

		/// <summary>
		/// With no listeners nothing happens. Handlers run on the caller's thread, one after
		/// another.
		/// </summary>
		public void NotifyRequestSuccess(string apiUrl) => RequestSuccess?.Invoke(this, new JsonRestRequestSuccessEventArgs { ApiUrl = apiUrl });

		public void NotifyRequestFailed(string apiUrl) => RequestFailed?.Invoke(this, new JsonRestRequestFailedEventArgs { ApiUrl = apiUrl });
	}
}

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
	}
}

using System;
using GarsaviaSharedCode.Models.Events;

namespace GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management
{
	/// <summary>
	/// Queue of API calls kept in Active Directory until the API takes them.
	/// </summary>
	public interface IDeferredApiCallProvider
	{
		/// <summary>
		/// Raised when a queued call cannot be pushed.
		/// </summary>
		event EventHandler<DeferredApiCallQueueItemEventArgs> QueuePushStalled;

		/// <summary>
		/// Raised when the queue has been pushed.
		/// </summary>
		event EventHandler QueuePushCompleted;
	}
}

using System;
using System.Linq;
using Newtonsoft.Json;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management
{
	/// <summary>
	/// Keeps alert calls as records under CN=Deferred Api Calls in the product container, and pushes
	/// them to the API oldest first. A call the API refuses stays queued, and the calls behind it wait.
	/// </summary>
	public class DeferredApiCallProvider : IDeferredApiCallProvider
	{
		/// <summary>
		/// Failed pushes of one call before the queue counts as stalled.
		/// </summary>
		private const int StalledAfterFailedPushes = 3;

		private readonly object sync = new object();
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IGarsaviaApiClient apiClient;
		private readonly IDateTimeProvider dateTimeProvider;
		private readonly ILoggerService logger;

		public DeferredApiCallProvider(IAdDataAccessProvider adDataAccessProvider, IGarsaviaApiClient apiClient, IDateTimeProvider dateTimeProvider, ILoggerService logger)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.apiClient = apiClient;
			this.dateTimeProvider = dateTimeProvider;
			this.logger = logger;
		}

		public event EventHandler<DeferredApiCallQueueItemEventArgs> QueuePushStalled;

		public event EventHandler QueuePushCompleted;

		/// <summary>
		/// Stores an alert call at the end of the queue.
		/// </summary>
		public void Enqueue(AlertType alertType, AlertSubjectCompromisedUserData[] users)
		{
			var now = dateTimeProvider.UtcNow;
			// The record names sort in queue order: ticks first, then a GUID against clashes.
			string dn = $"CN={now.Ticks:D19}-{Guid.NewGuid():N},{AdContainerId.GarsaviaDeferredApiCalls().DistinguishedName}";
			lock (sync)
			{
				adDataAccessProvider.WriteUrlPayload(dn, new DeferredApiCall { AlertType = alertType, Users = users, QueuedUtc = now });
			}
		}

		/// <summary>
		/// Sends the queued calls in order, deleting each one the API takes. Raises QueuePushCompleted
		/// when the queue is empty, and QueuePushStalled when a call has failed too often.
		/// </summary>
		public void Push()
		{
			lock (sync)
			{
				var records = adDataAccessProvider.GetChildObjects(AdContainerId.GarsaviaDeferredApiCalls().DistinguishedName.ToString(), new[] { "cn" })
					.Select(o => o.DistinguishedName).OrderBy(dn => dn, StringComparer.OrdinalIgnoreCase);
				foreach (string dn in records)
				{
					var call = adDataAccessProvider.ReadUrlPayload<DeferredApiCall>(dn);
					if (call != null && !TrySend(dn, call))
					{
						return;
					}

					adDataAccessProvider.DeleteObject(dn, false);
				}
			}

			QueuePushCompleted?.Invoke(this, EventArgs.Empty);
		}

		private bool TrySend(string dn, DeferredApiCall call)
		{
			try
			{
				apiClient.SendAlert(call.AlertType, call.Users);
				return true;
			}
			catch (Exception e)
			{
				call.FailedPushCount++;
				adDataAccessProvider.WriteUrlPayload(dn, call);
				logger.Warn(LogEventCategory.ConnectionState, LogEventFunctionalArea.ExternalCommunication,
					$"Queued {call.AlertType} alert not sent (attempt {call.FailedPushCount}): {e.Message}");
				if (call.FailedPushCount >= StalledAfterFailedPushes)
				{
					QueuePushStalled?.Invoke(this, new DeferredApiCallQueueItemEventArgs { ContainerDn = dn, Record = JsonConvert.SerializeObject(call), Response = e.Message });
				}

				return false;
			}
		}
	}
}

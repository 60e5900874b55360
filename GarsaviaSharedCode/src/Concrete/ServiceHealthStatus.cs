using System;
using System.Collections.Generic;
using System.Linq;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Keeps the health of this server: its connectivity, fed by the access checkers, and the problems
	/// reported to it. Every change is written to the server's health record, where the console reads it.
	/// </summary>
	public class ServiceHealthStatus : IServiceHealthStatus, IServiceHealthStatusReporter
	{
		/// <summary>
		/// The console knows this code: it shows the error only while the licences are short.
		/// </summary>
		public const string OverLicenseLimitProblemCode = "B1C3000E-2365-4A5B-98ED-A591E8ED0E30";

		private const string ApiReachabilityKey = "ApiReachability";
		private const string ActiveDirectoryAccessKey = "ActiveDirectoryAccess";
		private const string InsufficientLicensesKey = "InsufficientLicenses";
		private const string DacQueueStalledKey = "DacQueueStalled";
		private const string FilterErrorKeyPrefix = "FilterError-";

		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IMachinePersistentSettings machineSettings;
		private readonly IDateTimeProvider dateTimeProvider;
		private readonly ILoggerService loggerService;
		private readonly ServiceHealthStatusData data = new ServiceHealthStatusData();
		private readonly object sync = new object();
		private bool written;

		public ServiceHealthStatus(IAdDataAccessProvider adDataAccessProvider, IMachinePersistentSettings machineSettings,
			IDateTimeProvider dateTimeProvider, ILoggerService loggerService)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.machineSettings = machineSettings;
			this.dateTimeProvider = dateTimeProvider;
			this.loggerService = loggerService;
		}

		public bool AreApisReachable { get; private set; }

		public bool IsActiveDirectoryAvailable { get; private set; }

		/// <summary>
		/// Status of the product key, as the network access checker last read it.
		/// </summary>
		public ApiKeyStatus KeyStatus { get; set; } = ApiKeyStatus.Inactive;

		/// <param name="problem">Null when the API answered.</param>
		public void ReportApiReachability(string problem)
		{
			AreApisReachable = problem == null;
			Update(() => SetOrClear(data.HealthCheckItems, ApiReachabilityKey, problem));
		}

		/// <param name="problem">Null when the directory answered.</param>
		public void ReportActiveDirectoryAccess(string problem)
		{
			IsActiveDirectoryAvailable = problem == null;
			Update(() => SetOrClear(data.HealthCheckItems, ActiveDirectoryAccessKey, problem));
		}

		/// <summary>
		/// Replaces the filter errors shown before with these.
		/// </summary>
		public void ReportFilterErrors(IEnumerable<GarsaviaFilterDriverError> errors)
		{
			Update(() =>
			{
				foreach (string key in data.ErrorItems.Keys.Where(x => x.StartsWith(FilterErrorKeyPrefix)).ToList())
				{
					data.ErrorItems.Remove(key);
				}

				foreach (GarsaviaFilterDriverError error in errors)
				{
					Set(data.ErrorItems, FilterErrorKeyPrefix + error.Timestamp.Ticks, $"The password filter reported an error: {error.Text}", null, false, error.Timestamp);
				}

				return true;
			});
		}

		public void ReportInsufficientLicenses()
		{
			Update(() => Set(data.ErrorItems, InsufficientLicensesKey,
				"The number of users found in enabled policies exceeds the number of available licenses.", OverLicenseLimitProblemCode, true));
		}

		public void ReportSufficientLicenses() => Update(() => data.ErrorItems.Remove(InsufficientLicensesKey));

		public void ReportUnableToRemoveServerRecord(string machineId, string serverName, Exception exception)
		{
			Update(() => Set(data.WarningItems, "RemoveServerRecord-" + machineId,
				$"Unable to remove the record of the removed server {serverName} ({machineId}): {exception?.Message}", null, false));
		}

		public void ReportDacQueueResumed() => Update(() => data.ErrorItems.Remove(DacQueueStalledKey));

		public void ReportDacQueueStalled(string containerDn, string record, string response)
		{
			Update(() => Set(data.ErrorItems, DacQueueStalledKey,
				$"Calls to the Garsavia API are held in the queue ({containerDn}). The API answered: {response}", null, true));
		}

		/// <summary>
		/// Writes the record again, so it carries the server's latest record (heartbeat included).
		/// </summary>
		public void WriteRecord() => Update(() => true);

		private bool SetOrClear(Dictionary<string, ServiceHealthStatusDataItem> items, string key, string problem)
			=> problem == null ? items.Remove(key) : Set(items, key, problem, null, true);

		/// <summary>
		/// Adds the problem, or updates its last message if it is already open. True if anything changed.
		/// </summary>
		private bool Set(Dictionary<string, ServiceHealthStatusDataItem> items, string key, string message, string problemCode, bool resolvable, DateTime? detected = null)
		{
			var error = new ServiceHealthError { Message = message, ProblemCode = problemCode, Resolvable = resolvable };
			if (items.TryGetValue(key, out ServiceHealthStatusDataItem item))
			{
				if (item.LastErrorData?.Message == message)
				{
					return false;
				}

				item.LastErrorData = error;
				item.ShowMessageFromLastErrorData = true;
				return true;
			}

			items[key] = new ServiceHealthStatusDataItem
			{
				AlertTracking = new ServiceHealthAlertTracking { DetectionTimestamp = detected ?? dateTimeProvider.UtcNow, OriginalError = error },
				LastErrorData = error
			};
			return true;
		}

		/// <summary>
		/// Applies the change and writes the record if it changed or was not written yet, so a record
		/// left by an earlier run is replaced. A failed write is tried again on the next report.
		/// </summary>
		private void Update(Func<bool> change)
		{
			lock (sync)
			{
				if (!change() && written)
				{
					return;
				}

				try
				{
					string machineId = machineSettings.MachineId;
					GarsaviaAdServer server = adDataAccessProvider.ReadUrlPayload<GarsaviaAdServer>(AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString());
					adDataAccessProvider.WriteUrlPayload(AdContainerId.GarsaviaServerHealthStatus(machineId).DistinguishedName.ToString(),
						new GarsaviaAdServiceHealth { Server = server ?? new GarsaviaAdServer { MachineId = machineId }, Data = data });
					written = true;
				}
				catch (Exception e)
				{
					written = false;
					loggerService.Warn(LogEventCategory.AdDataAccess, LogEventFunctionalArea.ServiceHealth, $"Unable to write the health status record: {e.Message}");
				}
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Reads the health record of every server under the Servers container. The server part is taken
	/// from the server's own record, which carries the latest heartbeat. While anyone listens to
	/// AlertCountChanged the records are read again every minute, as the console pages refresh.
	/// </summary>
	public class ServerHealthDataReader : IServerHealthDataReader
	{
		private static readonly TimeSpan PollInterval = TimeSpan.FromMinutes(1);

		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly ILoggerService loggerService;
		private readonly object sync = new object();
		private EventHandler alertCountChanged;
		private Timer pollTimer;
		private int alertCount;

		public ServerHealthDataReader(IAdDataAccessProvider adDataAccessProvider, ILoggerService loggerService)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.loggerService = loggerService;
		}

		/// <summary>
		/// Tells whether the user has dismissed an alert of a server (machine id, item); the console
		/// sets it. Dismissed alerts are not counted.
		/// </summary>
		public Func<string, ServiceHealthStatusDataItem, bool> IsAlertDismissed { get; set; }

		public int AlertCount => alertCount;

		/// <summary>
		/// The first listener starts the polling, the last one to leave stops it.
		/// </summary>
		public event EventHandler AlertCountChanged
		{
			add
			{
				lock (sync)
				{
					alertCountChanged += value;
					pollTimer = pollTimer ?? new Timer(_ => Poll(), null, PollInterval, PollInterval);
				}
			}
			remove
			{
				lock (sync)
				{
					alertCountChanged -= value;
					if (alertCountChanged == null)
					{
						pollTimer?.Dispose();
						pollTimer = null;
					}
				}
			}
		}

		public IReadOnlyDictionary<string, GarsaviaAdServiceHealth> Read()
		{
			string serversDn = AdContainerId.GarsaviaServer("0").DistinguishedName.GetParentDn().ToString();
			var result = new Dictionary<string, GarsaviaAdServiceHealth>(StringComparer.OrdinalIgnoreCase);
			foreach (var child in adDataAccessProvider.GetChildObjects(serversDn, new string[0]))
			{
				string machineId = DistinguishedName.Create(child.DistinguishedName).Name;
				var health = adDataAccessProvider.ReadUrlPayload<GarsaviaAdServiceHealth>(AdContainerId.GarsaviaServerHealthStatus(machineId).DistinguishedName.ToString());
				var server = adDataAccessProvider.ReadUrlPayload<GarsaviaAdServer>(child.DistinguishedName);
				if (health == null && server == null)
				{
					continue;
				}

				health = health ?? new GarsaviaAdServiceHealth();
				health.Server = server ?? health.Server ?? new GarsaviaAdServer();
				health.Server.MachineId = health.Server.MachineId ?? machineId;
				health.Data = health.Data ?? new ServiceHealthStatusData();
				result[machineId] = health;
			}

			UpdateAlertCount(result.Values.Sum(x => CountAlerts(x)));
			return result;
		}

		/// <summary>
		/// Counts the open errors that are not dismissed, one by one through HasReportedErrors so that
		/// "open" keeps its one definition.
		/// </summary>
		private int CountAlerts(GarsaviaAdServiceHealth health)
		{
			Func<ServiceHealthStatusDataItem, bool> dismissed = item => IsAlertDismissed?.Invoke(health.Server.MachineId, item) ?? false;
			return health.Data.ErrorItems.Values.Count(item => health.Data.HasReportedErrors(dismissed, other => other != item));
		}

		private void UpdateAlertCount(int count)
		{
			if (Interlocked.Exchange(ref alertCount, count) != count)
			{
				alertCountChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void Poll()
		{
			try
			{
				Read();
			}
			catch (Exception ex)
			{
				loggerService.Warn(LogEventCategory.AdDataAccess, LogEventFunctionalArea.ServiceHealth, $"Unable to read the servers' health: {ex.Message}");
			}
		}
	}
}

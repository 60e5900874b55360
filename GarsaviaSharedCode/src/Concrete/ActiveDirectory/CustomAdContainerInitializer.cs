using System;
using System.Reflection;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Concrete.ActiveDirectory
{
	/// <summary>
	/// Creates the product's containers that are missing and writes this server's record, then hands
	/// over to the caller's startup work.
	/// </summary>
	public class CustomAdContainerInitializer : ICustomAdContainerInitializer
	{
		private static readonly TimeSpan RetryWait = TimeSpan.FromSeconds(10);

		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly ITaskFactory taskFactory;
		private readonly IMachinePersistentSettings machineSettings;
		private readonly IDns dns;
		private readonly ILoggerService loggerService;

		public CustomAdContainerInitializer(IAdDataAccessProvider adDataAccessProvider, ITaskFactory taskFactory,
			IMachinePersistentSettings machineSettings, IDns dns, ILoggerService loggerService)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.taskFactory = taskFactory;
			this.machineSettings = machineSettings;
			this.dns = dns;
			this.loggerService = loggerService;
		}

		/// <summary>
		/// When every attempt fails the callback is not run. An exception from the callback is logged
		/// as fatal and thrown on to the task's error handler.
		/// </summary>
		public ITask EnsureInitializedAsync(CancellationToken cancelToken, int maxAttempts, Action onInitialized)
		{
			return taskFactory.Run(() =>
			{
				for (int attempt = 1; ; attempt++)
				{
					if (cancelToken.IsCancellationRequested)
					{
						return;
					}
					try
					{
						CreateContainers();
						break;
					}
					catch (Exception ex)
					{
						if (attempt >= maxAttempts)
						{
							loggerService.Fatal(LogEventCategory.Startup, LogEventFunctionalArea.ActiveDirectoryAccess, ex,
								$"Could not create the product's containers in Active Directory after {attempt} attempt(s): {ex.Message}");
							return;
						}
						loggerService.Warn(LogEventCategory.Startup, LogEventFunctionalArea.ActiveDirectoryAccess,
							$"Creating the product's containers failed (attempt {attempt} of {maxAttempts}): {ex.Message}");
						if (cancelToken.WaitHandle.WaitOne(RetryWait))
						{
							return;
						}
					}
				}

				try
				{
					onInitialized();
				}
				catch (Exception ex)
				{
					loggerService.Fatal(LogEventCategory.FatalError, LogEventFunctionalArea.Service, ex, $"Startup failed: {ex.Message}");
					throw;
				}
			});
		}

		private void CreateContainers()
		{
			string machineId = machineSettings.MachineId;
			string serverDn = AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString();

			// Writing the server's record also creates the root and Servers containers.
			var server = adDataAccessProvider.ReadUrlPayload<GarsaviaAdServer>(serverDn) ?? new GarsaviaAdServer();
			server.MachineId = machineId;
			server.ServerName = dns.GetLocalHostName();
			server.GarsaviaForAdVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			server.ServerOsVersion = Environment.OSVersion.VersionString;
			// The record written at start is the first heartbeat, so a just-started server shows online at once.
			server.LastHeartbeatUtc = DateTime.UtcNow;
			adDataAccessProvider.WriteUrlPayload(serverDn, server);

			// The per-user containers are named through a placeholder user; their parents are the lists.
			EnsureExists(AdContainerId.GarsaviaServerFullDataSets(machineId));
			EnsureExists(AdContainerId.GarsaviaMonitoredUser("0").DistinguishedName.GetParentDn().ToString());
			EnsureExists(AdContainerId.GarsaviaCompromisedUser("0").DistinguishedName.GetParentDn().ToString());
			EnsureExists(AdContainerId.GarsaviaCompromisedUserOverride("0", "0").DistinguishedName.GetParentDn().GetParentDn().ToString());
		}

		private void EnsureExists(AdContainerId container) => EnsureExists(container.DistinguishedName.ToString());

		private void EnsureExists(string distinguishedName)
		{
			if (!adDataAccessProvider.ObjectExists(distinguishedName))
			{
				adDataAccessProvider.WriteUrlPayload<object>(distinguishedName, null);
			}
		}
	}
}

using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using Newtonsoft.Json.Linq;
using ObveRio.Abstract;
using ObveRio.Concrete;
using ObveRio.Concrete.ServiceDaemons;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// Each service job through the classes the service's container joins.
	/// </summary>
	[Collection("Registry and console")]
	public class ServiceJobsTests : ServiceTestBase
	{
		private string MachineId => container.Resolve<IMachinePersistentSettings>().MachineId;

		private GarsaviaForAdCompositeSettings SaveSettings(Action<GarsaviaForAdCompositeSettings> change)
		{
			var provider = container.Resolve<ICompositeSettingsProvider>();
			var settings = provider.Load(true);
			change(settings);
			provider.Save(settings);
			return settings;
		}

		private void InitializeContainers() => Assert.True(((ITaskAction)container.Resolve<ICustomAdContainerInitializer>()
			.EnsureInitializedAsync(CancellationToken.None, 5, () => { })).WaitFor(TimeSpan.FromSeconds(20)));

		[Fact]
		public void RemoteRetrieveLogsCommandUploadsAnArchiveWithTheSettingsOnce()
		{
			SaveSettings(s => { });
			Directory.CreateDirectory(Api(""));
			File.WriteAllText(Api("remote-commands.json"), $"{{\"{MachineId}\": [{{\"Id\":\"c1\",\"Kind\":\"RetrieveLogs\"}}]}}");
			var processor = container.Resolve<IRemoteCommandQueueProcessor>();

			processor.ProcessQueue(CancellationToken.None);
			using (var zip = ZipFile.OpenRead(Api("log-uploads/c1.zip")))
			{
				Assert.Contains(zip.Entries, e => e.FullName.Replace('\\', '/') == "Settings/GarsaviaForADSettings.json");
			}
			File.Delete(Api("log-uploads/c1.zip"));
			processor.ProcessQueue(CancellationToken.None);
			Assert.Empty(Directory.GetFiles(Api("log-uploads")));
		}

		[Fact]
		public void HealthCycleStampsTheHeartbeatAndWritesTheHealthRecord()
		{
			InitializeContainers();
			var directory = container.Resolve<IAdDataAccessProvider>();
			DateTime before = DateTime.UtcNow.AddSeconds(-1);

			container.Resolve<IServiceHeartbeatProvider>().Pulse();
			container.Resolve<IServiceHealthMonitor>().PerformCheckup(CancellationToken.None);
			container.Resolve<IServerHealthDataSynchronizer>().SynchronizeHealthStatus(CancellationToken.None);

			var server = directory.ReadUrlPayload<GarsaviaAdServer>(AdContainerId.GarsaviaServer(MachineId).DistinguishedName.ToString());
			Assert.True(server.LastHeartbeatUtc >= before);
			var health = directory.ReadUrlPayload<GarsaviaAdServiceHealth>(AdContainerId.GarsaviaServerHealthStatus(MachineId).DistinguishedName.ToString());
			Assert.Equal(MachineId, health.Server.MachineId);
			Assert.Equal(server.LastHeartbeatUtc, health.Server.LastHeartbeatUtc);
		}

		[Fact]
		public void TrashDisposalRemovesOnlyTrashContainers()
		{
			var directory = container.Resolve<IAdDataAccessProvider>();
			string root = AdContainerId.Garsavia().DistinguishedName.ToString();
			foreach (string cn in new[] { "TRASH-x", "Keep" })
			{
				directory.WriteUrlPayload($"CN={cn},{root}", new GarsaviaAdMonitoredUserData { NativeGuid = cn });
			}

			container.Resolve<ITrashedContainerDisposer>().DeleteTrashContainers(AdContainerId.Garsavia().DistinguishedName, CancellationToken.None);

			Assert.False(directory.ObjectExists($"CN=TRASH-x,{root}"));
			Assert.True(directory.ObjectExists($"CN=Keep,{root}"));
		}

		[Fact]
		public void CredentialSyncFillsTheCacheButItsDaemonIsHeldBackByTheRefusedKey()
		{
			SaveSettings(s =>
			{
				var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1" };
				policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
				s.SharedSettings.MonitoringPolicies.Add(policy);
			});

			container.Resolve<ICredentialSynchronizationProvider>().Execute(CancellationToken.None);
			var storage = container.Resolve<ISecureUserCredentialStorage>();
			Assert.Equal(new[] { "alice.martin", "bob.nguyen", "carol.diaz", "dave.okafor", "erin.walsh", "frank.li", "henry.adams", "ivy.chen", "jack.brown" },
				storage.ListAllUserRecords().Select(x => storage.Load(x).SamAccountName).OrderBy(x => x));

			// The daemon runs only with an Active key; the stand-in refuses it while API and directory answer.
			Assert.Single(container.Resolve<System.Collections.Generic.IEnumerable<IDaemon>>().OfType<CredentialSynchronizationDaemon>());
			container.Resolve<IServiceHealthMonitor>().PerformConnectivityCheck();
			var status = container.Resolve<IServiceHealthStatus>();
			Assert.True(status.AreApisReachable && status.IsActiveDirectoryAvailable);
			Assert.Equal(ApiKeyStatus.InvalidApiKey, status.KeyStatus);
		}

		[Fact]
		public void AlertQueueBatchesDropsResolvedAlertsAndPushesOneBatch()
		{
			var queue = new GarsaviaAlertQueue(container.Resolve<IGarsaviaAlertSender>(),
				new GarsaviaAlertQueueDataAccess(Path.Combine(temp, "AlertQueue.json")), container.Resolve<ILoggerService>());
			Func<string, AlertSubjectCompromisedUserData> user = name => new AlertSubjectCompromisedUserData { Username = name };
			queue.EnqueueCompromiseAlert(CompromiseAlertType.Password, user("alice.martin"));
			queue.EnqueueCompromiseAlert(CompromiseAlertType.Password, user("alice.martin"));
			queue.EnqueueCompromiseAlert(CompromiseAlertType.Password, user("bob.nguyen"));
			queue.EnqueueCompromiseAlert(CompromiseAlertType.Password, user("carol.diaz"));
			queue.EnqueueCompromiseResolvedAlert(CompromiseAlertType.Password, user("carol.diaz"));

			queue.PushAnyAlertsToDacQueue(CancellationToken.None);
			var sent = JObject.Parse(Assert.Single(File.ReadAllLines(Api("alerts.jsonl"))));
			Assert.Equal("CompromiseAlertPassword", (string)sent["AlertType"]);
			Assert.Equal(new[] { "alice.martin", "bob.nguyen" }, sent["Usernames"].Select(x => (string)x));
			queue.PushAnyAlertsToDacQueue(CancellationToken.None);
			Assert.Single(File.ReadAllLines(Api("alerts.jsonl")));
		}

		[Fact]
		public void ProductKeyChangeMakesTheRunningCoreReportTelemetry()
		{
			SaveSettings(s => s.SharedSettings.InitialSetupComplete = true);
			var core = container.Resolve<IObveRioCore>();
			var licenseManager = container.Resolve<IGarsaviaLicenseManager>();
			// Read without blocking the stand-in's writer: a reader holding the file shut out a write.
			Func<int> lines = () =>
			{
				if (!File.Exists(Api("telemetry.jsonl")))
					return 0;
				using (var reader = new StreamReader(new FileStream(Api("telemetry.jsonl"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
					return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length;
			};
			core.Start();
			try
			{
				Assert.True(SpinWait.SpinUntil(() => lines() == 1, TimeSpan.FromSeconds(20)));
				licenseManager.SynchronizeAccountStatus();
				SaveSettings(s => s.SharedSettings.ApiKey = "changed-key");
				licenseManager.SynchronizeAccountStatus();
				Assert.True(SpinWait.SpinUntil(() => lines() == 2, TimeSpan.FromSeconds(20)));
			}
			finally
			{
				core.Stop();
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using ObveRio.Abstract;
using ObveRio.Concrete.ServiceDaemons;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The service's daemons as its container builds them, each run for one pass of its loop (the step
	/// it takes after each wait), so no test waits out a schedule.
	/// </summary>
	[Collection("Registry and console")]
	public class DaemonTests : ServiceTestBase
	{
		private string MachineId => container.Resolve<IMachinePersistentSettings>().MachineId;

		private IAdDataAccessProvider ActiveDirectory => container.Resolve<IAdDataAccessProvider>();

		/// <summary>
		/// Single fails unless the container registers exactly one daemon of type T.
		/// </summary>
		private IDaemon Daemon<T>() => container.Resolve<IEnumerable<IDaemon>>().OfType<T>().Cast<IDaemon>().Single();

		/// <summary>
		/// One pass of the daemon's loop; returns the error it raised, if any.
		/// </summary>
		private static Exception RunPass(IDaemon daemon)
		{
			Exception error = null;
			// If the pass raises several errors, the last one is returned.
			EventHandler<GarsaviaSharedCode.Models.Events.ErrorEventArgs> handler = (s, e) => error = e.Exception;
			daemon.Error += handler;
			// RunOnce is a non-public member of ServiceDaemonBase<IDelayIntervalDaemonScheduler>,
			// so every daemon passed here must derive from that type. An exception thrown rather
			// than raised comes out wrapped in TargetInvocationException.
			typeof(ServiceDaemonBase<IDelayIntervalDaemonScheduler>).GetMethod("RunOnce", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(daemon, null);
			// The handler is removed so this daemon's later errors are not captured here.
			daemon.Error -= handler;
			return error;
		}

		[Fact]
		public void ServiceHealthDaemonStampsTheHeartbeatAndWritesTheHealthRecord()
		{
			// As the core does before it starts the daemons.
			Assert.True(((ITaskAction)container.Resolve<ICustomAdContainerInitializer>()
				.EnsureInitializedAsync(CancellationToken.None, 5, () => { })).WaitFor(TimeSpan.FromSeconds(20)));
			// One second earlier, so a heartbeat stamped within the same second still passes the
			// >= check.
			DateTime before = DateTime.UtcNow.AddSeconds(-1);
			// The password filter's log, here one of the test's own, with a failure written just now.
			string filterLog = Path.Combine(temp, "GarsaviaFilter.txt");
			// The line is stamped in local time with invariant culture, in the log's own format,
			// dated just now.
			File.WriteAllLines(filterLog, new[] { "Log File : GarsaviaFilter.txt",
				"    :" + DateTime.Now.ToString("M.d.yyyy H:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + ": GarsaviaFilter FAILURE Error occurred during Opening" });
			// This points the ingester at the file above.
			container.Resolve<IFilterLogIngester>().Field("filterLogFilename", filterLog);

			Assert.Null(RunPass(Daemon<ServiceHealthDaemon>()));

			var server = ActiveDirectory.ReadUrlPayload<GarsaviaAdServer>(AdContainerId.GarsaviaServer(MachineId).DistinguishedName.ToString());
			Assert.True(server.LastHeartbeatUtc >= before);
			var health = ActiveDirectory.ReadUrlPayload<GarsaviaAdServiceHealth>(AdContainerId.GarsaviaServerHealthStatus(MachineId).DistinguishedName.ToString());
			Assert.Equal(MachineId, health.Server.MachineId);
			// The health record carries the same heartbeat as the server object.
			Assert.Equal(server.LastHeartbeatUtc, health.Server.LastHeartbeatUtc);
			Assert.Contains(health.Data.ErrorItems.Values, x => x.LastErrorData.Message == "The password filter reported an error: GarsaviaFilter FAILURE Error occurred during Opening");
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TrashDisposalDaemonEmptiesTheTrashOnTheDelegateOnly(bool thisServerIsTheDelegate)
		{
			// "another-server" stands for any machine id other than this one.
			container.ChangeSettings(s => s.General.DelegateServerMachineId = thisServerIsTheDelegate ? MachineId : "another-server");
			string root = AdContainerId.Garsavia().DistinguishedName.ToString();
			// Only the TRASH- prefixed container may be disposed. "Keep" must survive either way.
			foreach (string cn in new[] { "TRASH-x", "Keep" })
			{
				ActiveDirectory.WriteUrlPayload($"CN={cn},{root}", new GarsaviaAdMonitoredUserData { NativeGuid = cn });
			}
			container.Resolve<IServiceHealthMonitor>().PerformConnectivityCheck();

			Assert.Null(RunPass(Daemon<TrashedContainerDisposalDaemon>()));

			// TRASH-x remains exactly when this server is not the delegate.
			Assert.Equal(!thisServerIsTheDelegate, ActiveDirectory.ObjectExists($"CN=TRASH-x,{root}"));
			Assert.True(ActiveDirectory.ObjectExists($"CN=Keep,{root}"));
		}

		[Fact]
		public void CredentialSynchronizationDaemonIsHeldBackByTheRefusedKey()
		{
			container.ChangeSettings(s =>
			{
				var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1" };
				policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
				s.MonitoringPolicies.Add(policy);
			});
			// API and directory answer; the stand-in refuses the key.
			container.Resolve<IServiceHealthMonitor>().PerformConnectivityCheck();
			var status = container.Resolve<IServiceHealthStatus>();
			Assert.True(status.AreApisReachable && status.IsActiveDirectoryAvailable);
			// A key that is not Active is what holds back the sync.
			Assert.NotEqual(ApiKeyStatus.Active, status.KeyStatus);

			Assert.Null(RunPass(Daemon<CredentialSynchronizationDaemon>()));

			// No records are stored, although p1 covers the Staff OU.
			Assert.Empty(container.Resolve<ISecureUserCredentialStorage>().ListAllUserRecords());
		}

		[Fact]
		public void RemoteOperationDaemonUploadsTheLogsArchiveAQueuedCommandAsksFor()
		{
			Directory.CreateDirectory(LocalStorage.LogsFolder);
			container.ChangeSettings(s => s.ApiKey = "key-in-the-archive");
			Directory.CreateDirectory(Api(""));
			// Commands are keyed by machine id. The command Id c1 becomes the name of the uploaded
			// zip.
			File.WriteAllText(Api("remote-commands.json"), $"{{\"{MachineId}\": [{{\"Id\":\"c1\",\"Kind\":\"RetrieveLogs\"}}]}}");

			Assert.Null(RunPass(Daemon<RemoteOperationDaemon>()));

			using (var zip = ZipFile.OpenRead(Api("log-uploads/c1.zip")))
			using (var reader = new StreamReader(zip.Entries.Single(e => e.FullName.Replace('\\', '/') == "Settings/GarsaviaForADSettings.json").Open()))
			{
				// The archived settings carry the API key as set.
				Assert.Contains("key-in-the-archive", reader.ReadToEnd());
			}
		}

		[Fact]
		public void LogArchiverZipsPreviousDaysAndPurgesOldestArchives()
		{
			string folder = Path.Combine(temp, "Logs");
			string archive = Path.Combine(folder, "Archive");
			Directory.CreateDirectory(archive);
			DateTime today = DateTime.Today;
			foreach (var (name, age) in new[] { ("a.log", 1), ("b.log", 1), ("c.log", 2), ("today.log", 0) })
			{
				string path = Path.Combine(folder, name);
				File.WriteAllText(path, name);
				// Noon of each day keeps every file well inside its day. Ages 1, 1, 2 and 0 give
				// two files for yesterday and one for two days ago.
				File.SetLastWriteTime(path, today.AddDays(-age).AddHours(12));
			}
			// Archives dated 2000 sort before the new ones.
			foreach (string old in new[] { "2000-01-01", "2000-01-02", "2000-01-03" })
			{
				using (ZipFile.Open(Path.Combine(archive, $"Logs_{old}.zip"), ZipArchiveMode.Create)) { }
			}

			// With a limit of 3: the three old archives plus the two new ones make 5, so the two
			// oldest, 2000-01-01 and 2000-01-02, are purged.
			container.Resolve<ILogArchiver>().ArchivePreviousAndPurgeOverflow(folder, 3);

			// Only today's file stays out of the archive.
			Assert.Equal(new[] { "today.log" }, Directory.GetFiles(folder).Select(Path.GetFileName));
			string yesterday = $"Logs_{today.AddDays(-1):yyyy-MM-dd}.zip";
			Assert.Equal(new[] { "Logs_2000-01-03.zip", $"Logs_{today.AddDays(-2):yyyy-MM-dd}.zip", yesterday },
				Directory.GetFiles(archive).Select(Path.GetFileName).OrderBy(x => x));
			using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(archive, yesterday)))
			{
				Assert.Equal(new[] { "a.log", "b.log" }, zip.Entries.Select(x => x.Name).OrderBy(x => x));
			}
		}
	}
}

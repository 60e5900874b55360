using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.EntitySearch.Enumeration;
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

		[Fact]
		public void AlertQueueBatchesDropsResolvedAlertsAndPushesOneBatch()
		{
			// The queue's file lives in this test's temp folder, so no other test's alerts are
			// read.
			var queue = new GarsaviaAlertQueue(container.Resolve<IGarsaviaAlertSender>(),
				new GarsaviaAlertQueueDataAccess(Path.Combine(temp, "AlertQueue.json")), container.Resolve<ILoggerService>());
			Func<string, AlertSubjectCompromisedUserData> user = name => new AlertSubjectCompromisedUserData { Username = name };
			// Expected batch: the duplicate alice collapses to one entry, and carol's alert is
			// resolved before the push and dropped, leaving alice and bob.
			queue.EnqueueCompromiseAlert(CompromiseAlertType.Password, user("alice.martin"));
			queue.EnqueueCompromiseAlert(CompromiseAlertType.Password, user("alice.martin"));
			queue.EnqueueCompromiseAlert(CompromiseAlertType.Password, user("bob.nguyen"));
			queue.EnqueueCompromiseAlert(CompromiseAlertType.Password, user("carol.diaz"));
			queue.EnqueueCompromiseResolvedAlert(CompromiseAlertType.Password, user("carol.diaz"));

			queue.PushAnyAlertsToDacQueue(CancellationToken.None);
			var sent = JObject.Parse(Assert.Single(File.ReadAllLines(Api("alerts.jsonl"))));
			Assert.Equal("CompromiseAlertPassword", (string)sent["AlertType"]);
			Assert.Equal(new[] { "alice.martin", "bob.nguyen" }, sent["Usernames"].Select(x => (string)x));
			// A second push with nothing queued sends nothing, so the file stays at one line.
			queue.PushAnyAlertsToDacQueue(CancellationToken.None);
			Assert.Single(File.ReadAllLines(Api("alerts.jsonl")));
		}

		[Fact]
		public void RunningCoreRecountsUsersOnTheFirstSubscriptionSyncAndReportsTelemetryOnAKeyChange()
		{
			// The fast schedule lets the core's jobs run within this test's waits.
			SetTestingMode(TestingModeFlags.UseFastDaemonSchedule);
			container.ChangeSettings(s =>
			{
				// Setup is marked complete and this machine is named the delegate, the state under
				// which the counts below are expected to be recomputed.
				s.InitialSetupComplete = true;
				s.General.DelegateServerMachineId = MachineId;
			});
			var directory = container.Resolve<IAdDataAccessProvider>();
			string delegateDn = AdContainerId.GarsaviaCurrentDelegate().DistinguishedName.ToString();
			// Seeded: 5 policy users out of 12 domain users, all 5 licensed and protected. After
			// the first sync they become 0 protected, 0 licensed, 5 unlicensed and 12 unprotected.
			directory.WriteUrlPayload(delegateDn, new GarsaviaAdCurrentDelegate { UserCounts = new EnumeratedUserCounts
				{ PolicyUserCount = 5, TotalDomainUserCount = 12, ProtectedUserCount = 5, LicensedUserCount = 5 } });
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
			// The start hooks the core to the licence events and syncs the account status (the first sync).
			StartCore(core.Start);
			try
			{
				// The refused key has no licences, so no policy user is licensed or protected.
				var counts = directory.ReadUrlPayload<GarsaviaAdCurrentDelegate>(delegateDn).UserCounts;
				Assert.Equal((0, 0, 5, 12), (counts.ProtectedUserCount, counts.LicensedUserCount, counts.UnlicensedUserCount, counts.UnprotectedUserCount));

				// One report at start, one for the new key.
				container.ChangeSettings(s => s.ApiKey = "changed-key");
				licenseManager.SynchronizeAccountStatus();
				// Polls for up to 20 s for exactly two reports. A third report would also fail the
				// test.
				Assert.True(SpinWait.SpinUntil(() => lines() == 2, TimeSpan.FromSeconds(20)));
			}
			finally
			{
				// Stopping the core and removing the testing mode keeps later tests on the default
				// schedule.
				core.Stop();
				SetTestingMode(null);
			}
		}

		/// <summary>
		/// Null removes the value and does not throw if it is absent. Any other value is stored as
		/// a DWORD.
		/// </summary>
		private static void SetTestingMode(TestingModeFlags? flags)
		{
			using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				if (flags == null) key.DeleteValue("TestingMode", false);
				else key.SetValue("TestingMode", (int)flags, Microsoft.Win32.RegistryValueKind.DWord);
			}
		}
	}
}

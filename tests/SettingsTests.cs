using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autofac;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Concrete.DataStorage;
using GarsaviaSharedCode.Exceptions;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch.Enumeration;
using GarsaviaStubs.ActiveDirectory;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// Shared settings in the test's copy of the directory, local settings in the test run's registry, read and
	/// written by the settings classes the service's container joins.
	/// </summary>
	[Collection("Registry and console")]
	public class SettingsTests : ServiceTestBase
	{
		private ICompositeSettingsProvider Provider => container.Resolve<ICompositeSettingsProvider>();

		private IAdDataAccessProvider ActiveDirectory => container.Resolve<IAdDataAccessProvider>();

		private static string Root => AdContainerId.Garsavia().DistinguishedName.ToString();

		/// <summary>
		/// Another server or console writing the directory.
		/// </summary>
		private void WriteAsAnotherWriter(GarsaviaForAdSharedSettings settings) => new JsonDirectoryAdDataAccessProvider(Path.Combine(temp, "directory.json")).WriteUrlPayload(Root, settings);

		/// <summary>
		/// The heartbeat is set the given number of hours in the past. For example, 48 makes a
		/// record two days stale.
		/// </summary>
		private void Server(string id, string version, double hoursSinceHeartbeat) => ActiveDirectory.WriteUrlPayload(AdContainerId.GarsaviaServer(id).DistinguishedName.ToString(),
			new GarsaviaAdServer { MachineId = id, ServerName = id.ToUpper(), GarsaviaForAdVersion = version, LastHeartbeatUtc = DateTime.UtcNow.AddHours(-hoursSinceHeartbeat) });

		[Fact]
		public void SavedSettingsLoadBackAndTheCacheHoldsUntilIgnored()
		{
			var validator = container.Resolve<IConfigurationValidator>();
			var settings = Provider.Load();
			Assert.IsType<GarsaviaForAdSharedSettingsV5>(settings.SharedSettings);
			// Fresh settings give two validation findings. After the save below, there are none.
			Assert.Equal(2, validator.Validate().Count());

			settings.SharedSettings.ApiKey = "key-1";
			settings.SharedSettings.MonitoringPolicies.Add(new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1", IsDefault = true });
			settings.LocalSettings.ProxySettings.ServerHost = "proxy.local";
			Provider.Save(settings);

			var loaded = Provider.Load(true);
			Assert.Equal("key-1", loaded.SharedSettings.ApiKey);
			Assert.Equal("p1", loaded.SharedSettings.DefaultMonitoringPolicy.Id);
			Assert.Equal("proxy.local", loaded.LocalSettings.ProxySettings.ServerHost);
			Assert.Empty(validator.Validate());

			// Another writer: the cached copy stands until the cache is bypassed.
			WriteAsAnotherWriter(new GarsaviaForAdSharedSettingsV5 { ApiKey = "key-2" });
			Assert.Equal("key-1", Provider.Load().SharedSettings.ApiKey);
			var readOnly = container.Resolve<IReadOnlySharedSettingsProvider>();
			Assert.Equal("key-2", readOnly.LoadForDomainWithoutCache(null).ApiKey);
			// The domain name is accepted regardless of letter case. A name for a different domain
			// throws.
			Assert.Equal("key-2", readOnly.Load("GARSAVIA.test").ApiKey);
			Assert.Throws<ArgumentException>(() => readOnly.Load("other.test"));

			ActiveDirectory.WriteUrlPayload(AdContainerId.GarsaviaCurrentDelegate().DistinguishedName.ToString(),
				new GarsaviaAdCurrentDelegate { UserCounts = new EnumeratedUserCounts { PolicyUserCount = 7 } });
			Assert.Equal(7, readOnly.LoadCurrentDelegateData().UserCounts.PolicyUserCount);
		}

		[Fact]
		public void ServerRecordsAreFilteredAndANewerServerBlocksSaving()
		{
			string thisVersion = typeof(CompositeSettingsProvider).Assembly.GetName().Version.ToString();
			Server(container.Resolve<IMachinePersistentSettings>().MachineId, thisVersion, 0);
			Server("peer", thisVersion, 1);
			Server("old", "0.0.9", 0);
			Server("gone", thisVersion, 48);

			// Only the peer passes the default filter. This machine, the older version and the
			// 48-hour-stale record are left out, while all four flags set to true return all four
			// records.
			Assert.Equal(new[] { "PEER" }, Provider.GetServerContainers(false, false, false).Select(x => x.ServerName));
			Assert.Equal(4, Provider.GetServerContainers(true, true, true).Count());
			Assert.True(Provider.CanSave());

			// A server running a version newer than this assembly blocks saving. The error list
			// and the exception both name it.
			Server("new", "99.0", 0);
			var errors = new List<string>();
			Assert.False(Provider.CanSave(errors));
			Assert.Equal(new[] { "NEW" }, errors);
			var ex = Assert.Throws<IncompatibleVersionException>(() => Provider.Save(Provider.Load()));
			Assert.Equal(new[] { "NEW" }, ex.LatestVersionServerNames);
		}

		[Fact]
		public void MonitorRaisesSettingsChangedWhenAnotherWriterChangesThem()
		{
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				// The fast schedule makes the monitor poll within the waits below.
				key.SetValue("TestingMode", (int)TestingModeFlags.UseFastDaemonSchedule, RegistryValueKind.DWord);
			}
			var monitor = container.Resolve<IGarsaviaSettingsChangeMonitor>();
			using (var changed = new ManualResetEventSlim())
			{
				monitor.SettingsChanged += (s, e) => changed.Set();
				monitor.Start();
				try
				{
					// No event may fire while nothing changes. After another writer's change it
					// must fire within 10 s.
					Assert.False(changed.Wait(1500));
					WriteAsAnotherWriter(new GarsaviaForAdSharedSettingsV5 { ApiKey = "changed" });
					Assert.True(changed.Wait(10000));
				}
				finally
				{
					monitor.Stop();
					using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
					{
						key.DeleteValue("TestingMode", false);
					}
				}
			}
		}
	}
}

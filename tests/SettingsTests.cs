using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Garsavia.Config.Utility.Models;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.ActiveDirectory.Services;
using GarsaviaSharedCode.Concrete.DataStorage;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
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
	/// Shared settings in a temp copy of the directory, local settings in the machine's registry (restored after).
	/// </summary>
	[Collection("Registry and console")]
	public class SettingsTests : IDisposable
	{
		private const string ProductKey = @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory\";
		private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		private readonly object savedValue;
		private readonly JsonDirectoryAdDataAccessProvider directory;
		private readonly Machine machine = new Machine();
		private readonly LoggerService logger = new LoggerService(new DateTimeProvider());

		public SettingsTests()
		{
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				savedValue = key.GetValue("LocalSettings");
				key.DeleteValue("LocalSettings", false);
			}
			directory = new JsonDirectoryAdDataAccessProvider(file);
			AdContainerId.NameResolver = new DistinguishedNameResolver(directory);
		}

		public void Dispose()
		{
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				if (savedValue != null) key.SetValue("LocalSettings", savedValue);
				else key.DeleteValue("LocalSettings", false);
			}
			File.Delete(file);
		}

		private CompositeSettingsProvider Provider() => new CompositeSettingsProvider(directory, machine, new DateTimeProvider(), new DataCachingPolicy());

		private static string Root => AdContainerId.Garsavia().DistinguishedName.ToString();

		private void Server(string id, string version, double hoursSinceHeartbeat) => directory.WriteUrlPayload(AdContainerId.GarsaviaServer(id).DistinguishedName.ToString(),
			new GarsaviaAdServer { MachineId = id, ServerName = id.ToUpper(), GarsaviaForAdVersion = version, LastHeartbeatUtc = DateTime.UtcNow.AddHours(-hoursSinceHeartbeat) });

		[Fact]
		public void SavedSettingsLoadBackAndTheCacheHoldsUntilIgnored()
		{
			var provider = Provider();
			var validator = new ConfigurationValidator(provider, logger);
			var settings = provider.Load();
			Assert.IsType<GarsaviaForAdSharedSettingsV5>(settings.SharedSettings);
			Assert.Equal(2, validator.Validate().Count());

			settings.SharedSettings.ApiKey = "key-1";
			settings.SharedSettings.MonitoringPolicies.Add(new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1", IsDefault = true });
			settings.LocalSettings.ProxySettings.ServerHost = "proxy.local";
			provider.Save(settings);

			var loaded = Provider().Load();
			Assert.Equal("key-1", loaded.SharedSettings.ApiKey);
			Assert.Equal("p1", loaded.SharedSettings.DefaultMonitoringPolicy.Id);
			Assert.Equal("proxy.local", loaded.LocalSettings.ProxySettings.ServerHost);
			Assert.Empty(validator.Validate());

			// Another writer: the cached copy stands until the cache is bypassed.
			new JsonDirectoryAdDataAccessProvider(file).WriteUrlPayload(Root, new GarsaviaForAdSharedSettingsV5 { ApiKey = "key-2" });
			Assert.Equal("key-1", provider.Load().SharedSettings.ApiKey);
			var readOnly = new ReadOnlySharedSettingsProvider(provider);
			Assert.Equal("key-2", readOnly.LoadForDomainWithoutCache(null).ApiKey);
			Assert.Equal("key-2", readOnly.Load("GARSAVIA.test").ApiKey);
			Assert.Throws<ArgumentException>(() => readOnly.Load("other.test"));

			directory.WriteUrlPayload(AdContainerId.GarsaviaCurrentDelegate().DistinguishedName.ToString(),
				new GarsaviaAdCurrentDelegate { UserCounts = new EnumeratedUserCounts { PolicyUserCount = 7 } });
			Assert.Equal(7, readOnly.LoadCurrentDelegateData().UserCounts.PolicyUserCount);
		}

		[Fact]
		public void ServerRecordsAreFilteredAndANewerServerBlocksSaving()
		{
			string thisVersion = (Assembly.GetEntryAssembly() ?? typeof(CompositeSettingsProvider).Assembly).GetName().Version.ToString();
			Server(machine.MachineId, thisVersion, 0);
			Server("peer", thisVersion, 1);
			Server("old", "0.0.9", 0);
			Server("gone", thisVersion, 48);
			var provider = Provider();

			Assert.Equal(new[] { "PEER" }, provider.GetServerContainers(false, false, false).Select(x => x.ServerName));
			Assert.Equal(4, provider.GetServerContainers(true, true, true).Count());
			Assert.True(provider.CanSave());

			Server("new", "99.0", 0);
			var errors = new List<string>();
			Assert.False(provider.CanSave(errors));
			Assert.Equal(new[] { "NEW" }, errors);
			var ex = Assert.Throws<IncompatibleVersionException>(() => provider.Save(provider.Load()));
			Assert.Equal(new[] { "NEW" }, ex.LatestVersionServerNames);
		}

		[Fact]
		public void ProxyWrittenByTheConfigUtilityIsRead()
		{
			var entry = typeof(GarsaviaForAdLocalSettings).Assembly.EntryPoint;
			Assert.Equal(0, (int)entry.Invoke(null, new object[] { new[] { "proxy.local:3128", "alice", "pw" } }));

			var proxy = Provider().Load().LocalSettings.ProxySettings;
			Assert.Equal("proxy.local", proxy.ServerHost);
			Assert.Equal(3128, proxy.ServerPort);
			Assert.Equal("alice", proxy.Username);
			Assert.Equal("pw", proxy.Password);
		}

		[Fact]
		public void MonitorRaisesSettingsChangedWhenAnotherWriterChangesThem()
		{
			machine.TestingMode = TestingModeFlags.UseFastDaemonSchedule;
			var monitor = new GarsaviaSettingsChangeMonitor(Provider(), machine, logger);
			using (var changed = new ManualResetEventSlim())
			{
				monitor.SettingsChanged += (s, e) => changed.Set();
				monitor.Start();
				Assert.False(changed.Wait(1500));

				new JsonDirectoryAdDataAccessProvider(file).WriteUrlPayload(Root, new GarsaviaForAdSharedSettingsV5 { ApiKey = "changed" });
				Assert.True(changed.Wait(10000));
				monitor.Stop();
			}
		}

		private class Machine : IMachinePersistentSettings
		{
			public TestingModeFlags TestingMode { get; set; }
			public uint ServicePort => 0;
			public uint E2EConsolePort => 0;
			public uint E2EServicePort => 0;
			public string MachineId => "this-machine";
			public string MemberDomain => "garsavia.test";
			public DateTime LastFilterEventTimestamp { get; set; }
		}
	}
}

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.ActiveDirectory;
using GarsaviaSharedCode.Concrete.ActiveDirectory.Services;
using GarsaviaSharedCode.Concrete.DataStorage.Local;
using GarsaviaSharedCode.Concrete.EntitySearch;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaStubs.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Security.Tests
{
	public class DirectoryLogicTests : IDisposable
	{
		private const string AliceGuid = "c73a6f60fb02b25abdb844195f5b15be";
		private readonly string directoryFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		private readonly string credentialFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private readonly JsonDirectoryAdDataAccessProvider directory;
		private readonly LoggerService logger = new LoggerService(new DateTimeProvider());
		private readonly Settings settings = new Settings();
		private readonly SecureUserCredentialStorage storage;

		public DirectoryLogicTests()
		{
			directory = new JsonDirectoryAdDataAccessProvider(directoryFile);
			AdContainerId.NameResolver = new DistinguishedNameResolver(directory);
			storage = new SecureUserCredentialStorage(new FileOperations(), new StorageFilenameGenerator(), settings, logger, credentialFolder);
		}

		public void Dispose()
		{
			File.Delete(directoryFile);
			if (Directory.Exists(credentialFolder))
			{
				Directory.Delete(credentialFolder, true);
			}
		}

		[Fact]
		public void Container_initializer_creates_the_containers_then_runs_the_callback_and_passes_its_error_on()
		{
			var errors = new Errors();
			var initializer = new CustomAdContainerInitializer(directory, new TaskFactory(new TaskTracker(), errors), new Machine(), new DnsWrapper(), logger);
			bool called = false;
			Assert.True(((ITaskAction)initializer.EnsureInitializedAsync(CancellationToken.None, 5, () => called = directory.ObjectExists(
				AdContainerId.GarsaviaCompromisedUser("0").DistinguishedName.GetParentDn().ToString()))).WaitFor(TimeSpan.FromSeconds(10)));

			Assert.True(called);
			var server = directory.ReadUrlPayload<GarsaviaAdServer>(AdContainerId.GarsaviaServer("m1").DistinguishedName.ToString());
			Assert.Equal("m1", server.MachineId);
			Assert.False(string.IsNullOrEmpty(server.ServerName + server.GarsaviaForAdVersion));
			Assert.True(directory.ObjectExists(AdContainerId.GarsaviaServerFullDataSets("m1").DistinguishedName.ToString()));
			Assert.True(directory.ObjectExists(AdContainerId.GarsaviaMonitoredUser("0").DistinguishedName.GetParentDn().ToString()));

			// A released container moves below the root as TRASH-<guid>, where the trash disposer finds it.
			string userDn = AdContainerId.GarsaviaMonitoredUser(AliceGuid).DistinguishedName.ToString();
			directory.WriteUrlPayload(userDn, new GarsaviaAdMonitoredUserData { NativeGuid = AliceGuid });
			new AdTemporaryStorageProvider(directory, logger).ReleaseSpecifiedContainer(userDn);
			Assert.False(directory.ObjectExists(userDn));
			var trash = Assert.Single(directory.GetChildObjects(AdContainerId.Garsavia().DistinguishedName.ToString(), new[] { "cn" }), x => x.DistinguishedName.StartsWith("CN=TRASH-"));
			Assert.Equal(AliceGuid, directory.ReadUrlPayload<GarsaviaAdMonitoredUserData>(trash.DistinguishedName).NativeGuid);

			// An error in the startup work is not swallowed: it reaches the task's error handler.
			Assert.True(((ITaskAction)initializer.EnsureInitializedAsync(CancellationToken.None, 1, () => throw new InvalidOperationException("boom"))).WaitFor(TimeSpan.FromSeconds(10)));
			Assert.Equal("boom", Assert.Single(errors.Seen).Message);
		}

		[Fact]
		public void Credential_storage_saves_loads_and_deletes_under_its_locks()
		{
			var alice = new ActiveDirectoryUserCredentials { NativeGuid = AliceGuid, SamAccountName = "alice.martin", NtHash = "aa" };
			Assert.Equal(SaveCredentialResult.OK, storage.Save(alice, false));
			Assert.Equal(SaveCredentialResult.Failed, storage.Save(alice, false));
			Assert.Equal(SaveCredentialResult.Failed, storage.Save(new ActiveDirectoryUserCredentials { NativeGuid = "not-a-guid" }, true));
			Assert.Equal(new[] { AliceGuid }, storage.ListAllUserRecords());
			Assert.DoesNotContain("alice", File.ReadAllText(Path.Combine(credentialFolder, AliceGuid + ".cred")));
			Assert.Equal("aa", storage.LoadByName("ALICE.martin").NtHash);
			Assert.Equal(AliceGuid, storage.LoadByName(AliceGuid).NativeGuid);
			Assert.Equal(AliceGuid, new StorageFilenameGenerator().GetNativeGuidFromFilename(Path.Combine(credentialFolder, AliceGuid + ".cred")));

			// The cache lock holds back a user's lock taken on another thread until it is released.
			var order = new List<string>();
			storage.PerformWithDictionaryLock(() =>
			{
				var other = new Thread(() => storage.PerformWithUserCredentialLock(AliceGuid, () => { lock (order) order.Add("user"); }));
				other.Start();
				Assert.False(other.Join(300));
				lock (order) order.Add("dictionary");
				storage.Save(alice, true);
			});
			SpinWait.SpinUntil(() => order.Count == 2, 5000);
			Assert.Equal(new[] { "dictionary", "user" }, order);

			// A new account key makes the record unreadable until it is repaired from the old key.
			settings.Value.ApiKey = "new-key";
			Assert.Null(storage.Load(AliceGuid));
			storage.RepairCredentialIfNeeded("key", "new-key", AliceGuid, new AdAccessIssueStatusReporter(logger));
			Assert.Equal("aa", storage.Load(AliceGuid).NtHash);

			Assert.True(storage.Delete(AliceGuid));
			Assert.False(storage.Delete(AliceGuid));
			Assert.Null(storage.Load(AliceGuid));
		}

		[Fact]
		public void Credential_sync_fills_the_storage_with_the_policy_users_and_their_hashes()
		{
			var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1" };
			policy.MonitoredUsers.Groups = new[] { new ActiveDirectoryPathV5 { Path = "LDAP://dc01/CN=Finance,OU=Staff,DC=garsavia,DC=test" } };
			policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Admins,DC=garsavia,DC=test" } };
			policy.MonitoredUsers.Users = new[] { new ActiveDirectoryPathV5 { Path = "CN=Jack Brown,OU=Staff,DC=garsavia,DC=test" } };
			var disabled = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p2", Disabled = true };
			disabled.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
			settings.Value.MonitoringPolicies.AddRange(new[] { policy, disabled });

			var loader = new ActiveDirectoryUserLoader();
			var sync = new CredentialSynchronizationProvider(settings, directory, new MonitoredUserEnumerator(directory, loader, logger, () => new StopwatchWrapper()),
				storage, new AdAccessIssueStatusReporter(logger), logger);
			storage.Save(new ActiveDirectoryUserCredentials { NativeGuid = new string('0', 32) }, true);
			sync.Execute(CancellationToken.None);

			// The user no longer under policy is removed.
			var finder = new EntityFinder(directory, loader);
			var expected = new[] { "alice.martin", "bob.nguyen", "grace.hopper", "jack.brown" }.Select(x => finder.LookupUser(x, true).NativeGuid);
			Assert.Equal(expected.OrderBy(x => x), storage.ListAllUserRecords().OrderBy(x => x));
			var hashes = directory.ReadUserPasswordHashes(CancellationToken.None);
			Assert.All(expected, x => Assert.Equal(hashes[x], storage.Load(x).NtHash));
			Assert.Equal("alice.martin", storage.Load(AliceGuid).SamAccountName);
			Assert.Equal("grace.hopper", finder.LookupUser("grace.hopper@garsavia.test", false).SamAccountName);
			Assert.Null(finder.LookupUser("nobody", false));
		}

		private class Settings : IReadOnlySharedSettingsProvider
		{
			public GarsaviaForAdSharedSettingsV5 Value { get; } = new GarsaviaForAdSharedSettingsV5 { ApiKey = "key" };
			public GarsaviaForAdSharedSettings Load(string domainDnsName = null) => Value;
			public GarsaviaForAdSharedSettings LoadForDomainWithoutCache(string domainDnsName) => Value;
			public GarsaviaAdCurrentDelegate LoadCurrentDelegateData() => null;
		}

		private class Machine : IMachinePersistentSettings
		{
			public TestingModeFlags TestingMode => 0;
			public uint ServicePort => 0;
			public uint E2EConsolePort => 0;
			public uint E2EServicePort => 0;
			public string MachineId => "m1";
			public string MemberDomain => "garsavia.test";
			public DateTime LastFilterEventTimestamp { get; set; }
		}

		private class Errors : IUnexpectedErrorHandler
		{
			public List<Exception> Seen { get; } = new List<Exception>();
			public void Handle(string source, Exception ex) => Seen.Add(ex);
		}
	}
}

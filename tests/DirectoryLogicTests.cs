using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.EntitySearch;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using ObveRio.Abstract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The directory logic the service rests on, through the service's own container.
	/// </summary>
	[Collection("Registry and console")]
	public class DirectoryLogicTests : ServiceTestBase
	{
		/// <summary>
		/// This is the same GUID as CompromiseHandlingTests.Alice.
		/// </summary>
		private const string AliceGuid = "c73a6f60fb02b25abdb844195f5b15be";

		private IAdDataAccessProvider Directory => container.Resolve<IAdDataAccessProvider>();

		[Fact]
		public void ContainerInitializerCreatesTheContainersBeforeTheStartupWorkAndReleasedContainersGoToTrash()
		{
			bool called = false;
			// The callback records whether the compromised-user container exists when the startup
			// work runs. A true result proves the containers come first.
			Assert.True(((ITaskAction)container.Resolve<ICustomAdContainerInitializer>().EnsureInitializedAsync(CancellationToken.None, 5,
				() => called = Directory.ObjectExists(AdContainerId.GarsaviaCompromisedUser("0").DistinguishedName.GetParentDn().ToString()))).WaitFor(TimeSpan.FromSeconds(10)));

			Assert.True(called);
			string machineId = container.Resolve<IMachinePersistentSettings>().MachineId;
			Assert.Equal(machineId, Directory.ReadUrlPayload<GarsaviaAdServer>(AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString()).MachineId);
			Assert.True(Directory.ObjectExists(AdContainerId.GarsaviaServerFullDataSets(machineId).DistinguishedName.ToString()));
			Assert.True(Directory.ObjectExists(AdContainerId.GarsaviaMonitoredUser("0").DistinguishedName.GetParentDn().ToString()));

			// A released container moves below the root as TRASH-<guid>, where the trash disposer finds it.
			string userDn = AdContainerId.GarsaviaMonitoredUser(AliceGuid).DistinguishedName.ToString();
			Directory.WriteUrlPayload(userDn, new GarsaviaAdMonitoredUserData { NativeGuid = AliceGuid });
			container.Resolve<IAdTemporaryStorageProvider>().ReleaseSpecifiedContainer(userDn);
			Assert.False(Directory.ObjectExists(userDn));
			// Exactly one child of the root starts with CN=TRASH-, and it holds alice's data.
			var trash = Assert.Single(Directory.GetChildObjects(AdContainerId.Garsavia().DistinguishedName.ToString(), new[] { "cn" }), x => x.DistinguishedName.StartsWith("CN=TRASH-"));
			Assert.Equal(AliceGuid, Directory.ReadUrlPayload<GarsaviaAdMonitoredUserData>(trash.DistinguishedName).NativeGuid);
		}

		[Fact]
		public void CredentialStorageSavesLoadsAndDeletesUnderItsLocksAndIsRepairedForANewKey()
		{
			container.ChangeSettings(s => s.ApiKey = "key");
			var storage = container.Resolve<ISecureUserCredentialStorage>();
			var alice = new ActiveDirectoryUserCredentials { NativeGuid = AliceGuid, SamAccountName = "alice.martin", NtHash = "aa" };
			Assert.Equal(SaveCredentialResult.OK, storage.Save(alice, false));
			// With false, Save fails when a record already exists.
			Assert.Equal(SaveCredentialResult.Failed, storage.Save(alice, false));
			// A NativeGuid that is not a GUID fails even with overwrite.
			Assert.Equal(SaveCredentialResult.Failed, storage.Save(new ActiveDirectoryUserCredentials { NativeGuid = "not-a-guid" }, true));
			Assert.Equal(new[] { AliceGuid }, storage.ListAllUserRecords());
			// The account name does not appear in the stored file as plain text.
			Assert.DoesNotContain("alice", File.ReadAllText(Path.Combine(temp, "credentials", AliceGuid + ".cred")));
			// The name lookup ignores case.
			Assert.Equal("aa", storage.LoadByName("ALICE.martin").NtHash);

			// The cache lock holds back a user's lock taken on another thread until it is released.
			var order = new List<string>();
			storage.PerformWithDictionaryLock(() =>
			{
				var other = new Thread(() => storage.PerformWithUserCredentialLock(AliceGuid, () => { lock (order) order.Add("user"); }));
				other.Start();
				// After 300 ms the user lock is still held back.
				Assert.False(other.Join(300));
				lock (order) order.Add("dictionary");
				storage.Save(alice, true);
			});
			// Waits up to 5 seconds for both entries.
			Assert.True(SpinWait.SpinUntil(() => { lock (order) return order.Count == 2; }, 5000));
			Assert.Equal(new[] { "dictionary", "user" }, order);

			// A new account key makes the record unreadable until the service's rebuilder repairs it from the old key.
			container.ChangeSettings(s => s.ApiKey = "new-key");
			// Under the new key, Load returns null rather than throwing.
			Assert.Null(storage.Load(AliceGuid));
			// The old key comes first, then the new one.
			Assert.True(((ITaskAction)container.Resolve<ICredentialCacheRebuilder>().RebuildCredentialCache("key", "new-key", CancellationToken.None)).WaitFor(TimeSpan.FromSeconds(10)));
			Assert.Equal("aa", storage.Load(AliceGuid).NtHash);

			Assert.True(storage.Delete(AliceGuid));
			// A second delete finds nothing and returns false.
			Assert.False(storage.Delete(AliceGuid));
			Assert.Null(storage.Load(AliceGuid));
		}

		[Fact]
		public void CredentialSyncFillsTheStorageWithThePolicyUsersAndTheirHashes()
		{
			container.ChangeSettings(s =>
			{
				var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1" };
				policy.MonitoredUsers.Groups = new[] { new ActiveDirectoryPathV5 { Path = "LDAP://dc01/CN=Finance,OU=Staff,DC=garsavia,DC=test" } };
				policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Admins,DC=garsavia,DC=test" } };
				policy.MonitoredUsers.Users = new[] { new ActiveDirectoryPathV5 { Path = "CN=Jack Brown,OU=Staff,DC=garsavia,DC=test" } };
				// The disabled policy p2 covers all of Staff but adds nobody.
				var disabled = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p2", Disabled = true };
				disabled.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
				s.MonitoringPolicies.AddRange(new[] { policy, disabled });
			});
			var storage = container.Resolve<ISecureUserCredentialStorage>();
			// This is a record for a user no enabled policy covers. The sync removes it.
			storage.Save(new ActiveDirectoryUserCredentials { NativeGuid = new string('0', 32) }, true);

			container.Resolve<ICredentialSynchronizationProvider>().Execute(CancellationToken.None);

			// The user no longer under policy is removed.
			var finder = container.Resolve<IEntityFinder>();
			// These four users are resolved from the group, OU and user entries of p1.
			var expected = new[] { "alice.martin", "bob.nguyen", "grace.hopper", "jack.brown" }.Select(x => finder.LookupUser(x, true).NativeGuid);
			Assert.Equal(expected.OrderBy(x => x), storage.ListAllUserRecords().OrderBy(x => x));
			var hashes = Directory.ReadUserPasswordHashes(CancellationToken.None);
			Assert.All(expected, x => Assert.Equal(hashes[x], storage.Load(x).NtHash));
			Assert.Equal("alice.martin", storage.Load(AliceGuid).SamAccountName);
			// The lookup also resolves a user principal name.
			Assert.Equal("grace.hopper", finder.LookupUser("grace.hopper@garsavia.test", false).SamAccountName);
			Assert.Null(finder.LookupUser("nobody", false));
		}
	}
}

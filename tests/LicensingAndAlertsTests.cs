using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.ActiveDirectory.Services;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaStubs.ActiveDirectory;
using GarsaviaStubs.GarsaviaApi;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Security.Tests
{
	public class LicensingAndAlertsTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "licensing-" + Guid.NewGuid().ToString("N"));
		private readonly LoggerService logger = new LoggerService(new DateTimeProvider());

		public LicensingAndAlertsTests() => Directory.CreateDirectory(dir);

		public void Dispose() => Directory.Delete(dir, true);

		[Fact]
		public void Licence_manager_sees_the_refused_key_and_raises_first_sync_and_key_change()
		{
			var settings = new FakeSettings { ApiKey = "key-1", PolicyUserCount = 5 };
			var manager = new GarsaviaLicenseManager(new GarsaviaApiClientStandIn(dir), settings, settings, logger);
			var changes = new List<SubscriptionPlanChangedTypes>();
			int keyChanges = 0;
			manager.SubscriptionDetailsChanged += (s, e) => changes.Add(e.Changes);
			manager.ProductKeyChanged += (s, e) => keyChanges++;
			Assert.True(manager.ExceedsAvailableLicenseCount(1));

			manager.SynchronizeAccountStatus();
			manager.SynchronizeAccountStatus();
			Assert.Equal(SubscriptionPlanChangedTypes.FirstSubscriptionSync, Assert.Single(changes));
			Assert.Equal(0, keyChanges);
			Assert.Equal(AdPlanTypes.None, manager.Plan.PlanType);
			Assert.True(manager.Plan.EnableLicenseEnforcement);
			Assert.True(manager.ExceedsAvailableLicenseCount(1));
			Assert.False(manager.ExceedsAvailableLicenseCount(0));
			Assert.Equal(5, manager.GetSubscriptionAvailableLicenseCountOverage(5));
			Assert.True(manager.IsLastKnownPolicyUserCountOverLicenseCount());
			Assert.Equal("0", manager.SubscriptionAvailableLicenseCountText);

			// A new key is noticed; it is refused too, so the plan has not changed.
			settings.ApiKey = "key-2";
			manager.SynchronizeAccountStatus();
			Assert.Equal(1, keyChanges);
			Assert.Single(changes);
			Assert.Equal(ApiKeyStatus.InvalidApiKey, new ApiKeyValidator(new GarsaviaApiClientStandIn(dir)).ValidateAndReturnResult("key-2").KeyStatus);
		}

		[Fact]
		public void Alert_sender_pushes_through_the_queue_and_a_failing_call_stays_queued_until_stalled()
		{
			var directory = new JsonDirectoryAdDataAccessProvider(Path.Combine(dir, "directory.json"));
			AdContainerId.NameResolver = new DistinguishedNameResolver(directory);
			string queueDn = AdContainerId.GarsaviaDeferredApiCalls().DistinguishedName.ToString();
			var users = new[] { new AlertSubjectCompromisedUserData { Username = "alice.martin" } };

			// The API cannot take the call: its data folder is a file.
			string blocked = Path.Combine(dir, "blocked");
			File.WriteAllText(blocked, "");
			var failing = new DeferredApiCallProvider(directory, new GarsaviaApiClientStandIn(Path.Combine(blocked, "api")), new DateTimeProvider(), logger);
			var stalled = new List<DeferredApiCallQueueItemEventArgs>();
			failing.QueuePushStalled += (s, e) => stalled.Add(e);
			new GarsaviaAlertSender(failing).SendCompromiseResolvedConfigChangedAlert(CompromiseAlertType.Password, users);
			failing.Push();
			Assert.Empty(stalled);
			failing.Push();
			var record = Assert.Single(stalled);
			Assert.Equal(record.ContainerDn, Assert.Single(directory.GetChildObjects(queueDn, new[] { "cn" })).DistinguishedName);
			Assert.Equal(3, directory.ReadUrlPayload<DeferredApiCall>(record.ContainerDn).FailedPushCount);

			// Once the API answers, the stalled call goes first, then the new ones, and the queue drains.
			var provider = new DeferredApiCallProvider(directory, new GarsaviaApiClientStandIn(Path.Combine(dir, "api")), new DateTimeProvider(), logger);
			int completed = 0;
			provider.QueuePushCompleted += (s, e) => completed++;
			var sender = new GarsaviaAlertSender(provider);
			sender.SendManualActionTakenAlert(AlertType.ManualActionTakenAlertUsername, users);
			sender.SendCompromiseAlert(CompromiseAlertType.Username, users);
			sender.SendCompromiseResolvedUserDeletedAlert(CompromiseAlertType.Password, users);

			var sent = File.ReadAllLines(Path.Combine(dir, "api", "alerts.jsonl")).Select(JObject.Parse).ToList();
			Assert.Equal(new[] { "CompromiseResolvedAlertPasswordDecomissioned", "ManualActionTakenAlertUsername", "CompromiseAlertUsername", "CompromiseResolvedAlertPasswordDeleted" },
				sent.Select(a => (string)a["AlertType"]));
			Assert.Equal("alice.martin", (string)sent[0]["Usernames"][0]);
			Assert.Empty(directory.GetChildObjects(queueDn, new[] { "cn" }));
			Assert.Equal(3, completed);
		}

		private class FakeSettings : IReadOnlySharedSettingsProvider, ICompositeSettingsProvider
		{
			public string ApiKey { get; set; }
			public int PolicyUserCount { get; set; }
			public string CurrentDomainDnsName => "garsavia.test";
			public GarsaviaForAdSharedSettings Load(string domainDnsName = null) => new GarsaviaForAdSharedSettingsV5 { ApiKey = ApiKey };
			public GarsaviaForAdSharedSettings LoadForDomainWithoutCache(string domainDnsName) => Load(domainDnsName);
			public GarsaviaAdCurrentDelegate LoadCurrentDelegateData() => new GarsaviaAdCurrentDelegate { UserCounts = new EnumeratedUserCounts { PolicyUserCount = PolicyUserCount } };
			public GarsaviaForAdCompositeSettings Load(bool ignoreCache = false) => throw new NotSupportedException();
			public void Save(GarsaviaForAdCompositeSettings settings) => throw new NotSupportedException();
			public bool CanSave(List<string> errors = null) => false;
			public IEnumerable<GarsaviaAdServer> GetServerContainers(bool a, bool b, bool c) => throw new NotSupportedException();
		}
	}
}

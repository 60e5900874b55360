using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.GarsaviaApi;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The licence manager and the alert sender as the service's container joins them.
	/// </summary>
	[Collection("Registry and console")]
	public class LicensingAndAlertsTests : ServiceTestBase
	{
		/// <summary>
		/// Loads the settings fresh before changing the key, so an earlier save is not overwritten
		/// with a stale copy. The manager only sees the new key on its next sync.
		/// </summary>
		private void SaveApiKey(string key)
		{
			var provider = container.Resolve<ICompositeSettingsProvider>();
			var settings = provider.Load(true);
			settings.SharedSettings.ApiKey = key;
			provider.Save(settings);
		}

		[Fact]
		public void Licence_manager_sees_the_refused_key_and_raises_first_sync_and_key_change()
		{
			SaveApiKey("key-1");
			container.Resolve<IAdDataAccessProvider>().WriteUrlPayload(AdContainerId.GarsaviaCurrentDelegate().DistinguishedName.ToString(),
				new GarsaviaAdCurrentDelegate { UserCounts = new EnumeratedUserCounts { PolicyUserCount = 5 } });
			var manager = container.Resolve<IGarsaviaLicenseManager>();
			var changes = new List<SubscriptionPlanChangedTypes>();
			int keyChanges = 0;
			manager.SubscriptionDetailsChanged += (s, e) => changes.Add(e.Changes);
			manager.ProductKeyChanged += (s, e) => keyChanges++;
			// Before any sync, one user already exceeds the licence count.
			Assert.True(manager.ExceedsAvailableLicenseCount(1));

			manager.SynchronizeAccountStatus();
			// The second sync shows that FirstSubscriptionSync is raised once only. A repeat sync
			// with the same refused key raises nothing.
			manager.SynchronizeAccountStatus();
			Assert.Equal(SubscriptionPlanChangedTypes.FirstSubscriptionSync, Assert.Single(changes));
			Assert.Equal(0, keyChanges);
			Assert.Equal(AdPlanTypes.None, manager.Plan.PlanType);
			Assert.True(manager.Plan.EnableLicenseEnforcement);
			// With the refused key the licence count is 0. One user exceeds it, zero users do not,
			// and 5 users are 5 over.
			Assert.True(manager.ExceedsAvailableLicenseCount(1));
			Assert.False(manager.ExceedsAvailableLicenseCount(0));
			Assert.Equal(5, manager.GetSubscriptionAvailableLicenseCountOverage(5));
			// The last known policy user count is the 5 written to the current-delegate payload
			// above, which is over the count of 0.
			Assert.True(manager.IsLastKnownPolicyUserCountOverLicenseCount());
			Assert.Equal("0", manager.SubscriptionAvailableLicenseCountText);

			// A new key is noticed; it is refused too, so the plan has not changed.
			SaveApiKey("key-2");
			// The key change is raised on the sync after the save. The key is refused, so the plan
			// is the same as before and there is no second subscription change.
			manager.SynchronizeAccountStatus();
			Assert.Equal(1, keyChanges);
			Assert.Single(changes);
		}

		[Fact]
		public void Alert_sender_pushes_through_the_queue_and_a_failing_call_stays_queued_until_stalled()
		{
			var directory = container.Resolve<IAdDataAccessProvider>();
			string queueDn = AdContainerId.GarsaviaDeferredApiCalls().DistinguishedName.ToString();
			var users = new[] { new AlertSubjectCompromisedUserData { Username = "alice.martin" } };
			var queue = container.Resolve<DeferredApiCallProvider>();
			var sender = container.Resolve<IGarsaviaAlertSender>();
			var stalled = new List<DeferredApiCallQueueItemEventArgs>();
			int completed = 0;
			queue.QueuePushStalled += (s, e) => stalled.Add(e);
			queue.QueuePushCompleted += (s, e) => completed++;

			// The API cannot take the call: its data folder is a file.
			File.WriteAllText(Path.Combine(temp, "api"), "");
			sender.SendCompromiseResolvedConfigChangedAlert(CompromiseAlertType.Password, users);
			// After the send and two pushes, the record counts 3 failures. The stall is reported
			// only on the second push, not the first.
			queue.Push();
			Assert.Empty(stalled);
			queue.Push();
			var record = Assert.Single(stalled);
			// The stalled event names the container of the one record left in the queue.
			Assert.Equal(record.ContainerDn, Assert.Single(directory.GetChildObjects(queueDn, new[] { "cn" })).DistinguishedName);
			Assert.Equal(3, directory.ReadUrlPayload<DeferredApiCall>(record.ContainerDn).FailedPushCount);
			Assert.Equal(0, completed);

			// Once the API answers, the stalled call goes first, then the new ones, and the queue drains.
			File.Delete(Path.Combine(temp, "api"));
			sender.SendManualActionTakenAlert(AlertType.ManualActionTakenAlertUsername, users);
			sender.SendCompromiseAlert(CompromiseAlertType.Username, users);
			sender.SendCompromiseResolvedUserDeletedAlert(CompromiseAlertType.Password, users);

			// No push is made here. The sends themselves drain the queue: the stalled call is sent
			// first, then the three new ones in the order they were sent.
			var sent = File.ReadAllLines(Api("alerts.jsonl")).Select(JObject.Parse).ToList();
			Assert.Equal(new[] { "CompromiseResolvedAlertPasswordDecomissioned", "ManualActionTakenAlertUsername", "CompromiseAlertUsername", "CompromiseResolvedAlertPasswordDeleted" },
				sent.Select(a => (string)a["AlertType"]));
			Assert.Equal("alice.martin", (string)sent[0]["Usernames"][0]);
			Assert.Empty(directory.GetChildObjects(queueDn, new[] { "cn" }));
			Assert.Equal(3, completed);
		}
	}
}

using Autofac;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.E2E;
using GarsaviaSharedCode.Models.GarsaviaApi;
using Newtonsoft.Json.Linq;
using ObveRio.Abstract;
using ObveRio.Concrete.E2E.RequestProcessors;
using ObveRio.Models;
using System;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete.ReportingSupport;
using ZalroLia.Pages;

namespace Security.Tests
{
	/// <summary>
	/// The service's compromise handling, from behind the licence gate: the credential sync, then the
	/// daily check and the deferred remediations as the CredentialSynchronizationDaemon runs them on the
	/// delegate server, over alice.martin (a compromised password) and erin.walsh (a sound one).
	/// </summary>
	[Collection("Registry and console")]
	public class CompromiseHandlingTests : ServiceTestBase
	{
		/// <summary>
		/// Alice's native GUID, the key for her credential record and for her compromise record.
		/// </summary>
		private const string Alice = "c73a6f60fb02b25abdb844195f5b15be";
		private const string AliceDn = "CN=Alice Martin,OU=Staff,DC=garsavia,DC=test";

		private IAdDataAccessProvider Directory => container.Resolve<IAdDataAccessProvider>();

		[Fact]
		public void DailyCheckRecordsANewCompromiseActsAlertsOnceAndWaitsADayOrAReset()
		{
			MonitorAliceAndErin(container, RemediationActionType.DisableAccount);
			var usage = container.Resolve<IGarsaviaApiClient>();
			// Counts this domain's checks for the current month, read again on each call so each
			// assert sees the count at that moment.
			Func<int> checks = () => usage.GetCpmUsageData(container.Resolve<ICompositeSettingsProvider>().CurrentDomainDnsName, DateTime.UtcNow.Month, DateTime.UtcNow.Year).Checks;

			CheckAll(container);
			var record = Record(Alice);
			// The record is tagged with p1, the policy that MonitorAliceAndErin adds.
			Assert.Equal((CompromiseAlertType.UncommonPassword, PasswordRejectionType.Compromised, RemediationActionType.DisableAccount, "p1"),
				(record.CompromiseType, record.PasswordRejectionType, record.ActionTaken, record.EffectivePolicyId));
			// Exactly one record sits under the compromised-user container. Erin's sound password
			// leaves none.
			Assert.Single(Directory.GetChildObjects(AdContainerId.GarsaviaCompromisedUser(Alice).DistinguishedName.GetParentDn().ToString(), new string[0]));
			Assert.True(IsDisabled(AliceDn));
			Assert.False(IsDisabled("CN=Erin Walsh,OU=Staff,DC=garsavia,DC=test"));
			// The first check looks up both users, so the count is 2.
			Assert.Equal(2, checks());

			// Checked less than a day ago: nobody is looked up until the reset; alice is then looked up
			// again but, already tracked, is not handled or alerted twice.
			CheckAll(container);
			// A second check within the day looks nobody up, so the count stays at 2.
			Assert.Equal(2, checks());
			var reset = new E2ERequest { Command = E2ERequestCommand.ResetUserLastCPPCheckTime };
			reset.Arguments.Add("USER", "alice.martin");
			// The request is processed with a null first argument, and "OK" means the reset was
			// accepted.
			Assert.Equal("OK", container.Resolve<E2ERequestProcessorResetUserLastCheckTime>().ProcessRequest(null, reset).Data);
			CheckAll(container);
			// Only alice's time was reset, so only she is looked up again: 2 + 1 = 3.
			Assert.Equal(3, checks());
			// After three lookups of alice there is still only one alert for her.
			Assert.Equal(1, Alerts("CompromiseAlertPassword").Count(x => x == "alice.martin"));
		}

		[Fact]
		public void DelayedActionWaitsItsDelayThenIsTakenIfStillCompromised()
		{
			MonitorAliceAndErin(container, RemediationActionType.DelayedDisableAccount);
			CheckAll(container);
			var processor = container.Resolve<IDelayedRemediationProcessor>();
			processor.ProcessDeferredRemediations(CancellationToken.None);
			// A DelayHours of 1 comes from RemediationDelay = 1. A pass run right after detection
			// leaves the account enabled.
			Assert.Equal((RemediationActionType.DelayedDisableAccount, 1), (Record(Alice).ActionTaken, Record(Alice).DelayHours));
			Assert.False(IsDisabled(AliceDn));

			// Backdating by two hours puts detection past the one-hour delay.
			BackdateRecord(Alice);
			processor.ProcessDeferredRemediations(CancellationToken.None);
			Assert.Equal(RemediationActionType.DisableAccount, Record(Alice).ActionTaken);
			Assert.True(IsDisabled(AliceDn));
			Assert.Contains("alice.martin", Alerts("DelayedActionTakenAlertPassword"));
		}

		[Fact]
		public void DelayedItemNoLongerCompromisedIsClearedWithAResolvedAlert()
		{
			MonitorAliceAndErin(container, RemediationActionType.DelayedForcePasswordChange);
			CheckAll(container);
			var storage = container.Resolve<ISecureUserCredentialStorage>();
			var credentials = storage.Load(Alice);
			// With a different hash in her record, the deferred pass finds alice no longer
			// compromised.
			credentials.NtHash = "1ddc34750a5b4e873bf2aed62d900457";
			// Passing true overwrites the existing record. A second Save with false fails, as
			// DirectoryLogicTests shows.
			storage.Save(credentials, true);

			BackdateRecord(Alice);
			container.Resolve<IDelayedRemediationProcessor>().ProcessDeferredRemediations(CancellationToken.None);
			Assert.Null(Record(Alice));
			// The resolved alert is found in the alert queue, not in alerts.jsonl.
			Assert.True(container.Resolve<IGarsaviaAlertQueueDataAccess>().DeleteOneItem(AlertType.CompromiseResolvedAlertPassword, "alice.martin"));
		}

		[Fact]
		public void ManualOverrideIsAppliedRecordedInTheHistoryRemovedAndCancelsThePendingAction()
		{
			MonitorAliceAndErin(container, RemediationActionType.DelayedDisableAccount);
			CheckAll(container);
			Assert.False(IsDisabled(AliceDn));
			// As the Compromised report's details dialog writes a Disable Account request.
			string requestDn = AdContainerId.GarsaviaCompromisedUserOverride(Alice, "o1").DistinguishedName.ToString();
			Directory.WriteUrlPayload(requestDn, new OverrideRemediationAction
				{ Id = "o1", OverrideRequestedBy = "root", Action = RemediationActionType.DisableAccount, AccountEmail = "alice.martin@garsavia.test", Timestamp = DateTime.Now });

			// No backdating is done: the override is applied even though the delay has not run
			// out.
			container.Resolve<IDelayedRemediationProcessor>().ProcessDeferredRemediations(CancellationToken.None);
			Assert.True(IsDisabled(AliceDn));
			// The request object is deleted once applied, so a later pass cannot apply it twice.
			Assert.False(Directory.ObjectExists(requestDn));
			var history = Record(Alice).ActionHistory;
			Assert.Equal(("o1", "root"), (history.Last().Id, history.Last().OverrideRequestedBy));
			Assert.Equal("User root manually disabled account.", new CompromisedItemActionHistoryExtractor().ExtractEventLogs(Record(Alice)).Last().Details);
			Assert.Contains("alice.martin", Alerts("ManualActionTakenAlertPassword"));

			// As the dialog's confirmation says, the request cancels the pending delayed action.
			BackdateRecord(Alice);
			container.Resolve<IDelayedRemediationProcessor>().ProcessDeferredRemediations(CancellationToken.None);
			// Even with the delay past, ActionTaken stays delayed: the override cancelled the
			// pending disable.
			Assert.Equal(RemediationActionType.DelayedDisableAccount, Record(Alice).ActionTaken);
			Assert.DoesNotContain("alice.martin", Alerts("DelayedActionTakenAlertPassword"));
		}

		/// <summary>
		/// Policy p1 over alice.martin and erin.walsh with Password Monitoring on and the action given
		/// (delayed ones by an hour), then the sync that fills the credential cache.
		/// </summary>
		internal static void MonitorAliceAndErin(IContainer container, RemediationActionType action)
		{
			var provider = container.Resolve<ICompositeSettingsProvider>();
			var settings = provider.Load(true);
			var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1", Name = "Staff", IsDefault = true };
			policy.MonitoredUsers.Users = new[] { AliceDn, "CN=Erin Walsh,OU=Staff,DC=garsavia,DC=test" }.Select(x => new ActiveDirectoryPathV5 { Path = x }).ToArray();
			// The delay of 1 is the hour that Record(...).DelayHours reports.
			policy.PasswordMonitoring = new GarsaviaForAdSharedSettingsV5.PasswordMonitoringControl { MonitoringEnabled = true, RemediationAction = action, RemediationDelay = 1 };
			settings.SharedSettings.MonitoringPolicies.Add(policy);
			provider.Save(settings);
			// The sync runs after Save so that it reads the new policy's users.
			container.Resolve<ICredentialSynchronizationProvider>().Execute(CancellationToken.None);
		}

		/// <summary>
		/// This is internal static so the dashboard test can run it on a service container of its
		/// own.
		/// </summary>
		internal static void CheckAll(IContainer container)
		{
			// The event is never set here, so the check runs to the end. It is disposed
			// afterwards.
			using (var cancelEvent = container.Resolve<IManualResetEvent>())
			{
				container.Resolve<IUserCredentialChecker>().CheckAll(cancelEvent, new UserCredentialCheckerStateData());
			}
		}

		private CompromiseTrackingItem Record(string nativeGuid)
			=> Directory.ReadUrlPayload<CompromiseTrackingItem>(AdContainerId.GarsaviaCompromisedUser(nativeGuid).DistinguishedName.ToString());

		private void BackdateRecord(string nativeGuid)
		{
			var record = Record(nativeGuid);
			// Two hours back, in UTC, is past the one-hour delay that MonitorAliceAndErin gives
			// every delayed action.
			record.CompromiseDetectedAt = DateTime.UtcNow.AddHours(-2);
			Directory.WriteUrlPayload(AdContainerId.GarsaviaCompromisedUser(nativeGuid).DistinguishedName.ToString(), record);
		}

		private bool IsDisabled(string dn)
		{
			// Base scope reads only the object at dn. Single fails unless it is one user.
			var account = Directory.GetChildObjects(dn, SearchScope.Base, "(objectClass=user)", new[] { "userAccountControl" }, CancellationToken.None).Single();
			// The attribute comes back as a string. A set bit of value 2 is read as disabled.
			return (int.Parse((string)account.Attributes["userAccountControl"].Value) & 2) != 0;
		}

		/// <summary>
		/// The users of the alerts of one type that reached the API stand-in.
		/// </summary>
		private string[] Alerts(string alertType)
			=> File.Exists(Api("alerts.jsonl"))
				? File.ReadAllLines(Api("alerts.jsonl")).Select(JObject.Parse).Where(x => (string)x["AlertType"] == alertType)
					.SelectMany(x => x["Usernames"].Select(u => (string)u)).ToArray()
				: new string[0];
	}

	/// <summary>
	/// The console's Dashboard over a directory where the service's daily check found a compromise.
	/// </summary>
	[Collection("Registry and console")]
	public class CompromiseHandlingDashboardTests : ConsoleTestBase
	{
		[Fact]
		public void DashboardCountsAPasswordMonitoringFind()
		{
			// The service's container runs the check and is then disposed. The console only reads
			// what it left in the directory.
			using (var service = ObveRio.ContainerRegistration.RegisterServices())
			{
				CompromiseHandlingTests.MonitorAliceAndErin(service, RemediationActionType.ForceNotificationEmail);
				CompromiseHandlingTests.CheckAll(service);
			}
			// These are set after the service container is gone, so the page and AdContainerId
			// resolve through the console's container.
			ContainerHolder.Container = container;
			AdContainerId.NameResolver = container.Resolve<IDistinguishedNameResolver>();

			using (var form = new Form())
			{
				var page = new DashboardPage(container.Resolve<IDashboardPageController>());
				IDashboardPageView view = page;
				form.Controls.Add(page);
				form.Show();
				// Messages are pumped for up to 30 seconds until the page enables its refresh
				// timer. On timeout, the label asserts below fail.
				var until = DateTime.UtcNow.AddSeconds(30);
				while (!view.TimerRefreshEnabled && DateTime.UtcNow < until)
				{
					Application.DoEvents();
				}

				Assert.Equal("1 user has a compromised password", view.LabelCompromisedPasswordsStatusHeader.Text);
				// The user name is shown in upper case.
				Assert.Equal("ALICE.MARTIN", view.LabelCompromisedPasswordsStatusBody.Text);
			}
		}
	}
}

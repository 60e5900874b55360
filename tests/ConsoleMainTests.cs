using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using Xunit;
using ZalroLia;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Dialogs;
using ZalroLia.Models;
using ZalroLia.Pages;
using ZalroLia.Wizard;

namespace Security.Tests
{
	/// <summary>
	/// The console's main window, its start, the Dashboard and System Health, over the console's own
	/// container and the sample directory.
	/// </summary>
	[Collection("Registry and console")]
	public class ConsoleMainTests : ConsoleTestBase
	{
		[Fact]
		public void MenuSwitchesPagesAndAsksBeforeLeavingUnsavedChanges()
		{
			// The menu's selection events call these; the window is not shown, as its Shown reads the entry
			// assembly's version, which the test host lacks (the start's checks have their own test).
			var controller = container.Resolve<IMainFormController>();
			using (new MainForm(controller, container.Resolve<ISecurityProblemHandler>()))
			{
				Select(controller, "nodeSettings");
				var settings = Assert.IsType<GeneralSettingsPage>(controller.CurrentPage);
				Assert.NotNull(settings.Parent);

				// Unsaved changes: Cancel stays, Yes with invalid settings stays with a warning, No reverts and leaves.
				settings.TextBoxNotificationEmailAddresses.Text = "not an address";
				messageBox.Queue.Enqueue(DialogResult.Cancel);
				Assert.False(Select(controller, "nodeTest"));
				messageBox.Queue.Enqueue(DialogResult.Yes);
				Assert.False(Select(controller, "nodeTest"));
				Assert.Contains("cannot be saved", messageBox.Messages.Last());
				messageBox.Queue.Enqueue(DialogResult.No);
				Assert.True(Select(controller, "nodeTest"));
				Assert.True(settings.IsDisposed);
				Assert.IsType<TestPage>(controller.CurrentPage);
				Assert.Empty(container.StoredSettings().Administration.AdministrativeNotificationEmailAddresses);

				// Help and Support open their links and keep the page.
				Assert.False(Select(controller, "nodeHelp") || Select(controller, "nodeSupport"));
				Assert.Equal(2, openedUrls.Count);
				Assert.Equal("https://support.vendor.example/", openedUrls[1]);

				// Closing with unsaved changes asks; only Yes closes.
				Select(controller, "nodeSettings");
				((GeneralSettingsPage)controller.CurrentPage).TextBoxNotificationEmailAddresses.Text = "admin@garsavia.test";
				messageBox.Queue.Enqueue(DialogResult.No);
				Assert.True(controller.NotifyFormClosing());
				messageBox.Queue.Enqueue(DialogResult.Yes);
				Assert.False(controller.NotifyFormClosing());
			}
		}

		[Fact]
		public void StartupCheckOpensTheWizardUntilSetupIsCompleteThenOffersTheFirstScan()
		{
			var checker = container.Resolve<IConsoleStartupPrerequisiteChecker>();

			// Setup not complete: the wizard opens; leaving it leaves setup incomplete and offers no scan.
			using (var wizard = new ConsoleForms.WhenShown<SetupWizardForm>(form => { messageBox.Queue.Enqueue(DialogResult.Yes); form.Close(); }))
			{
				Assert.True(checker.EnsureOkToRun(null));
				Assert.NotNull(wizard.Form);
			}
			Assert.Equal(new[] { "Are you sure you want to exit the configuration wizard?" }, messageBox.Messages);
			Assert.False(container.StoredSettings().InitialSetupComplete);

			// Setup complete: the first scan is offered; No leaves it for the next start.
			container.ChangeSettings(s => s.InitialSetupComplete = true);
			messageBox.Queue.Enqueue(DialogResult.No);
			Assert.True(checker.EnsureOkToRun(null));
			Assert.StartsWith("Setup is complete.", messageBox.Messages.Last());

			// Yes runs the scan and shows its results (with the licence message: no plan); closing them marks the scan done.
			messageBox.Queue.Enqueue(DialogResult.Yes);
			using (var results = new ConsoleForms.WhenShown<InitialScanResultsForm>(form =>
			{
				ConsoleForms.WaitFor(() => messageBox.Messages.Contains("Insufficient licence"));
				Assert.Equal("12", form.LabelUserCount.Text);
				messageBox.Queue.Enqueue(DialogResult.Yes);
				form.Close();
			}))
			{
				Assert.True(checker.EnsureOkToRun(null));
				Assert.NotNull(results.Form);
			}
			ConsoleForms.WaitFor(() => container.StoredSettings().InitialScanComplete);
		}

		[Fact]
		public void DashboardFillsItsWidgetsFromTheDirectoryWithTheKeyRefused()
		{
			var directory = container.Resolve<IAdDataAccessProvider>();
			var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1", Name = "Default", IsDefault = true };
			policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { DisplayName = "Staff" } };
			policy.PasswordMonitoring.MonitoringEnabled = true;
			directory.WriteUrlPayload(AdContainerId.Garsavia().DistinguishedName.ToString(), new GarsaviaForAdSharedSettingsV5 { ApiKey = "some-key", MonitoringPolicies = { policy } });
			WriteServerWithError("m1");
			directory.WriteUrlPayload(AdContainerId.GarsaviaCompromisedUser("0123456789abcdef0123456789abcdef").DistinguishedName.ToString(), new CompromiseTrackingItem
				{ CompromiseType = CompromiseAlertType.UncommonPassword, PasswordRejectionType = PasswordRejectionType.Compromised, AccountName = "alice", EffectivePolicyId = "P1" });

			using (var form = new Form())
			{
				var view = ShowDashboard(form);

				Assert.Equal("Product Key is PRESENT", view.LabelLicenseStatus.Text);
				Assert.Equal("Unknown", view.LabelCurrentSubscriptionPlanName.Text);
				Assert.True(view.LinkLabelEnterProductKey.Visible);
				Assert.False(view.LinkLabelDownloadNewVersion.Visible);
				Assert.Equal("Monitoring is ENABLED", view.LabelMonitoringStatus.Text);
				Assert.Equal("At least one domain controller is reporting a problem.", view.LabelMonitoringStatusDetails.Text);
				Assert.Equal("1 user has a compromised password", view.LabelCompromisedPasswordsStatusHeader.Text);
				Assert.Equal("ALICE", view.LabelCompromisedPasswordsStatusBody.Text);
				Assert.Equal("No users have out-of-policy passwords", view.LabelOutOfPolicyPasswordsStatusHeader.Text);
				Assert.False(view.PanelCompromisedCredentials.Visible);
			}
		}

		[Fact]
		public void DashboardThatCannotLoadTheSettingsSaysSoAndRefreshesAgain()
		{
			File.WriteAllText(Path.Combine(temp, "directory.json"), "not a directory");
			using (var form = new Form())
			{
				// The refresh timer comes back once the load has ended, failed as it is.
				var view = ShowDashboard(form);

				Assert.Equal("Cannot load settings.", view.LabelMonitoringStatus.Text);
			}
		}

		/// <summary>
		/// The Dashboard in the form, once its load has ended and its refresh timer runs again.
		/// </summary>
		private IDashboardPageView ShowDashboard(Form form)
		{
			var page = (DashboardPage)container.Resolve<Func<PageContentType, IContentPage>>()(PageContentType.Dashboard);
			form.Controls.Add(page);
			form.Show();
			ConsoleForms.WaitFor(() => page.TimerRefreshEnabled);
			return page;
		}

		[Fact]
		public void SystemHealthDismissesAnAlertAndTheMenuBadgeDropsIt()
		{
			var health = WriteServerWithError("m1");
			// A closed error (no detection time) is neither listed nor counted.
			health.Data.ErrorItems["closed"] = new ServiceHealthStatusDataItem { AlertTracking = new ServiceHealthAlertTracking { OriginalError = new ServiceHealthError { Message = "Closed." } } };
			container.Resolve<IAdDataAccessProvider>().WriteUrlPayload(AdContainerId.GarsaviaServerHealthStatus("m1").DistinguishedName.ToString(), health);
			var badge = container.Resolve<IServerHealthDataReader>();
			using (var form = new Form())
			{
				var page = (SystemHealthPage)container.Resolve<Func<PageContentType, IContentPage>>()(PageContentType.SystemHealth);
				form.Controls.Add(page);
				form.Show();
				LinkLabel Link(string text) => page.Descendants().OfType<LinkLabel>().FirstOrDefault(x => x.Text.Contains(text));
				ConsoleForms.WaitFor(() => Link("Click Here to Dismiss") != null);
				Assert.Contains("The password filter reported an error.", Link("Click Here to Dismiss").Text);
				Assert.Null(Link("Closed."));
				Assert.Equal(1, badge.AlertCount);

				var link = Link("Click Here to Dismiss");
				link.Call("OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
				ConsoleForms.WaitFor(() => Link("No health issues reported.") != null);
				Assert.Null(Link("Click Here to Dismiss"));
				Assert.Equal(0, badge.AlertCount);
			}
		}

		private static bool Select(IMainFormController controller, string node)
		{
			if (!controller.MenuNodeBeforeChange(node))
			{
				return false;
			}
			controller.MenuNodeAfterChange(node);
			return true;
		}

		private GarsaviaAdServiceHealth WriteServerWithError(string machineId)
		{
			var directory = container.Resolve<IAdDataAccessProvider>();
			var server = new GarsaviaAdServer { MachineId = machineId, ServerName = machineId.ToUpper(), LastHeartbeatUtc = DateTime.UtcNow };
			directory.WriteUrlPayload(AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString(), server);
			var error = new ServiceHealthError { Message = "The password filter reported an error." };
			var health = new GarsaviaAdServiceHealth { Server = server };
			health.Data.ErrorItems["e1"] = new ServiceHealthStatusDataItem { AlertTracking = new ServiceHealthAlertTracking { DetectionTimestamp = DateTime.UtcNow, OriginalError = error }, LastErrorData = error };
			directory.WriteUrlPayload(AdContainerId.GarsaviaServerHealthStatus(machineId).DistinguishedName.ToString(), health);
			return health;
		}
	}
}

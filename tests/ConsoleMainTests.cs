using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Concrete.ActiveDirectory.Services;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaStubs.ActiveDirectory;
using GarsaviaStubs.GarsaviaApi;
using Xunit;
using ZalroLia;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Concrete.UIControllers;
using ZalroLia.Concrete.Validators;
using ZalroLia.Models;
using ZalroLia.Pages;

namespace Security.Tests
{
	/// <summary>
	/// The console's main controller and Dashboard over the shared container, a temp copy of the directory
	/// and the API stand-in in a temp folder; pages are fakes, message boxes answer from a queue.
	/// </summary>
	[Collection("Registry and console")]
	public class ConsoleMainTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		private readonly JsonDirectoryAdDataAccessProvider directory;
		private readonly Answers messageBox = new Answers();
		private readonly List<FakePage> pages = new List<FakePage>();
		private readonly Urls urls = new Urls();
		private readonly IContainer container;

		public ConsoleMainTests()
		{
			Directory.CreateDirectory(dir);
			directory = new JsonDirectoryAdDataAccessProvider(Path.Combine(dir, "directory.json"));
			AdContainerId.NameResolver = new DistinguishedNameResolver(directory);
			var b = new ContainerBuilder();
			b.RegisterModule<SharedCodeContainerModule>();
			b.RegisterInstance(directory).As<IAdDataAccessProvider>();
			b.RegisterInstance(new GarsaviaApiClientStandIn(dir)).As<IGarsaviaApiClient>();
			b.RegisterInstance(messageBox).As<IMessageBoxProvider>();
			b.RegisterInstance(urls).As<GarsaviaSharedCode.Abstract.IUrlOpener>();
			b.RegisterType<SecurityProblemHandler>().As<ISecurityProblemHandler>().SingleInstance();
			b.RegisterType<VolatileAppState>().As<IVolatileAppState>().SingleInstance();
			b.RegisterType<HealthAlertDismissal>().As<IHealthAlertDismissal>().SingleInstance();
			b.RegisterType<ConsoleStartupPrerequisiteChecker>().As<IConsoleStartupPrerequisiteChecker>();
			// The startup check's wizard and scan windows are not opened by these tests.
			b.Register<Func<IFormSetupWizard>>(c => () => throw new NotSupportedException());
			b.Register<Func<IInitialScanFormView>>(c => () => throw new NotSupportedException());
			b.RegisterType<ProductSubscriptionContentValidator>().As<IPageLicenseContentValidator>();
			b.RegisterType<GarsaviaStubs.Upgrade.UpgradeProviderStandIn>().As<GarsaviaSharedCode.Abstract.IUpgradeProvider>();
			b.RegisterType<MainFormController>().As<IMainFormController>().ExternallyOwned();
			b.RegisterType<DashboardPageController>().As<IDashboardPageController>().ExternallyOwned();
			b.Register<Func<PageContentType, IContentPage>>(c => type => { var page = new FakePage(type); pages.Add(page); return page; });
			b.RegisterBuildCallback(c => c.Resolve<ServerHealthDataReader>().IsAlertDismissed = c.Resolve<IHealthAlertDismissal>().IsAlertDismissed);
			container = b.Build();
		}

		public void Dispose()
		{
			container.Dispose();
			Directory.Delete(dir, true);
		}

		[Fact]
		public void MenuSwitchesPagesAndAsksBeforeLeavingUnsavedChanges()
		{
			var controller = container.Resolve<IMainFormController>();
			using (new MainForm(controller, container.Resolve<ISecurityProblemHandler>()))
			{
				Assert.True(controller.MenuNodeBeforeChange("nodeSystemHealth"));
				controller.MenuNodeAfterChange("nodeSystemHealth");
				var health = pages.Single();
				Assert.Equal(PageContentType.SystemHealth, health.Type);
				Assert.Same(health, controller.CurrentPage);
				Assert.NotNull(health.Parent);

				// Unsaved changes: Cancel stays, Yes with a failed save stays with a warning, No reverts and leaves.
				health.HasUnsavedChanges = true;
				messageBox.Queue.Enqueue(DialogResult.Cancel);
				Assert.False(controller.MenuNodeBeforeChange("nodeReporting"));
				messageBox.Queue.Enqueue(DialogResult.Yes);
				Assert.False(controller.MenuNodeBeforeChange("nodeReporting"));
				Assert.Contains("cannot be saved", messageBox.Messages.Last());
				Assert.Equal(1, health.Saves);
				messageBox.Queue.Enqueue(DialogResult.No);
				Assert.True(controller.MenuNodeBeforeChange("nodeReporting"));
				Assert.True(health.Reverted);
				controller.MenuNodeAfterChange("nodeReporting");
				Assert.True(health.IsDisposed);
				Assert.Equal(PageContentType.Reporting, ((FakePage)controller.CurrentPage).Type);

				// Help and support open links and keep the page; an unknown node leaves no page.
				Assert.False(controller.MenuNodeBeforeChange("nodeHelp"));
				Assert.Equal("https://docs.vendor.example/garsavia-for-ad/", urls.Opened.Single());
				controller.MenuNodeAfterChange("nodeUnknown");
				Assert.Null(controller.CurrentPage);
				Assert.Equal(2, pages.Count);
			}
		}

		[Fact]
		public void ClosingWithUnsavedChangesAsksAndOnlyYesCloses()
		{
			var controller = container.Resolve<IMainFormController>();
			using (new MainForm(controller, container.Resolve<ISecurityProblemHandler>()))
			{
				controller.MenuNodeAfterChange("noderoot");
				pages.Single().HasUnsavedChanges = true;
				messageBox.Queue.Enqueue(DialogResult.No);
				Assert.True(controller.NotifyFormClosing());
				messageBox.Queue.Enqueue(DialogResult.Yes);
				Assert.False(controller.NotifyFormClosing());
			}
		}

		[Fact]
		public void DashboardFillsItsWidgetsFromTheDirectoryWithTheKeyRefused()
		{
			var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1", Name = "Default", IsDefault = true };
			policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { DisplayName = "Staff" } };
			policy.PasswordMonitoring.MonitoringEnabled = true;
			directory.WriteUrlPayload(AdContainerId.Garsavia().DistinguishedName.ToString(), new GarsaviaForAdSharedSettingsV5 { ApiKey = "some-key", MonitoringPolicies = { policy } });
			WriteServerWithError("m1");
			directory.WriteUrlPayload(AdContainerId.GarsaviaCompromisedUser("0123456789abcdef0123456789abcdef").DistinguishedName.ToString(), new CompromiseTrackingItem
				{ CompromiseType = CompromiseAlertType.UncommonPassword, PasswordRejectionType = PasswordRejectionType.Compromised, AccountName = "alice", EffectivePolicyId = "P1" });

			using (var form = new Form())
			{
				var page = new DashboardPage(container.Resolve<IDashboardPageController>());
				IDashboardPageView view = page;
				form.Controls.Add(page);
				form.Show();
				var until = DateTime.UtcNow.AddSeconds(30);
				while (!view.TimerRefreshEnabled && DateTime.UtcNow < until)
				{
					Application.DoEvents();
				}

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
		public void AlertCountLeavesOutDismissedAndClosedErrorsAndSaysWhenItChanges()
		{
			var health = WriteServerWithError("m1");
			health.Data.ErrorItems["closed"] = new ServiceHealthStatusDataItem { AlertTracking = new ServiceHealthAlertTracking() };
			directory.WriteUrlPayload(AdContainerId.GarsaviaServerHealthStatus("m1").DistinguishedName.ToString(), health);
			var reader = container.Resolve<IServerHealthDataReader>();
			int changes = 0;
			EventHandler changed = (s, e) => changes++;
			reader.AlertCountChanged += changed;

			var read = reader.Read();
			Assert.Equal(1, reader.AlertCount);
			Assert.Equal("M1", read["m1"].Server.ServerName);
			container.Resolve<IHealthAlertDismissal>().DismissAlertItem("m1", read["m1"].Data.ErrorItems["e1"]);
			reader.Read();
			Assert.Equal(0, reader.AlertCount);
			Assert.Equal(2, changes);
			reader.AlertCountChanged -= changed;
		}

		private GarsaviaAdServiceHealth WriteServerWithError(string machineId)
		{
			var server = new GarsaviaAdServer { MachineId = machineId, ServerName = machineId.ToUpper(), LastHeartbeatUtc = DateTime.UtcNow };
			directory.WriteUrlPayload(AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString(), server);
			var error = new ServiceHealthError { Message = "The password filter reported an error." };
			var health = new GarsaviaAdServiceHealth { Server = server };
			health.Data.ErrorItems["e1"] = new ServiceHealthStatusDataItem { AlertTracking = new ServiceHealthAlertTracking { DetectionTimestamp = DateTime.UtcNow, OriginalError = error }, LastErrorData = error };
			directory.WriteUrlPayload(AdContainerId.GarsaviaServerHealthStatus(machineId).DistinguishedName.ToString(), health);
			return health;
		}

		private class FakePage : UserControl, ISaveablePage
		{
			public FakePage(PageContentType type) => Type = type;
			public PageContentType Type { get; }
			public UserControl AsUserControl => this;
			public bool HasUnsavedChanges { get; set; }
			public int Saves { get; private set; }
			public bool Reverted { get; private set; }
			public bool SaveChanges(bool wait = false) => ++Saves < 0;
			public void RevertChanges() => Reverted = true;
		}

		private class Urls : GarsaviaSharedCode.Abstract.IUrlOpener
		{
			public List<string> Opened { get; } = new List<string>();
			public void OpenUrl(string url) => Opened.Add(url);
		}

		private class Answers : IMessageBoxProvider
		{
			public Queue<DialogResult> Queue { get; } = new Queue<DialogResult>();
			public List<string> Messages { get; } = new List<string>();
			public DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				Messages.Add(message);
				return Queue.Count > 0 ? Queue.Dequeue() : DialogResult.OK;
			}
			public DialogResult ShowScrollingMessageOk(IWin32Window owner, string message, MessageBoxIcon icon) => Show(owner, message, null, MessageBoxButtons.OK, icon);
			public void ShowCannotUpdateSettingsMessage(IWin32Window owner, string[] availableServers) => Messages.Add(string.Join(",", availableServers));
			public DialogResult ShowInsufficientLicenseMessage(IWin32Window owner, AdPlanTypes subscriptionPlanType, bool enforceLicenseLimits, MessageBoxIcon icon) => DialogResult.OK;
		}
	}
}

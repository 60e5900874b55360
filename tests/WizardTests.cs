using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaStubs.ActiveDirectory;
using GarsaviaStubs.GarsaviaApi;
using Newtonsoft.Json;
using Xunit;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Concrete.UIControllers;
using ZalroLia.Concrete.Validators;
using ZalroLia.Models;
using ZalroLia.Pages;
using ZalroLia.Wizard;
using ZalroLia.Wizard.ContentPages;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace Security.Tests
{
	/// <summary>
	/// The setup wizard's controller over its real form and frames, with the real NIST choice,
	/// business words and notification steps; the other steps are plain pages that let the wizard
	/// through. The licence is the API stand-in's: no plan. And the first scan over the sample domain.
	/// </summary>
	public class WizardTests : IDisposable
	{
		private readonly string apiDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private readonly string directoryFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		private readonly GarsaviaApiClientStandIn api;
		private readonly LoggerService logger = new LoggerService(new DateTimeProvider());
		private readonly Store store = new Store();
		private readonly Boxes boxes = new Boxes();
		private readonly GarsaviaLicenseManager licence;
		private OneClickNistOptionPage nistPage;
		private AdminNotificationsSettingsPageController notifications;
		private PasswordPolicySettingsPage policyPage;

		public WizardTests()
		{
			api = new GarsaviaApiClientStandIn(apiDir);
			licence = new GarsaviaLicenseManager(api, store, store, logger);
			((GarsaviaForAdSharedSettingsV5)store.Stored.SharedSettings).MonitoringPolicies.Add(new MonitoringPolicy { Id = "p1", Name = "Default", IsDefault = true });
		}

		public void Dispose()
		{
			File.Delete(directoryFile);
			if (Directory.Exists(apiDir))
			{
				Directory.Delete(apiDir, true);
			}
		}

		[Fact]
		public void Custom_and_nist_flows_go_page_by_page_and_stop_on_invalid_pages()
		{
			// The walk begins behind the licence step (index 2), which the refused key holds shut.
			var wizard = NewWizard(t => t == PageContentType.ProductSubscription ? throw new InvalidOperationException("licence step reached") : (IContentPage)new Plain(t));
			typeof(SetupWizardFormController).GetProperty(nameof(SetupWizardFormController.ActivePageIndex)).GetSetMethod(true).Invoke(wizard, new object[] { 3 });
			wizard.Shown();
			Assert.Equal(PageContentType.MonitoredEntities, wizard.ActiveContentPage.ContentType);
			Walk(wizard, 1);
			Assert.Equal("Step 4 of 9: If you are using", ((InnerWizardPage)wizard.ActivePage).HeaderText.Substring(0, 29));

			// No choice yet: Next stays on the NIST step.
			wizard.Next();
			Assert.Equal(PageContentType.OneClickNist, wizard.ActiveContentPage.ContentType);
			nistPage.ConfigureForNist = false;
			Assert.Equal(new[] { PageContentType.PasswordChangeSettings, PageContentType.PasswordMonitoringSettings, PageContentType.PasswordPolicySettings }, Walk(wizard, 3));

			// A minimum length not below the maximum keeps the wizard on the policy step.
			policyPage.MinimumPasswordLengthEnabled = policyPage.MaximumPasswordLengthEnabled = true;
			policyPage.MinimumPasswordLength = 20;
			policyPage.MaximumPasswordLength = 12;
			wizard.Next();
			Assert.Equal(PageContentType.PasswordPolicySettings, wizard.ActiveContentPage.ContentType);
			policyPage.MaximumPasswordLength = 64;
			Assert.Equal(PageContentType.AdminNotificationSettings, Walk(wizard, 1)[0]);

			// An empty or bad address list keeps the wizard on the notification step.
			wizard.Next();
			notifications.ViewContext.TextBoxNotificationEmailAddresses.Text = "not an address";
			notifications.ValidationTimerExpired();
			wizard.Next();
			Assert.Equal(PageContentType.AdminNotificationSettings, wizard.ActiveContentPage.ContentType);
			notifications.ViewContext.TextBoxNotificationEmailAddresses.Text = "admin@garsavia.test";
			notifications.ValidationTimerExpired();
			Assert.Equal(new[] { PageContentType.Testing, PageContentType.WizardEnd }, Walk(wizard, 2));

			// Back to the NIST step, then the NIST flow.
			while (wizard.ActiveContentPage?.ContentType != PageContentType.OneClickNist)
			{
				wizard.Back();
			}
			Assert.False(nistPage.OptionSelected);
			nistPage.ConfigureForNist = true;
			Assert.Equal(new[] { PageContentType.SpecificBusinessWords, PageContentType.PasswordMonitoringSettings, PageContentType.AdminNotificationSettings, PageContentType.Testing, PageContentType.WizardEnd },
				Walk(wizard, 5));
			Assert.Equal(SetupWizardCloseResult.WizardComplete, wizard.BeforeFormClose(CloseReason.UserClosing));

			var saved = (GarsaviaForAdSharedSettingsV5)store.Stored.SharedSettings;
			Assert.True(saved.InitialSetupComplete && saved.General.NistComplianceSelected);
			Assert.True(saved.DefaultMonitoringPolicy.PasswordPolicy.FuzzyPasswordMatching && saved.DefaultMonitoringPolicy.PasswordPolicy.EnforceOnPasswordChange);
			Assert.Equal(new[] { "admin@garsavia.test" }, saved.Administration.AdministrativeNotificationEmailAddresses);
		}

		[Fact]
		public void The_refused_key_stops_the_wizard_at_the_subscription_step()
		{
			var subscription = new ProductSubscriptionPageController(store, new Handler(), boxes, null, new NoRun(), null, new VolatileAppState(store, new ApiKeyValidator(api), licence), api, licence, logger,
				new ProductSubscriptionContentValidator(new ApiKeyValidator(api)));
			var wizard = NewWizard(t => t == PageContentType.ProductSubscription ? new ProductSubscriptionPage(subscription) : (IContentPage)new Plain(t));
			wizard.Shown();
			Walk(wizard, 2);
			var page = (ProductSubscriptionPage)wizard.ActiveContentPage;
			wizard.Next();
			page.TextBoxApiKey.Text = "GARS-1234-ABCD-5678";
			subscription.ApiKeyValidationTimerExpired();
			wizard.Next();
			Assert.Equal(2, wizard.ActivePageIndex);
			Assert.Equal("The product key is INVALID.", page.LabelLicenseStatusDetail.Text);
			Assert.Equal(SetupWizardCloseResult.Incomplete, wizard.BeforeFormClose(CloseReason.UserClosing));
			Assert.False(store.Stored.SharedSettings.InitialSetupComplete);
		}

		[Fact]
		public void Initial_scan_gives_the_sample_users_verdicts_and_flags()
		{
			var directory = new JsonDirectoryAdDataAccessProvider(directoryFile);
			var scan = new InitialScanProvider(directory, api, licence, new Inline(), new DateTimeProvider(), logger);
			InitialScanResults results = null;
			var progress = new List<string>();
			scan.ExecuteScanAsync(CancellationToken.None, (total, done, text) => progress.Add(text), r => results = r);

			Assert.Null(results.Error);
			var users = results.Items.ToDictionary(x => x.AccountName);
			Assert.Equal(12, users.Count);
			Assert.Equal(new[] { "alice.martin", "bob.nguyen", "carol.diaz", "dave.okafor", "henry.adams", "ivy.chen" },
				users.Values.Where(x => x.BadPasswordText == "Compromised").Select(x => x.AccountName).OrderBy(x => x));
			Assert.Equal(1, users["alice.martin"].NumberOfAccountsWithSameHash);
			Assert.Equal(users["alice.martin"].Sha2OfNtlmHash, users["dave.okafor"].Sha2OfNtlmHash);
			Assert.True(users["grace.hopper"].IsAdministrator && users["svc.backup"].PasswordNeverExpires);
			Assert.Equal("Weak", users["jack.brown"].BadPasswordText);
			Assert.Contains("Checking: henry.adams", progress);
			// No plan: the results say so, and the results form shows the licence message.
			Assert.True(results.ExceededLicensedUserCount);

			var cancelled = new CancellationTokenSource();
			cancelled.Cancel();
			scan.ExecuteScanAsync(cancelled.Token, (total, done, text) => { }, r => results = r);
			Assert.IsAssignableFrom<OperationCanceledException>(results.Error);
		}

		private SetupWizardFormController NewWizard(Func<PageContentType, IContentPage> otherPages)
		{
			var controller = new SetupWizardFormController(t => Page(t, otherPages), store, new Handler(), () => new OuterWizardPage(), () => new InnerWizardPage(), boxes,
				new NoRun(), null, null, new VolatileAppState(store, new ApiKeyValidator(api), licence), api, licence, logger);
			new SetupWizardForm(controller);
			return controller;
		}

		private IContentPage Page(PageContentType type, Func<PageContentType, IContentPage> otherPages)
		{
			switch (type)
			{
				case PageContentType.OneClickNist:
					return nistPage = new OneClickNistOptionPage(new OneClickNistOptionPageController(store, new Handler(), boxes, null, new NoRun(), null, null, api, licence, logger));
				case PageContentType.SpecificBusinessWords:
					return new BusinessSpecificWordsPage(new BusinessSpecificWordsPageController(store, new Handler(), boxes, new NoRun(), null, null, null, api, licence, logger));
				case PageContentType.PasswordPolicySettings:
					return policyPage = new PasswordPolicySettingsPage(new PasswordPoliciesPageController(store, new Handler(), boxes, null, new NoRun(), null, null, api, licence, logger,
						new MonitoringPolicyContentValidator()), null);
				case PageContentType.AdminNotificationSettings:
					notifications = new AdminNotificationsSettingsPageController(store, new Handler(), boxes, null, new NoRun(), null, null, api, licence, logger,
						new AdminNotificationSettingsContentValidator(new EmailSyntax()));
					return new AdminNotificationSettingsPage(notifications);
				default:
					return otherPages(type);
			}
		}

		/// <summary>
		/// Presses Next the given number of times; the content type after each press.
		/// </summary>
		private static PageContentType[] Walk(SetupWizardFormController wizard, int steps)
		{
			return Enumerable.Range(0, steps).Select(_ =>
			{
				wizard.Next();
				return wizard.ActiveContentPage?.ContentType ?? (wizard.ActivePageIndex == 0 ? PageContentType.WizardWelcome : PageContentType.WizardEnd);
			}).ToArray();
		}

		/// <summary>
		/// A wizard step that takes and gives nothing.
		/// </summary>
		private class Plain : UserControl, IWizardPageContent
		{
			public Plain(PageContentType type) { ContentType = type; }
			public event EventHandler ValidationExecuted { add { } remove { } }
			public UserControl AsUserControl => this;
			public PageContentType ContentType { get; }
			public bool IsValid => true;
			public bool CanGoBack => true;
			public bool HasUnsavedChanges => false;
			public void ConfigureForWizard(PageContentType contentType) { }
			public void LoadSettings(GarsaviaForAdCompositeSettings settings) { }
			public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction) => true;
			public bool SaveChanges(bool wait = false) => true;
			public void RevertChanges() { }
		}

		private class NoRun : ITaskFactory
		{
			public ITaskAction Create(Action action) => null;
			public ITaskAction Run(Action action) => null;
		}

		private class Inline : ITaskFactory
		{
			public ITaskAction Create(Action action) => null;
			public ITaskAction Run(Action action) { action(); return null; }
		}

		private class Store : ICompositeSettingsProvider, IReadOnlySharedSettingsProvider
		{
			public GarsaviaForAdCompositeSettings Stored = new GarsaviaForAdCompositeSettings();
			public string CurrentDomainDnsName => "garsavia.test";
			public GarsaviaForAdCompositeSettings Load(bool ignoreCache = false) => Copy(Stored);
			public GarsaviaForAdSharedSettings Load(string domainDnsName = null) => Copy(Stored).SharedSettings;
			public GarsaviaForAdSharedSettings LoadForDomainWithoutCache(string domainDnsName) => Copy(Stored).SharedSettings;
			public void Save(GarsaviaForAdCompositeSettings settings) => Stored = Copy(settings);
			public bool CanSave(List<string> errors = null) => true;
			public IEnumerable<GarsaviaAdServer> GetServerContainers(bool includeThisServer, bool includeOfflineServers, bool includeOlderVersions) => new GarsaviaAdServer[0];
			public GarsaviaAdCurrentDelegate LoadCurrentDelegateData() => null;

			private static GarsaviaForAdCompositeSettings Copy(GarsaviaForAdCompositeSettings s) => new GarsaviaForAdCompositeSettings
			{
				SharedSettings = JsonConvert.DeserializeObject<GarsaviaForAdSharedSettingsV5>(JsonConvert.SerializeObject(s.SharedSettings)),
				LocalSettings = s.LocalSettings
			};
		}

		private class Boxes : IMessageBoxProvider
		{
			public DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => DialogResult.Yes;
			public DialogResult ShowScrollingMessageOk(IWin32Window owner, string message, MessageBoxIcon icon) => DialogResult.OK;
			public void ShowCannotUpdateSettingsMessage(IWin32Window owner, string[] availableServers) { }
			public DialogResult ShowInsufficientLicenseMessage(IWin32Window owner, AdPlanTypes planType, bool enforce, MessageBoxIcon icon) => DialogResult.OK;
		}

		private class Handler : ISecurityProblemHandler
		{
			public bool Enabled { get; set; }
			public IMainFormView MainFormView { get; set; }
			public T Execute<T>(Func<T> func) => func();
			public void Execute(Action action) => action();
			public void Dispose() { }
		}

		private class EmailSyntax : IEmailAddressSyntaxValidator
		{
			public bool Validate(string emailAddress) => emailAddress.Contains("@") && !emailAddress.Contains(" ");
		}
	}
}

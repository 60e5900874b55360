using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.ActiveDirectory;
using GarsaviaSharedCode.Concrete.CredentialManagement;
using GarsaviaSharedCode.Concrete.EntitySearch;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Concrete.PolicyEnforcement;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.PolicyEnforcement;
using GarsaviaStubs.ActiveDirectory;
using GarsaviaStubs.GarsaviaApi;
using Newtonsoft.Json;
using Xunit;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete.UIControllers;
using ZalroLia.Concrete.Validators;
using ZalroLia.Models;
using ZalroLia.Pages;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace Security.Tests
{
	/// <summary>
	/// General Settings, Product Subscription and Testing pages with their real controllers over
	/// in-memory settings and the API stand-in. The General Settings page reads the log verbosity
	/// from the registry, hence the collection.
	/// </summary>
	[Collection("Registry and console")]
	public class SettingsPagesTests : IDisposable
	{
		private readonly string directoryFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		private readonly string apiDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private readonly GarsaviaApiClientStandIn api;
		private readonly LoggerService logger = new LoggerService(new DateTimeProvider());
		private readonly MemorySettings store = new MemorySettings();
		private readonly Boxes boxes = new Boxes();

		public SettingsPagesTests()
		{
			api = new GarsaviaApiClientStandIn(apiDir);
			V5(store.Stored).Administration.AdministrativeNotificationEmailAddresses.Add("admin@garsavia.test");
			store.Stored.LocalSettings.ProxySettings = new GarsaviaForAdLocalSettings.GarsaviaForAdProxySettings { ServerHost = "127.0.0.1", ServerPort = 3128, Username = "proxyuser" };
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
		public void General_settings_load_the_directory_and_proxy_settings_and_save_every_tab()
		{
			var (page, controller) = NewGeneralPage();
			Assert.Equal("admin@garsavia.test", page.TextBoxNotificationEmailAddresses.Text);
			Assert.Equal(new[] { "127.0.0.1", "3128", "proxyuser" }, new[] { page.TextBoxProxyAddress.Text, page.TextBoxProxyPort.Text, page.TextBoxProxyUser.Text });
			Assert.False(controller.IsDirty);

			page.EnsureNistCompliance = true;
			page.TextBoxNotificationEmailAddresses.Text = "admin@garsavia.test\r\nsecops@garsavia.test";
			page.AlternateCredentialProviderGuid = "{8AF662BF-65A0-4D0A-A540-A338A999D36F}";
			page.CustomPasswordDictionaryEnabled = true;
			page.CustomPasswordDictionaryEntries = new[] { "garsavia", " " };
			page.ApplyEmailServerSettings(new GarsaviaApiEmailServerSettingsData { SmtpHost = "smtp.garsavia.test", SmtpPort = 587, SenderEmailAddress = "alerts@garsavia.test" });
			page.TimeoutValue = 45000;
			page.TextBoxProxyPort.Text = "3129";
			page.CrowdstrikeSiemEnabled = true;
			Assert.True(controller.IsDirty && page.ButtonSave.Enabled);
			controller.SaveSettings();

			Assert.False(controller.IsDirty);
			var saved = V5(store.Stored);
			Assert.Equal(new[] { "admin@garsavia.test", "secops@garsavia.test" }, saved.Administration.AdministrativeNotificationEmailAddresses);
			Assert.Equal(new[] { "garsavia" }, saved.CustomPasswordDictionary.DictionaryEntries);
			Assert.True(saved.General.NistComplianceSelected && saved.General.CrowdstrikeSiemEnabled && saved.CustomPasswordDictionary.Enabled);
			Assert.Equal(3129, store.Stored.LocalSettings.ProxySettings.ServerPort);

			var (reopened, _) = NewGeneralPage();
			Assert.Equal("{8AF662BF-65A0-4D0A-A540-A338A999D36F}", reopened.AlternateCredentialProviderGuid);
			Assert.Equal("smtp.garsavia.test", reopened.GatherSmtpServerSettings().SmtpHost);
			Assert.Equal(45000, reopened.TimeoutValue);
		}

		[Fact]
		public void General_settings_are_not_saved_while_an_address_or_provider_guid_is_invalid()
		{
			var (page, controller) = NewGeneralPage();
			foreach (var addresses in new[] { "admin@garsavia.test\r\nnot an email", "" })
			{
				page.TextBoxNotificationEmailAddresses.Text = addresses;
				controller.ValidationTimerExpired();
				Assert.False(controller.IsValid || page.ButtonSave.Enabled);
				controller.SaveSettings();
			}
			page.TextBoxNotificationEmailAddresses.Text = "admin@garsavia.test";
			page.WhitelistedCredentialProviderGuids = new[] { "not-a-guid" };
			controller.SaveSettings();
			Assert.Equal(0, store.Saves);

			page.WhitelistedCredentialProviderGuids = new[] { Guid.NewGuid().ToString("B") };
			controller.SaveSettings();
			Assert.True(controller.IsValid);
			Assert.Equal(1, store.Saves);
		}

		[Fact]
		public void Email_server_check_and_connection_test_go_through_the_api()
		{
			var (page, controller) = NewGeneralPage();
			controller.VerifyEmailServerSettings(new GarsaviaApiEmailServerSettingsData { SmtpHost = "smtp.garsavia.test", SmtpPort = 25, SenderEmailAddress = "nobody" });
			Assert.Contains("sender email address is not valid", boxes.Last);
			controller.VerifyEmailServerSettings(new GarsaviaApiEmailServerSettingsData { SmtpHost = "smtp.garsavia.test", SmtpPort = 25, SenderEmailAddress = "alerts@garsavia.test" });
			Assert.Contains("were verified", boxes.Last);

			page.GarsaviaApiEndpoint = "not an address";
			controller.TestGarsaviaApiConnection();
			Assert.StartsWith("Unable to connect", page.LabelTestGarsaviaApiConnectionStatus.Text);
			controller.UseDefaultGarsaviaApiEndpoint();
			controller.TestGarsaviaApiConnection();
			Assert.Equal(ExternalNetworkAccessChecker.DefaultApiEndpoint, page.GarsaviaApiEndpoint);
			Assert.Equal("Connection successful.", page.LabelTestGarsaviaApiConnectionStatus.Text);
		}

		[Fact]
		public void Product_subscription_shows_the_refused_key_and_does_not_store_it()
		{
			var controller = new ProductSubscriptionPageController(store, new Handler(), boxes, null, null, null, new KeyState(api), api, null, logger,
				new ProductSubscriptionContentValidator(new ApiKeyValidator(api)));
			var page = new ProductSubscriptionPage(controller);
			controller.LoadSettings();
			Assert.Equal("The product key is MISSING.", page.LabelLicenseStatusDetail.Text);

			page.TextBoxApiKey.Text = "GARS-1234-ABCD-5678";
			Assert.True(controller.IsDirty && page.ValidationTimerEnabled);
			controller.ApiKeyValidationTimerExpired();
			Assert.Equal(new[] { "NOT ACTIVE", "The product key is INVALID." }, new[] { page.LabelLicenseStatus.Text, page.LabelLicenseStatusDetail.Text });
			Assert.False(controller.IsValid || page.ButtonSave.Enabled || page.PanelSubscriptionDetails.Visible);

			controller.SaveSettings();
			Assert.False(page.SaveSettings(store.Load(), SetupWizardDirectionType.Forward));
			Assert.True(page.SaveSettings(store.Load(), SetupWizardDirectionType.Back));
			Assert.Equal(0, store.Saves);
		}

		[Fact]
		public void Password_checker_gives_the_test_pages_verdicts()
		{
			var directory = new JsonDirectoryAdDataAccessProvider(directoryFile);
			var settings = V5(store.Stored);
			var policy = new MonitoringPolicy { Id = "default", Name = "Default", IsDefault = true };
			policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
			policy.PasswordPolicy.MinimumPasswordLengthPolicy = new MinimumPasswordLength { Enabled = true, MinimumLength = 8 };
			settings.MonitoringPolicies.Add(policy);
			settings.CustomPasswordDictionary = new CustomPasswordDictionarySettings { Enabled = true, DictionaryEntries = new[] { "garsavia" } };
			var checker = new ActiveDirectoryPasswordChecker(api, store, new MonitoredUserEnumerator(directory, new ActiveDirectoryUserLoader(), logger, () => new StopwatchWrapper()),
				() => new AdAccessIssueStatusReporter(logger), logger);
			var builder = new ActiveDirectoryUserCredentialBuilder(new EntityFinder(directory, new ActiveDirectoryUserLoader()));

			string Check(string name, string password)
			{
				var user = builder.BuildBySamAccountNameUpnOrNativeGuid(name, null);
				if (user == null)
				{
					return "not found";
				}
				user.Password = password;
				var result = checker.CheckPasswordOperation(new CheckPasswordOperationContext(store.Load(), null, user, null, false, true));
				return result.DidNotCheck ? "did not check" : $"{result.PasswordIntegrity} {new PasswordRejectionReasonTranslator().GetRejectionReasons(result.MatchResults).GetCompromisedOrOutOfPolicyType()}";
			}

			Assert.Equal("Error Compromised", Check("alice.martin", "Password123!"));
			Assert.Equal("Valid None", Check("alice.martin@garsavia.test", "Quiet-Harbor-Lantern-42"));
			Assert.Equal("Error PolicyNoncompliant", Check("bob.nguyen", "MyGarsavia-Lantern"));
			Assert.Equal("Error PolicyNoncompliant", Check("bob.nguyen", "Qz7!x"));
			Assert.Equal("did not check", Check("grace.hopper", "Quiet-Harbor-Lantern-42"));
			Assert.Equal("not found", Check("nobody.here", "Password123!"));
		}

		[Fact]
		public void Test_page_does_not_start_a_check_while_the_key_is_refused()
		{
			int workers = 0;
			var controller = new TestPageController(() => null, () => { workers++; return new BackgroundWorkerWrapper(); }, null, store, new Handler(), boxes,
				null, null, null, new KeyState(api), api, null, logger, () => new AdAccessIssueStatusReporter(logger), new PasswordRejectionReasonTranslator());
			var page = new TestPage(controller);
			page.TextBoxUsername.Text = "alice.martin";
			page.TextBoxPassword.Text = "Password123!";
			Assert.True(page.ButtonTest.Enabled);

			controller.StartOrStopTest();
			Assert.Contains("You cannot perform this action", boxes.Last);
			Assert.Equal(0, workers);
			Assert.Equal("Test", page.ButtonTest.Text);
		}

		private (GeneralSettingsPage, GeneralSettingsPageController) NewGeneralPage()
		{
			var controller = new GeneralSettingsPageController(store, new Handler(), boxes, null, null, null, new KeyState(api), api, null, logger,
				new AdminNotificationSettingsContentValidator(new EmailSyntax()));
			var page = new GeneralSettingsPage(controller, null);
			controller.LoadSettings();
			return (page, controller);
		}

		private static GarsaviaForAdSharedSettingsV5 V5(GarsaviaForAdCompositeSettings settings) => (GarsaviaForAdSharedSettingsV5)settings.SharedSettings;

		private class MemorySettings : ICompositeSettingsProvider
		{
			public GarsaviaForAdCompositeSettings Stored = new GarsaviaForAdCompositeSettings();
			public int Saves;
			public string CurrentDomainDnsName => "garsavia.test";
			public GarsaviaForAdCompositeSettings Load(bool ignoreCache = false) => Copy(Stored);
			public void Save(GarsaviaForAdCompositeSettings settings) { Stored = Copy(settings); Saves++; }
			public bool CanSave(List<string> errors = null) => true;
			public IEnumerable<GarsaviaAdServer> GetServerContainers(bool includeThisServer, bool includeOfflineServers, bool includeOlderVersions) => new GarsaviaAdServer[0];
			public GarsaviaAdCurrentDelegate LoadCurrentDelegateData() => null;

			private static GarsaviaForAdCompositeSettings Copy(GarsaviaForAdCompositeSettings s) => new GarsaviaForAdCompositeSettings
			{
				SharedSettings = JsonConvert.DeserializeObject<GarsaviaForAdSharedSettingsV5>(JsonConvert.SerializeObject(s.SharedSettings)),
				LocalSettings = JsonConvert.DeserializeObject<GarsaviaForAdLocalSettings>(JsonConvert.SerializeObject(s.LocalSettings))
			};
		}

		private class Boxes : IMessageBoxProvider
		{
			public string Last = "";
			public DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { Last = message; return DialogResult.OK; }
			public DialogResult ShowScrollingMessageOk(IWin32Window owner, string message, MessageBoxIcon icon) { Last = message; return DialogResult.OK; }
			public void ShowCannotUpdateSettingsMessage(IWin32Window owner, string[] availableServers) => Last = "cannot update";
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

		/// <summary>
		/// The key status as the console keeps it: whatever the API says of the stored key.
		/// </summary>
		private class KeyState : IVolatileAppState
		{
			private readonly GarsaviaApiClientStandIn api;
			public KeyState(GarsaviaApiClientStandIn api) { this.api = api; }
			public ApiKeyStatus KeyStatus => new ApiKeyValidator(api).ValidateAndReturnResult("GARS-1234-ABCD-5678").KeyStatus;
		}

		private class EmailSyntax : IEmailAddressSyntaxValidator
		{
			public bool Validate(string emailAddress) => emailAddress.Contains("@") && !emailAddress.Contains(" ");
		}
	}
}

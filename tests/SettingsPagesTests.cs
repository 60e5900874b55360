using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.PolicyEnforcement;
using Xunit;
using ZalroLia.Abstract;
using ZalroLia.Models;
using ZalroLia.Pages;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace Security.Tests
{
	/// <summary>
	/// General Settings, Product Subscription and Testing pages as the console's page factory makes
	/// them, over the settings in the directory and the registry and the API stand-in (every key refused).
	/// </summary>
	[Collection("Registry and console")]
	public class SettingsPagesTests : ConsoleTestBase
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from this one
		/// notification address and this proxy.
		/// </summary>
		public SettingsPagesTests()
		{
			var provider = container.Resolve<ICompositeSettingsProvider>();
			var settings = provider.Load(true);
			((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).Administration.AdministrativeNotificationEmailAddresses.Add("admin@garsavia.test");
			settings.LocalSettings.ProxySettings = new GarsaviaForAdLocalSettings.GarsaviaForAdProxySettings { ServerHost = "127.0.0.1", ServerPort = 3128, Username = "proxyuser" };
			provider.Save(settings);
		}

		[Fact]
		public void General_settings_load_the_directory_and_proxy_settings_and_save_every_tab()
		{
			using (var form = new Form())
			{
				var page = Show<GeneralSettingsPage>(form, PageContentType.GeneralSettings);
				Assert.Equal("admin@garsavia.test", page.TextBoxNotificationEmailAddresses.Text);
				Assert.Equal(new[] { "127.0.0.1", "3128", "proxyuser" }, new[] { page.TextBoxProxyAddress.Text, page.TextBoxProxyPort.Text, page.TextBoxProxyUser.Text });
				// A page just loaded from storage must report no unsaved changes.
				Assert.False(page.HasUnsavedChanges);

				page.EnsureNistCompliance = true;
				page.TextBoxNotificationEmailAddresses.Text = "admin@garsavia.test\r\nsecops@garsavia.test";
				page.AlternateCredentialProviderGuid = "{8AF662BF-65A0-4D0A-A540-A338A999D36F}";
				page.CustomPasswordDictionaryEnabled = true;
				// The whitespace-only entry must be dropped on save. Only "garsavia" is expected
				// back.
				page.CustomPasswordDictionaryEntries = new[] { "garsavia", " " };
				page.ApplyEmailServerSettings(new GarsaviaApiEmailServerSettingsData { SmtpHost = "smtp.garsavia.test", SmtpPort = 587, SenderEmailAddress = "alerts@garsavia.test" });
				page.TimeoutValue = 45000;
				page.TextBoxProxyPort.Text = "3129";
				page.CrowdstrikeSiemEnabled = true;
				// Validation runs on a timer. Until it stops, the Save button's state is not
				// settled.
				ConsoleForms.WaitFor(() => !page.ValidationTimerEnabled);
				Assert.True(page.HasUnsavedChanges && page.ButtonSave.Enabled);
				page.Button("Save").PerformClick();
				Assert.False(page.HasUnsavedChanges);
			}

			var saved = container.StoredSettings();
			Assert.Equal(new[] { "admin@garsavia.test", "secops@garsavia.test" }, saved.Administration.AdministrativeNotificationEmailAddresses);
			Assert.Equal(new[] { "garsavia" }, saved.CustomPasswordDictionary.DictionaryEntries);
			Assert.True(saved.General.NistComplianceSelected && saved.General.CrowdstrikeSiemEnabled && saved.CustomPasswordDictionary.Enabled);
			// The proxy port is a local setting, typed as text and read back as the number 3129.
			Assert.Equal(3129, container.Resolve<ICompositeSettingsProvider>().Load(true).LocalSettings.ProxySettings.ServerPort);
			// The provider GUID, SMTP host and timeout are checked on a freshly made page rather
			// than in the stored shared settings.
			using (var form = new Form())
			{
				var reopened = Show<GeneralSettingsPage>(form, PageContentType.GeneralSettings);
				Assert.Equal("{8AF662BF-65A0-4D0A-A540-A338A999D36F}", reopened.AlternateCredentialProviderGuid);
				Assert.Equal("smtp.garsavia.test", reopened.GatherSmtpServerSettings().SmtpHost);
				Assert.Equal(45000, reopened.TimeoutValue);
			}
		}

		[Fact]
		public void General_settings_are_not_saved_while_an_address_or_provider_guid_is_invalid()
		{
			using (var form = new Form())
			{
				var page = Show<GeneralSettingsPage>(form, PageContentType.GeneralSettings);
				// Both a list with one bad address and an empty list must leave Save disabled and
				// make SaveChanges return false.
				foreach (var addresses in new[] { "admin@garsavia.test\r\nnot an email", "" })
				{
					page.TextBoxNotificationEmailAddresses.Text = addresses;
					ConsoleForms.WaitFor(() => !page.ValidationTimerEnabled);
					Assert.False(page.ButtonSave.Enabled || page.SaveChanges());
				}
				page.TextBoxNotificationEmailAddresses.Text = "admin@garsavia.test";
				page.WhitelistedCredentialProviderGuids = new[] { "not-a-guid" };
				Assert.False(page.SaveChanges());
				// The stored list may be null, so it is compared as an empty array.
				Assert.Empty(container.StoredSettings().General.WhitelistedCredentialProviderGuids ?? new string[0]);

				// The "B" format is the braced form, the same shape as the provider GUID above.
				var guid = Guid.NewGuid().ToString("B");
				page.WhitelistedCredentialProviderGuids = new[] { guid };
				Assert.True(page.SaveChanges());
				Assert.Equal(new[] { guid }, container.StoredSettings().General.WhitelistedCredentialProviderGuids);
			}
		}

		[Fact]
		public void General_settings_list_this_server_and_another_online_one_as_delegate_candidates()
		{
			string machineId = container.Resolve<IMachinePersistentSettings>().MachineId;
			// Two server records with a heartbeat now. The display name is the upper-cased ID.
			foreach (string id in new[] { machineId, "peer" })
			{
				container.Resolve<IAdDataAccessProvider>().WriteUrlPayload(AdContainerId.GarsaviaServer(id).DistinguishedName.ToString(),
					new GarsaviaAdServer { MachineId = id, ServerName = id.ToUpper(), GarsaviaForAdVersion = "1.0.0.0", LastHeartbeatUtc = DateTime.UtcNow });
			}
			container.ChangeSettings(s => s.General.DelegateServerMachineId = machineId);
			using (var form = new Form())
			{
				var page = Show<GeneralSettingsPage>(form, PageContentType.GeneralSettings);
				var servers = (ComboBox)page.Descendants().Single(x => x.Name == "comboBoxDelegateServer");
				// Both lists are sorted, so the combo box's own order is not asserted.
				Assert.Equal(new[] { machineId.ToUpper(), "PEER" }.OrderBy(x => x), servers.Items.Cast<GarsaviaAdServer>().Select(x => x.ServerName).OrderBy(x => x));
				Assert.Equal(machineId, page.DelegateServer);
			}
		}

		[Fact]
		public void Product_subscription_shows_the_refused_key_and_does_not_store_it()
		{
			using (var form = new Form())
			{
				var page = Show<ProductSubscriptionPage>(form, PageContentType.ProductSubscription);
				// Nothing is stored yet, so the key reads as missing.
				Assert.Equal("The product key is MISSING.", page.LabelLicenseStatusDetail.Text);

				page.TextBoxApiKey.Text = "GARS-1234-ABCD-5678";
				Assert.True(page.HasUnsavedChanges && page.ValidationTimerEnabled);
				ConsoleForms.WaitFor(() => !page.ValidationTimerEnabled);
				Assert.Equal(new[] { "NOT ACTIVE", "The product key is INVALID." }, new[] { page.LabelLicenseStatus.Text, page.LabelLicenseStatusDetail.Text });
				Assert.False(page.IsValid || page.ButtonSave.Enabled || page.PanelSubscriptionDetails.Visible);

				Assert.False(page.SaveChanges());
				var settings = container.Resolve<ICompositeSettingsProvider>().Load(true);
				// With the key refused, moving forward is refused but moving back is allowed. In
				// neither case is the key stored.
				Assert.False(page.SaveSettings(settings, SetupWizardDirectionType.Forward));
				Assert.True(page.SaveSettings(settings, SetupWizardDirectionType.Back));
				Assert.Null(container.StoredSettings().ApiKey);
			}
		}

		[Fact]
		public void Testing_page_refuses_a_check_while_the_key_is_refused_and_shows_the_verdict_behind_it()
		{
			var policy = new MonitoringPolicy { Id = "default", Name = "Default", IsDefault = true };
			policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
			container.ChangeSettings(s => { s.ApiKey = "GARS-1234-ABCD-5678"; s.MonitoringPolicies.Add(policy); });
			using (var form = new Form())
			{
				var page = Show<TestPage>(form, PageContentType.Testing);
				page.TextBoxUsername.Text = "alice.martin";
				page.TextBoxPassword.Text = "Password123!";
				page.Button("Test").PerformClick();
				// The click stops at the licence check: one message, no result shown, and the
				// button text unchanged.
				Assert.Equal("You cannot perform this action because your Product Key is invalid.", messageBox.Messages.Single());
				Assert.False(page.LabelTestResult.Visible);
				Assert.Equal("Test", page.ButtonTest.Text);

				// Behind the licence: what the Test button starts after its key check, on the page's own
				// controller: the worker's check, then its completion on the page.
				var controller = page.Field("controller");
				// The page's checker factory is invoked to get the checker the page would use.
				var checker = ((Func<IActiveDirectoryPasswordChecker>)controller.Field("passwordChangeCheckerFactory"))();
				var work = new DoWorkEventArgs(Tuple.Create(new PasswordCheckParams { UsernameToCheck = "alice.martin", PasswordToCheck = "Password123!" },
					checker, new CheckPasswordOperationContext(null, null, null, null, false, false)));
				// The private handlers are reached by name, so renaming them or the field breaks
				// this test.
				controller.Call("backgroundWorkerTester_DoWork", null, work);
				// The worker's result is passed on with no error and no cancellation, as a normal
				// completion would.
				controller.Call("backgroundWorkerTester_RunWorkerCompleted", null, new RunWorkerCompletedEventArgs(work.Result, null, false));
				Assert.True(page.LabelTestResult.Visible && page.PictureBoxBad.Visible);
				Assert.Equal("Password Compromised", page.LabelTestResult.Text);
			}
		}

		/// <summary>
		/// The page comes from the console's page factory and is shown on a form so it loads as it
		/// would in the console.
		/// </summary>
		private T Show<T>(Form form, PageContentType type) where T : Control
		{
			var page = (T)container.Resolve<Func<PageContentType, IContentPage>>()(type);
			form.Controls.Add(page);
			form.Show();
			return page;
		}
	}
}

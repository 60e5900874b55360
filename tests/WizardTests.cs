using System;
using System.DirectoryServices;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.Ldap;
using Xunit;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete.UIControllers;
using ZalroLia.Dialogs;
using ZalroLia.Models;
using ZalroLia.Wizard;
using ZalroLia.Wizard.ContentPages;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace Security.Tests
{
	/// <summary>
	/// The setup wizard's real steps, the first scan over the sample domain and its results form's
	/// remediations, from the console's own container. The licence is the API stand-in's: no plan.
	/// </summary>
	[Collection("Registry and console")]
	public class WizardTests : ConsoleTestBase
	{
		[Fact]
		public void Custom_and_nist_flows_go_page_by_page_and_stop_on_invalid_pages()
		{
			// The default policy monitors the Staff OU, so the monitored entities step lets the wizard on.
			var staff = new MonitoringPolicy { Id = "p1", Name = "Default", IsDefault = true };
			staff.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { DisplayName = "Staff", Path = "OU=Staff,DC=garsavia,DC=test" } };
			container.ChangeSettings(s => s.MonitoringPolicies.Add(staff));
			// The concrete controller is needed for ActivePageIndex and for Next and Back.
			var wizard = (SetupWizardFormController)container.Resolve<ISetupWizardFormController>();
			using (var form = new SetupWizardForm(wizard))
			{
				// The walk begins behind the licence step (index 2), which the refused key holds shut.
				typeof(SetupWizardFormController).GetProperty(nameof(SetupWizardFormController.ActivePageIndex)).GetSetMethod(true).Invoke(wizard, new object[] { 3 });
				form.Show();
				Assert.Equal(PageContentType.MonitoredEntities, wizard.ActiveContentPage.ContentType);
				Walk(wizard, 1);
				// "Step 4 of 9: " is 13 characters, plus 16 for "If you are using", making 29. A
				// shorter header would throw.
				Assert.Equal("Step 4 of 9: If you are using", ((InnerWizardPage)wizard.ActivePage).HeaderText.Substring(0, 29));

				// No choice yet: Next stays on the NIST step.
				wizard.Next();
				// The cast holds only because Next without a choice left the wizard on this page.
				var nist = (OneClickNistOptionPage)wizard.ActiveContentPage;
				nist.ConfigureForNist = false;
				Assert.Equal(new[] { PageContentType.PasswordChangeSettings, PageContentType.PasswordMonitoringSettings, PageContentType.PasswordPolicySettings }, Walk(wizard, 3));

				// A minimum length not below the maximum keeps the wizard on the policy step.
				var policy = (PasswordPolicySettingsPage)wizard.ActiveContentPage;
				// A minimum of 20 with a maximum of 12 is invalid. Raising the maximum to 64 below
				// lets the wizard on.
				policy.MinimumPasswordLengthEnabled = policy.MaximumPasswordLengthEnabled = true;
				policy.MinimumPasswordLength = 20;
				policy.MaximumPasswordLength = 12;
				wizard.Next();
				Assert.Equal(PageContentType.PasswordPolicySettings, wizard.ActiveContentPage.ContentType);
				policy.MaximumPasswordLength = 64;
				Assert.Equal(PageContentType.AdminNotificationSettings, Walk(wizard, 1)[0]);

				// An empty or bad address list keeps the wizard on the notification step.
				var notifications = (AdminNotificationSettingsPage)wizard.ActiveContentPage;
				// The first Next runs with the address list still empty.
				wizard.Next();
				Addresses(notifications, "not an address");
				wizard.Next();
				Assert.Equal(PageContentType.AdminNotificationSettings, wizard.ActiveContentPage.ContentType);
				Addresses(notifications, "admin@garsavia.test");
				Assert.Equal(new[] { PageContentType.Testing, PageContentType.WizardEnd }, Walk(wizard, 2));

				// Back to the NIST step, then the NIST flow; Finish completes the setup.
				while (wizard.ActiveContentPage?.ContentType != PageContentType.OneClickNist)
				{
					wizard.Back();
				}
				nist = (OneClickNistOptionPage)wizard.ActiveContentPage;
				// Coming back, the step shows no option chosen.
				Assert.False(nist.OptionSelected);
				nist.ConfigureForNist = true;
				// The NIST flow skips the password change and policy steps and shows business
				// words instead.
				Assert.Equal(new[] { PageContentType.SpecificBusinessWords, PageContentType.PasswordMonitoringSettings, PageContentType.AdminNotificationSettings, PageContentType.Testing, PageContentType.WizardEnd },
					Walk(wizard, 5));
				// Next on the end page closes the form with OK.
				wizard.Next();
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}

			var saved = container.StoredSettings();
			Assert.True(saved.InitialSetupComplete && saved.General.NistComplianceSelected);
			Assert.True(saved.DefaultMonitoringPolicy.PasswordPolicy.FuzzyPasswordMatching && saved.DefaultMonitoringPolicy.PasswordPolicy.EnforceOnPasswordChange);
			Assert.Equal(new[] { "admin@garsavia.test" }, saved.Administration.AdministrativeNotificationEmailAddresses);
		}

		[Fact]
		public void Initial_scan_gives_the_sample_users_verdicts_and_flags()
		{
			var scan = container.Resolve<IInitialScanProvider>();
			var progress = new System.Collections.Concurrent.ConcurrentQueue<string>();
			var results = Scan(scan, CancellationToken.None, progress);

			Assert.Null(results.Error);
			var users = results.Items.ToDictionary(x => x.AccountName);
			// The sample domain has 12 users, six of them compromised.
			Assert.Equal(12, users.Count);
			Assert.Equal(new[] { "alice.martin", "bob.nguyen", "carol.diaz", "dave.okafor", "henry.adams", "ivy.chen" },
				users.Values.Where(x => x.BadPasswordText == "Compromised").Select(x => x.AccountName).OrderBy(x => x));
			// Alice and dave share a hash, and alice's count is 1, so the count covers the other
			// accounts only.
			Assert.Equal(1, users["alice.martin"].NumberOfAccountsWithSameHash);
			Assert.Equal(users["alice.martin"].Sha2OfNtlmHash, users["dave.okafor"].Sha2OfNtlmHash);
			Assert.True(users["grace.hopper"].IsAdministrator && users["svc.backup"].PasswordNeverExpires);
			Assert.Equal("Weak", users["jack.brown"].BadPasswordText);
			Assert.Contains("Checking: henry.adams", progress);
			// No plan: the results say so, and the results form shows the licence message.
			Assert.True(results.ExceededLicensedUserCount);

			var cancelled = new CancellationTokenSource();
			cancelled.Cancel();
			// The token is cancelled before the scan starts. The error is an
			// OperationCanceledException or a subclass of it.
			Assert.IsAssignableFrom<OperationCanceledException>(Scan(scan, cancelled.Token, progress).Error);
		}

		[Fact]
		public void Scan_results_remediation_changes_the_accounts_and_records_the_tracking()
		{
			// The tracking records must carry this default policy's ID.
			container.ChangeSettings(s => s.MonitoringPolicies.Add(new MonitoringPolicy { Id = "p1", Name = "Default", IsDefault = true }));
			var results = Scan(container.Resolve<IInitialScanProvider>(), CancellationToken.None, new System.Collections.Concurrent.ConcurrentQueue<string>());
			var view = container.Resolve<IInitialScanResultsFormView>();
			using (new ConsoleForms.WhenShown<InitialScanResultsForm>(form =>
			{
				// With no plan, the licence message comes first.
				ConsoleForms.WaitFor(() => messageBox.Messages.Contains("Insufficient licence"));
				Remediate(form, "alice.martin", "Force Password Change");
				Remediate(form, "bob.nguyen", "Disable Account");
				// Other compromised users are left without remediation: asked once more, then applied.
				messageBox.Queue.Enqueue(DialogResult.Yes);
				form.Button("Apply and Close").PerformClick();
			}))
			{
				view.ShowReport(null, results);
			}

			// A pwdLastSet of 0 forces a password change at next logon. 0x202 is a normal account
			// (0x200) with the disabled bit (0x2).
			Assert.Equal("0", Account("alice.martin").Attributes["pwdLastSet"].Value);
			Assert.Equal(0x202, int.Parse((string)Account("bob.nguyen").Attributes["userAccountControl"].Value));
			// Carol is compromised but was not remediated, so her password age is unchanged.
			Assert.NotEqual("0", Account("carol.diaz").Attributes["pwdLastSet"].Value);
			var directory = container.Resolve<IAdDataAccessProvider>();
			// The "0" only serves to find the parent container of the tracking records.
			var tracking = directory.GetChildObjects(AdContainerId.GarsaviaCompromisedUser("0").DistinguishedName.GetParentDn().ToString(), new string[0])
				.Select(x => directory.ReadUrlPayload<CompromiseTrackingItem>(x.DistinguishedName)).ToDictionary(x => x.AccountName);
			// Only remediated users get a tracking record.
			Assert.Equal(new[] { "alice.martin", "bob.nguyen" }, tracking.Keys.OrderBy(x => x));
			Assert.Equal(RemediationActionType.ForcePasswordChange, tracking["alice.martin"].ActionTaken);
			Assert.Equal(RemediationActionType.DisableAccount, tracking["bob.nguyen"].ActionTaken);
			Assert.True(tracking.Values.All(x => x.EffectivePolicyId == "p1" && x.PasswordRejectionType == PasswordRejectionType.Compromised));
		}

		private static InitialScanResults Scan(IInitialScanProvider scan, CancellationToken token, System.Collections.Concurrent.ConcurrentQueue<string> progress)
		{
			InitialScanResults results = null;
			// Results arrive through the callback, and WaitFor polls until they are set.
			scan.ExecuteScanAsync(token, (total, done, text) => progress.Enqueue(text), r => results = r);
			ConsoleForms.WaitFor(() => results != null);
			return results;
		}

		/// <summary>
		/// Checks the user's row, presses the remediation's button and answers Yes.
		/// </summary>
		private void Remediate(Form form, string accountName, string button)
		{
			var list = form.Descendants().OfType<ListView>().Single();
			// Column 1 holds the account name.
			list.Items.Cast<ListViewItem>().Single(x => x.SubItems[1].Text == accountName).Checked = true;
			// Yes is queued before the click so the confirmation the click raises is answered.
			messageBox.Queue.Enqueue(DialogResult.Yes);
			form.Button(button).PerformClick();
		}

		private LdapDirectoryObject Account(string accountName)
		{
			var directory = container.Resolve<IAdDataAccessProvider>();
			LdapDirectoryObject found = null;
			// found stays null if no account matches. If several match, the last one wins.
			directory.PagedSearch(directory.GetDomainNamingContexts().DefaultNamingContext, SearchScope.Subtree, $"(sAMAccountName={accountName})",
				new[] { "pwdLastSet", "userAccountControl" }, x => found = x, CancellationToken.None);
			return found;
		}

		private static void Addresses(AdminNotificationSettingsPage page, string text)
		{
			page.TextBoxNotificationEmailAddresses.Text = text;
			ConsoleForms.WaitFor(() => !page.ValidationTimerEnabled);
		}

		/// <summary>
		/// Presses Next the given number of times; the content type after each press.
		/// </summary>
		private static PageContentType[] Walk(SetupWizardFormController wizard, int steps)
		{
			return Enumerable.Range(0, steps).Select(_ =>
			{
				wizard.Next();
				// With no content page, index 0 means the welcome page and anything else the end
				// page.
				return wizard.ActiveContentPage?.ContentType ?? (wizard.ActivePageIndex == 0 ? PageContentType.WizardWelcome : PageContentType.WizardEnd);
			}).ToArray();
		}
	}
}

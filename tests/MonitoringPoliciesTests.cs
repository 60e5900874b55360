using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using Xunit;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Dialogs;
using ZalroLia.Pages;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace Security.Tests
{
	/// <summary>
	/// The Monitoring Policies page with its dialogs, from the console's own container; the directory
	/// pickers are the stand-ins' lists, the licence the API stand-in's (no plan).
	/// </summary>
	[Collection("Registry and console")]
	public class MonitoringPoliciesTests : ConsoleTestBase
	{
		/// <summary>
		/// A new policy made from the default as template, with directory entities picked through
		/// the pickers. It is saved while another writer adds a policy, then reopened.
		/// </summary>
		[Fact]
		public void PolicyFromTemplateWithDirectoryEntitiesIsSavedMergedAndLoadedAgain()
		{
			container.ChangeSettings(s =>
			{
				s.MonitoringPolicies.AddRange(new[] { Policy("d", "Default", true), Policy("old", "Old") });
				// Fuzzy matching is set only on the default. The saved policy still has it, which
				// shows that the password policy is copied from the template.
				s.MonitoringPolicies[0].PasswordPolicy.FuzzyPasswordMatching = true;
				// The default's group is not in the saved policy, so monitored entities are not
				// copied from the template.
				s.MonitoringPolicies[0].MonitoredUsers.Groups = new[] { new ActiveDirectoryPathV5 { DisplayName = "Domain Users", NativeGuid = "g" } };
			});
			var (page, controller) = Open();

			// The handler runs when the dialog shows. Clicking OK closes it, so AddNewPolicy can
			// return.
			using (new ConsoleForms.WhenShown<NewPolicyDialog>(dialog => dialog.Button("OK").PerformClick()))
			{
				controller.AddNewPolicy();
			}
			page.PolicyName = "Finance Staff";
			using (new ConsoleForms.WhenShown<Form>(picker =>
			{
				// Items are matched by their display text. One pick takes both a user and a group.
				foreach (var item in picker.Descendants().OfType<ListView>().Single().Items.Cast<ListViewItem>().Where(x => x.Text == "Alice Martin" || x.Text == "Finance"))
				{
					item.Selected = true;
				}
				picker.Button("OK").PerformClick();
			}, "Select Users or Groups"))
			{
				controller.AddUserOrGroup();
			}
			using (new ConsoleForms.WhenShown<Form>(picker =>
			{
				var tree = picker.Descendants().OfType<TreeView>().Single();
				// Tree nodes are keyed by their distinguished name, and Find searches all levels.
				tree.SelectedNode = tree.Nodes.Find("OU=Staff,DC=garsavia,DC=test", true).Single();
				picker.Button("OK").PerformClick();
			}, "Select Container or OU"))
			{
				controller.AddContainer();
			}
			page.PasswordMonitoringEnabled = true;
			// Index 3 is stored as DelayedDisableAccount and comes back as 3 on reopening.
			page.PasswordMonitoringRemediationActionIndex = 3;
			page.RequireOneNumber = true;
			controller.SelectedPolicyChanged("old");
			// Removing asks for confirmation, and the queued Yes answers it.
			messageBox.Queue.Enqueue(DialogResult.Yes);
			controller.RemovePolicy("old");
			// This policy is written to the stored settings after the page loaded. Saving must
			// merge it in rather than overwrite it, so it survives while "old" is gone.
			container.ChangeSettings(s => s.MonitoringPolicies.Add(Policy("else", "Added Elsewhere")));
			controller.SaveSettings();
			// Saving completes asynchronously, and the dirty flag clears when it is done.
			ConsoleForms.WaitFor(() => !controller.IsDirty);

			var policies = container.StoredSettings().MonitoringPolicies;
			// Order after the merge: the default, the page's new policy, then the one added
			// elsewhere.
			Assert.Equal(new[] { "Default", "Finance Staff", "Added Elsewhere" }, policies.Select(x => x.Name));
			var saved = policies[1];
			Assert.False(saved.IsDefault);
			Assert.True(saved.PasswordPolicy.FuzzyPasswordMatching && saved.PasswordPolicy.RequireOneNumber);
			Assert.Equal(RemediationActionType.DelayedDisableAccount, saved.PasswordMonitoring.RemediationAction);
			Assert.Equal("alice.martin", saved.MonitoredUsers.Users.Single().AccountName);
			Assert.Equal("c73a6f60fb02b25abdb844195f5b15be", saved.MonitoredUsers.Users.Single().NativeGuid);
			Assert.Equal("LDAP://CN=Finance,OU=Staff,DC=garsavia,DC=test", saved.MonitoredUsers.Groups.Single().Path);
			Assert.Equal("OU=Staff,DC=garsavia,DC=test", saved.MonitoredUsers.ContainersOUs.Single().Path);

			// A second page from the same container reads the stored policy back.
			var (reopened, reopenedController) = Open();
			reopenedController.SelectedPolicyChanged(saved.Id);
			Assert.Equal("Finance Staff", reopened.PolicyName);
			Assert.Equal("Alice Martin", reopened.TreeNodesToADPathArray("nodeUsers").Single().DisplayName);
			Assert.Equal(3, reopened.PasswordMonitoringRemediationActionIndex);
			Assert.True(reopened.RequireOneNumber);
		}

		[Fact]
		public void ValidatorChecksDefaultEntitiesNameDuplicatesAndLengths()
		{
			var validator = container.Resolve<IPagePolicyContentValidator>();
			var settings = new GarsaviaForAdCompositeSettings { SharedSettings = new GarsaviaForAdSharedSettingsV5() };
			settings.SharedSettings.MonitoringPolicies.Add(Policy("other", "Sales"));
			var policy = Policy("p", "Finance", true);
			policy.MonitoredUsers.Users = new[] { new ActiveDirectoryPathV5 { NativeGuid = "g" } };
			// A default policy with one monitored user is valid, even though "Sales" already
			// exists.
			Assert.True(validator.Validate(policy, settings).IsValid);

			policy.Disabled = true;
			// A name of one space counts as missing. The three errors come back sorted by field
			// name.
			policy.Name = " ";
			policy.MonitoredUsers.Users = new ActiveDirectoryPathV5[0];
			Assert.Equal(new[] { "Disabled", "MonitoredUsers", "Name" }, validator.Validate(policy, settings).ValidationErrors.Select(x => x.FieldName));

			policy = Policy("p", "SALES");
			policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5() };
			policy.PasswordPolicy.MinimumPasswordLengthPolicy = new MinimumPasswordLength { Enabled = true, MinimumLength = 8 };
			policy.PasswordPolicy.MaximumPasswordLengthPolicy = new MaximumPasswordLength { Enabled = false, MaximumLength = 8 };
			// Names are compared without case, so "SALES" clashes with "Sales" under another Id.
			Assert.Equal("Duplicate policy name specified.", validator.Validate(policy, settings).AllInvalidText);
			policy.Name = "Sales";
			// The same name under the same Id is the policy itself, not a duplicate.
			policy.Id = "other";
			Assert.True(validator.Validate(policy, settings).IsValid);
			// With both length rules on, a minimum equal to the maximum (8 and 8) is reported
			// against the minimum field. While the maximum rule was off, the same values passed.
			policy.PasswordPolicy.MaximumPasswordLengthPolicy.Enabled = true;
			Assert.Equal("MinimumPasswordLength", validator.Validate(policy, settings).ValidationErrors.Single().FieldName);
		}

		[Fact]
		public void PageRefusesInvalidSavesAndSendsTestAlertsToValidAddresses()
		{
			container.ChangeSettings(s => s.MonitoringPolicies.Add(Policy("d", "Default", true)));
			var (page, controller) = Open();
			// An empty name and no entities are reported together in one message, and nothing is
			// stored.
			page.PolicyName = "";
			controller.SaveSettings();
			Assert.Contains("No entities selected for monitoring.", messageBox.Messages.Last());
			Assert.Contains("Policy name not specified.", messageBox.Messages.Last());
			Assert.Equal("Default", container.StoredSettings().MonitoringPolicies.Single().Name);

			controller.RemovePolicy("d");
			Assert.Equal("The default policy cannot be removed.", messageBox.Messages.Last());

			// The setter is undone at once because the plan does not include credential
			// monitoring.
			page.CredentialMonitoringEnabled = true;
			Assert.False(page.CredentialMonitoringEnabled);
			Assert.Equal("Credential monitoring is not included in your subscription plan.", messageBox.Messages.Last());

			// The address dialog sends only to a valid address; the alert goes through the alert queue to the API.
			using (new ConsoleForms.WhenShown<EnterEmailAddressDialog>(dialog =>
			{
				var address = dialog.Descendants().OfType<TextBox>().Single();
				address.Text = "not an address";
				// Send stays disabled until the text is a valid address.
				Assert.False(dialog.Button("Send").Enabled);
				address.Text = "admin@garsavia.test";
				dialog.Button("Send").PerformClick();
			}))
			{
				controller.CredentialMonitoringSendTestEmailClicked();
			}
			// Sending runs in the background, so wait for the confirmation message.
			ConsoleForms.WaitFor(() => messageBox.Messages.Last().StartsWith("A test email"));
			Assert.Equal("A test email has been sent to admin@garsavia.test.", messageBox.Messages.Last());
			// The test address goes out as the Usernames entry of a CredentialMonitorAlert.
			Assert.Contains("\"AlertType\":\"CredentialMonitorAlert\",\"Usernames\":[\"admin@garsavia.test\"]", File.ReadAllText(Api("alerts.jsonl")));
		}

		[Fact]
		public void CustomizeEmailDialogChecksTheBrandingWhichIsLoadedAndStoredBehindTheLicence()
		{
			container.ChangeSettings(s => s.MonitoringPolicies.Add(Policy("d", "Default", true)));
			var api = container.Resolve<IGarsaviaApiClient>();
			string logo;
			// A 100 by 50 PNG logo; its size is checked at the end to show the logo made the round
			// trip unchanged.
			using (var bitmap = new Bitmap(100, 50))
			using (var png = new MemoryStream())
			{
				bitmap.Save(png, ImageFormat.Png);
				logo = Convert.ToBase64String(png.ToArray());
			}
			api.SetPasswordMonitoringAlertEmailSettings("garsavia.test", "d", new GarsaviaApiAlertEmailSettings { CompanyName = "Old Name", IntroText = "Hello.", FooterText = "Regards.", Logo = logo });
			var (_, controller) = Open();
			using (var customize = new ConsoleForms.WhenShown<CustomizeEmailDialog>(dialog =>
			{
				var view = (ICustomizeEmailDialogView)dialog;
				// The controller is private; its steps are reached by reflection.
				var controllerOfDialog = dialog.Field("controller");
				// The key is refused: the stored branding is not loaded, and an incomplete one is not saved.
				ConsoleForms.WaitFor(() => dialog.Button("Save").Enabled);
				Assert.Equal("", view.TextBoxCompanyName.Text);
				dialog.Button("Save").PerformClick();
				Assert.Equal("Company Name is required.", messageBox.Messages.Last());

				// Behind the licence: the step Load runs after its key check fills the dialog, logo included.
				controllerOfDialog.Call("PopulateUiSettings", api.GetPasswordMonitoringAlertEmailSettings("garsavia.test", "d"));
				view.TextBoxCompanyName.Text = "Garsavia Test";
				// Complete now; Save stops at its key check, so nothing reaches the API ...
				dialog.Button("Save").PerformClick();
				ConsoleForms.WaitFor(() => dialog.Button("Save").Enabled);
				Assert.Equal("Old Name", api.GetPasswordMonitoringAlertEmailSettings("garsavia.test", "d").CompanyName);
				// ... and the step it runs after the check stores what the dialog collects.
				var settings = new GarsaviaApiAlertEmailSettings();
				controllerOfDialog.Call("CollectUiSettings", settings);
				controllerOfDialog.Call("SetAlertEmailSettings", settings);
				// The queued Yes answers the question raised when the dialog closes.
				messageBox.Queue.Enqueue(DialogResult.Yes);
				dialog.Close();
			}))
			{
				controller.PasswordMonitoringCustomizeEmailClicked();
				// The title carries the policy's name.
				Assert.Equal("Customize Password Monitoring Email - Default", customize.Form.Text);
			}

			var stored = api.GetPasswordMonitoringAlertEmailSettings("garsavia.test", "d");
			Assert.Equal(new[] { "Garsavia Test", "Hello.", "Regards." }, new[] { stored.CompanyName, stored.IntroText, stored.FooterText });
			using (var image = Image.FromStream(new MemoryStream(Convert.FromBase64String(stored.Logo))))
			{
				Assert.Equal(new Size(100, 50), image.Size);
			}
			// Only the password monitoring branding is written; the credential monitoring one
			// stays unset.
			Assert.Null(api.GetCredentialMonitoringAlertEmailSettings("garsavia.test", "d"));
		}

		/// <summary>
		/// Hosts the page in a shown form. The forms are kept so Dispose can close them.
		/// </summary>
		private (MonitoringPoliciesPage, IMonitoringPoliciesPageController) Open()
		{
			var controller = container.Resolve<IMonitoringPoliciesPageController>();
			var page = new MonitoringPoliciesPage(controller, container.Resolve<IOpener<WebHelpDocsType>>());
			var form = new Form();
			form.Controls.Add(page);
			form.Show();
			forms.Add(form);
			// A filled policy name marks the end of loading. This needs at least one stored policy
			// with a name.
			ConsoleForms.WaitFor(() => page.PolicyName.Length > 0);
			return (page, controller);
		}

		private readonly System.Collections.Generic.List<Form> forms = new System.Collections.Generic.List<Form>();

		public override void Dispose()
		{
			forms.ForEach(x => x.Dispose());
			base.Dispose();
		}

		private static MonitoringPolicy Policy(string id, string name, bool isDefault = false) => new MonitoringPolicy { Id = id, Name = name, IsDefault = isDefault };
	}
}

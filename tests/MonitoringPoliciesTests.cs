using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.InternalLibraries.Diffing;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaStubs.ActiveDirectory;
using GarsaviaStubs.ObjectPicker;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete.UIControllers;
using ZalroLia.Concrete.Validators;
using ZalroLia.Pages;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace Security.Tests
{
	public class MonitoringPoliciesTests : IDisposable
	{
		private readonly string directoryFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		private readonly Host host = new Host();
		private readonly Dialogs dialogs = new Dialogs();
		private readonly List<Control> pages = new List<Control>();

		public void Dispose()
		{
			pages.ForEach(x => x.Dispose());
			File.Delete(directoryFile);
		}

		[Fact]
		public void PolicyFromTemplateWithDirectoryEntitiesIsSavedMergedAndLoadedAgain()
		{
			host.Stored.MonitoringPolicies.AddRange(new[] { Policy("d", "Default", true), Policy("old", "Old") });
			host.Stored.MonitoringPolicies[0].PasswordPolicy.FuzzyPasswordMatching = true;
			host.Stored.MonitoringPolicies[0].MonitoredUsers.Groups = new[] { new ActiveDirectoryPathV5 { DisplayName = "Domain Users", NativeGuid = "g" } };
			var (page, controller) = Open();

			dialogs.Template = "d";
			controller.AddNewPolicy();
			page.PolicyName = "Finance Staff";
			dialogs.Picked = new[] { Picked("Alice Martin", "CN=Alice Martin,OU=Staff", "user"), Picked("Finance", "CN=Finance,OU=Staff", "group") };
			controller.AddUserOrGroup();
			dialogs.Container = "OU=Staff,DC=garsavia,DC=test";
			controller.AddContainer();
			page.PasswordMonitoringEnabled = true;
			page.PasswordMonitoringRemediationActionIndex = 3;
			page.RequireOneNumber = true;
			controller.SelectedPolicyChanged("old");
			controller.RemovePolicy("old");
			host.Stored.MonitoringPolicies.Add(Policy("else", "Added Elsewhere"));
			controller.SaveSettings();
			Pump();

			Assert.False(controller.IsDirty);
			Assert.Equal(new[] { "d", "id1", "else" }, host.Stored.MonitoringPolicies.Select(x => x.Id));
			var saved = host.Stored.MonitoringPolicies.PolicyById("id1");
			Assert.Equal("Finance Staff", saved.Name);
			Assert.False(saved.IsDefault);
			Assert.True(saved.PasswordPolicy.FuzzyPasswordMatching && saved.PasswordPolicy.RequireOneNumber);
			Assert.Equal(RemediationActionType.DelayedDisableAccount, saved.PasswordMonitoring.RemediationAction);
			Assert.Equal("alice.martin", saved.MonitoredUsers.Users.Single().AccountName);
			Assert.Equal("c73a6f60fb02b25abdb844195f5b15be", saved.MonitoredUsers.Users.Single().NativeGuid);
			Assert.Equal("LDAP://CN=Finance,OU=Staff,DC=garsavia,DC=test", saved.MonitoredUsers.Groups.Single().Path);
			Assert.Equal("OU=Staff,DC=garsavia,DC=test", saved.MonitoredUsers.ContainersOUs.Single().Path);

			var (reopened, reopenedController) = Open();
			reopenedController.SelectedPolicyChanged("id1");
			Assert.Equal("Finance Staff", reopened.PolicyName);
			Assert.Equal("Alice Martin", reopened.TreeNodesToADPathArray("nodeUsers").Single().DisplayName);
			Assert.Equal(3, reopened.PasswordMonitoringRemediationActionIndex);
			Assert.True(reopened.RequireOneNumber);
		}

		[Fact]
		public void ValidatorChecksDefaultEntitiesNameDuplicatesAndLengths()
		{
			var validator = new MonitoringPolicyContentValidator();
			var settings = new GarsaviaForAdCompositeSettings { SharedSettings = new GarsaviaForAdSharedSettingsV5() };
			settings.SharedSettings.MonitoringPolicies.Add(Policy("other", "Sales"));
			var policy = Policy("p", "Finance", true);
			policy.MonitoredUsers.Users = new[] { new ActiveDirectoryPathV5 { NativeGuid = "g" } };
			Assert.True(validator.Validate(policy, settings).IsValid);

			policy.Disabled = true;
			policy.Name = " ";
			policy.MonitoredUsers.Users = new ActiveDirectoryPathV5[0];
			Assert.Equal(new[] { "Disabled", "MonitoredUsers", "Name" }, validator.Validate(policy, settings).ValidationErrors.Select(x => x.FieldName));

			policy = Policy("p", "SALES");
			policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5() };
			policy.PasswordPolicy.MinimumPasswordLengthPolicy = new MinimumPasswordLength { Enabled = true, MinimumLength = 8 };
			policy.PasswordPolicy.MaximumPasswordLengthPolicy = new MaximumPasswordLength { Enabled = false, MaximumLength = 8 };
			Assert.Equal("Duplicate policy name specified.", validator.Validate(policy, settings).AllInvalidText);
			Assert.True(validator.Validate(Rename(policy, "Sales", "other"), settings).IsValid);
			policy.PasswordPolicy.MaximumPasswordLengthPolicy.Enabled = true;
			Assert.Equal("MinimumPasswordLength", validator.Validate(Rename(policy, "Sales", "other"), settings).ValidationErrors.Single().FieldName);
		}

		[Fact]
		public void PageRefusesInvalidSavesAndSendsTestAlertsToValidAddresses()
		{
			host.Stored.MonitoringPolicies.Add(Policy("d", "Default", true));
			var (page, controller) = Open();
			page.PolicyName = "";
			controller.SaveSettings();
			Assert.Contains("No entities selected for monitoring.", host.Messages.Last());
			Assert.Contains("Policy name not specified.", host.Messages.Last());
			Assert.Equal(0, host.Saves);

			controller.RemovePolicy("d");
			Assert.Equal("The default policy cannot be removed.", host.Messages.Last());

			page.CredentialMonitoringEnabled = true;
			Assert.False(page.CredentialMonitoringEnabled);
			Assert.Equal("Credential monitoring is not included in your subscription plan.", host.Messages.Last());

			dialogs.Address = "not an address";
			controller.PasswordMonitoringSendTestEmailClicked();
			dialogs.Address = "admin@garsavia.test";
			controller.CredentialMonitoringSendTestEmailClicked();
			Pump();
			Assert.Equal(new[] { "CredentialMonitorAlert admin@garsavia.test" }, host.Alerts);
			Assert.Equal("A test email has been sent to admin@garsavia.test.", host.Messages.Last());
		}

		[Theory]
		[InlineData("jdoe@example.com", true)]
		[InlineData("j.doe+x@mail.example.co.uk", true)]
		[InlineData("jdoe@localhost", false)]
		[InlineData("John <jdoe@example.com>", false)]
		[InlineData(" jdoe@example.com", false)]
		[InlineData("jdoe", false)]
		[InlineData("", false)]
		public void EmailAddressSyntax(string address, bool valid)
		{
			Assert.Equal(valid, new EmailAddressSyntaxValidator().Validate(address));
		}

		[Fact]
		public void JsonDiffListsChangedPathsWithBothValues()
		{
			var diff = (JObject)new JsonDiffer().Diff(new { Name = "a", Logo = "x", Users = new[] { 1, 2 } }, new { Name = "b", Logo = "x", Users = new[] { 1 } });
			Assert.Equal(new[] { "Name", "Users[1]" }, diff.Properties().Select(x => x.Name));
			Assert.Equal("b", (string)diff["Name"]["current"]);
			Assert.Equal(2, (int)diff["Users[1]"]["previous"]);
			Assert.Single(((JObject)new JsonDiffer().Diff(null, new { A = 1 })).Properties());
		}

		[Fact]
		public void LogoIsResizedToFitKeepingFormat()
		{
			string source = Path.GetTempFileName(), target = Path.GetTempFileName();
			using (var bitmap = new Bitmap(100, 50)) { bitmap.Save(source, ImageFormat.Png); }
			new ImageResizeProvider().ResizeImage(source, target, 40, 40);
			var query = new ImageQueryProvider();
			Assert.Equal(new Size(40, 20), query.GetSize(target));
			Assert.Equal(ImageFormat.Png.Guid, query.GetFormat(target).Guid);
			File.Delete(source);
			File.Delete(target);
		}

		private (MonitoringPoliciesPage, MonitoringPoliciesPageController) Open()
		{
			var controller = new MonitoringPoliciesPageController(host, host, host, host, host, host, host, null, host, new LoggerService(new DateTimeProvider()),
				new MonitoringPolicyContentValidator(), () => dialogs, () => dialogs, () => null, () => dialogs, () => dialogs, host,
				new EmailAddressSyntaxValidator(), new JsonDirectoryAdDataAccessProvider(directoryFile), host);
			var page = new MonitoringPoliciesPage(controller, null);
			var form = new Form();
			form.Controls.Add(page);
			pages.Add(form);
			Assert.NotEqual(IntPtr.Zero, page.Handle);
			Pump();
			return (page, controller);
		}

		private static void Pump()
		{
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
			}
		}

		private static MonitoringPolicy Policy(string id, string name, bool isDefault = false) => new MonitoringPolicy { Id = id, Name = name, IsDefault = isDefault };

		private static MonitoringPolicy Rename(MonitoringPolicy policy, string name, string id)
		{
			var copy = JsonConvert.DeserializeObject<MonitoringPolicy>(JsonConvert.SerializeObject(policy));
			copy.Name = name;
			copy.Id = id;
			return copy;
		}

		private static DirectoryObject Picked(string name, string rdns, string type) => new DirectoryObject(name, $"LDAP://{rdns},DC=garsavia,DC=test", type, null);

		private class Host : ICompositeSettingsProvider, ISecurityProblemHandler, IMessageBoxProvider, ITaskFactory, IMouseMover, IWaitService,
			IVolatileAppState, IGarsaviaLicenseManager, IGarsaviaAlertSender, IUniqueIdGenerator
		{
			private int ids;
			public GarsaviaForAdSharedSettingsV5 Stored = new GarsaviaForAdSharedSettingsV5();
			public int Saves;
			public readonly List<string> Messages = new List<string>(), Alerts = new List<string>();
			public event EventHandler ProductKeyChanged;
			public event EventHandler<SubscriptionDetailsChangedEventArgs> SubscriptionDetailsChanged;
			public string CurrentDomainDnsName => "garsavia.test";
			public bool Enabled { get; set; }
			public IMainFormView MainFormView { get; set; }
			public ApiKeyStatus KeyStatus => ApiKeyStatus.InvalidApiKey;
			public SubscriptionPlan Plan { get; } = new SubscriptionPlan();
			public string SubscriptionAvailableLicenseCountText => "0";

			public GarsaviaForAdCompositeSettings Load(bool ignoreCache = false)
				=> new GarsaviaForAdCompositeSettings { SharedSettings = JsonConvert.DeserializeObject<GarsaviaForAdSharedSettingsV5>(JsonConvert.SerializeObject(Stored)) };
			public void Save(GarsaviaForAdCompositeSettings settings) { Saves++; Stored = (GarsaviaForAdSharedSettingsV5)settings.SharedSettings; }
			public bool CanSave(List<string> errors = null) => true;
			public IEnumerable<GarsaviaAdServer> GetServerContainers(bool includeThisServer, bool includeOfflineServers, bool includeOlderVersions) => new GarsaviaAdServer[0];
			public GarsaviaAdCurrentDelegate LoadCurrentDelegateData() => null;
			public T Execute<T>(Func<T> func) => func();
			public void Execute(Action action) => action();
			public void Dispose() { }
			public DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { Messages.Add(message); return DialogResult.Yes; }
			public DialogResult ShowScrollingMessageOk(IWin32Window owner, string message, MessageBoxIcon icon) { Messages.Add(message); return DialogResult.OK; }
			public void ShowCannotUpdateSettingsMessage(IWin32Window owner, string[] availableServers) { }
			public DialogResult ShowInsufficientLicenseMessage(IWin32Window owner, AdPlanTypes planType, bool enforce, MessageBoxIcon icon) => DialogResult.OK;
			public ITaskAction Create(Action action) => null;
			public ITaskAction Run(Action action) { action(); return null; }
			public void Bounce(int x, int y) { }
			public void Wait(TimeSpan time) { }
			public void SynchronizeAccountStatus() { }
			public bool ExceedsAvailableLicenseCount(int userCount) => true;
			public int GetSubscriptionAvailableLicenseCountOverage(int userCount) => userCount;
			public bool IsLastKnownPolicyUserCountOverLicenseCount() => true;
			public void SendCompromiseAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users) { }
			public void SendDelayedActionTakenAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users) { }
			public void SendManualActionTakenAlert(AlertType type, AlertSubjectCompromisedUserData[] users) => Alerts.Add($"{type} {users.Single().Username}");
			public void SendCompromiseResolvedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users) { }
			public void SendCompromiseResolvedConfigChangedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users) { }
			public void SendCompromiseResolvedUserDeletedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users) { }
			public string NewId() => "id" + ++ids;
		}

		private class Dialogs : INewPolicyDialogView, IEnterEmailAddressDialog, IDirectoryObjectPickerDialog, ISelectAdContainerDialog
		{
			public string Template, Address, Container;
			public DirectoryObject[] Picked = new DirectoryObject[0];
			public IntPtr Handle => IntPtr.Zero;
			public ObjectTypes AllowedObjectTypes { get; set; }
			public ObjectTypes DefaultObjectTypes { get; set; }
			public Locations AllowedLocations { get; set; }
			public Locations DefaultLocations { get; set; }
			public bool MultiSelect { get; set; }
			public bool ShowAdvancedView { get; set; }
			public DirectoryObject[] SelectedObjects => Picked;
			public string SelectedContainerPath => Container;
			public string Title { get; set; }
			public void Dispose() { }
			public DialogResult ShowDialog(IWin32Window owner) => DialogResult.OK;
			public DialogResult ShowDialog() => DialogResult.OK;

			public bool ExecuteModal(IWin32Window parent, IReadOnlyList<MonitoringPolicy> policies, out string templatePolicyId)
			{
				templatePolicyId = Template;
				return true;
			}

			public bool ExecuteModal(IWin32Window parent, ref string value, Func<string, bool> validatorFunc)
			{
				if (!validatorFunc(Address))
				{
					return false;
				}

				value = Address;
				return true;
			}
		}
	}
}

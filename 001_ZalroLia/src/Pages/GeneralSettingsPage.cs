using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Pages.ContentControls;
using ZalroLia.Pages.ContentControls.Monitoring;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.Logging;

namespace ZalroLia.Pages
{
	/// <summary>
	/// Domain-wide settings in tabs, one content control each, in the order of GeneralSettingsPageTabIds
	/// (Other Settings 0, Admin Notifications 1, Client Settings 2, then Custom Dictionary, Email,
	/// Network and CrowdStrike). Save and Revert act on all tabs at once.
	/// </summary>
	public class GeneralSettingsPage : UserControl, IGeneralSettingsPageView, ISaveablePage
	{
		/// <summary>
		/// The controller holds the dirty state and does the saving; the page only forwards values
		/// and events.
		/// </summary>
		private readonly IGeneralSettingsPageController controller;
		private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
		private readonly OtherSettings otherSettings = new OtherSettings { Dock = DockStyle.Fill };
		private readonly AdminNotificationSettings adminNotificationSettings = new AdminNotificationSettings { Dock = DockStyle.Fill };
		private readonly ClientSettings clientSettings = new ClientSettings { Dock = DockStyle.Fill };
		private readonly CustomPasswordDictionarySettings customPasswordDictionarySettings = new CustomPasswordDictionarySettings { Dock = DockStyle.Fill };
		private readonly EmailSettings emailSettings = new EmailSettings { Dock = DockStyle.Fill };
		private readonly NetworkSettings networkSettings = new NetworkSettings { Dock = DockStyle.Fill };
		private readonly CrowdstrikeSettings crowdstrikeSettings = new CrowdstrikeSettings { Dock = DockStyle.Fill };
		/// <summary>
		/// Both buttons start disabled and are exposed as ButtonSave and ButtonRevert for the
		/// controller to change.
		/// </summary>
		private readonly Button buttonSave = new Button { Text = "Save", Width = 90, Enabled = false };
		private readonly Button buttonRevert = new Button { Text = "Revert", Width = 90, Enabled = false };

		public GeneralSettingsPage(IGeneralSettingsPageController controller, IOpener<WebHelpDocsType> webHelpOpener)
		{
			this.controller = controller;
			// ViewContext is set before the tabs exist. Loading waits for PageLoaded on the Load
			// event.
			controller.ViewContext = this;

			// Tabs must be added in GeneralSettingsPageTabIds order, because NavigateToPage
			// selects a tab by raw index.
			AddTab("Other Settings", otherSettings);
			AddTab("Admin Notifications", adminNotificationSettings);
			AddTab("Client Settings", clientSettings);
			AddTab("Custom Dictionary", customPasswordDictionarySettings);
			AddTab("Email", emailSettings);
			AddTab("Network", networkSettings);
			AddTab("CrowdStrike", crowdstrikeSettings);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
			// With RightToLeft the first control sits rightmost, so Revert ends at the right edge
			// and Save sits to its left.
			buttons.Controls.AddRange(new Control[] { buttonRevert, buttonSave });
			// The Fill tab control is added before the Bottom panel, so the buttons take their
			// strip first and the tabs fill the rest.
			Controls.Add(tabControl);
			Controls.Add(buttons);

			ButtonSave = new ControlAbstraction<Button>(buttonSave);
			ButtonRevert = new ControlAbstraction<Button>(buttonRevert);

			buttonSave.Click += (s, e) => controller.SaveSettings();
			// Revert reloads the stored settings, dropping edits on every tab, not just the
			// visible one.
			buttonRevert.Click += (s, e) => controller.LoadSettings();
			tabControl.SelectedIndexChanged += (s, e) => controller.CurrentPageChanged();
			// Most tabs report through the shared SettingChanged. Changes that need field
			// validation, enabling of other fields or an immediate verbosity update get their own
			// controller calls.
			adminNotificationSettings.SettingChanged += (s, e) => controller.SettingChanged();
			adminNotificationSettings.NotificationEmailsChanged += (s, e) => controller.NotificationEmailsTextChanged();
			adminNotificationSettings.ValidationTimerExpired += (s, e) => controller.ValidationTimerExpired();
			clientSettings.DisableGarsaviaPasswordCredProviderCheckedChanged += (s, e) => controller.DisableGarsaviaPasswordCredProviderChanged();
			clientSettings.AlternateCredentialProviderGuidChanged += (s, e) => controller.AlternateCredentialProviderGuidChanged();
			clientSettings.WhitelistedCredentialProviderGuidsChanged += (s, e) => controller.WhitelistedCredentialProviderGuidsChanged();
			customPasswordDictionarySettings.CustomDictionaryEnabledChanged += (s, e) => controller.CustomPasswordDictionaryEnabledChanged();
			customPasswordDictionarySettings.SettingChanged += (s, e) => controller.SettingChanged();
			otherSettings.SettingChanged += (s, e) => controller.SettingChanged();
			otherSettings.LogVerbosityChanged += (s, e) => controller.LogVerbosityChanged();
			emailSettings.EmailServerSettingChanged += (s, e) => controller.EmailServerSettingChanged();
			// The server data comes with the event from the Email tab, not from the page's
			// properties.
			emailSettings.VerifyEmailServerSettings += (s, e) => controller.VerifyEmailServerSettings(e.EmailServerData);
			networkSettings.SettingChanged += (s, e) => controller.SettingChanged();
			networkSettings.TestGarsaviaApiConnection += (s, e) => controller.TestGarsaviaApiConnection();
			networkSettings.UseDefaultGarsaviaApiEndpoint += (s, e) => controller.UseDefaultGarsaviaApiEndpoint();
			crowdstrikeSettings.SettingChanged += (s, e) => controller.SettingChanged();
			otherSettings.OpenWebHelp += (s, e) => webHelpOpener.Open(WebHelpDocsType.MAIN_LANDING_PAGE);
			clientSettings.OpenWebHelp += (s, e) => webHelpOpener.Open(WebHelpDocsType.MAIN_LANDING_PAGE);
			emailSettings.OpenWebHelp += (s, e) => webHelpOpener.Open(WebHelpDocsType.MAIN_LANDING_PAGE);
			crowdstrikeSettings.OpenWebHelp += (s, e) => webHelpOpener.Open(WebHelpDocsType.MAIN_LANDING_PAGE);
			// Only the Network tab opens its own help topic. The other tabs open the main landing
			// page.
			networkSettings.OpenWebHelp += (s, e) => webHelpOpener.Open(WebHelpDocsType.NetworkSettings);

			// Load fires once before the page is first shown, and the controller reads the
			// settings then.
			Load += (s, e) => controller.PageLoaded();
			Disposed += (s, e) => controller.Dispose();
		}

		public UserControl AsUserControl => this;

		public IControl ButtonSave { get; }
		public IControl ButtonRevert { get; }
		public IControl TextBoxNotificationEmailAddresses => adminNotificationSettings.TextBoxNotificationEmailAddresses;
		public IControl LabelValidatingNotifications => adminNotificationSettings.LabelValidating;
		public IControl CheckBoxPeriodicSummary => adminNotificationSettings.CheckBoxPeriodicSummary;
		public IControl ComboBoxPeriodicSummaryPeriod => adminNotificationSettings.ComboBoxPeriodicSummaryPeriod;
		public IControl CustomDictionaryEdit => customPasswordDictionarySettings.CustomDictionaryEdit;
		public IControl TextBoxWhitelistedCredentialProviderGuids => clientSettings.TextBoxWhitelistedCredentialProviderGuids;
		public IControl TextBoxAlternateCredentialProviderGuid => clientSettings.TextBoxAlternateCredentialProviderGuid;
		public IControl LabelValidatingAlternateCredentialProvider => clientSettings.LabelValidating;
		public IControl NumericUpDownTimeout => networkSettings.NumericUpDownTimeout;
		public IControl TextBoxProxyAddress => networkSettings.TextBoxProxyAddress;
		public IControl TextBoxProxyPort => networkSettings.TextBoxProxyPort;
		public IControl TextBoxProxyUser => networkSettings.TextBoxProxyUser;
		public IControl TextBoxProxyPassword => networkSettings.TextBoxProxyPassword;
		public IControl LabelTestGarsaviaApiConnectionStatus => networkSettings.LabelTestGarsaviaApiConnectionStatus;
		public IControl ButtonTestGarsaviaApiConnection => networkSettings.ButtonTestGarsaviaApiConnection;

		/// <summary>
		/// These properties pass straight through to the tab controls. The page stores no setting
		/// values of its own.
		/// </summary>
		public bool PeriodicSummaryEmailEnabled { get => adminNotificationSettings.PeriodicSummaryEmailEnabled; set => adminNotificationSettings.PeriodicSummaryEmailEnabled = value; }
		public JobSchedule PeriodicSummaryEmailPeriod { get => adminNotificationSettings.PeriodicSummaryEmailPeriod; set => adminNotificationSettings.PeriodicSummaryEmailPeriod = value; }
		public string AdminTimezone { get => adminNotificationSettings.Timezone; set => adminNotificationSettings.Timezone = value; }
		public bool ValidationTimerEnabled { get => adminNotificationSettings.ValidationTimerEnabled; set => adminNotificationSettings.ValidationTimerEnabled = value; }
		public bool CustomPasswordDictionaryEnabled { get => customPasswordDictionarySettings.CustomPasswordDictionaryEnabled; set => customPasswordDictionarySettings.CustomPasswordDictionaryEnabled = value; }
		public IEnumerable<string> CustomPasswordDictionaryEntries { get => customPasswordDictionarySettings.CustomPasswordDictionaryEntries; set => customPasswordDictionarySettings.CustomPasswordDictionaryEntries = value; }
		public bool EnsureNistCompliance { get => otherSettings.EnsureNistComplianceChecked; set => otherSettings.EnsureNistComplianceChecked = value; }
		public bool DisableGarsaviaPasswordCredProvider { get => clientSettings.DisableGarsaviaPasswordCredProviderChecked; set => clientSettings.DisableGarsaviaPasswordCredProviderChecked = value; }
		public string AlternateCredentialProviderGuid { get => clientSettings.AlternateCredentialProviderGuidValue; set => clientSettings.AlternateCredentialProviderGuidValue = value; }
		public string[] WhitelistedCredentialProviderGuids { get => clientSettings.WhitelistedCredentialProviderGuidValues; set => clientSettings.WhitelistedCredentialProviderGuidValues = value; }
		public string CrowdstrikeSiemApiUrl { get => crowdstrikeSettings.SiemApiUrl; set => crowdstrikeSettings.SiemApiUrl = value; }
		public string CrowdstrikeSiemApiKey { get => crowdstrikeSettings.SiemApiKey; set => crowdstrikeSettings.SiemApiKey = value; }
		public bool CrowdstrikeSiemEnabled { get => crowdstrikeSettings.SiemEnabled; set => crowdstrikeSettings.SiemEnabled = value; }
		public int TimeoutValue { get => networkSettings.TimeoutValue; set => networkSettings.TimeoutValue = value; }
		public string DelegateServer { get => otherSettings.DelegateServer; set => otherSettings.DelegateServer = value; }
		public LogVerbosity LogVerbosity { get => otherSettings.LogVerbosity; set => otherSettings.LogVerbosity = value; }
		public string GarsaviaApiEndpoint { get => networkSettings.GarsaviaApiEndpoint; set => networkSettings.GarsaviaApiEndpoint = value; }
		public bool GarsaviaApiEndpointBypassProxy { get => networkSettings.GarsaviaApiBypassProxy; set => networkSettings.GarsaviaApiBypassProxy = value; }

		/// <summary>
		/// This reports the controller's dirty flag.
		/// </summary>
		public bool HasUnsavedChanges => controller.IsDirty;

		public event EventHandler ValidationExecuted;

		/// <summary>
		/// Returns true only when nothing is left dirty after the save, so false means the save did
		/// not complete or was rejected.
		/// </summary>
		public bool SaveChanges(bool wait = false)
		{
			controller.SaveSettings();
			return !controller.IsDirty;
		}

		public void RevertChanges() => controller.LoadSettings();

		public void SetKnownServers(IEnumerable<GarsaviaAdServer> servers) => otherSettings.SetKnownServers(servers);
		public void ApplyEmailServerSettings(GarsaviaApiEmailServerSettingsData data) => emailSettings.ApplyEmailServerSettings(data);
		public GarsaviaApiEmailServerSettingsData GatherSmtpServerSettings() => emailSettings.GatherEmailServerSettings();
		public void EnableWhitelistAndAlternateProviderFields() => SetProviderFieldsEnabled(true);
		public void DisableWhitelistAndAlternateProviderFields() => SetProviderFieldsEnabled(false);
		public void EnableCustomDictionaryControls() => customPasswordDictionarySettings.EnableCustomDictionaryControls();
		public void DisableCustomDictionaryControls() => customPasswordDictionarySettings.DisableCustomDictionaryControls();
		public void SetValidationToolTipText(IControl control, string text) => adminNotificationSettings.SetValidationToolTipText(control, text);
		public void ShowValidationToolTip(IControl control, Point point, int duration, string text) => adminNotificationSettings.ShowValidationToolTip(control, point, duration, text);
		public void ClearToolTip() => adminNotificationSettings.ClearToolTip();
		/// <summary>
		/// Does nothing when nobody has subscribed to ValidationExecuted.
		/// </summary>
		public void FireValidationExecuted() => ValidationExecuted?.Invoke(this, EventArgs.Empty);
		public void UpdateLogVerbositySilent(LogVerbosity logVerbosity) => otherSettings.UpdateLogVerbositySilent(logVerbosity);

		public void NavigateToPage(int id)
		{
			// An id outside the tab range is ignored and the current tab stays selected.
			if (id >= 0 && id < tabControl.TabCount)
			{
				tabControl.SelectedIndex = id;
			}
		}

		public void InvokeAsync(Action action) => this.DoInvokeAsync(action);

		public void Invoke(Action action) => this.DoInvoke(action);

		/// <summary>
		/// The alternate provider and whitelist GUID fields are always enabled or disabled
		/// together.
		/// </summary>
		private void SetProviderFieldsEnabled(bool enabled)
		{
			clientSettings.TextBoxAlternateCredentialProviderGuid.Enabled = enabled;
			clientSettings.TextBoxWhitelistedCredentialProviderGuids.Enabled = enabled;
		}

		private void AddTab(string title, Control content)
		{
			// AutoScroll lets content larger than the window scroll instead of being clipped.
			var page = new TabPage(title) { AutoScroll = true };
			page.Controls.Add(content);
			tabControl.TabPages.Add(page);
		}
	}
}

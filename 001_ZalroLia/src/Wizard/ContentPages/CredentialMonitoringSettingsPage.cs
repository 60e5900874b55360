/*
 * Wires the password-change settings control to a controller as a wizard page. The constructor
 * makes the page the controller's ViewContext and forwards the embedded control's setting-changed
 * and enforce-on-change events to that controller. The help link opens a web help topic instead.
 * Validity, dirty state, loading and saving are all decided by the controller. The controller's
 * PageLoaded call waits for the window handle, and the controller is disposed with the page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using ZalroLia.Pages.ContentControls.Monitoring;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Wizard.ContentPages
{
	public partial class CredentialMonitoringSettingsPage : UserControl, IWizardPageContent, ISaveablePage, IMonitoringSettingsPageView
	{
		#region Private fields
		private readonly IOpener<WebHelpDocsType> webHelpDocOpener;
		private IMonitoringSettingsPageController controller;
		#endregion

		#region Ctor
		public CredentialMonitoringSettingsPage(ICredentialMonitoringSettingsPageController controller, IOpener<WebHelpDocsType> webHelpDocOpener)
		{
			this.controller = controller;
			this.webHelpDocOpener = webHelpDocOpener;
			InitializeComponent();
			HandleCreated += CredentialMonitoringSettingsPage_HandleCreated;
			Disposed += OnDisposed;
			this.controller.ViewContext = this;
			HookEvents();
		}
		#endregion

		#region Event Handlers
		public event EventHandler ValidationExecuted;

		private void OnDisposed(object sender, EventArgs e)
		{
			Disposed -= OnDisposed;
			this.controller.Dispose();
			this.controller.ViewContext = null;
			this.controller = null;
		}

		private void CredentialMonitoringSettingsPage_HandleCreated(object sender, EventArgs e)
		{
			HandleCreated -= CredentialMonitoringSettingsPage_HandleCreated;
			this.controller.PageLoaded();
		}
		#endregion

		#region Event Subscriptions
		private void HookEvents()
		{
			this.credentialMonitoringSettings.SettingChanged += CredentialMonitoringSettings_SettingChanged;
			this.credentialMonitoringSettings.MonitoringEnabledChanged += CredentialMonitoringSettings_MonitoringEnabledChanged;
			this.credentialMonitoringSettings.CustomizeEmailClicked += CredentialMonitoringSettings_CustomizeEmailClicked;
			this.credentialMonitoringSettings.SendTestEmailClicked += CredentialMonitoringSettings_SendTestEmailClicked;
			this.credentialMonitoringSettings.OpenWebHelp += OnOpenWebHelp;
		}

		private void CredentialMonitoringSettings_SendTestEmailClicked(object sender, EventArgs e)
		{
			this.controller.SendTestEmailClicked();
		}

		private void CredentialMonitoringSettings_CustomizeEmailClicked(object sender, EventArgs e)
		{
			this.controller.CustomizeEmailClicked();
		}

		private void CredentialMonitoringSettings_MonitoringEnabledChanged(object sender, EventArgs e)
		{
			this.controller.MonitoringEnabledChanged();
		}

		private void CredentialMonitoringSettings_SettingChanged(object sender, EventArgs e)
		{
			this.controller.SettingChanged();
		}

		private void OnOpenWebHelp(object sender, EventArgs e)
		{
			webHelpDocOpener.Open(WebHelpDocsType.AdCredentialMonitoring);
		}
		#endregion

		#region Public methods
		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}
		public void Invoke(Action action) => this.DoInvoke(action);
		#endregion

		#region IWizardPageContent
		public PageContentType ContentType => PageContentType.CredentialMonitoringSettings;
		public bool IsValid => this.controller.IsValid;
		public bool CanGoBack => IsValid;
		public bool HasUnsavedChanges => this.controller.IsDirty;
		public UserControl AsUserControl => this;
		public bool MonitoringEnabled { get => this.credentialMonitoringSettings.MonitoringEnabled; set => this.credentialMonitoringSettings.MonitoringEnabled = value; }
		public int RemediationActionIndex { get => this.credentialMonitoringSettings.RemediationActionIndex; set => this.credentialMonitoringSettings.RemediationActionIndex = value;}
		public int RemediationDelay { get => this.credentialMonitoringSettings.RemediationDelay; set => this.credentialMonitoringSettings.RemediationDelay = value; }
		public bool RemediationDelayVisible { get => this.credentialMonitoringSettings.RemediationDelayVisible; set => this.credentialMonitoringSettings.RemediationDelayVisible = value;}
		public bool NotifyAccountUser { get => this.credentialMonitoringSettings.NotifyAccountUser; set => this.credentialMonitoringSettings.NotifyAccountUser = value;}

		public string DelegateServer { get => this.credentialMonitoringSettings.DelegateServer; set => this.credentialMonitoringSettings.DelegateServer = value;}

		public bool SaveChanges(bool wait = false)
		{
			if (!IsValid) return false;
			ValidationExecuted?.Invoke(this, EventArgs.Empty);
			this.controller.SaveSettings();
			return true;
		}

		public void RevertChanges()
		{
			this.controller.LoadSettings();
		}

		public void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			this.controller.LoadSettings(settings);
		}

		public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			if (!IsValid) return false;
			this.controller.SaveSettings(settings, direction);
			return true;
		}

		public void ConfigureForWizard(PageContentType contentType)
		{
			this.credentialMonitoringSettings.ConfigureForWizard();
		}

		#endregion
		#region IMonitoringSettingsPageView
		public void DisableMonitoringControls() => this.credentialMonitoringSettings.DisableMonitoringControls();
		public void EnableMonitoringControls() => this.credentialMonitoringSettings.EnableMonitoringControls();
		public void SetKnownServers(IEnumerable<GarsaviaAdServer> servers) => this.credentialMonitoringSettings.SetKnownServers(servers);
		#endregion
	}
}
